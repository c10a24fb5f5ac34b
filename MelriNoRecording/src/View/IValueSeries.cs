namespace MelriNo.Recording.View
{
    /// <summary>
    /// Extends a text series with numeric access: raw values by index, interpolated values at a
    /// float index, normalized values singly or as a count-long array, plus value-to-text
    /// formatting, a color and a settable current range.
    /// </summary>
    public interface IValueSeries : ITextSeries
    {
        string CaptionAndUnit { get; }

        uint Color { get; }

        RangeStruct CurrentRange { get; set; }

        string NormalizedValueToString(double normalizedValue);

		string NormalizedDeltaToString(double normalizedDelta);

		string ValueToString(double value);

        double GetValue(int index);

        double GetInterpolatedValue(float index);

        double GetNormalizedValue(int index);

        double GetNormalizedInterpolatedValue(float index);

        double[] GetNormalizedValues(int index, int count);
    }
}
