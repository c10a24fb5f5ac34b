/*
 * Lets a job hand work to an inner job. While one is set between BeginEmbeddedJob and
 * EndEmbeddedJob, progress comes from that job and abort requests are passed on to it.
 */
namespace MelriNo.Jobs
{
    public abstract class NestedJobClass : JobClass
    {
        #region members

        private volatile bool requestAbort;
        private JobClass embeddedJob;

        #endregion

        #region properties

        public sealed override float ProgressValue
        {
            get
            {
                float progressValue = base.ProgressValue;
                // Copied to a local so that a concurrent EndEmbeddedJob cannot null it between the
                // check and the read.
                JobClass job = embeddedJob;

                if (job != null)
                {
                    progressValue = job.ProgressValue;
                }

                return progressValue;
            }
        }

        public sealed override string ProgressText
        {
            get
            {
                string progressText = base.ProgressText;

                if (embeddedJob != null)
                {
                    progressText = embeddedJob.ProgressText;
                }

                return progressText;
            }
        }

        #endregion

        protected void BeginEmbeddedJob(JobClass job)
        {
            embeddedJob = job;

            // An abort requested before this job was attached is passed on at once, so the job
            // still stops.
            if (requestAbort)
            {
                embeddedJob.RequestAbort();
            }
        }

        protected void EndEmbeddedJob()
        {
            embeddedJob = null;
        }

        public sealed override void RequestAbort()
        {
            requestAbort = true;

            JobClass job = embeddedJob;
            if (job != null)
            {
                job.RequestAbort();
            }
        }

        protected override void InternalExecute()
        {
            // Clears any abort flag left from an earlier run. An override that skips this keeps
            // the old flag.
            requestAbort = false;
        }
    }
}
