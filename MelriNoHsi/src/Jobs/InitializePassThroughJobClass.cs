/*
 * Runs a device-information job and then, only for class 2 devices with the pass-through feature,
 * a port-count job over the same connection. The count is stored in PortCount, and any exception
 * from either job clears the device's sensor info.
 */
using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Reads device information and, when supported, the number of pass-through ports.
    /// </summary>
    public class InitializePassThroughJobClass : MultiJobClass
    {
        public byte PortCount
        {
            get;
            private set;
        }

        public InitializePassThroughJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // embeddedJob holds whichever job is currently running and is replaced before each
            // step.
            this.embeddedJob = new ReceiveInformationJobClass(this.device);
            try
            {            
                this.embeddedJob.ExecuteEmbeddedBp(connection);
                // Port count is only queried for class 2 devices advertising the pass-through
                // feature; otherwise it is 0.
                if (this.device.ClassNumber == 2 && (this.device.Features & FeaturesEnum.PassThrough) > 0)
                {
                    this.embeddedJob = new ReceivePassThroughModePortCountJobClass(this.device);
                    this.embeddedJob.ExecuteEmbeddedBp(connection);
                    // The cast matches the type assigned two lines above.
                    ReceivePassThroughModePortCountJobClass internalJob = (ReceivePassThroughModePortCountJobClass)this.embeddedJob;
                    this.PortCount = internalJob.PortCount;
                    // Returning here keeps the zero assignment below from overwriting the queried
                    // count.
                    return;
                }
                this.PortCount = 0;
            }
            catch (Exception)
            {
                // The exception is swallowed, so callers see only a null SensorInfo, and PortCount
                // keeps its previous value.
                this.device.SensorInfo = null;
            }
        }
    }
}
