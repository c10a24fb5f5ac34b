using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Job-ausführende Klasse für das Senden einer Escape-Sequenz an ein Gerät.
    /// </summary>
    public class TransmitEscSequenceJobClass : JobClass
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="device">Gerät</param>
        public TransmitEscSequenceJobClass(DeviceClass device)
            : base(device)
        {
            // intentionally blank
        }



        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            connection.TransmitEscSequence();
        }
    }
}
