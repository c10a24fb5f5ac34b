namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> that internally uses more than one <c>JobClass</c>.
    /// </summary>
    public class MultiJobClass : JobClass
    {
        /// <summary>
        /// Reference to currently running job.
        /// </summary>
        protected JobClass embeddedJob;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public MultiJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets value indicating a percentage number associated with the progress of <c>
        /// Method</c>, in range [0,1].
        /// </summary>
        public override float ProgressValue
        {
            get
            {
                // While an embedded job runs, its progress is shown in place of the outer
                // progress. After the last sub-job it stays in effect, so the outer values are
                // hidden.
                if (this.embeddedJob == null)
                {
                    return this.progressValue;
                }
                else
                {
                    return this.embeddedJob.ProgressValue;
                }
            }
        }

        /// <summary>
        /// Gets text associated with the progress of <c>Method</c>.
        /// </summary>
        public override string ProgressText
        {
            get
            {
                if (this.embeddedJob == null)
                {
                    return this.progressText;
                }
                else
                {
                    return this.embeddedJob.ProgressText;
                }
            }
        }
    }
}
