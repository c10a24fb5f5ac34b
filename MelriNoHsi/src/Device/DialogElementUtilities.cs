using System;
using System.Collections.Generic;
using static MelriNo.Io.ApplicationSettings;

namespace MelriNo.Hsi.Device
{
    /// \brief Utility functions for instances of DialogElementEnum.
    /// 
    public class DialogElementUtilities
    {
        /// \brief Return the number of bytes needed to store and represent a global dialog's UI element.
        /// \param dialogElement The UI element for which the required number of bytes is returned.
        /// \return Number of data bytes for selected dialogElement or 0 if unknown.
        public static int GetDataSize(DialogElementEnum dialogElement)
        {
            // Unknown elements give 0, so callers must treat 0 as an unsupported element rather
            // than an empty one.
            int s = 0;
            switch (dialogElement)
            {
                case DialogElementEnum.Int8:
                case DialogElementEnum.Uint8:
                case DialogElementEnum.Bool:
                // A list selection is stored as one byte, so at most 256 entries can be addressed.
                case DialogElementEnum.List:
                    s = 1;
                    break;
                case DialogElementEnum.Int16:
                case DialogElementEnum.Uint16:
                    s = 2;
                    break;
                case DialogElementEnum.Int32:
                case DialogElementEnum.Uint32:
                // Date, Time and DateTime share the 4-byte size of the 32-bit integers.
                case DialogElementEnum.Date:
                case DialogElementEnum.Time:
                case DialogElementEnum.Float32:
                case DialogElementEnum.DateTime:
                    s = 4;
                    break;
                case DialogElementEnum.Float64:
                    s = 8;
                    break;
                default:
                    s = 0;
                    break;
            }
            return s;
        }
    }
}
