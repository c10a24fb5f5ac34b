using System;

namespace MelriNo.Forms
{
    /// <summary>
    /// The user interface languages an application supports, combinable as flags.
    /// </summary>
    [Flags]
    public enum UiLanguageEnum
    {
        English = 1,
        German = 2
    }
}
