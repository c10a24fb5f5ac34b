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

                if (embeddedJob != null)
                {
                    progressValue = embeddedJob.ProgressValue;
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
        }

        protected override void InternalExecute()
        {
            requestAbort = false;
        }
    }
}
