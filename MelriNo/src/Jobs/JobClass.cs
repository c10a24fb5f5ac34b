/*
 * Runs a subclass's work through Execute, turning success or any thrown exception into a
 * ResultClass, while subclasses publish progress and answer abort requests.
 */
using System;

namespace MelriNo.Jobs
{
    public abstract class JobClass
    {
        #region members

        /// <summary>
        /// Volatile so that a reader on another thread sees the latest progress without locking.
        /// </summary>
        protected volatile float  progressValue;
        protected volatile string progressText = "";

        #endregion

        #region properties

        public object Tag { get; set; }

        public virtual float ProgressValue
        {
            get { return progressValue; }
        }

        public virtual string ProgressText
        {
            get { return progressText; }
        }

        #endregion

        #region construtors

        public JobClass()
        {
        }

        #endregion

        #region methods

        public abstract void RequestAbort();

        protected abstract void InternalExecute();

        public ResultClass Execute()
        {
            // A UserException yields a result built from it. Any other exception is wrapped with
            // the generic unexpected-error text.
            try
            {
                InternalExecute();
            }
            catch (UserException e)
            {
                return new ResultClass(e);
            }
            catch (Exception e)
            {
                return new ResultClass(Texts.UnexpectedError, e);
            }

            return(ResultClass)true;
        }

        #endregion
    }
}
