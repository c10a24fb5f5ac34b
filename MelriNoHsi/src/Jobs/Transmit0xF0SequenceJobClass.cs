using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Job-ausführende Klasse für das Senden einer Sequenz aus 0xF0-Bytes nach der BP-Sync-Wort-Seqenz.
    /// </summary>
    public class Transmit0xF0SequenceJobClass : JobClass
    {
        private int count;
        private int delay;



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="device">Gerät</param>
        /// <param name="count">Beschreibt 'count'.</param>
        /// <param name="delay">Beschreibt 'delay'.</param>
        public Transmit0xF0SequenceJobClass(DeviceClass device, int count, int delay)
            :base(device)
        {
            this.count = count;
            this.delay = delay;
        }



        /// <summary>
        /// Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            connection.Transmit0xF0Sequence(count, delay);
        }
    }
}
