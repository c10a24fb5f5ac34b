namespace MelriNo.Hmg4k.Device.OnlineRecording
{
	using Io;
	using Recording.Data;

	/// <summary>
	///   Device specific adaption of the recording data class.
	///   The major difference is in the internal buffering of the numerical data.
	/// </summary>
	public class OnlineChannelDataClass : ChannelDataClass
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="ChannelDataClass" /> class.
		/// </summary>
		/// <param name="dataType">Recording data type of the online value.</param>
		/// <param name="maxRecordCount">Maximum number of records in the recording buffer.</param>
		/// <param name="decimals">Number of decimals for formatting numerical values.</param>
		/// <param name="withMinMax">Set to true if minimum and maximum values are desired.</param>
		public OnlineChannelDataClass(RecordingDataTypeEnum dataType, int maxRecordCount, int decimals, bool withMinMax)
			: base(dataType, 0, 0, withMinMax)
		{
			Values = CreateValues(dataType, maxRecordCount, decimals);

			if (withMinMax == true)
			{
				MinValues = CreateValues(dataType, maxRecordCount, decimals);
				MaxValues = CreateValues(dataType, maxRecordCount, decimals);
			}
			else
			{
				MinValues = null;
				MaxValues = null;
			}
		} // ChannelDataClass

		/// <summary>
		///   Sets the channel data used for update of the view data.
		/// </summary>
		/// <param name="firstRecord">The index of the first visible record in the internal buffers.</param>
		/// <param name="visibleRecordCount">The number of the visible records in the internal buffer.</param>
		public void SetRecordCounts(int firstRecord, int visibleRecordCount)
		{
			if (Values is OnlineFloat32DataClass)
			{
				(Values as OnlineFloat32DataClass).SetRecordCounts(firstRecord, visibleRecordCount);

				if (MinValues != null)
				{
					(MinValues as OnlineFloat32DataClass).SetRecordCounts(firstRecord, visibleRecordCount);
				}

				if (MaxValues != null)
				{
					(MaxValues as OnlineFloat32DataClass).SetRecordCounts(firstRecord, visibleRecordCount);
				}
			}
		} // SetRecordCounts

		/// <summary>
		///   Creates the value array.
		/// </summary>
		/// <param name="dataType">Recording data type.</param>
		/// <param name="maxRecordCount">Maximum number of records.</param>
		/// <param name="decimals">Number of decimals for formatting numerical values.</param>
		/// <returns>
		///   <see cref="ValueDataClass" /> instance with type specific derivative of <see cref="ValueDataClass" />.
		/// </returns>
		/// <exception cref="System.Exception">Invalid data type</exception>
		private static ValueDataClass CreateValues(RecordingDataTypeEnum dataType, int maxRecordCount, int decimals)
		{
			ValueDataClass values = null;

			switch (dataType)
			{
				case RecordingDataTypeEnum.Int32:
					values = new Int32DataClass(maxRecordCount, decimals);
					break;
				case RecordingDataTypeEnum.Int64:
					values = new Int64DataClass(maxRecordCount, decimals);
					break;
				case RecordingDataTypeEnum.Float32:
					values = new OnlineFloat32DataClass(maxRecordCount, decimals);
					break;
				case RecordingDataTypeEnum.Float64:
					values = new Float64DataClass(maxRecordCount, decimals);
					break;
				default:
					throw new System.Exception("Invalid data type");
			}

			return values;
		} // CreateValues
	} // OnlineChannelDataClass

	/// <summary>
	///   Numerical data class for float data type internally implemented as ring buffer.
	/// </summary>
	/// <seealso cref="Recording.Data.ValueDataClass" />
	internal class OnlineFloat32DataClass : ValueDataClass
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="OnlineFloat32DataClass" /> class.
		/// </summary>
		/// <param name="maxRecordCount">Maximum number of records in the ring buffer.</param>
		/// <param name="decimals">The number of decimals for formatting numerical values.</param>
		public OnlineFloat32DataClass(int maxRecordCount, int decimals)
		{
			data = new float[maxRecordCount];
			this.decimals = decimals;
			firstRecord = 0;
			visibleRecordCount = 0;
		} // OnlineFloat32DataClass

		/// <summary>
		///   Sets the record counts.
		/// </summary>
		/// <param name="firstRecord">The index of the first visible record.</param>
		/// <param name="visibleRecordCount">The number of the visible records.</param>
		public void SetRecordCounts(int firstRecord, int visibleRecordCount)
		{
			this.firstRecord = firstRecord;
			this.visibleRecordCount = visibleRecordCount;
		} // SetRecordCounts

		/// <summary>
		///   Gets the number of data elements.
		/// </summary>
		/// <value>
		///   Number of data elements.
		/// </value>
		public override int Count => data.Length;

		/// <summary>
		///   Gets the value of a specific set of (normalized) indexes.
		/// </summary>
		/// <param name="index">The index in the numerical data.</param>
		/// <returns>
		///   Numerical value.
		/// </returns>
		public override double GetValue(int index)
		{
			return data[(firstRecord + index) % Count];
		} // GetValue

		/// <summary>
		///   Sets the float value.
		/// </summary>
		/// <param name="index">The index in the data array.</param>
		/// <param name="value">Value to be set into the data array.</param>
		public override void SetValue(int index, double value)
		{
			data[index] = (float)value;
		} // SetValue

		/// <summary>
		///   Gets a normalized data segment. No support for proxies and physical units are needed.
		/// </summary>
		/// <param name="index">Start index in the numerical data array..</param>
		/// <param name="count">Number of elements to return.</param>
		/// <param name="range">Required normalization range.</param>
		/// <returns>
		///   Array with normalized data.
		/// </returns>
		public override double[] GetNormalizedValues(int index, int count, RangeStruct range)
		{
			const double offset = 0;

			var values = new double[count];
			var span = range.Span;
			var min = range.LowerValue;

			for (var i = 0; i < count; i++)
			{
				values[i] = (((data[(firstRecord + index + i) % Count]) - min) / span) - offset;
			}

			return values;
		} // GetNormalizedValues

		/// <summary>
		///   Write the fixed record section.
		///   The array has to be brought in a natural order
		/// </summary>
		/// <param name="writer"><see cref="XmlWriterClass" /> Writer instance to use.</param>
		/// <param name="name">Name of the XML element.</param>
		public override void Write(XmlWriterClass writer, string name)
		{
			var temporaryArray = new float[visibleRecordCount];
			var availableRecordCount = System.Math.Min(Count - firstRecord, visibleRecordCount);

			System.Array.Copy(data, firstRecord, temporaryArray, 0, availableRecordCount);

			if (availableRecordCount < visibleRecordCount)
			{
				System.Array.Copy(data, 0, temporaryArray, availableRecordCount, visibleRecordCount - availableRecordCount);
			}

			writer.WriteSingleArrayElement(name, temporaryArray);
		} // Write

		/// <summary>
		///   Write the fixed record section.
		/// </summary>
		/// <param name="writer"><see cref="XmlWriterClass" /> Writer instance to use.</param>
		/// <param name="name">Name of the XML element.</param>
		/// <param name="startIndex">Zero based start index in the data array.</param>
		/// <param name="recordCount">Number of records to extract.</param>
		public override void WriteExtracted(XmlWriterClass writer, string name, int startIndex, int recordCount)
		{
			// reading direction not available with this datatyp
		} // WriteExtracted

		/// <summary>
		///   Reads the fixed record section.
		///   Don't interpret the content.
		/// </summary>
		/// <param name="reader"><see cref="XmlReaderClass" /> Reader instance to use.</param>
		/// <param name="name">Name of the XML element.</param>
		public override void Read(XmlReaderClass reader, string name)
		{
			reader.ReadSingleArrayElement(name, data);
		} // Read

		/// <summary>
		///   Ring buffer.
		/// </summary>
		private float[] data;

		/// <summary>
		///   Index of the first visible record.
		/// </summary>
		private int firstRecord;

		/// <summary>
		///   Number of visible records.
		/// </summary>
		private int visibleRecordCount;
	} // OnlineFloat32DataClass

	/// <summary>
	///   Device specific implementation of isochronous data.
	/// </summary>
	/// <seealso cref="Recording.Data.IsochronousDataClass" />
	internal class OnlineIsochronousDataClass : IsochronousDataClass
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="OnlineIsochronousDataClass" /> class.
		/// </summary>
		/// <param name="ticksPerSample">Distance between to succeeding timestamps.</param>
		/// <param name="count">Number of samples.</param>
		public OnlineIsochronousDataClass(int ticksPerSample, int count)
			: base(count, ticksPerSample, 0)
		{
		}

		/// <summary>
		///   Sets the number of visible records at the supplier (thread synchronized trust level).
		/// </summary>
		/// <param name="visibleRecordCount">The number of visible records.</param>
		public void SetVisibleRecordCount(int visibleRecordCount)
		{
			count = visibleRecordCount;
		}

		/// <summary>
		///   Sets the record number at zero.
		/// </summary>
		/// <param name="recordNumberAtZero">The record number at zero.</param>
		internal void SetRecordNumberAtZero(int recordNumberAtZero)
		{
			this.recordNumberAtZero = recordNumberAtZero;
		}
	} // OnlineIsochronousDataClass
}
