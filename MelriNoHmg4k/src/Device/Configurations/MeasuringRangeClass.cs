/*
 * Describes a value range by lower and upper limit, decimals and unit text, read and written in
 * that order. It can be shown as text, turned into a RangeStruct and validated by Check.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
    public class MeasuringRangeClass
    {
        public double LowerValue { get; set; }
        public double UpperValue { get; set; }
        public int Decimals { get; set; }
        public string Unit { get; set; }

        private const int UnitSize = 13;
        public const int Size = 48;

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            LowerValue = reader.ReadDouble();
            UpperValue = reader.ReadDouble();
            Decimals = reader.ReadInt32();
            Unit = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, UnitSize);
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteDouble(LowerValue);
            writer.WriteDouble(UpperValue);
            writer.WriteInt32(Decimals);
            writer.WriteString(Unit, StringStreamingEnum.L1SizeTrimNul, UnitSize);
        }

        /// <summary>
        /// With Decimals 1 and Unit "bar", both limits are formatted to one decimal through MrMask
        /// and " bar" is appended; an empty Unit adds nothing.
        /// </summary>
        public override string ToString() {
            string result = string.Format(Texts.MrMask, LowerValue.Format(Decimals), UpperValue.Format(Decimals));
            if (Unit != string.Empty) {
                result += " " + Unit;
            }
            return result;
        }

        /// <summary>
        /// Keeps only the two limits and drops Decimals and Unit.
        /// </summary>
        public RangeStruct ToRange() {
            return new RangeStruct(LowerValue, UpperValue);
        }

        /// <summary>
        /// Each failing test overwrites ErrorMessage, so the last one wins: a range whose lower
        /// limit is at or above the upper one and whose upper limit has too many digits reports the
        /// upper-digit message.
        /// </summary>
        public ResultClass Check() {
            ResultClass result = true;

            if (LowerValue >= UpperValue) {
                result.ErrorMessage = Texts.MrErrorLowerGreaterEqualUpper;
            }
            if (Fp64.HasMoreThan10SignificantDigits(LowerValue, Decimals)) {
                result.ErrorMessage = Texts.CommonInputErrorLower10SignificantDigits;
            }
            if (Fp64.HasMoreThan10SignificantDigits(UpperValue, Decimals)) {
                result.ErrorMessage = Texts.CommonInputErrorUpper10SignificantDigits;
            }
            return result;
        }
    }
}
