/*
 * Declares three enums for online recording: the exchange steps, the recording commands and the
 * recording states, each numbered from zero in declared order.
 */
namespace MelriNo.Hmg4k.Device.OnlineRecording
{
	#region Enums

	public enum OnlineRecordingEnum
	{
		None,
		TransmitRecordingSettings,
		Prepare,
		ReceiveRecordingSettings,
		ReceiveChannelInformations,
		Start,
		ReceiveData,
		Restart,
		Stop
	}

	public enum RecordingCommandEnum
	{
		Data,
		ManualTrigger,
		Stop
	}

	public enum RecordingStateEnum
	{
		/// <summary>
		/// Error has value 0, so an uninitialized or default RecordingStateEnum reads as Error.
		/// </summary>
		Error,
		WaitForStartTrigger,
		WaitForTrigger,
		WaitForEndTrigger,
		Finished,
		AllFinished,
		NoRecording
	}
	#endregion
}
