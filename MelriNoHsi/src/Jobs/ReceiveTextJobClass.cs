/*
 * Job that fetches the texts a given device part asks for over a Bp connection and passes them to
 * that part through ProvideText. On HcsiP, the base method throws NotSupportedException.
 */
#region Using Directives


using MelriNo;
using MelriNo.Io;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;

#endregion

namespace MelriNo.Hsi.Jobs
    {
    public class ReceiveTextJobClass : JobClass
        {
        #region ReceiveTextJobClass(DeviceClass device, ITextSupport devicePart)

        public ReceiveTextJobClass(DeviceClass device, ITextSupport devicePart) : base(device)
            {
            // This part both supplies the text ids and receives the texts.
            this.devicePart = devicePart;
            }

        #endregion

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            ProvideText(connection, devicePart);
            }

        #endregion

        private ITextSupport devicePart;
        }
    }
