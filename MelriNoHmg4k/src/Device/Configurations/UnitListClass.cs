/*
 * The units the device offers for manually ranged channels. Transferred inside a "UnitList"
 * element as an Int32 count followed by each unit as a fixed string of 13 characters.
 */
using System;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
    /// <summary>
    /// One unit text; units compare by their text.
    /// </summary>
    public class UnitClass : IEquatable<UnitClass>
    {
        public const int MaxLength = 13;

        public UnitClass(string text)
        {
            Text = text ?? string.Empty;
        }

        public string Text { get; private set; }

        public static explicit operator UnitClass(string text)
        {
            return new UnitClass(text);
        }

        public bool Equals(UnitClass other)
        {
            return (object)other != null && Text == other.Text;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UnitClass);
        }

        public override int GetHashCode()
        {
            return Text.GetHashCode();
        }

        public static bool operator ==(UnitClass left, UnitClass right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if ((object)left == null || (object)right == null)
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(UnitClass left, UnitClass right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// The list of the units of a sensor configuration.
    /// </summary>
    public class UnitListClass
    {
        private readonly SensorConfigurationClass sensorConfiguration;

        public UnitListClass(SensorConfigurationClass sensorConfiguration)
        {
            this.sensorConfiguration = sensorConfiguration;
            Units = new List<UnitClass>();
        }

        public List<UnitClass> Units { get; private set; }

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            reader.ReadStartElement("UnitList");
            int count = reader.ReadInt32();
            Units.Clear();
            for (int i = 0; i < count; i++)
            {
                Units.Add(new UnitClass(reader.ReadString(StringStreamingEnum.L1SizeTrimNul, UnitClass.MaxLength)));
            }
            reader.ReadEndElement(true);
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteStartElement("UnitList");
            writer.WriteInt32(Units.Count);
            foreach (UnitClass unit in Units)
            {
                writer.WriteString(unit.Text, StringStreamingEnum.L1SizeTrimNul, UnitClass.MaxLength);
            }
            writer.WriteEndElement(true);
        }
    }
}
