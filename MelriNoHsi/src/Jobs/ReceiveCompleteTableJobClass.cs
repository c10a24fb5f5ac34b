using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job (selecting the table and reading its data) of the interface "Internal table".
    /// </summary>
    public class ReceiveCompleteTableJobClass : MultiJobClass
    {
        public ReceiveCompleteTableJobClass(DeviceClass device)
            : base(device)
        {
        }



        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {

            embeddedJob = new SelectTableJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);


            embeddedJob = new ReceiveTableDataJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        
        }

    }
}
