/*
 * Groups a begin event, an end event and a four-slot trigger with trigger position and repeat
 * settings. They are serialized in that order, followed by a reserved Int32 that is always written
 * as 0. Check runs each part's own Check and replaces any failure with a generic invalid-settings
 * message. GetEventSetError instead checks channel existence and visibility, ranges, window spans,
 * dates and the begin/end time order through the device's sensor configuration. Check reads the
 * recording mode from device.RecordingConfiguration, which must therefore be set on the device
 * beforehand.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
  public class RecordingEventSetClass
  {
    private Hmg4kDeviceClass device; // Reference on HMG 4000 device

    // Constants
    public const int Size = 360; // Without reserved DWORD

    /// <summary>
    /// RepeatingMode values. Anything other than RmStop and RmInfiniteRepeat is summarized as a
    /// finite repeat using RepeatingCount.
    /// </summary>
    public const int RmStop = 0;
    public const int RmInfiniteRepeat = 1;
    public const int RmFiniteRepeat = 2;
    public const int RmCount = 3;

    public const int TpCount = 11;

    public const int RcMin = 1;
    public const int RcMax = 1000;

    /// <summary>
    /// A public field rather than a property, but serialized between RepeatingMode and the reserved
    /// word.
    /// </summary>
    public int RepeatingCount;

    /// <summary>
    /// ReadFromBuffer fills these three objects in place, so they must exist before it is called.
    /// </summary>
    public RecordingEventSetClass(Hmg4kDeviceClass device)
    {
      this.device = device;
      BeginEvent = new RecordingEventClass(device);
      EndEvent = new RecordingEventClass(device);
      Trigger = new RecordingTriggerClass(device);
    }

    public RecordingEventClass BeginEvent { get; set; }
    public RecordingEventClass EndEvent { get; set; }
    public RecordingTriggerClass Trigger { get; set; }
    public int TriggerPosition { get; set; }
    public int RepeatingMode { get; set; }

    public void ReadFromBuffer(BufferReaderClass reader)
    {
      BeginEvent.ReadFromBuffer(reader);
      EndEvent.ReadFromBuffer(reader);
      Trigger.ReadFromBuffer(reader);
      TriggerPosition = reader.ReadInt32();
      RepeatingMode = reader.ReadInt32();
      RepeatingCount = reader.ReadInt32();
      // Consumes the reserved Int32 so that the fields after this set are read from the right
      // position.
      reader.ReadInt32(); // Reserved
    }

    public void WriteToBuffer(BufferWriterClass writer)
    {
      BeginEvent.WriteToBuffer(writer);
      EndEvent.WriteToBuffer(writer);
      Trigger.WriteToBuffer(writer);
      writer.WriteInt32(TriggerPosition);
      writer.WriteInt32(RepeatingMode);
      writer.WriteInt32(RepeatingCount);
      writer.WriteInt32(0); // Reserved
    }

    /// <summary>
    /// Adds the separator only after non-empty text, so the first item has no leading comma.
    /// Example: "" stays "", while "A" becomes "A, ".
    /// </summary>
    public static string InsertCommaAndBlank(string s)
    {
      if (!string.IsNullOrEmpty(s))
      {
        s += ", ";
      }

      return (s);
    }

    /// <summary>
    /// Lists begin, end, active triggers numbered from 1 and the manual icon trigger. The no-events
    /// text replaces an empty list, and the repeat information is always appended after a
    /// separator.
    /// </summary>
    public override string ToString()
    {
      string result = "";

      if (BeginEvent.Active)
      {
        result = InsertCommaAndBlank(result) + Texts.EsStartConditionShort;
      }

      if (EndEvent.Active)
      {
        result = InsertCommaAndBlank(result) + Texts.EsEndConditionShort;
      }

      if (Trigger.HasTriggers())
      {
        for (int index = 0; index < Trigger.Events.Length; index++)
        {
          if (Trigger.Events[index].Active)
          {
            result = InsertCommaAndBlank(result) + string.Format(Texts.EsTriggerShort, (index + 1));
          }
        }

        if (Trigger.ManualTrigger == RecordingTriggerClass.MtIcon)
        {
          result = InsertCommaAndBlank(result) + Texts.EsTriggerManualShort;
        }
      }

      if (result == string.Empty)
      {
        result = Texts.EvEventsNone;
      }

      if (RepeatingMode == RmStop)
      {
        result = InsertCommaAndBlank(result) + Texts.EsRepeatingInfo0;
      }
      else if (RepeatingMode == RmInfiniteRepeat)
      {
        result = InsertCommaAndBlank(result) + Texts.EsRepeatingInfo1;
      }
      else
      {
        result = InsertCommaAndBlank(result) + string.Format(Texts.EsRepeatingInfo2, RepeatingCount);
      }

      return (result);
    }

    /// <summary>
    /// Stops at the first failing part in the order begin, trigger, end, replacing its message with
    /// the generic invalid-settings text.
    /// </summary>
    public ResultClass Check()
    {
      ResultClass result = BeginEvent.Check();
      if (!result)
      {
        result.ErrorMessage = Texts.ErrorInvalidSettings;
        return (result);
      }

      // In log mode the trigger must also have an active event or a manual icon trigger.
      result = Trigger.Check(device.RecordingConfiguration.RecordingMode == RecordingConfigurationClass.RmEventLog);
      if (!result)
      {
        result.ErrorMessage = Texts.ErrorInvalidSettings;
        return (result);
      }

      result = EndEvent.Check();
      if (!result)
      {
        result.ErrorMessage = Texts.ErrorInvalidSettings;
        return (result);
      }

      return (result);
    }

    /// <summary>
    /// Order: trigger events, then the begin event, then the end event only if begin passed, then
    /// the date order. Any failure comes back as a new result with the generic message, discarding
    /// the specific text.
    /// </summary>
    public ResultClass GetEventSetError(bool isLog)
    {
      ResultClass result = GetTriggerError(isLog);

      if (result)
      {
        // Check begin event
        if (BeginEvent.Active)
        {
          result = GetEventError(BeginEvent);
        }

        // Check end event
        bool canGoOn = result;
        if (EndEvent.Active && canGoOn)
        {
          result = GetEventError(EndEvent);
        }

        // Check both events against each other
        if (result)
        {
          result = GetBeginEndTimeError();
        }
      }

      if (result)
      {
        return (result);
      }

      return (new ResultClass(Texts.ErrorInvalidSettings));
    }

    // Check if start condition is before or equal end condition (only if start and end are at time) 
    private ResultClass GetBeginEndTimeError()
    {
      // Applies only when both events are active date events. The end must be at least 10 seconds
      // after the begin. Example: begin 12:00:00 with end 12:00:05 fails, while 12:00:10 passes
      // because equal is not greater.
      if (BeginEvent.Active)
      {
        if (EndEvent.Active)
        {
          if ((BeginEvent.EventSource == RecordingEventClass.EsDateTime) && (EndEvent.EventSource == RecordingEventClass.EsDateTime))
          {
            if (BeginEvent.EventDateTime.AddSeconds(10) > EndEvent.EventDateTime)
            {
              return (new ResultClass(Texts.ReEventSetBeginEndErrorHint));
            }
          }
        }
      }

      return (true);
    }

    /// <summary>
    /// Checks every trigger slot; inactive ones pass in GetEventError. In log mode the set also
    /// needs HasTriggers, where a manual icon trigger counts.
    /// </summary>
    private ResultClass GetTriggerError(bool isLog)
    {
      for (int index = 0; index < Trigger.Events.Length; index++)
      {
        ResultClass result = GetEventError(Trigger.Events[index]);

        if (!result)
        {
          return (result);
        }
      }

      // Log mode?
      if (!isLog)
      {
        return (true);
      }

      // No trigger?
      if (Trigger.HasTriggers())
      {
        return (true);
      }

      return (new ResultClass(Texts.RtErrorNoTriggerAtLog));
    }

    /// <summary>
    /// Digital input needs no checks. Threshold and window events first confirm the channel, and
    /// window then checks the lower and then the upper border. Date events must lie in the future,
    /// and an unknown source passes.
    /// </summary>
    private ResultClass GetEventError(RecordingEventClass eventData)
    {
      // Is it switched off
      if (!eventData.Active)
      {
        return (true);
      }

      ResultClass result = true;

      switch (eventData.EventSource)
      {
        case RecordingEventClass.EsDigitalInput:
          return (true);

        case RecordingEventClass.EsThreshold:
          result = GetEventChannelError(eventData);
          if (result)
          {
            result = GetEventThresholdError(eventData);
          }
          return (result);

        case RecordingEventClass.EsWindow:
          result = GetEventChannelError(eventData);
          if (result)
          {
            result = GetEventWindowLowerBorderError(eventData);
            if (result)
            {
              result = GetEventWindowUpperBorderError(eventData);
            }
          }
          return (result);

        case RecordingEventClass.EsDateTime:
          return (GetEventDateTimeError(eventData));
      }

      return (true);
    }

    // General error functions

    private ResultClass GetEventChannelError(RecordingEventClass eventData)
    {
      // Check channel access
      if (!device.SensorConfiguration.ChannelExists(eventData.EncodedChannelIndex))
      {
        // A missing channel is reported as an internal error, not as an input error.
        return (new ResultClass(Texts.CommonInternalError));
      }

      if (!device.SensorConfiguration.IsChannelVisible(eventData.EncodedChannelIndex))
      {
        return (new ResultClass(Texts.ReEventErrorChannelNotVisible));
      }

      return (true);
    }

    private ResultClass GetEventThresholdError(RecordingEventClass eventData)
    {
      // Check channel access
      if (!device.SensorConfiguration.ChannelExists(eventData.EncodedChannelIndex))
      {
        return (new ResultClass(Texts.CommonInternalError));
      }
      // Check active threshold value 
      HmgChannelClass channel = device.SensorConfiguration.GetChannel(eventData.EncodedChannelIndex);
      // The existence check above runs before GetChannel; the threshold must lie within the
      // channel's range.
      if (!channel.Range.ContainsValue(eventData.Threshold))
      {
        return (new ResultClass(Texts.ReErrorValueOutOfRange));
      }

      return (true);
    }

    /// <summary>
    /// Range and span checks for the lower border. The span test uses the channel's decimal places,
    /// and a span failure names the lower value.
    /// </summary>
    private ResultClass GetEventWindowLowerBorderError(RecordingEventClass eventData)
    {
      // Check channel access
      if (!device.SensorConfiguration.ChannelExists(eventData.EncodedChannelIndex))
      {
        return (new ResultClass(Texts.CommonInternalError));
      }
      // Check active lower window value
      HmgChannelClass channel = device.SensorConfiguration.GetChannel(eventData.EncodedChannelIndex);
      if (!channel.Range.ContainsValue(eventData.LowerWindowBorder))
      {
        return (new ResultClass(Texts.ReErrorValueOutOfRange));
      }
      // Check if upper value is larger than lower one
      if (!ValueUtilities.CheckDoubleSpan(eventData.LowerWindowBorder, eventData.UpperWindowBorder, channel.Decimals))
      {
        return (new ResultClass(Texts.CommonInputErrorSpanLowerValue));
      }

      return (true);
    }

    /// <summary>
    /// Same tests as the lower border, with the range test on UpperWindowBorder and a span failure
    /// naming the upper value. For a valid window the span test runs twice.
    /// </summary>
    private ResultClass GetEventWindowUpperBorderError(RecordingEventClass eventData)
    {
      // Check channel access
      if (!device.SensorConfiguration.ChannelExists(eventData.EncodedChannelIndex))
      {
        return (new ResultClass(Texts.CommonInternalError));
      }
      // Check active upper window value
      HmgChannelClass channel = device.SensorConfiguration.GetChannel(eventData.EncodedChannelIndex);
      if (!channel.Range.ContainsValue(eventData.UpperWindowBorder))
      {
        return (new ResultClass(Texts.ReErrorValueOutOfRange));
      }
      // Check if upper value is larger than lower one
      if (!ValueUtilities.CheckDoubleSpan(eventData.LowerWindowBorder, eventData.UpperWindowBorder, channel.Decimals))
      {
        return (new ResultClass(Texts.CommonInputErrorSpanUpperValue));
      }

      return (true);
    }

    private ResultClass GetEventDateTimeError(RecordingEventClass eventData)
    {
      // Is at time in present or past?
      if (eventData.EventDateTime <= System.DateTime.Now)
      {
        // A time equal to now fails, as in RecordingEventClass.Check.
        return (new ResultClass(Texts.ReErrorEventDateTime));
      }

      return (true);
    }
  }
}
