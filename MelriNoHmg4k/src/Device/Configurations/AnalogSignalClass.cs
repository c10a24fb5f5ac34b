/*
 * Describes the kind of signal an analog input expects: either a preset sensor type or a custom
 * voltage or current span given by integer limits. Instances compare by value, and the limits and
 * unit quantity count only for custom signals. They are stored as four Int32 values in declaration
 * order, 16 bytes in all.
 */
using System;
using MelriNo.Hsi.Common;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations {

 
    public class AnalogSignalClass : IEquatable<AnalogSignalClass> {
        public AnalogSignalClass() : base() {}
        public AnalogSignalClass(int signalType) 
            : this(signalType, 0, 0, 0) {}

        public override int GetHashCode() {
            if (SignalType > StPt1000) {
                return SignalType ^ UnitQuantity ^ LowerValue ^ UpperValue;
            }
            return SignalType;
        }

        public AnalogSignalClass(int signalType, int unitQuantity, int lowerValue, int upperValue) {
            SignalType = signalType;
            UnitQuantity = unitQuantity;
            LowerValue = lowerValue;
            UpperValue = upperValue;
        }

        public int SignalType { get; set; }
        public int UnitQuantity { get; set; }
        public int LowerValue { get; set; }
        public int UpperValue { get; set; }

        public static int
            StHsi = 0,
            StPt100 = 1,
            StPt1000 = 2,
            StCustom = 3,
            StCount = 4;

        public static int
            UqVoltage = 0,
            UqCurrent = 1,
            UqCount = 2;
        
        public static int
            MinVoltageValue = -10000,
            MaxVoltageValue = 50000,
            MinCurrentValue = 0, 
            MaxCurrentValue = 20000,
            MinVoltageSpan = 1000,
            MinCurrentSpan = 1000;

        public static int Decimals = 3;
        public const int Size = 16;

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            SignalType = reader.ReadInt32();
            UnitQuantity = reader.ReadInt32();
            LowerValue = reader.ReadInt32();
            UpperValue = reader.ReadInt32();
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteInt32(SignalType);
            writer.WriteInt32(UnitQuantity);
            writer.WriteInt32(LowerValue);
            writer.WriteInt32(UpperValue);
        }

        /// <summary>
        /// Preset types get their fixed name. Any other value, including StCount or unknown types,
        /// is formatted through AsSignalMask from both limits and a unit text, which is the voltage
        /// text unless UnitQuantity is UqCurrent.
        /// </summary>
        public override string ToString()
        {
            string result;

            if (SignalType == StHsi)
            {
                result = Texts.AsHsi;
            }
            else if (SignalType == StPt100)
            {
                result = Texts.AsPt100;
            }
            else if (SignalType == StPt1000)
            {
                result = Texts.AsPt1000;
            }
            else
            {
                string unitText = Texts.AsUnitVoltage;
                if (UnitQuantity == UqCurrent)
                {
                    unitText = Texts.AsUnitCurrent;
                }
                result = string.Format(Texts.AsSignalMask, LowerValue.ToDouble(Decimals), UpperValue.ToDouble(Decimals), unitText);
            }
            return result;
        }

        /// <summary>
        /// Returns false for null or for an object of another type, then defers to the typed
        /// Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) 
                return false;

            // If parameter cannot be cast to AnalogSignalClass return false.
            AnalogSignalClass p = obj as AnalogSignalClass;
            if ((object)p == null)
                return false;

            // Return true if the fields match:
            return this.Equals(p);
        }


        /// <summary>
        /// Expects a non-null argument, which both callers in this class ensure. Types must match,
        /// and only for types above StPt1000 do the limits and unit quantity count too: two Pt100
        /// signals with different LowerValue are equal, while custom 0–10000 voltage and current
        /// signals are not.
        /// </summary>
        public bool Equals(AnalogSignalClass other) {
            bool result = true;

            if (SignalType != other.SignalType) {
                result = false;
            }
            if (SignalType > StPt1000) {
                if (LowerValue != other.LowerValue) {
                    result = false;
                } else if (UpperValue != other.UpperValue) {
                    result = false;
                } else if (UnitQuantity != other.UnitQuantity) {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// ReferenceEquals also covers both sides being null, which then compare equal.
        /// </summary>
        public static bool operator ==(AnalogSignalClass left, AnalogSignalClass right) {
            if (ReferenceEquals(left, right))
                return true;

            // If one is null, but not both, return false.
            if (((object)left == null) || ((object)right == null)) {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(AnalogSignalClass left, AnalogSignalClass right) {
            return !(left == right);
        }
    }
}
