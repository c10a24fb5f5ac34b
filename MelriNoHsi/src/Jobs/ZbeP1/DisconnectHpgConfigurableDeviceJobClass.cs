/*
 * Leaves pass-through mode and then resets the connection state, running each step as an embedded
 * job. Exceptions from either step are discarded, so the reset is attempted even when the exit
 * fails. Neither step lets an exception escape this method.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class DisconnectHpgConfigurableDeviceJobClass : MultiJobClass
    {
        public DisconnectHpgConfigurableDeviceJobClass(DeviceClass device) : base(device) { }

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
            }


            // Reset the connection state variable
            try 
            { 
                embeddedJob = new ResetConnectionJobClass(device);
                embeddedJob.ExecuteEmbeddedBp(connection);
            }
            catch
            {
                // ignored exception
            }
        }
    }
}
