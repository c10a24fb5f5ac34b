/*
 * Exception carrying a message plus a Details text. Constructors without a details argument set
 * Details to an empty string, so it is not left null.
 */
using System;


namespace MelriNo
{
    public class UserException : ApplicationException
    {
        public string Details { get; private set; }

        public UserException(string message)
            : base(message)
        {
            Details = "";
        }

        public UserException(string message, string details)
            : base(message)
        {
            this.Details = details;
        }

        public UserException(string message, Exception innerException)
            : base(message, innerException)
        {
            Details = "";
        }

        public UserException(string message, string details, Exception innerException)
            : base(message, innerException)
        {
            Details = details;
        }

        /// <summary>
        /// Takes both the message and Details from the result. A null result throws
        /// NullReferenceException while the base constructor's argument is evaluated.
        /// </summary>
        public UserException(ResultClass result)
            : base(result.ErrorMessage)
        {
            Details = result.Details;
        }
    }
}
