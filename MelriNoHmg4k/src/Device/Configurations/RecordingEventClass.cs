/*
 * Describes one recording condition and serializes it. The condition is a digital input edge, a
 * threshold crossing, a window entry or exit on a channel, or a fixed date and time. Check
 * validates only active conditions against channel ranges and the current time. ToString uses that
 * result to choose between a full description and a generic caption. Instances serve as begin, end
 * and trigger events of the event set.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
  public class RecordingEventClass
  {
    // Constants
    public const int Size = 56; // Without reserved DWORD

    /// <summary>
    /// EventSource values; each selects which of the following properties the condition uses.
    /// </summary>
    public const int EsDigitalInput = 0;
    public const int EsThreshold = 1;
    public const int EsWindow = 2;
    public const int EsDateTime = 3;
    public const int EsCount = 4;

    public const int SdRising = 0;
    public const int SdFalling = 1;
    public const int SdCount = 2;

    public const int TtRising = 0;
    public const int TtFalling = 1;
    public const int TtCount = 2;

    public const int WtEnter = 0;
    public const int WtLeave = 1;
    public const int WtCount = 2;

    private Hmg4kDeviceClass device; // Reference on HMG 4000 device

    public RecordingEventClass(Hmg4kDeviceClass device)
    {
      this.device = device;
    }

    public double Threshold { get; set; }
    public double LowerWindowBorder { get; set; }
    public double UpperWindowBorder { get; set; }
    public int EventSource { get; set; }
    public int DigitalInput { get; set; }
    public int SwitchingDirection { get; set; }
    public int EncodedChannelIndex { get; set; }
    public int WindowTrend { get; set; }
    public int ThresholdTrend { get; set; }
    public DateTime EventDateTime { get; set; }
    public bool Active { get; set; }

    /// <summary>
    /// Order must match WriteToBuffer. Three doubles (24 bytes), six Int32 values, the date as
    /// UInt32 and Active as a 32-bit boolean add up to the 56 bytes of Size.
    /// </summary>
    public void ReadFromBuffer(BufferReaderClass reader)
    {
      Threshold = reader.ReadDouble();
      LowerWindowBorder = reader.ReadDouble();
      UpperWindowBorder = reader.ReadDouble();
      EventSource = reader.ReadInt32();
      DigitalInput = reader.ReadInt32();
      SwitchingDirection = reader.ReadInt32();
      EncodedChannelIndex = reader.ReadInt32();
      WindowTrend = reader.ReadInt32();
      ThresholdTrend = reader.ReadInt32();
      // Read and write must use the same ToDateTime/ToUInt32 extension pair for the date.
      EventDateTime = reader.ReadUInt32().ToDateTime();
      Active = reader.ReadBoolean32();
    }

    public void WriteToBuffer(BufferWriterClass writer)
    {
      writer.WriteDouble(Threshold);
      writer.WriteDouble(LowerWindowBorder);
      writer.WriteDouble(UpperWindowBorder);
      writer.WriteInt32(EventSource);
      writer.WriteInt32(DigitalInput);
      writer.WriteInt32(SwitchingDirection);
      writer.WriteInt32(EncodedChannelIndex);
      writer.WriteInt32(WindowTrend);
      writer.WriteInt32(ThresholdTrend);
      writer.WriteUInt32(EventDateTime.ToUInt32());
      writer.WriteBoolean32(Active);
    }

    /// <summary>
    /// Check runs first so that, for threshold and window events, the channel lookup below only
    /// happens after Check has accepted the channel index.
    /// </summary>
    public override string ToString()
    {
      String message = "";

      ResultClass result = Check();

      if (Active)
      {
        if (EventSource == EsThreshold)
        {
          if (result)
          {
            int index = device.SensorConfiguration.GetIndex(EncodedChannelIndex);

            HmgChannelClass channel = device.SensorConfiguration.CurrentChannelList[index];

            message = channel.Caption;

            // Any ThresholdTrend other than TtFalling is shown as rising.
            if (ThresholdTrend == TtFalling)
            {
              message += " " + string.Format(Texts.ThresholdTrendRangeMask, Texts.FallTo, Threshold.Format(channel.Decimals), channel.Unit);
            }
            else
            {
              message += " " + string.Format(Texts.ThresholdTrendRangeMask, Texts.RiseTo, Threshold.Format(channel.Decimals), channel.Unit);
            }
          }
          else
          {
            message = Texts.MeasurementBorders;
          }
        }
        else if (EventSource == EsWindow)
        {
          if (result)
          {
            int index = device.SensorConfiguration.GetIndex(EncodedChannelIndex);

            HmgChannelClass channel = device.SensorConfiguration.CurrentChannelList[index];

            message = channel.Caption;

            // Any WindowTrend other than WtEnter is shown as leaving.
            if (WindowTrend == WtEnter)
            {
              message += " " + string.Format(Texts.WindowTrendRangeMask, Texts.EnterWindow, LowerWindowBorder.Format(channel.Decimals), UpperWindowBorder.Format(channel.Decimals), channel.Unit);
            }
            else
            {
              message += " " + string.Format(Texts.WindowTrendRangeMask, Texts.LeaveWindow, LowerWindowBorder.Format(channel.Decimals), UpperWindowBorder.Format(channel.Decimals), channel.Unit);
            }
          }
          else
          {
            message = Texts.MeasurementWindow;
          }
        }
        else if (EventSource == EsDateTime)
        {
          if (result)
          {
            message = string.Format(Texts.AtTimeMask, EventDateTime.Format(DateTimeFormatEnum.NoMilli, 0));
          }
          else
          {
            message = Texts.PointInTime;
          }
        }
        else if (EventSource == EsDigitalInput)
        {
          // The letter is 'I' plus DigitalInput, so input 0 shows as 'I' and input 1 as 'J'. This
          // text is built without consulting Check.
          message = string.Format(Texts.TriggerSwitchMask, (char)('I' + DigitalInput));

          if (SwitchingDirection == SdFalling)
          {
            message += Texts.SwitchingDirectionFalling;
          }
          else
          {
            message += Texts.SwitchingDirectionRising;
          }
        }
      }
      else
      {
        message = Texts.SwitchedOff;
      }

      return (message);
    }

    /// <summary>
    /// Starts from success and assigns ErrorMessage for each failed rule. Inactive events and
    /// digital input events pass.
    /// </summary>
    public ResultClass Check()
    {
      ResultClass result = true;

      if (Active)
      {
        if (EventSource == EsWindow)
        {
          int index = device.SensorConfiguration.GetIndex(EncodedChannelIndex);

          // A result of -1 is reported as no entry selected before any list access.
          if (index == -1)
          {
            result.ErrorMessage = Texts.ErrorNoEntrySelected;
          }
          else
          {
            // Checking for valid borders has to be done here to show the error on the right page.
            // Is current lower border less than upper border?
            if (LowerWindowBorder >= UpperWindowBorder)
            {
              result.ErrorMessage = Texts.MrErrorLowerGreaterEqualUpper;
            }

            // Check if current border values are within range
            RangeStruct range = device.SensorConfiguration.GetActiveChannelList()[index].Range;
            // Later failures overwrite earlier messages. With lower 5 above upper 3 and 5 out of
            // range, the out-of-range text is what remains.
            if (!range.ContainsValue(LowerWindowBorder))
            {
              result.ErrorMessage = Texts.ReErrorValueOutOfRange;
            }
            else if (!range.ContainsValue(UpperWindowBorder))
            {
              result.ErrorMessage = Texts.ReErrorValueOutOfRange;
            }
          }
        }
        else if (EventSource == EsThreshold)
        {
          int index = device.SensorConfiguration.GetIndex(EncodedChannelIndex);

          if (index == -1)
          {
            result.ErrorMessage = Texts.ErrorNoEntrySelected;
          }
          else
          {
            // Check if current value is within range
            if (!device.SensorConfiguration.GetActiveChannelList()[index].Range.ContainsValue(Threshold))
            {
              result.ErrorMessage = Texts.ReErrorValueOutOfRange;
            }
          }
        }
        else if (EventSource == EsDateTime)
        {
          // Is at time in present or past?
          if (EventDateTime <= DateTime.Now)
          {
            // A time equal to now fails, so the date must lie strictly in the future.
            result.ErrorMessage = Texts.ReErrorEventDateTime;
          }
        }
      }

      return (result);
    }
  }
}
