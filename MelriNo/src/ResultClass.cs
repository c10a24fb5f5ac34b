using System;

namespace MelriNo
{
    /// <summary>
    /// Outcome of an operation. An empty ErrorMessage means success; anything else is an error
    /// whose text is shown to the user, with optional Details (e.g. the exception) behind it.
    /// Converts implicitly from and to bool, so "ResultClass r = true;" and "if (!r)" both work.
    /// </summary>
    [Serializable]
    public class ResultClass
    {
        #region Constructors

        /// <summary>
        /// Creates a successful result.
        /// </summary>
        public ResultClass()
        {
            this.ErrorMessage = string.Empty;
            this.Details = string.Empty;
        }

        /// <summary>
        /// Creates a result with the given error message; an empty message means success.
        /// </summary>
        public ResultClass(string errorMessage)
            : this(errorMessage, string.Empty)
        {
        }

        /// <summary>
        /// Creates a result with the given error message and details.
        /// </summary>
        public ResultClass(string errorMessage, string details)
        {
            this.ErrorMessage = errorMessage ?? string.Empty;
            this.Details = details ?? string.Empty;
        }

        /// <summary>
        /// Creates an error result with the given message; the exception text goes to Details.
        /// </summary>
        public ResultClass(string errorMessage, Exception exception)
            : this()
        {
            this.AssignException(errorMessage, exception);
        }

        /// <summary>
        /// Creates an error result from an unexpected exception.
        /// </summary>
        public ResultClass(Exception exception)
            : this()
        {
            this.AssignException(Texts.ResultStandardExceptionMessage + Environment.NewLine + exception.Message, exception);
        }

        /// <summary>
        /// Creates an error result from a user exception, taking its message and details.
        /// </summary>
        public ResultClass(UserException exception)
            : this(exception.Message, exception.Details)
        {
        }

        /// <summary>
        /// Creates a successful result for true, an error result with a generic message for false.
        /// </summary>
        public ResultClass(bool success)
            : this()
        {
            if (!success)
            {
                this.ErrorMessage = Texts.ResultClassError;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The error text; empty on success.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Additional information about the error, e.g. an exception text or stack trace.
        /// </summary>
        public string Details { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the result as failed with the given message and puts the exception text into
        /// Details.
        /// </summary>
        public void AssignException(string errorMessage, Exception exception)
        {
            this.ErrorMessage = string.IsNullOrEmpty(errorMessage) ? Texts.ResultClassError : errorMessage;
            this.Details = exception == null ? string.Empty : exception.ToString();
        }

        /// <summary>
        /// Appends the current stack trace to Details.
        /// </summary>
        public void AddStackTraceToDetails()
        {
            if (this.Details.Length > 0)
            {
                this.Details += Environment.NewLine;
            }
            this.Details += Environment.StackTrace;
        }

        public override string ToString()
        {
            if (this.Details.Length == 0)
            {
                return this.ErrorMessage;
            }
            return this.ErrorMessage + Environment.NewLine + this.Details;
        }

        #endregion

        #region Operators

        /// <summary>
        /// true gives a successful result, false an error result.
        /// </summary>
        public static implicit operator ResultClass(bool success)
        {
            return new ResultClass(success);
        }

        /// <summary>
        /// A result is true when it holds no error message. A null result counts as false.
        /// </summary>
        public static implicit operator bool(ResultClass result)
        {
            return result != null && string.IsNullOrEmpty(result.ErrorMessage);
        }

        #endregion
    }
}
