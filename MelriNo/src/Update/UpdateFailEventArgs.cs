/*
 * Carries an error title and message for an update failure event; both are set only through the
 * constructor.
 */
using System;

namespace MelriNo.Update
{
    public class UpdateFailEventArgs : EventArgs
    {
        public UpdateFailEventArgs(string errorTitle, string errorMessage)
        {
            ErrorTitle = errorTitle;
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }

        public string ErrorTitle { get; private set; }
    }
}
