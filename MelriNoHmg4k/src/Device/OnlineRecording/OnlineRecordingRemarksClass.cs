namespace MelriNo.Hmg4k.Device.OnlineRecording
{
	using System.Collections.Generic;
	using Recording;

	/// <summary>
	///   Remarks of an online recording. A remark keeps the running number of its record, so it
	///   stays on its record while older records leave the ring buffer.
	/// </summary>
	public class OnlineRecordingRemarksClass : RemarksClass
	{
		/// <summary>
		///   Running number of the first visible record.
		/// </summary>
		private uint firstRecordNumber;

		/// <summary>
		///   Running record number of each remark.
		/// </summary>
		private readonly Dictionary<RemarkClass, uint> runningNumbers = new Dictionary<RemarkClass, uint>();

		/// <summary>
		///   Initializes a new instance of the <see cref="OnlineRecordingRemarksClass" /> class.
		/// </summary>
		public OnlineRecordingRemarksClass()
		{
		}

		/// <inheritdoc />
		public override RemarkClass Add(int recordNumber)
		{
			var remark = base.Add(recordNumber);
			runningNumbers[remark] = firstRecordNumber + (uint)recordNumber;
			return remark;
		} // Add

		/// <summary>
		///   Moves the remarks to the records now visible; remarks on records that left the ring
		///   buffer are deleted.
		/// </summary>
		/// <param name="currentRecordNumber">Running number of the next record.</param>
		/// <param name="recordCount">Number of visible records.</param>
		public void UpdateRecordNumber1(uint currentRecordNumber, int recordCount)
		{
			firstRecordNumber = currentRecordNumber - (uint)recordCount;

			for (var i = Count - 1; i >= 0; i--)
			{
				var remark = this[i];
				uint runningNumber;

				if (!runningNumbers.TryGetValue(remark, out runningNumber))
				{
					continue;
				}

				if (runningNumber < firstRecordNumber)
				{
					runningNumbers.Remove(remark);
					Delete(i);
				}
				else
				{
					remark.RecordNumber1 = (int)(runningNumber - firstRecordNumber);
				}
			}
		} // UpdateRecordNumber1
	} // OnlineRecordingRemarksClass
}
