using System;
using System.Threading;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    /// <summary>
    /// Brings the adapter into pass-through mode connected to an HSI sensor.
    /// </summary>
    public class ConnectHpgConfigurableDeviceJobClass : MultiJobClass
    {
        public ConnectHpgConfigurableDeviceJobClass(DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Exit pass through mode.
            try
            {
                embeddedJob = new ExitPassThroughModeJobClass(device);
                embeddedJob.ExecuteEmbeddedBp(connection);
            }
            catch 
            {
                // ignored exception
                // Try to reset the connection status.
            }

            // Reset the connection state variable
            embeddedJob = new ResetConnectionJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            // Reset the Configurable Device Interface
            embeddedJob = new InitializeJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            // Only class number 4 is accepted; any other value throws ErrorNoZbeP1.
            if (device.ClassNumber == 4)
            {
                // Connect to Hsi
                try
                {
                    embeddedJob = new ConnectHsiJobClass(device);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    // Enter pass through mode.
                    embeddedJob = new EnterPassThroughModeJobClass(device, 1);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    // Wait till HSI connection reset completely
                    Thread.Sleep(500);

                    // Reset the Configurable Device Interface again in pass through mode.
                    embeddedJob = new InitializeJobClass(device, true);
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
                        throw new UserException(Texts.ErrorDeviceNotConnectedToHpg3k + Texts.ErrorZbeP1Causes, ex);
                    }
                }
            }
            else
                throw new UserException(Texts.ErrorNoZbeP1);
        }
    }
}
