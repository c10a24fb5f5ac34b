namespace MelriNo.Recording.VirtualChannel
{
    /// <summary>
    /// Base class of the sources of channel values a formula is calculated from.
    /// </summary>
    public abstract class VariableProviderClass
    {
        /// <summary>
        /// Returns the current value of the specified channel.
        /// </summary>
        public abstract double GetVariableValue(VariableStruct var);
    }
}
