/*
 * Event data carrying the job an event concerns. The constructor rejects null, so Job is never
 * null.
 */
using System;

namespace MelriNo.Jobs
{
    public class JobEventArgs : EventArgs
    {
        public JobClass Job { get; private set; }

        public JobEventArgs(JobClass job)
        {
            if (job == null) throw new ArgumentNullException("job");
            Job = job;
        }
    }
}
