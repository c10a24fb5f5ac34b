namespace MelriNo.Hmg4k.Device.OnlineRecording
{
	using System.Collections.Generic;
	using Io;
	using Recording.Data;

	/// <summary>
	///   Recording data of an online recording. All series are ring buffers of the maximum record
	///   count which the device data are written into; UpdateCounts tells them which part is visible.
	/// </summary>
	public class OnlineRecordingDataClass : RecordingDataClass
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="OnlineRecordingDataClass" /> class
		///   from the meta data of the recording.
		/// </summary>
		/// <param name="recording">The online recording.</param>
		/// <param name="maxRecordCount">Maximum number of records in the ring buffers.</param>
		public OnlineRecordingDataClass(OnlineRecordingClass recording, int maxRecordCount)
			: base(recording)
		{
			var metaData = recording.MetaData;

			if (metaData.Time.IsIsochronous)
			{
				time = new OnlineIsochronousDataClass(metaData.Time.TicksPerSample, 0);
			}
			else
			{
				time = new OnlineTimeStampDataClass(maxRecordCount, metaData.Time.TicksPerSample);
			}

			state = new OnlineStateDataClass(metaData.State.Exists ? maxRecordCount : 0);

			channels = new List<ChannelDataClass>(metaData.Common.ChannelCount);
			for (var i = 0; i < metaData.Common.ChannelCount; i++)
			{
				channels.Add(new OnlineChannelDataClass(RecordingDataTypeEnum.Float32, maxRecordCount, metaData.GetChannel(i).Decimals, metaData.Common.HasMinMaxValues));
			}
		} // OnlineRecordingDataClass

		/// <summary>
		///   Reads the time data of one record. Isochronous records carry none; otherwise the
		///   record starts with an Int32 time stamp in samples.
		/// </summary>
		/// <param name="recordNumber">Index of the record in the ring buffers.</param>
		/// <param name="reader">The reader.</param>
		public void ReadTimeDataFromBuffer(int recordNumber, BufferReaderClass reader)
		{
			var timeStamps = time as OnlineTimeStampDataClass;

			if (timeStamps != null)
			{
				timeStamps.SetStamp(recordNumber, reader.ReadInt32());
			}
		} // ReadTimeDataFromBuffer

		/// <summary>
		///   Sets the visible part of the ring buffers.
		/// </summary>
		/// <param name="dataPos">Index of the first visible record in the ring buffers.</param>
		/// <param name="recordCount">Number of visible records.</param>
		/// <param name="recordNumberAtStart">Number of the visible record at time zero.</param>
		public void UpdateCounts(int dataPos, int recordCount, int recordNumberAtStart)
		{
			var isochronous = time as OnlineIsochronousDataClass;

			if (isochronous != null)
			{
				isochronous.SetVisibleRecordCount(recordCount);
				isochronous.SetRecordNumberAtZero(recordNumberAtStart);
			}
			else
			{
				(time as OnlineTimeStampDataClass).SetRecordCounts(dataPos, recordCount);
			}

			foreach (var channel in channels)
			{
				(channel as OnlineChannelDataClass).SetRecordCounts(dataPos, recordCount);
			}
		} // UpdateCounts
	} // OnlineRecordingDataClass

	/// <summary>
	///   State values of an online recording, written record by record into a ring buffer.
	/// </summary>
	public class OnlineStateDataClass : StateDataClass
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="OnlineStateDataClass" /> class.
		/// </summary>
		/// <param name="maxRecordCount">Maximum number of records; 0 if there is no state.</param>
		public OnlineStateDataClass(int maxRecordCount)
			: base(maxRecordCount)
		{
		}

		/// <summary>
		///   Sets the state value of a record.
		/// </summary>
		/// <param name="index">Index of the record in the ring buffer.</param>
		/// <param name="value">The state value.</param>
		public void SetStateValue(int index, int value)
		{
			data[index] = value;
		} // SetStateValue
	} // OnlineStateDataClass

	/// <summary>
	///   Time stamps of an online recording as ring buffer, in samples of the recording.
	/// </summary>
	internal class OnlineTimeStampDataClass : TimeDataClass
	{
		/// <summary>
		///   Ring buffer of the time stamps.
		/// </summary>
		private readonly int[] stamps;

		/// <summary>
		///   Seconds per sample.
		/// </summary>
		private readonly double secondsPerSample;

		/// <summary>
		///   Index of the first visible record.
		/// </summary>
		private int firstRecord;

		/// <summary>
		///   Number of visible records.
		/// </summary>
		private int count;

		/// <summary>
		///   Initializes a new instance of the <see cref="OnlineTimeStampDataClass" /> class.
		/// </summary>
		/// <param name="maxRecordCount">Maximum number of records in the ring buffer.</param>
		/// <param name="ticksPerSample">Ticks (1/10000 s) per sample.</param>
		public OnlineTimeStampDataClass(int maxRecordCount, int ticksPerSample)
		{
			stamps = new int[maxRecordCount];
			secondsPerSample = ticksPerSample / 10000.0;
		}

		/// <summary>
		///   Sets the time stamp of a record.
		/// </summary>
		/// <param name="index">Index of the record in the ring buffer.</param>
		/// <param name="stamp">Time stamp in samples.</param>
		public void SetStamp(int index, int stamp)
		{
			stamps[index] = stamp;
		}

		/// <summary>
		///   Sets the visible part of the ring buffer.
		/// </summary>
		/// <param name="firstRecord">Index of the first visible record.</param>
		/// <param name="visibleRecordCount">Number of visible records.</param>
		public void SetRecordCounts(int firstRecord, int visibleRecordCount)
		{
			this.firstRecord = firstRecord;
			count = System.Math.Min(visibleRecordCount, stamps.Length);
		}

		/// <inheritdoc />
		public override int Count => count;

		/// <inheritdoc />
		public override double GetValue(int index)
		{
			return stamps[(firstRecord + index) % stamps.Length] * secondsPerSample;
		}

		/// <inheritdoc />
		public override double[] GetNormalizedValues(int index, int count, RangeStruct range)
		{
			var values = new double[count];

			for (var i = 0; i < count; i++)
			{
				values[i] = (GetValue(index + i) - range.LowerValue) / range.Span;
			}

			return values;
		}

		/// <inheritdoc />
		public override void Adjust(int start, int count)
		{
			firstRecord = (firstRecord + start) % stamps.Length;
			this.count = count;
		}
	} // OnlineTimeStampDataClass
}
