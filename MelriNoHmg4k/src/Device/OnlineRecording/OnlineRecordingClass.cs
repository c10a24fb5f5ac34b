/*
 * Builds and feeds a live recording from a measuring device, with channels, time axis and views
 * set up from that device's configuration. Init writes generated metadata, view and favorites XML
 * into one memory stream and reads each back through the shared loaders, then creates the data
 * store sized to maxRecordCount. UpdateData is called repeatedly with device buffers; it decodes a
 * status word, stores new records in a ring buffer, mirrors the latest values into the device, and
 * moves the zero time and visible time range. CreateInfos, through Finish, assembles the info text
 * from metadata, trigger source and event set. GetStateText and GetTriggerStateText turn the last
 * decoded status into display texts.
 */
namespace MelriNo.Hmg4k.Device.OnlineRecording {
	using Configurations;
	using MelriNo.Recording.Data;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using MelriNo.Recording.View;

	/// <summary>
	/// Class implements an online recording.
	/// </summary>
	public class OnlineRecordingClass : MelriNo.Recording.RecordingClass {

		/// <summary>
		/// Default colors for corresponding views.
		/// </summary>
		private readonly uint[] DefaultColors = {
			0xFFFF0000, // red,
			0xFF0000FF, // blue,
			0xFF00DD00, // green
			0xFFFF00FF, // magenta
			0xFF00FFFF, // cyan
			0xFFFF8888, // light red
			0xFF8888FF, // light blue
			0xFFFF88FF, // light magenta
		};

		/// <summary>
		/// Must equal the length of DefaultColors, because channel colors are picked with
		/// channelNumber % DefaultColorsCount; channel 9 gets index 1.
		/// </summary>
		const int DefaultColorsCount = 8;
		/// <summary>
		/// Maps a tick count from TimeListClass.GetTicks to its display text; CreateInfos looks up
		/// ticksPerSample here for the sample interval text.
		/// </summary>
		private readonly Dictionary<double, String> timeSpanList;
		private OnlineRecordingDataClass data;
		/// <summary>
		/// Write position in the ring buffer; UpdateData wraps it to 0 when it reaches
		/// maxRecordCount.
		/// </summary>
		private int recordNumber;
		/// <summary>
		/// Counts every record received since StartOnlineRecording without wrapping, unlike
		/// recordNumber; it is passed to the remarks on each update.
		/// </summary>
		private uint currentRecordNumber = 0;
		private readonly OnlineRecordingRemarksClass remarks;

		/// <summary>
		/// Time range built in WriteTimeViewToXml; UpdateData restores it whenever zoom is off and
		/// the view range has drifted from it.
		/// </summary>
		private RangeStruct savedCurrentRange;
		/// <summary>
		/// Returns the real record number for xy-curves at current online record.
		/// </summary>
		public uint CurrentRecordNumber {
			get {
				return currentRecordNumber;
			}
		}
		private Hmg4kDeviceClass device;

		/// <summary>
		/// Sample interval in ticks; elsewhere divided by 10000 to get the per-record step of the
		/// time axis.
		/// </summary>
		private int ticksPerSample;
		/// <summary>
		/// Written as the state Key in the metadata XML and reused by ReInit.
		/// </summary>
		private uint stateKey;
		/// <summary>
		/// Ring buffer capacity; UpdateData lowers it to the final record count once a recording
		/// finishes.
		/// </summary>
		private int maxRecordCount;
		/// <summary>
		/// Index of the record that sits at time zero; non-zero only when the recording mode is 2
		/// and triggers exist.
		/// </summary>
		private int recordNumberAtZero;
		/// <summary>
		/// Steers which text GetStateText shows when only the end condition bit is set; Init sets
		/// it to true.
		/// </summary>
		private bool prefereEndMessage;
		/// <summary>
		/// Shifts the zero time by deltaRecordCount * ticksPerSample / 10000 seconds from now; for
		/// ticksPerSample 10000 and deltaRecordCount -100 that is 100 seconds in the past.
		/// </summary>
		private void UpdateDateTimeAtZero(int deltaRecordCount) {
			float deltaSeconds = deltaRecordCount * (((float)this.ticksPerSample) / 10000);
			MetaData.Time.DateTimeAtZero = DateTime.Now.AddSeconds(deltaSeconds);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OnlineRecordingClass"/> class.
		/// </summary>
		public OnlineRecordingClass() : base() {
			// The metadata object is created before anything else, because Init later reads the
			// generated XML into it.
			MetaData = new MelriNo.Recording.Data.RecordingMetaDataClass(this);
			ZoomActive = false;
			timeSpanList = new Dictionary<double, string>();
			FillTimeSpanList();
			remarks = new OnlineRecordingRemarksClass();
			isRunning = true;
			WithRemarks = false;
		}
		/// <summary>
		/// Fills 35 entries whose keys come from GetTicks(1) to GetTicks(35); Dictionary.Add throws
		/// if two of those tick values are equal.
		/// </summary>
		private void FillTimeSpanList() {
			timeSpanList.Add(TimeListClass.GetTicks(1), Texts.CommonTimeSpanList01);
			timeSpanList.Add(TimeListClass.GetTicks(2), Texts.CommonTimeSpanList02);
			timeSpanList.Add(TimeListClass.GetTicks(3), Texts.CommonTimeSpanList03);
			timeSpanList.Add(TimeListClass.GetTicks(4), Texts.CommonTimeSpanList04);
			timeSpanList.Add(TimeListClass.GetTicks(5), Texts.CommonTimeSpanList05);
			timeSpanList.Add(TimeListClass.GetTicks(6), Texts.CommonTimeSpanList06);
			timeSpanList.Add(TimeListClass.GetTicks(7), Texts.CommonTimeSpanList07);
			timeSpanList.Add(TimeListClass.GetTicks(8), Texts.CommonTimeSpanList08);
			timeSpanList.Add(TimeListClass.GetTicks(9), Texts.CommonTimeSpanList09);
			timeSpanList.Add(TimeListClass.GetTicks(10), Texts.CommonTimeSpanList10);
			timeSpanList.Add(TimeListClass.GetTicks(11), Texts.CommonTimeSpanList11);
			timeSpanList.Add(TimeListClass.GetTicks(12), Texts.CommonTimeSpanList12);
			timeSpanList.Add(TimeListClass.GetTicks(13), Texts.CommonTimeSpanList13);
			timeSpanList.Add(TimeListClass.GetTicks(14), Texts.CommonTimeSpanList14);
			timeSpanList.Add(TimeListClass.GetTicks(15), Texts.CommonTimeSpanList15);
			timeSpanList.Add(TimeListClass.GetTicks(16), Texts.CommonTimeSpanList16);
			timeSpanList.Add(TimeListClass.GetTicks(17), Texts.CommonTimeSpanList17);
			timeSpanList.Add(TimeListClass.GetTicks(18), Texts.CommonTimeSpanList18);
			timeSpanList.Add(TimeListClass.GetTicks(19), Texts.CommonTimeSpanList19);
			timeSpanList.Add(TimeListClass.GetTicks(20), Texts.CommonTimeSpanList20);
			timeSpanList.Add(TimeListClass.GetTicks(21), Texts.CommonTimeSpanList21);
			timeSpanList.Add(TimeListClass.GetTicks(22), Texts.CommonTimeSpanList22);
			timeSpanList.Add(TimeListClass.GetTicks(23), Texts.CommonTimeSpanList23);
			timeSpanList.Add(TimeListClass.GetTicks(24), Texts.CommonTimeSpanList24);
			timeSpanList.Add(TimeListClass.GetTicks(25), Texts.CommonTimeSpanList25);
			timeSpanList.Add(TimeListClass.GetTicks(26), Texts.CommonTimeSpanList26);
			timeSpanList.Add(TimeListClass.GetTicks(27), Texts.CommonTimeSpanList27);
			timeSpanList.Add(TimeListClass.GetTicks(28), Texts.CommonTimeSpanList28);
			timeSpanList.Add(TimeListClass.GetTicks(29), Texts.CommonTimeSpanList29);
			timeSpanList.Add(TimeListClass.GetTicks(30), Texts.CommonTimeSpanList30);
			timeSpanList.Add(TimeListClass.GetTicks(31), Texts.CommonTimeSpanList31);
			timeSpanList.Add(TimeListClass.GetTicks(32), Texts.CommonTimeSpanList32);
			timeSpanList.Add(TimeListClass.GetTicks(33), Texts.CommonTimeSpanList33);
			timeSpanList.Add(TimeListClass.GetTicks(34), Texts.CommonTimeSpanList34);
			timeSpanList.Add(TimeListClass.GetTicks(35), Texts.CommonTimeSpanList35);
		}

		///<inheritdoc/>
		protected override MelriNo.Recording.Data.RecordingDataClass GetData() {
			return data;
		}

		///<inheritdoc/>
		protected override MelriNo.Recording.RemarksClass GetRemarks() {
			return remarks;
		}

		/// <summary>
		/// Gets or sets a value indicating whether zoom is active.
		/// </summary>
		/// <value><c>true</c> if zoom is active; otherwise, <c>false</c>.</value>
		public bool ZoomActive { get; set; }

		/// <summary>
		/// Does rerinitilize the recording.
		/// </summary>
		public void ReInit() {
			// Repeats Init with the values stored by the last Init call, so Init must have run
			// first or device is null.
			Init(device, stateKey, ticksPerSample, maxRecordCount);
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="device">Device data.</param>
		/// <param name="stateKey">The state key for this recording.</param>
		/// <param name="ticksPerSample">Ticks per sample.</param>
		/// <param name="maxRecordCount">Max. count of records for this recording.</param>
		/// <exception cref="OutOfMemoryException">Throwns if memory for initialisation is not enough.</exception>
		public void Init(Hmg4kDeviceClass device, uint stateKey, int ticksPerSample, int maxRecordCount) {
			// The fields are set first because the XML writer callbacks below read device,
			// ticksPerSample, stateKey and maxRecordCount.
			this.device = device;
			this.ticksPerSample = ticksPerSample;
			this.stateKey = stateKey;
			this.maxRecordCount = maxRecordCount;
			this.recordNumberAtZero = 0;
			// The zero record is TriggerPosition * 0.1 of the capacity; TriggerPosition 3 with
			// 1000 records gives 300, so 300 records lie before time zero.
			if (device.RecordingConfiguration.RecordingMode == 2) {
				if (device.RecordingConfiguration.EventSet.Trigger.HasTriggers()) {
					recordNumberAtZero = (int)(device.RecordingConfiguration.EventSet.TriggerPosition * 0.1 * maxRecordCount);
				}
			}
			this.prefereEndMessage = true;
			// One stream serves three write and read rounds; each write starts at position 0 and
			// is rewound before the matching loader reads it back. Metadata must be loaded before
			// the views, since the view XML loops over MetaData.Common.ChannelCount.
			MemoryStream stream = new MemoryStream();
			var result = MelriNo.Io.XmlWriterClass.SaveToBinaryStream(stream, WriteMetaDataToXml);
			stream.Seek(0, SeekOrigin.Begin);
			result = MelriNo.Io.XmlReaderClass.LoadFromBinaryStream(stream, MetaData.ReadFromXml);
			stream.Seek(0, SeekOrigin.Begin);
			result = MelriNo.Io.XmlWriterClass.SaveToBinaryStream(stream, WriteViewManagerToXml);
			stream.Seek(0, SeekOrigin.Begin);
			result = MelriNo.Io.XmlReaderClass.LoadFromBinaryStream(stream, ViewManager.ReadFromXml);
			stream.Seek(0, SeekOrigin.Begin);
			result = MelriNo.Io.XmlWriterClass.SaveToBinaryStream(stream, WriteFavoritesToXml);
			stream.Seek(0, SeekOrigin.Begin);
			result = MelriNo.Io.XmlReaderClass.LoadFromBinaryStream(stream, Favorites.ReadFromXml);

			// The data store is created only after metadata is loaded, so it can see the channel
			// count and time notation; SetData then binds the views to it.
			data = new OnlineRecordingDataClass(this, maxRecordCount);
			ViewManager.SetData(true);
			// Replaces the DateTimeAtZero written as DateTime.Now in the metadata XML with now
			// shifted by recordNumberAtZero records.
			UpdateDateTimeAtZero(recordNumberAtZero);
		}

		/// <summary>
		/// Produces a single view with no tabs or rows; the reader side expects the Count attribute
		/// to match the number of View elements written.
		/// </summary>
		private void WriteViewManagerToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("Views", true);
			writer.WriteInt32Attribute("Count", 1);
			writer.WriteEnum32Element("Layout", SheetLayoutEnum.NoTabsAndRows);
			this.WriteViewToXml(writer);
			writer.WriteEndElement(true);
		}

		private void WriteViewToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("View", false);
			this.WriteCommonViewToXml(writer);
			this.WriteTimeViewToXml(writer);
			this.WriteStateViewToXml(writer);
			// Channel count comes from the already loaded metadata, not from the device, so it
			// matches the channels defined in the metadata XML.
			for (int i = 0; i < this.MetaData.Common.ChannelCount; i++) {
				this.WriteChannelViewDataToXml(i, writer);
			}
			writer.WriteEndElement(false);
		}

		/// <summary>
		/// Writes the channel view data to XML.
		/// </summary>
		/// <param name="channelNumber">The channel number.</param>
		/// <param name="writer">Writer to write the xml element.</param>
		protected void WriteChannelViewDataToXml(int channelNumber, MelriNo.Io.XmlWriterClass writer) {
			// Each channel view starts at the channel's full measuring range, visible, without
			// min/max display.
			var channelMetaData = this.device.GetMeasurementChannelInformation(channelNumber);
			writer.WriteStartElement("Channel");
			writer.WriteRangeElement("CurrentRange", channelMetaData.Range);
			writer.WriteBoolean32Element("Visible", true);
			writer.WriteColorElement("Color", DefaultColors[channelNumber % DefaultColorsCount]);
			writer.WriteEnum32Element("MinMaxValues", MelriNo.Recording.MinMaxVisibleEnum.None);
			// Only channel 0 gets a left scale; no channel gets a right scale.
			bool leftScale = channelNumber == 0;
			bool rightScale = false;
			writer.WriteBoolean32Element("LeftScale", leftScale);
			writer.WriteBoolean32Element("RightScale", rightScale);
			writer.WriteInt32Element("Gap", 0);
			writer.WriteEndElement();
		}
		private void WriteStateViewToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("State");
			writer.WriteBoolean32Element("Visible", false);
			writer.WriteEndElement();
		}
		private void WriteTimeViewToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("Time");
			RangeStruct range;
			// In mode 3 the range runs from 0 to the configured maximum duration; otherwise it
			// spans the ring buffer around the zero record.
			if (device.RecordingConfiguration.RecordingMode == 3) {
				double currentRangeUpper = TimeListClass.GetTicks(device.RecordingConfiguration.MaxDuration) / 10000L;
				range = new RangeStruct(0, currentRangeUpper);
			} else {
				// ms is the time per record; with ticksPerSample 10000, recordNumberAtZero 300 and
				// maxRecordCount 1000 the range is -300 to 699.
				double ms = (double)ticksPerSample / 10000d;
				range = new RangeStruct(ms * recordNumberAtZero * -1, ms * (maxRecordCount - recordNumberAtZero - 1));
			}
			// Stored so UpdateData can reset the view to this initial range when zoom is switched
			// off.
			savedCurrentRange = range;
			writer.WriteRangeElement("CurrentRange", range);
			writer.WriteBoolean32Element("Absolute", false);
			writer.WriteBoolean32Element("Automatic", true);
			writer.WriteEnum32Element("TimeFormat", TimeSpanFormatEnum.hms_ms);
			writer.WriteInt32Element("Decimals", (int)2);
			writer.WriteEndElement();
		}
		private void WriteCommonViewToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("Common");
			writer.WriteBoolean32Element("XyGraphic", false);
			writer.WriteInt32Element("XChannel", -1);
			writer.WriteEnum32Element("MinMaxValues", MelriNo.Recording.MinMaxVisibleEnum.None);
			writer.WriteEndElement();
		}
		private void WriteFavoritesToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("Favorites", true);
			writer.WriteInt32Attribute("Count", 0);
			writer.WriteEndElement(true);
		}
		private void WriteMetaDataToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("MetaData", true);
			this.WriteCommenMetaDataToXml(writer);
			this.WriteTimeMetaDataToXml(writer);
			this.WriteStateMetaDataToXml(writer);
			// Channel count is taken from the device here; the common block written just before
			// records the same count.
			for (int i = 0; i < device.MeasurementChannelCount; i++) {
				WriteChannelMetaData(i, writer);
			}
			writer.WriteEndElement(true);
		}
		private void WriteChannelMetaData(int index, MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("Channel");
			// Each value is fetched again through GetMeasurementChannelInformation for the same
			// index.
			writer.WriteStringElement("ChannelId", device.GetMeasurementChannelInformation(index).Id, 7);
			writer.WriteStringElement("Caption", device.GetMeasurementChannelInformation(index).Name, 31);
			writer.WriteRangeElement("MeasuringRange", device.GetMeasurementChannelInformation(index).Range);
			writer.WriteInt32Element("Decimals", device.GetMeasurementChannelInformation(index).Decimals);
			writer.WriteStringElement("Unit", device.GetMeasurementChannelInformation(index).Unit, 13);
			writer.WriteEnum32Element("DataType", RecordingDataTypeEnum.Single);
			writer.WriteInt32Element("Gap", 0);
			writer.WriteEndElement();
		}
		private void WriteStateMetaDataToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("State");
			RecordingConfigurationClass recconfig = device.RecordingConfiguration;
			// Exists is true only in mode 3; UpdateData then expects one extra Int32 state value
			// per record.
			bool exists = recconfig.RecordingMode == 3;
			writer.WriteBoolean32Element("Exists", exists);
			writer.WriteUInt32Element("Key", stateKey);
			writer.WriteEndElement();
		}
		private void WriteTimeMetaDataToXml(MelriNo.Io.XmlWriterClass writer) {
			RecordingConfigurationClass recconfig = device.RecordingConfiguration;

			TimeNotationEnum notation = TimeNotationEnum.Isochronous;
			RecordingDataTypeEnum dataType = RecordingDataTypeEnum.Double;
			// Mode 3 switches the time axis to time stamps; every other mode is isochronous, which
			// changes the record header UpdateData reads.
			if (recconfig.RecordingMode == 3) {
				notation = TimeNotationEnum.TimeStamps;
			}
			writer.WriteStartElement("Time");
			writer.WriteEnum32Element("Notation", notation);
			writer.WriteInt32Element("TicksPerSample", this.ticksPerSample);
			writer.WriteInt32Element("RecordNumberAtZero", this.recordNumberAtZero);
			// This timestamp is later overwritten by UpdateDateTimeAtZero at the end of Init.
			writer.WriteDateTimeElement("DateTimeAtZero", System.DateTime.Now);
			writer.WriteEnum32Element("DataType", dataType);
			writer.WriteEndElement();
		}
		private void WriteCommenMetaDataToXml(MelriNo.Io.XmlWriterClass writer) {
			writer.WriteStartElement("Common");
			writer.WriteInt32Element("ChannelCount", device.MeasurementChannelCount);
			writer.WriteInt32Element("RecordCount", (int)0);
			bool hasMinMax = false;
			// Min/max values exist only in mode 3 with LogDataMode 1; when set, UpdateData reads
			// two extra singles per channel and record.
			if (this.device.RecordingConfiguration.RecordingMode == 3) {
				hasMinMax = device.RecordingConfiguration.LogDataMode == 1;
			}
			writer.WriteBoolean32Element("MinMaxValues", hasMinMax);
			writer.WriteDateTimeElement("StartTime", System.DateTime.Now);
			writer.WriteStringElement("Info", "");
			writer.WriteStringElement("Comment", "");
			writer.WriteEndElement();
		}

		/// <summary>
		/// Finishs this instance.
		/// </summary>
		/// <param name="error">if set to <c>true</c> [error].</param>
		public void Finish(bool error) {
			// Builds the info text from the current metadata and the last decoded state, so it
			// should run after the final UpdateData.
			MetaData.Common.SetInfo(CreateInfos(error));
		}

		/// <summary>
		/// Order of sections: optional hint header with error lines, common info, trigger source,
		/// device, optional event set, then one line per channel.
		/// </summary>
		private string CreateInfos(bool error) {
			StringBuilder sb = new StringBuilder();
			if (error) {
				sb.AppendLine(Texts.RecInfoHeadHint);
				sb.AppendLine(Texts.RecordingError);
			}

			// The hint header is written once; if the error block already wrote it, a blank line
			// separates the sensor error line instead.
			if (HasChannelValueError()) {
				if (!error) {
					sb.AppendLine(Texts.RecInfoHeadHint);
				}
				else {
					sb.AppendLine();
				}
				sb.AppendLine(Texts.RecSensorError);
			}

			sb.AppendLine(Texts.RecInfoHeadCommon);
			if (MetaData.Time.Notation == TimeNotationEnum.NoTime) {
				sb.AppendLine(Texts.RecInfoTypeNoTime);
			}
			else if (MetaData.Time.Notation == TimeNotationEnum.TimeStamps) {
				sb.AppendLine(Texts.RecInfoTypeTimeStamps);
			}
			else {
				String timeSpan = "";
				// Keys are compared to ticksPerSample by exact equality; only an exact match
				// yields a text from the list.
				foreach (double mykey in timeSpanList.Keys) {
					if (mykey == ticksPerSample) {
						timeSpan = timeSpanList[mykey];
						break;
					}
				}
				// Fallback shows the interval in seconds; ticksPerSample 25000 gives "2.5 s", with
				// the decimal separator of the current culture.
				if (timeSpan == "") {
					timeSpan = (ticksPerSample / 10000d).ToString();
					timeSpan += " s";
				}
				timeSpan = string.Format(Texts.RecInfoTypeIsochronous, timeSpan);
				sb.AppendLine(GetListItem(timeSpan));
			}
			String channelRecords;
			// The plural template is used for more than one channel and the singular one
			// otherwise, including zero channels.
			if (MetaData.Common.ChannelCount > 1) {
				channelRecords = Texts.RecInfoChannelRecords2;
			}
			else {
				channelRecords = Texts.RecInfoChannelRecords1;
			}
			channelRecords = string.Format(channelRecords, MetaData.Common.ChannelCount, MetaData.Common.RecordCount);
			sb.AppendLine(GetListItem(channelRecords));
			var startTimeInfos = string.Format(Texts.RecInfoStartedAt, MetaData.Common.StartTime);
			sb.AppendLine(GetListItem(startTimeInfos));
			string durationText = Texts.MvRecStatusDuration;
			durationText += ": ";
			durationText += Duration.FormatTimeSpan(ViewManager.SelectedView.Time.DefaultTimeSpanFormat, ViewManager.SelectedView.Time.DefaultTimeSpanDecimals);
			sb.AppendLine(GetListItem(durationText));

			// Trigger sources 1 to 6 each add one line; any other value, such as 0, adds none.
			if (this.TriggerSource == 6) {
				sb.AppendLine(GetListItem(Texts.RecInfoManualTrigger));
			}
			else if (this.TriggerSource == 5) {
				sb.AppendLine(GetListItem(Texts.RecInfoTimeTrigger));
			}
			else if (this.TriggerSource == 1) {
				sb.AppendLine(GetListItem(string.Format(Texts.RecInfoTrigger, 1)));
			}
			else if (this.TriggerSource == 2) {
				sb.AppendLine(GetListItem(string.Format(Texts.RecInfoTrigger, 2)));
			}
			else if (this.TriggerSource == 3) {
				sb.AppendLine(GetListItem(string.Format(Texts.RecInfoTrigger, 3)));
			}
			else if (this.TriggerSource == 4) {
				sb.AppendLine(GetListItem(string.Format(Texts.RecInfoTrigger, 4)));
			}

			String recordedWithInfos = Texts.RecInfoRecordedWith;
			recordedWithInfos = string.Format(recordedWithInfos, device.DeviceId.Value);
			sb.AppendLine(GetListItem(recordedWithInfos));

			RecordingConfigurationClass recordingConfig = device.RecordingConfiguration;
			// Event set details are listed only for recording modes 2 and 3.
			if (recordingConfig.RecordingMode == 2 || recordingConfig.RecordingMode == 3) {
				sb.Append(this.InsertEventSetInfos(recordingConfig.EventSet));
			}
			sb.AppendLine(Texts.RecInfoHeadChannels);
			// Each line shows the channel id, name, measuring range formatted to the channel's
			// decimals, and unit, ending in CRLF.
			for (int i = 0; i < MetaData.Common.ChannelCount; i++) {
				ChannelMetaDataClass channelMetaData = MetaData.GetChannel(i);
				sb.Append("* ");
				sb.Append(Texts.MvChannel + " ");
				sb.Append(channelMetaData.ChannelId);
				sb.Append(": ");
				sb.Append(channelMetaData.Name);
				sb.Append("  ");
				sb.Append(channelMetaData.MeasuringRange.LowerValue.Format(channelMetaData.Decimals) + " ");
				sb.Append(Texts.CommonRangeTo + " ");
				sb.Append(channelMetaData.MeasuringRange.UpperValue.Format(channelMetaData.Decimals) + " ");
				sb.Append(channelMetaData.Unit + "\r\n");
			}
			return sb.ToString();
		}


		/// <summary>
		/// Lists the begin and end conditions, each trigger event numbered from 1, and the trigger
		/// combination text.
		/// </summary>
		private String InsertEventSetInfos(RecordingEventSetClass eventSet) {
			StringBuilder sb = new StringBuilder();
			String text = "";
			sb.AppendLine(Texts.RecInfoHeadEvents);

			sb.AppendLine(Texts.RecInfoEventConditions);

			sb.Append("* ");
			sb.Append(Texts.MvRecEventSetBeginCondition);
			sb.AppendLine(this.InsertEventInfo(false, eventSet.BeginEvent));

			sb.Append("*");
			sb.Append(Texts.MvRecEventSetEndCondition);
			sb.Append(this.InsertEventInfo(false, eventSet.EndEvent));
			sb.AppendLine();

			sb.AppendLine(Texts.RecInfoEventTriggerEvents);

			// Every entry of Trigger.Events is listed, including disabled ones, which
			// InsertEventInfo marks as disabled.
			for (int i = 0; i < eventSet.Trigger.Events.Length; i++) {
				text = Texts.RecInfoEventTrigger + " ";
				text += (i + 1);
				sb.Append(GetListItem(text));
				sb.Append(this.InsertEventInfo(true, eventSet.Trigger.Events[i]));
				sb.AppendLine();
			}

			sb.Append("*");
			sb.Append(Texts.RecInfoEventTriggerOperation);
			sb.Append(": ");
			// Combination values 0 to 4 have texts; other values leave the line after ": " without
			// a line break.
			switch (eventSet.Trigger.EventCombination) {
			case 0:
				sb.AppendLine(Texts.MvRecTriggerOperation0);
				break;
			case 1:
				sb.AppendLine(Texts.MvRecTriggerOperation1);
				break;
			case 2:
				sb.AppendLine(Texts.MvRecTriggerOperation2);
				break;
			case 3:
				sb.AppendLine(Texts.MvRecTriggerOperation3);
				break;
			case 4:
				sb.AppendLine(Texts.MvRecTriggerOperation4);
				break;
			default:
				break;
			}
			return sb.ToString();
		}
		private String InsertEventInfo(bool triggerEvent, RecordingEventClass recordingEvent) {
			StringBuilder sb = new StringBuilder();
			// Maps the encoded channel index to a metadata index; a negative result means no
			// channel metadata is used.
			int channelIndex = device.SensorConfiguration.GetIndex(recordingEvent.EncodedChannelIndex);
			ChannelMetaDataClass channelInfo = null;
			if (channelIndex >= 0) {
				channelInfo = MetaData.GetChannel(channelIndex);
			}
			// Without channel metadata, values use 6 decimals and no unit.
			int decimals = 6;
			bool hasChannelInfo = false;
			string unit = "";
			if (channelInfo != null) {
				unit = channelInfo.Unit;
				decimals = channelInfo.Decimals;
				hasChannelInfo = true;
			}


			sb.Append(": ");
			// Inactive events return just the separator and the disabled text, skipping every
			// source-specific part.
			if (!recordingEvent.Active) {
				sb.Append(Texts.MvRecEventDisabled);
				return sb.ToString();
			}
			string text = "";
			if (recordingEvent.EventSource == 3) {
				text = Texts.RecInfoConditionTime;
				text = string.Format(text, recordingEvent.EventDateTime);
				sb.Append(text);
			}
			else if (recordingEvent.EventSource == 0) {
				// triggerEvent selects the transition wording for triggers and the position
				// wording for begin and end conditions.
				if (triggerEvent) {
					if (recordingEvent.SwitchingDirection == 0) {
						text = Texts.RecInfoEventDigitalDirection0On;
					}
					else {
						text = Texts.RecInfoEventDigitalDirection1Off;
					}
				}
				else {
					if (recordingEvent.SwitchingDirection == 0) {
						text = Texts.RecInfoEventDigitalPosition0On;
					}
					else {
						text = Texts.RecInfoEventDigitalPosition1Off;
					}
				}
				string io = "";
				if (recordingEvent.DigitalInput == 0) {
					io = Texts.MvRecEventInput0I;
				}
				else {
					io = Texts.MvRecEventInput1J;
				}

				text = string.Format(text, io);
				sb.Append(text);
			}
			else if (recordingEvent.EventSource == 1) {
				if (triggerEvent) {
					if (recordingEvent.ThresholdTrend == 0) {
						text = Texts.RecInfoEventValueDirection0Over;
					}
					else {
						text = Texts.RecInfoEventValueDirection1Under;
					}
				}
				else {
					if (recordingEvent.ThresholdTrend == 0) {
						text = Texts.RecInfoEventValuePosition0Over;
					}
					else {
						text = Texts.RecInfoEventValuePosition1Under;
					}
				}
				string channelCaption = "";
				if (channelInfo != null) {
					channelCaption = channelInfo.Caption;
				}
				else {
					// Fallback caption from the encoded index: letter from index / 32 counting
					// from 'A', number from index % 32 + 1; index 33 gives "B2".
					char cArray = (char)(65 + recordingEvent.EncodedChannelIndex / 32);
					channelCaption = cArray.ToString();
					channelCaption += ((recordingEvent.EncodedChannelIndex % 32) + 1).ToString();
				}
				// The unit is appended only to the threshold value; the window case below appends
				// it only to the upper border.
				String thresholdValue = recordingEvent.Threshold.Format(decimals);
				thresholdValue = thresholdValue + " " + unit;
				sb.Append(string.Format(text, channelCaption, thresholdValue));
			}
			else if (recordingEvent.EventSource == 2) {
				if (triggerEvent) {
					if (recordingEvent.WindowTrend == 0) {
						text = Texts.RecInfoEventWindowDirection0Enter;
					}
					else {
						text = Texts.RecInfoEventWindowDirection1Leave;
					}
				}
				else {
					if (recordingEvent.WindowTrend == 0) {
						text = Texts.RecInfoEventWindowPosition0In;
					}
					else {
						text = Texts.RecInfoEventWindowPosition1Out;
					}
				}
				string channelCaption = "";
				if (channelInfo != null) {
					channelCaption = channelInfo.Caption;
				}
				else {
					char cArray = (char)(65 + recordingEvent.EncodedChannelIndex / 32);
					channelCaption = cArray.ToString();
					channelCaption += ((recordingEvent.EncodedChannelIndex % 32) + 1).ToString();
				}
				String lowerWindow = recordingEvent.LowerWindowBorder.Format(decimals);
				String upperWindow = recordingEvent.UpperWindowBorder.Format(decimals);
				upperWindow = upperWindow + " " + unit;
				text = string.Format(text, channelCaption, lowerWindow, upperWindow);
				sb.Append(text);
			}
			else {
				// No-Operation
			}
			return sb.ToString();
		}

		private string GetListItem(String text) {
			return "* " + text;
		}

		/// <summary>
		/// Starts the online recording.
		/// </summary>
		public void StartOnlineRecording() {
			// Resets both the ring buffer position and the running total; metadata counts are left
			// unchanged.
			recordNumber = 0;
			currentRecordNumber = 0;
		}

		/// <summary>
		/// Returns the recording state.
		/// </summary>
		public RecordingStateEnum State { get; private set; }

		/// <summary>
		/// Returns whether a channel value error was reported.
		/// </summary>
		public bool HasChannelValueError() {
			// Bit 0 of the flags byte decoded in UpdateData marks a channel value error.
			return (flags & 0x01) == 0x01;
		}

		/// <summary>
		/// The condition bits come from the top byte of the status word read in UpdateData.
		/// </summary>
		private bool IsBeginConditionMet() {
			return (condition & 0x01) == 0x01;
		}

		private bool IsEndConditionMet() {
			return (condition & 0x02) == 0x02;
		}

		/// <summary>
		/// Gets the trigger source.
		/// </summary>
		/// <value>The source.</value>
		public int TriggerSource { get; private set; }

		/// <summary>
		/// Returns the state from HMG - record count and trigge within the record
		/// </summary>
		public string GetStateText() {
			switch (State) {
			case RecordingStateEnum.WaitForStartTrigger:
				// With both the begin and end condition set, the end message wins and is
				// remembered for later end-only states.
				if (IsBeginConditionMet()) {
					// Not by prefereEndMessage because maybe trigger was time
					if (IsEndConditionMet()) {
						this.prefereEndMessage = true;
						return Texts.OrRecStatusWaitForNotEnd;
					}
					return "";
				}
				// With only the end condition set, prefereEndMessage decides between the two wait
				// texts.
				if (IsEndConditionMet()) {
					return prefereEndMessage ? Texts.OrRecStatusWaitForNotEnd : Texts.OrRecStatusWaitForBegin;
				}
				// Neither condition set clears the preference, so a later end-only state shows the
				// wait-for-begin text.
				prefereEndMessage = false;
				return Texts.OrRecStatusWaitForBegin;
			case RecordingStateEnum.WaitForTrigger:
			case RecordingStateEnum.WaitForEndTrigger:
				return Texts.OrRecStatusRunning;
			case RecordingStateEnum.Finished:
				return Texts.OrRecStatusStopped;
			}
			return "";
		}

		/// <summary>
		/// Returns the trigger state text.
		/// </summary>
		public string GetTriggerStateText(bool isEventCurve, bool hasTriggers) {
			string triggerState = "";
			// A text is returned only for event curves when triggers exist; otherwise the result
			// is empty.
			if (hasTriggers & isEventCurve) {
				if (State == RecordingStateEnum.WaitForTrigger || State == RecordingStateEnum.WaitForStartTrigger) {
					triggerState = Texts.OrStatusNotTriggered;
				}
				else {
					triggerState = Texts.OrStatusTriggered;
				}
			}
			return triggerState;
		}

		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <value>The duration.</value>
		public double Duration { get; private set; }
		/// <summary>
		/// Both bytes are overwritten on each UpdateData call and keep their values between calls.
		/// </summary>
		byte condition;
		byte flags;

		/// <summary>
		/// Updates the data with data of HMG.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public RecordingStateEnum UpdateData(MelriNo.Io.BufferReaderClass reader) {
			// Status word layout: top byte condition, next byte flags, low 16 bits state;
			// 0x05010003 gives condition 5, flags 1, trigger source 1 and state 3.
			UInt32 value = reader.ReadUInt32();
			condition = (byte)(value >> 24); // 0x0X ->  0x01 - Begin condition is met but no trigger 0x02 - End condition is met 0x04 - Trigger is active
			flags = (byte)(value >> 16);
			// Trigger source is the condition byte without its two lowest bits.
			this.TriggerSource = condition >> 2;
			this.State = (RecordingStateEnum)(value & 0x0000FFFF);
			int recordCount = 0;
			// With no recording the buffer holds only the status word, and no further fields are
			// read.
			if (this.State != RecordingStateEnum.NoRecording) {
				this.Duration = reader.ReadDouble();
				int newRecords = reader.ReadInt32();
				int dataPos = 0;
				int newRecordNumberAtStart = 0;
				// Isochronous data with new records carries a header of buffer position, total
				// count and the start record; otherwise the total is the old count plus the new
				// records.
				if (MetaData.Time.IsIsochronous && (newRecords > 0)) {
					dataPos = reader.ReadInt32();
					recordCount = reader.ReadInt32();
					newRecordNumberAtStart = reader.ReadInt32();
				}
				else {
					recordCount = MetaData.Common.RecordCount + newRecords;
				}
				if (newRecords > 0) {
					// Read order per record must follow the buffer: time, optional state value,
					// then per channel a value and optional min and max.
					for (int i = 0; i < newRecords; i++) {
						this.data.ReadTimeDataFromBuffer(this.recordNumber, reader);
						if (this.MetaData.State.Exists) {
							((OnlineStateDataClass)this.Data.State).SetStateValue(this.recordNumber, reader.ReadInt32());
						}
						for (int j = 0; j < this.MetaData.Common.ChannelCount; j++) {
							float value2 = reader.ReadSingle();
							this.Data.GetChannel(j).Values.SetValue(this.recordNumber, (double)value2);
							// Each received value also becomes the device's current live value, so
							// the last record in the buffer wins.
							device.MeasurementValues.SetFilteredValue(j, value2);
							device.MeasurementValues.SetValue(j, value2);
							if (MetaData.Common.HasMinMaxValues) {
								value2 = reader.ReadSingle(); 
								this.Data.GetChannel(j).MinValues.SetValue(this.recordNumber, (double)value2);
								device.MeasurementValues.SetMinValue(j, value2);
								value2 = reader.ReadSingle();
								this.Data.GetChannel(j).MaxValues.SetValue(this.recordNumber, (double)value2);
								device.MeasurementValues.SetMaxValue(j, value2);
							}
						}
						// currentRecordNumber keeps counting while recordNumber wraps; with
						// capacity 1000, the 1001st record is stored at slot 0.
						currentRecordNumber++;
						this.recordNumber++;
						if (this.recordNumber == this.maxRecordCount) {
							this.recordNumber = 0;
						}
					}
				}
				else {
					// Without new records the buffer still carries one value set per channel,
					// which only updates the live device values.
					for (int k = 0; k < this.MetaData.Common.ChannelCount; k++) {
						float value2 = reader.ReadSingle();
						device.MeasurementValues.SetFilteredValue(k, value2);
						device.MeasurementValues.SetValue(k, value2);
						if (MetaData.Common.HasMinMaxValues) {
							device.MeasurementValues.SetMinValue(k, reader.ReadSingle());
							device.MeasurementValues.SetMaxValue(k, reader.ReadSingle());
						}
					}
				}
				// Metadata, data counts and view ranges are changed together under the shared
				// lock.
				lock (MyRecordingLocker) {
					if (this.State == RecordingStateEnum.WaitForStartTrigger) {
						// timestamp maybe changed by button [Start] to start device
						UpdateDateTimeAtZero(recordNumberAtZero);
					}
					// Record count, zero time, data counts and remarks are updated only when
					// records arrived.
					if (newRecords > 0) {
						this.MetaData.Common.SetRecordCount(recordCount);
						if (this.State == RecordingStateEnum.WaitForTrigger) {
							// When the total equals the start record of a new sequence, the zero
							// time is reset to now.
							if (recordCount == newRecordNumberAtStart) {
								// New sequence with first trigger
								UpdateDateTimeAtZero(0);
							}
						}
						else {
							// A start record that differs from the metadata zero record resets the
							// zero time to now.
							if (newRecordNumberAtStart != this.MetaData.Time.RecordNumberAtZero) {
								// For HMG this mean time span already was recorded when do start trigger (time)
								this.MetaData.Time.DateTimeAtZero = System.DateTime.Now;
							}
							// In mode 0, a count equal to the capacity moves the zero time back by
							// a full buffer length.
							if (device.RecordingConfiguration.RecordingMode == 0) {
								if (recordCount == this.maxRecordCount) {
									// New sequence
									UpdateDateTimeAtZero(-(int)this.maxRecordCount);
								}
							}
							// On finish, a differing start record moves the zero time back by the
							// whole recorded count.
							if ((this.State == RecordingStateEnum.Finished) || (this.State == RecordingStateEnum.AllFinished)) {
								if (newRecordNumberAtStart != this.MetaData.Time.RecordNumberAtZero) {
									UpdateDateTimeAtZero(-recordCount);
								}
							}
						}
						// Passes the header values to the data store; dataPos and
						// newRecordNumberAtStart stay 0 when no isochronous header was read.
						this.data.UpdateCounts(dataPos, recordCount, newRecordNumberAtStart);
						remarks.UpdateRecordNumber1(currentRecordNumber, recordCount);
					}
					if (this.MetaData.Time.HasTimeStamps == false) {
						// Zoom shows a window of ZoomRange ending at the last record's time; for
						// time stamps the range is left unchanged.
						if (device.RecordingConfiguration.ZoomRange > 0 && ZoomActive) {
							double ms = TimeListClass.GetTicks(device.RecordingConfiguration.ZoomRange) / 10000L;
							// Math.Max keeps the index at 0 when recordCount is 0.
							double upper = this.Data.Time.GetValue(Math.Max(recordCount - 1, 0));
							double lower = upper - ms;
							// If the window would begin before the full range, it is shifted right
							// to start there and keeps its width.
							if (lower < this.ViewManager.SelectedView.Time.FullRange.LowerValue) {
								lower = this.ViewManager.SelectedView.Time.FullRange.LowerValue;
								upper = lower + ms;
							}
							this.ViewManager.SelectedView.Time.CurrentRange = new RangeStruct(lower, upper);
						}
						else {
							// Restores the initial range only when it differs, so an unchanged
							// range is not assigned again.
							if (savedCurrentRange != this.ViewManager.SelectedView.Time.CurrentRange) {
								this.ViewManager.SelectedView.Time.CurrentRange = savedCurrentRange;
							}
						}
					}
					this.ViewManager.SelectedView.Common.UpdateCurrentRecords();
				}
				// Once finished with data stored, capacity shrinks to the record count and the
				// view spans the first to the last time value.
				if ((this.State == RecordingStateEnum.Finished || this.State == RecordingStateEnum.AllFinished) && this.recordNumber > 0) {
					this.maxRecordCount = recordCount;
					this.ViewManager.SelectedView.Time.CurrentRange = new RangeStruct(this.Data.Time.GetValue(0), this.Data.Time.GetValue(recordCount - 1));
				}
			}
			else {
				if (recordCount > 0) {
					this.ViewManager.SelectedView.Time.CurrentRange = new RangeStruct(this.Data.Time.GetValue(0), this.Data.Time.GetValue(recordCount - 1));
				}
			}
			return this.State;
		}
	}
}
