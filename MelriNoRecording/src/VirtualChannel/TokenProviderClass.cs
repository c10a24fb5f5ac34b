namespace MelriNo.Recording.VirtualChannel
{
    /// <summary>
    /// Base class of the lexers of a formula: hands the <see cref="InterpreterClass"/> the value of a
    /// literal token (40..59) and the channel of a variable token (60..79).
    /// </summary>
    public abstract class TokenProviderClass
    {
        /// <summary>
        /// Returns the value of the specified literal token.
        /// </summary>
        public abstract float GetLiteral(short token);

        /// <summary>
        /// Returns the channel of the specified variable token.
        /// </summary>
        public abstract VariableStruct GetVariable(short token);
    }
}
