/*
 * Provides the common base for every device job. Execute clears any pending abort, checks that the
 * device connection is a BpConnectionClass and hands it to the ExecuteEmbeddedBp override. Any
 * exception is turned into a failed ResultClass. The progress fields are written by subclasses
 * while the job runs and can be read through the virtual properties.
 */
using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    public abstract class JobClass
    {
        /// <summary>
        /// Declared volatile so that another thread polling ProgressValue or ProgressText sees
        /// values written by the thread running the job.
        /// </summary>
        protected volatile float progressValue = 0;
        public virtual float ProgressValue { get { return progressValue; } }

        protected volatile string progressText = "";
        public virtual string ProgressText { get { return progressText; } }

        public object Tag { get; set; } 

        protected Hmg4kDeviceClass device;

        public JobClass(Hmg4kDeviceClass device)
        {
            this.device = device;
        }

        #region Method RequestAbort()

        /// <summary>
        /// Forwards the abort request to the shared device connection, so it affects whatever job
        /// is currently using that connection.
        /// </summary>
        public void RequestAbort()
        {
            device.Connection.RequestAbort();
        }
        #endregion

        #region Method Execute

        public ResultClass Execute()
        {            
            // Clears the abort flag left by an earlier RequestAbort first, so a stale request
            // cannot stop this run.
            device.Connection.ResetAbortRequest();
            try 
            {
                BpConnectionClass bpConnection = device.Connection as BpConnectionClass;
                if (bpConnection != null)
                {
                    ExecuteEmbeddedBp(bpConnection);
                }
                else
                {
                    throw new NotSupportedException("connection not supported");
                }
                // Relies on ResultClass converting from bool. Any exception raised by a sub-job or
                // a reply check reaches the catch below rather than the caller.
                return true;
            }
            catch (Exception ex)
            {
                return new ResultClass(ex);                
            }
        }

        /// <summary>
        /// Subclasses that do not override this method make Execute fail with
        /// NotSupportedException, which is wrapped in the returned ResultClass.
        /// </summary>
        public virtual void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            throw new NotSupportedException("connection not supported");
        }
        #endregion
    }
}
