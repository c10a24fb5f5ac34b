using System;

namespace MelriNo
{
    /// <summary>
    /// A value range from LowerValue to UpperValue. Normalized values map the range onto 0..1, so
    /// NormalizeValue(LowerValue) is 0 and NormalizeValue(UpperValue) is 1.
    /// </summary>
    [Serializable]
    public struct RangeStruct
    {
        public RangeStruct(double lowerValue, double upperValue)
            : this()
        {
            this.LowerValue = lowerValue;
            this.UpperValue = upperValue;
        }

        public double LowerValue { get; set; }

        public double UpperValue { get; set; }

        /// <summary>
        /// UpperValue - LowerValue.
        /// </summary>
        public double Span
        {
            get { return this.UpperValue - this.LowerValue; }
        }

        /// <summary>
        /// Maps a value of the range onto 0..1.
        /// </summary>
        public double NormalizeValue(double value)
        {
            return (value - this.LowerValue) / this.Span;
        }

        /// <summary>
        /// Maps a difference of values onto the 0..1 scale.
        /// </summary>
        public double NormalizeDelta(double delta)
        {
            return delta / this.Span;
        }

        /// <summary>
        /// Maps a normalized value (0..1) back into the range.
        /// </summary>
        public double CustomizeValue(double normalizedValue)
        {
            return this.LowerValue + normalizedValue * this.Span;
        }

        /// <summary>
        /// Maps a normalized difference back to a difference of range values.
        /// </summary>
        public double CustomizeDelta(double normalizedDelta)
        {
            return normalizedDelta * this.Span;
        }

        /// <summary>
        /// True when the value lies inside the range, bounds included.
        /// </summary>
        public bool ContainsValue(double value)
        {
            return value >= this.LowerValue && value <= this.UpperValue;
        }

        /// <summary>
        /// Widens the range upward from LowerValue when its span is below minSpan.
        /// </summary>
        public void LimitToMinSpan(double minSpan)
        {
            if (this.Span < minSpan)
            {
                this.UpperValue = this.LowerValue + minSpan;
            }
        }

        public static bool operator ==(RangeStruct left, RangeStruct right)
        {
            return left.LowerValue == right.LowerValue && left.UpperValue == right.UpperValue;
        }

        public static bool operator !=(RangeStruct left, RangeStruct right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is RangeStruct && this == (RangeStruct)obj;
        }

        public override int GetHashCode()
        {
            return this.LowerValue.GetHashCode() ^ this.UpperValue.GetHashCode();
        }

        public override string ToString()
        {
            return this.LowerValue.ToString() + " .. " + this.UpperValue.ToString();
        }
    }
}
