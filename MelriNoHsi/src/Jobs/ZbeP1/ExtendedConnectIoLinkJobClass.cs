/*
 * Brings the interface into an Io-Link connection. It first runs the disconnect sequence and the
 * initialization, then runs the Io-Link connect job only when the device reports class number 4. A
 * failed connect triggers another disconnect and is rethrown as a user error wrapping the original
 * exception. Any other class number is rejected with its own user error.
 */
using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ExtendedConnectIoLinkJobClass : MultiJobClass
    {
        public ExtendedConnectIoLinkJobClass(DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Disconnect old connections
            embeddedJob = new DisconnectHpgConfigurableDeviceJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            // Reset the Configurable Device Interface
            embeddedJob = new InitializeJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            if (device.ClassNumber == 4)
            {
                // Connect to Io-Link
                try
                {
                    embeddedJob = new ConnectIoLinkJobClass(device);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                }
                catch (Exception ex)
                {
                    // Disconnect old connections
                    try
                    {
                        embeddedJob = new DisconnectHpgConfigurableDeviceJobClass(device);
                        embeddedJob.ExecuteEmbeddedBp(connection);
                    }
                    finally
                    {
                        // Placed in finally so the wrapping error is raised even if the cleanup
                        // disconnect throws. In that case it replaces the cleanup's exception.
                        throw new UserException(Texts.ErrorDeviceNotConnectedToHpg3k + Texts.ErrorZbeP1Causes, ex);
                    }
                }
            }
            else
                throw new UserException(Texts.ErrorNoZbeP1);
        }
    }
}
