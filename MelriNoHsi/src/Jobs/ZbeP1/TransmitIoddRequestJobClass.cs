using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    /// <summary>
    /// Implementation of an ZbeP1 job.
    /// </summary>
    public class TransmitIoddRequestJobClass : TransmitIoLinkParameterJobClass
	{
		// PRIVATE STUFF ==========================================================================

		// PROPERTIES =============================================================================

        /// <summary>
        /// Name of the related IODD request parameter.
        /// </summary>
        public string Parameter { get; private set; }

        // CONSTRUCTORS ===========================================================================
		/// <summary>
		/// Prepare to transmit IO-Link parameter.
		/// </summary>
		/// <param name="device">ZBE P1</param>
		/// <param name="index">ISDU index of parameter to transmit.</param>
		/// <param name="subIndex">ISDU subtindex of parameter to transmit.</param>
		/// <param name="data">Transmit data.</param>
		/// <param name="count">Number of bytes in data to transmit.</param>
		/// <param name="parameter">Related IODD request parameter.></param>
		public TransmitIoddRequestJobClass(DeviceClass device, ushort index, byte subIndex, byte[] data, int count, string parameter) : base(device, index, subIndex, data, count, "TransmitIoddRequest")
		{
            // The base constructor receives the literal "TransmitIoddRequest" as its job name, so
            // JobName always reads that value here; the caller's parameter name is kept separately
            // in Parameter so both stay available.
            Parameter = parameter;
		}
	}
}
