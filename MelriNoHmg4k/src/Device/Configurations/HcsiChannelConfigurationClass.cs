/*
 * Holds a smart sensor channel's name and active flag, which are the only fields serialised here.
 * It also carries the sensor's own information record, which is filled separately through that
 * record's ReadFromBuffer. Caption and ToString turn both into display text and differ in what
 * they show when the channel is off or no sensor is attached.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations {
    public class HcsiChannelConfigurationClass {
        public HcsiChannelConfigurationClass()
            : base() {
            // Created once and exposed with a private setter, so the code filling the sensor
            // record and the caption methods share one object.
            HcsiSensorInformation = new HcsiSensorInformationClass();
        }

        public string Name { get; set; }
        public bool Active { get; set; }

        private const int MaxNameLength = 31;
        public const int Size = 68;

        public void ReadFromBuffer(BufferReaderClass reader) {
            Name = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            Active = reader.ReadBoolean32();
        }

        public void WriteToBuffer(BufferWriterClass writer) {
            writer.WriteString(Name, StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            writer.WriteBoolean32(Active);
        }

        public HcsiSensorInformationClass HcsiSensorInformation { get; private set; }

        public string Caption {
            get { return GetCaption(); }
        }

        /// <summary>
        /// Returns an empty string when the channel is inactive or no sensor exists, so the name is
        /// then left out as well.
        /// </summary>
        private string GetCaption()
        {
            string result = "";

            if (Active)
            {
                if (HcsiSensorInformation.Exists)
                {
                    if (Name != "")
                    {
                        result = string.Format("\"{0}\", ", Name);
                    }

                    // Shows at most the first 8 characters of DeviceId, trimmed, and Math.Min
                    // keeps Substring in range for shorter ids; "12345678ABCDEFG" gives
                    // "12345678", while an all-blank id leaves only the range text.
                    int numberLength = Math.Min(HcsiSensorInformation.DeviceId.Length, 8);
                    string displayedNumber = HcsiSensorInformation.DeviceId.Substring(0, numberLength).Trim();

                    if (displayedNumber != string.Empty)
                    {
                        result += string.Format("{0}, {1}", displayedNumber, HcsiSensorInformation.MeasuringRange.ToString());
                    }
                    else
                    {
                        result += string.Format("{0}", HcsiSensorInformation.MeasuringRange.ToString());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike Caption, it shows the name even without a sensor and then adds
        /// NoSensorFoundError; an inactive channel reads as SwitchedOff.
        /// </summary>
        public override string ToString() {
            string result = "";
            
            if (Active)
            {
                if (Name != "")
                {
                    result = string.Format("\"{0}\", ", Name);
                }

                if (HcsiSensorInformation.Exists)
                {
                    int numberLength = Math.Min(HcsiSensorInformation.DeviceId.Length, 8);
                    string displayedNumber = HcsiSensorInformation.DeviceId.Substring(0, numberLength).Trim();

                    if (displayedNumber != string.Empty)
                    {
                        result += string.Format("{0}, {1}", displayedNumber, HcsiSensorInformation.MeasuringRange.ToString());
                    }
                    else
                    {
                        result += string.Format("{0}", HcsiSensorInformation.MeasuringRange.ToString());
                    }
                }
                else
                {
                    result += Texts.NoSensorFoundError;
                }
            }
            else
            {
                result = Texts.SwitchedOff;
            }

            return result;
        }
    }
}
