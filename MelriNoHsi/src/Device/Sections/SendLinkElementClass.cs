/*
 * Link element subtype that adds nothing to LinkElementClass's behaviour.
 */
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    public sealed class SendLinkElementClass : LinkElementClass
    {
    }
}
