using System;

namespace MelriNo.Update
{
    /// <summary>
    /// Carries the version that a finished update installed.
    /// </summary>
    public class SuccessEventArgs : EventArgs
    {
        public SuccessEventArgs(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }
    }
}
