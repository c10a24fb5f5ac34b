namespace MelriNo.Hmg4k.Device
{
	/// <summary>
	/// Definitions and constants of interfaces and channels.
	/// </summary>
	public class SensorConstantsClass
	{
		#region interface and channel definitions and constants

		// ReSharper disable InconsistentNaming

		/// <summary>
		/// Interface group: Analog sensors
		/// </summary>
		public const int AnalogSmartPortOffset = 0;

		/// <summary>
		/// Number of analog smart port interfaces.
		/// </summary>
		public const int AnalogSmartPortCount = 8;

		/// <summary>
		/// Interface group: Digital Ports
		/// </summary>
		public const int DigitalPortOffset = AnalogSmartPortOffset + AnalogSmartPortCount;

		/// <summary>
		/// Number of digital port interfaces.
		/// </summary>
		public const int DigitalPortCount = 2;

		/// <summary>
		/// Interface group: CAN ports
		/// </summary>
		public const int CanPortOffset = DigitalPortOffset + DigitalPortCount;

		/// <summary>
		/// Number of CAN port interfaces.
		/// </summary>
		public const int CanPortCount = 1;

		/// <summary>
		/// Interface group: Virtual ports
		/// </summary>
		public const int VirtualPortOffset = CanPortOffset + CanPortCount;

		/// <summary>
		/// Number of virtual port interfaces.
		/// </summary>
		public const int VirtualPortCount = 1;

		/// <summary>
		/// Number of all ports.
		/// </summary>
		public const int TotalPortCount = AnalogSmartPortCount + DigitalPortCount + CanPortCount + VirtualPortCount;

		// ReSharper restore InconsistentNaming


		/// <summary>
		/// Number of channels of a analog smart port.
		/// </summary>
		public const int MaxSmartChannelsPerPort = 32;

		/// <summary>
		/// Number of channels of a digital port.
		/// </summary>
		public const int DigitalChannelsPerPort = 1;

		/// <summary>
		/// Number of channels of a CAN port.
		/// </summary>
		public const int CanChannelsPerPort = 28;

		/// <summary>
		/// Number of channels of a virtual port.
		/// </summary>
		public const int VirtualChannelsPerPort = 4;

		/// <summary>
		/// Maximum number of channels of each port.
		/// </summary>
		public const int MaxChannelsPerPort = MaxSmartChannelsPerPort;

		/// <summary>
		/// Total number of predefined channels (<see cref="SensorChannelAssignmentClass"/>)
		/// </summary>
		public const int TotalChannelCount = AnalogSmartPortCount * MaxSmartChannelsPerPort + DigitalChannelsPerPort * DigitalPortCount +
		                                     CanChannelsPerPort * CanPortCount + VirtualChannelsPerPort * VirtualPortCount;

		/// <summary>
		/// Total number of encoded channel ids.
		/// All smart port use the lower indexes
		/// </summary>
		public const int EncodedChannelCount = MaxChannelsPerPort * TotalPortCount;

		#endregion
	}
}
