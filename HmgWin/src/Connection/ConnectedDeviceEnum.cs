namespace MelriNo.HmgWin.Connection 
{
	/// <summary>
	/// Describes alle available device types.
	/// </summary>
	public enum ConnectedDeviceEnum 
	{
		/// <summary>
		/// Not connected.
		/// </summary>
		None,
		/// <summary>
		/// Is connected with some DAU of the HMG 4000.
		/// </summary>
		Hmg4k,
		/// <summary>
		/// Is connected with some DAU of the HMG 3000.
		/// </summary>
		Hmg3k,
		/// <summary>
		/// Carry out all operations with the smart Sensor.
		/// </summary>
		SmartSensor
	}
}
