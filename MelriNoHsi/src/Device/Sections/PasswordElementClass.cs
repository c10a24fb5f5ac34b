/*
 * Password element that reuses the string element's storage, size and validation unchanged.
 */
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    public sealed class PasswordElementClass : StringElementClass
    {
    }
}
