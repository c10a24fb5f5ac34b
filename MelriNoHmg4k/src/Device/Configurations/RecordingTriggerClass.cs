/*
 * Holds four trigger events, their combination code and the manual trigger setting, serializing
 * the events in slot order followed by the two Int32 values. HasTriggers is the shared test for
 * whether any trigger exists; Check, ToString and the event set all use it.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
  public class RecordingTriggerClass
  {
    // Constants
    public const int Size = 232; // Without reserved DWORD

    public const int TriggerCount = 4;

    public const int EcNone = 0;
    public const int EcT1AndT2 = 1;
    public const int EcT1AndT2AndT3 = 2;
    public const int EcT1AndT2AndT3AndT4 = 3;
    public const int EcT1AndT2OrT3AndT4 = 4;
    public const int EcCount = 5;

    public const int MtNone = 0;
    public const int MtIcon = 1;
    public const int MtCount = 2;

    /// <summary>
    /// The constructor fills one event per slot. Reading and writing loop over TriggerCount, so the
    /// array length must stay equal to it.
    /// </summary>
    public RecordingEventClass[] Events = new RecordingEventClass[TriggerCount];

    public RecordingTriggerClass(Hmg4kDeviceClass device)
    {
      for (int index = 0; index < TriggerCount; index++)
      {
        Events[index] = new RecordingEventClass(device);
      }
    }

    public int EventCombination { get; set; }

    public int ManualTrigger { get; set; }

    public void ReadFromBuffer(BufferReaderClass reader)
    {
      for (int index = 0; index < TriggerCount; index++)
      {
        Events[index].ReadFromBuffer(reader);
      }
      EventCombination = reader.ReadInt32();
      ManualTrigger = reader.ReadInt32();
    }

    public void WriteToBuffer(BufferWriterClass writer)
    {
      for (int index = 0; index < TriggerCount; index++)
      {
        Events[index].WriteToBuffer(writer);
      }
      writer.WriteInt32(EventCombination);
      writer.WriteInt32(ManualTrigger);
    }

    /// <summary>
    /// Slots are numbered from 1 in the text, so Events[2] appears as trigger 3. Without triggers,
    /// the no-trigger text is returned.
    /// </summary>
    public override string ToString()
    {
      string result = string.Empty;

      if (HasTriggers())
      {
        for (int index = 0; index < Events.Length; index++)
        {
          if (Events[index].Active)
          {
            result = RecordingEventSetClass.InsertCommaAndBlank(result) + string.Format(Texts.EsTriggerShort, (index + 1));
          }
        }

        if (ManualTrigger == MtIcon)
        {
          result = RecordingEventSetClass.InsertCommaAndBlank(result) + Texts.EsTriggerManualShort;
        }
      }
      else
      {
        result = Texts.RtTriggerNone;
      }

      return (result);
    }

    /// <summary>
    /// Only active events are checked, and the loop stops at the first failure, whose message
    /// becomes the generic invalid-settings text. In log mode a trigger without any active event or
    /// icon gets the no-trigger-at-log message.
    /// </summary>
    public ResultClass Check(bool isLog)
    {
      ResultClass result = true;

      // Check all events beside logical connection (or, and)
      for (int index = 0; index < TriggerCount; index++)
      {
        // Check only active events
        if (Events[index].Active)
        {
          result = Events[index].Check();
          if (!result)
          {
            break;
          }
        }
      }

      if (!result)
      {
        result.ErrorMessage = Texts.ErrorInvalidSettings;
      }
      else if (isLog)
      {
        // Has at least one event to be active (threshold or window)
        if (!HasTriggers())
        {
          result.ErrorMessage = Texts.RtErrorNoTriggerAtLog;
        }
      }

      return (result);
    }

    /// <summary>
    /// True if any slot is active or ManualTrigger is MtIcon; all slots are visited even after a
    /// hit.
    /// </summary>
    public bool HasTriggers()
    {
      bool result = false;
      for (int index = 0; index < TriggerCount; index++)
      {
        result = result || Events[index].Active;
      }
      result = result || (ManualTrigger == MtIcon);
      return (result);
    }
  }
}
