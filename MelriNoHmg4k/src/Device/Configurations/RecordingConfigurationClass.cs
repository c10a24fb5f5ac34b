/*
 * Holds the device's recording settings and reads and writes them in a fixed field order inside a
 * RecordingConfiguration element, with the nested event set first. IsValid runs Check, which
 * chains the channel, sample rate, duration and zoom range tests and stops at the first failure.
 * The event set is validated afterwards, and only in the two event modes. Sample rate, duration
 * and zoom range are int codes that TimeListClass.GetTicks turns into tick counts before any
 * arithmetic.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
  public class RecordingConfigurationClass
  {
    private Hmg4kDeviceClass device; // Reference on HMG 4000 device

    // Constants
    public const int Size = 584; // Without reserved DWORD

    /// <summary>
    /// Character limits passed to both the packed-string reader and writer; both sides must use the
    /// same limits.
    /// </summary>
    private const int MaxFolderNameLength = 63;
    private const int MaxFileNameLength = 31;

    /// <summary>
    /// RecordingMode values: the event set is validated only for RmEventCurve and RmEventLog, and
    /// RmEventLog skips the sample rate, duration and zoom range checks.
    /// </summary>
    public const int RmInfiniteCurve = 0;
    public const int RmSingleCurve = 1;
    public const int RmEventCurve = 2; // Uses always a certain min time span, also for min file size.
    public const int RmEventLog = 3;
    public const int RmCount = 4;

    public const int CsrMin = 1; // 10ms
    public const int CsrMax = 25; // 60s
    public const int CsrDefault = 4; // 100ms

    public const int MdMin = 16; // 10s
    public const int MdMax = 35; // 25d -> 24d 23:59:59
    public const int MdDefault = 19; // 5min

    public const int ZrMin = 15; // 10s
    public const int ZrMax = 35; // 25d -> 24d 23:59:59
    public const int ZrDefault = 18; // 1min

    public const int LdmOnlySample = 0;
    public const int LdmWithMinMax = 1;
    public const int LdmCount = 2;

    public const int AleNone = 0;
    public const int AleTime = 1;
    public const int AleCount = 2;

    public const int LetMin = 13; // 10s
    public const int LetMax = 30; // 62d -> 61d 23:59:59 (includes both ALEs: 92d - 31d)
    public const int LetDefault = 19; // 5min

    public const int AsmOnlyRepeating = 0;
    public const int AsmAnyTime = 1;
    public const int AsmCount = 2;

    public const int PsmSaveOnly = 0;
    public const int PsmSaveAndOpen = 1;
    public const int PsmCount = 2;

    /// <summary>
    /// Lowest number of curve records a setting may produce. It is also the minimum number of
    /// samples that must fit into a nonzero zoom range.
    /// </summary>
    public const int MinSettingsRecordCount = 500;
    private const int MaxTotalValueCount = 8000000;
    private const int MaxChannelCount = 100;

    public RecordingConfigurationClass(Hmg4kDeviceClass device)
    {
      this.device = device;
      EventSet = new RecordingEventSetClass(device);

      PcFileName = Texts.RcSettingsFileName;

      PathClass pathBuffer;
      DirectoryUtilities.GetCurrentDirectory(out pathBuffer);
      // Produces the current directory, then the settings folder name, then a trailing backslash.
      PcFolderName = string.Format("{0}{1}\\", pathBuffer, Texts.RcSettingsFolder);
    }

    public RecordingEventSetClass EventSet { get; set; }

    public string FolderName { get; set; }

    public PathClass PcFolderName { get; set; }

    public string FileName { get; set; }

    public PathClass PcFileName { get; set; }

    public int PcSaveMode { get; set; }

    public int RecordingMode { get; set; }

    public int CurveSampleRate { get; set; }

    public int MaxDuration { get; set; }

    public int ZoomRange { get; set; }

    public int AdditionalLogEntries { get; set; }

    public int LogEntryTime { get; set; }

    public int LogDataMode { get; set; }

    public int AutoSaveMode { get; set; }

    /// <summary>
    /// Field order must match WriteToBuffer exactly: event set, folder name, file name, then eight
    /// Int32 values with LogDataMode before AdditionalLogEntries. PcFolderName, PcFileName and
    /// PcSaveMode are not in the buffer and keep their values.
    /// </summary>
    public void ReadFromBuffer(BufferReaderClass reader)
    {
      reader.ReadStartElement("RecordingConfiguration");
      {
        EventSet.ReadFromBuffer(reader);
        FolderName = reader.ReadString(StringStreamingEnum.PackedString, MaxFolderNameLength);
        FileName = reader.ReadString(StringStreamingEnum.PackedString, MaxFileNameLength);
        RecordingMode = reader.ReadInt32();
        CurveSampleRate = reader.ReadInt32();
        MaxDuration = reader.ReadInt32();
        ZoomRange = reader.ReadInt32();
        LogDataMode = reader.ReadInt32();
        AdditionalLogEntries = reader.ReadInt32();
        LogEntryTime = reader.ReadInt32();
        AutoSaveMode = reader.ReadInt32();
      }
      reader.ReadEndElement(true);
    }

    public void WriteToBuffer(BufferWriterClass writer)
    {
      writer.WriteStartElement("RecordingConfiguration");
      {
        EventSet.WriteToBuffer(writer);
        writer.WriteString(FolderName, StringStreamingEnum.PackedString, MaxFolderNameLength);
        writer.WriteString(FileName, StringStreamingEnum.PackedString, MaxFileNameLength);
        writer.WriteInt32(RecordingMode);
        writer.WriteInt32(CurveSampleRate);
        writer.WriteInt32(MaxDuration);
        writer.WriteInt32(ZoomRange);
        writer.WriteInt32(LogDataMode);
        writer.WriteInt32(AdditionalLogEntries);
        writer.WriteInt32(LogEntryTime);
        writer.WriteInt32(AutoSaveMode);
      }
      writer.WriteEndElement(true);
    }

    /// <summary>
    /// Only a bool is returned, so the specific error message from Check or the event set is
    /// dropped.
    /// </summary>
    public bool IsValid()
    {
      bool result = Check();

      if (result)
      {
        // Check event set (only record, do not check log)
        if ((RecordingMode == RmEventCurve) || (RecordingMode == RmEventLog))
        {
          if (!EventSet.Check())
          {
            result = false;
          }
        }
      }

      return (result);
    }

    /// <summary>
    /// An empty active list fails first. Otherwise every measurement channel of the device is
    /// scanned, not only the active ones, and the first unavailable one fails.
    /// </summary>
    public ResultClass GetChannelError()
    {
      ResultClass result;

      int channelCount = device.SensorConfiguration.GetActiveChannelList().Count;
      if (channelCount == 0)
      {
        result = new ResultClass(Texts.RcSettingsErrorNoChannels);
      }
      else
      {
        // Any channel is not available?
        for (int index = 0; index < device.MeasurementChannelCount; index++)
        {
          if (!device.MeasurementValues.IsAvailable(index))
          {
            return (new ResultClass(Texts.RcSettingsErrorChannelNotAvailable));
          }
        }

        result = true;
      }

      return (result);
    }

    // Check if the settings are valid.
    private ResultClass Check()
    {
      // The order matters: a channel error hides any sample rate, duration or zoom error.
      ResultClass result = GetChannelError();
      if (!result)
      {
        return (result);
      }

      result = GetSampleRateError();
      if (!result)
      {
        return (result);
      }

      result = GetDurationError();
      if (!result)
      {
        return (result);
      }

      result = GetZoomRangeError();
      if (!result)
      {
        return (result);
      }

      return (result);
    }

    /// <summary>
    /// Larger CurveSampleRate codes pass more easily. With virtual channels visible the code must
    /// be at least CsrDefault, and more active channels raise the minimum.
    /// </summary>
    public ResultClass GetSampleRateError()
    {
      if (RecordingMode == RmEventLog)
      {
        return (true);
      }

      // Check min sample rate for virtual channels
      if (device.SensorConfiguration.AreVirtualChannelsVisible())
      {
        if (CurveSampleRate < CsrDefault)
        {
          return (new ResultClass(Texts.RcSettingsErrorSampleRateVirtual));
        }
      }
      // Check min sample rate depending on number of channels
      int channelCount = device.SensorConfiguration.GetActiveChannelList().Count;

      // The three blocks are not exclusive, so the strictest applicable one fires first. Example:
      // 30 channels and code 5 skip the first block and fail the second (5 <= CsrDefault + 1);
      // code 6 passes. With 60 channels, code 6 already fails the first block.
      if (channelCount > 50)
      {
        // >50
        if (CurveSampleRate <= CsrDefault + 2)
        {
          return (new ResultClass(Texts.RcSettingsErrorSampleRate50));
        }
      }
      if (channelCount > 20)
      {
        // >20 to <= 50
        if (CurveSampleRate <= CsrDefault + 1)
        {
          return (new ResultClass(Texts.RcSettingsErrorSampleRate20));
        }
      }
      if (channelCount > 10)
      {
        // >10 to <= 20
        if (CurveSampleRate <= CsrDefault)
        {
          return (new ResultClass(Texts.RcSettingsErrorSampleRate10));
        }
      }

      return (true);
    }

    /// <summary>
    /// In curve modes the rounded-up record count must reach MinSettingsRecordCount, and records
    /// times active channels must not exceed MaxTotalValueCount. Example: 100 channels and 80,001
    /// records give 8,000,100 values, which fails.
    /// </summary>
    public ResultClass GetDurationError()
    {
      if (RecordingMode == RmEventLog)
      {
        return (true);
      }

      if (GetCurveRecordCount(false) < MinSettingsRecordCount)
      {
        return (new ResultClass(Texts.RcSettingsErrorRecordCountToLow));
      }
      else if (GetCurveValueCount(false) > MaxTotalValueCount)
      {
        return (new ResultClass(Texts.RcSettingsErrorMaxSizeExceeded));
      }
      else
      {
        return (true);
      }
    }

    private long GetCurveValueCount(bool roundedDown)
    {
      return (GetCurveRecordCount(roundedDown) * device.SensorConfiguration.GetActiveChannelList().Count);
    }

    /// <summary>
    /// Divides duration ticks by interval ticks, adding one record unless roundedDown is set.
    /// Example: 1000 and 100 ticks give 10, or 11 when not rounded down. It returns 0 when the
    /// interval is longer than the duration.
    /// </summary>
    private long GetCurveRecordCount(bool roundedDown)
    {
      long durationTicks = TimeListClass.GetTicks(MaxDuration);
      long sampleRateTicks = TimeListClass.GetTicks(CurveSampleRate);
      if (sampleRateTicks > durationTicks)
      {
        return 0;
      }

      long curveRecordCount = (durationTicks / sampleRateTicks);
      if (!roundedDown)
      {
        curveRecordCount++;
      }

      return (curveRecordCount);
    }

    /// <summary>
    /// ZoomRange 0 means no zoom and passes. Otherwise the zoom code may not exceed the MaxDuration
    /// code, compared as codes rather than ticks, and the sample interval must fit at least
    /// MinSettingsRecordCount times into the zoom range.
    /// </summary>
    public ResultClass GetZoomRangeError()
    {
      if (RecordingMode == RmEventLog)
      {
        return (true);
      }

      // Is any zoom range set?
      if (ZoomRange == 0)
      {
        return (true);
      }

      if (ZoomRange > MaxDuration)
      {
        return (new ResultClass(Texts.RcSettingsErrorZoomRangeToLarge));
      }

      // Check if sample rate is in zoom range
      long zoomRangeTicks = TimeListClass.GetTicks(ZoomRange);
      long sampleRateTicks = TimeListClass.GetTicks(CurveSampleRate);
      // Integer division: 60,000 zoom ticks give a limit of 120 ticks, so a 150-tick interval
      // fails and 120 passes.
      if (sampleRateTicks > (zoomRangeTicks / MinSettingsRecordCount))
      {
        return (new ResultClass(Texts.RcSettingsErrorZoomRangeToSmall));
      }

      return (true);
    }

    private ResultClass GetEventError()
    {
      if ((RecordingMode != RmEventCurve) && (RecordingMode != RmEventLog))
      {
        return (true);
      }

      return (EventSet.GetEventSetError(RecordingMode == RmEventLog));
    }
  }
}
