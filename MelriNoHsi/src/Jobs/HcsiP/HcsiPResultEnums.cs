namespace MelriNo.Hsi.Jobs.HcsiP
{
	/// <summary>
	/// Result code (reply byte 0) of the EnableBootloader bulk message.
	/// </summary>
	public enum EnableBootloaderResultEnum : byte
	{
		Ok = 0,
		NotImplemented = 1,
		NotPossible = 2,
	}

	/// <summary>
	/// Result code (reply byte 0) of the SetDeviceTestId bulk message.
	/// </summary>
	public enum SetDeviceTestIdResultEnum : byte
	{
		Ok = 0,
		NotSaved = 1,
		NotWriteable = 2,
	}
}
