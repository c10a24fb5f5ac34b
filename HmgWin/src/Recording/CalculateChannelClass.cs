/*
 * Compiles a formula into a program for the virtual channel interpreter and runs it once per
 * sample to fill a channel. The lexer turns the text into tokens and keeps the literals and
 * channel references. The parser turns those tokens into a program. The interpreter runs the
 * program and reads literals and variables back through the lexer. Initialize or CheckFormula sets
 * up the interpreter and the shared ChannelVariable, so one of them must run before Calculate,
 * which then moves ChannelVariable.Index over the samples before each Execute.
 */
namespace MelriNo.HmgWin.Recording
{
    /// <summary>
    /// Wrapper class for fomula parsing.
    /// </summary>
    public class CalculateChannelClass
    {

        private CalculateChannelLexerClass lexer;
        private MelriNo.Recording.VirtualChannel.ParserClass parser;
        private MelriNo.Recording.VirtualChannel.InterpreterClass interpreter;

        private MelriNo.Hmg4k.Device.Configurations.VirtualChannel.RecordingVariableClass ChannelVariable;

        private MelriNo.Recording.RecordingClass recording;

        /// <summary>
        /// Constructor of <c>CalculateChannelClass</c>
        /// </summary>
        public CalculateChannelClass(MelriNo.Recording.RecordingClass recording)
        {
            this.recording = recording;
            this.lexer = new CalculateChannelLexerClass();
            this.parser = new MelriNo.Recording.VirtualChannel.ParserClass();
            this.interpreter = new MelriNo.Recording.VirtualChannel.InterpreterClass();
            this.ChannelVariable = new MelriNo.Hmg4k.Device.Configurations.VirtualChannel.RecordingVariableClass(recording);
        }

        /// <summary>
        /// Initializes value calculation.
        /// </summary>
        public void Initialize(string formula)
        {
            // Starts at the first sample. Unlike CheckFormula, this method reports nothing back
            // from Lex or Parse.
            this.ChannelVariable.Index = 0;

            this.lexer.Lex(formula, recording);
            this.parser.Parse(this.lexer.GetTokenString(), this.lexer.GetTokenStringLength());
            this.interpreter.Initialize(this.lexer, this.ChannelVariable);
            this.interpreter.SetProgram(this.parser.GetProgram(), this.parser.GetProgramLength());
        }


        /// <summary>
        /// Check formula on validness.
        /// </summary>
        /// <param name="formula">Formula to be verified.</param>
        /// <returns><c>True</c> if formula is valid. Otherwise <c>false</c>.</returns>
        public ResultClass CheckFormula(string formula)
        {
            ResultClass result = this.lexer.Lex(formula, this.recording);
            if (!result)
            {
                return result;
            }

            result = this.parser.Parse(this.lexer.GetTokenString(), this.lexer.GetTokenStringLength());
            if (!result)
            {
                return result;
            }

            this.interpreter.Initialize(this.lexer, this.ChannelVariable);
            this.interpreter.SetProgram(this.parser.GetProgram(), this.parser.GetProgramLength());
            // A trial run with Execute(true) catches formulas that lex and parse but still yield
            // NaN, and reports them as CcError.
            if (double.IsNaN(this.interpreter.Execute(true)))
            {
                return new ResultClass(Texts.CcError);
            }
            return true;
        }

        /// <summary>
        /// Calculates values for the specified channel.
        /// </summary>
        /// <param name="channelData">Channel data to calculate.</param>
        /// <param name="measuringRange">Value limits.</param>
        /// <returns><c>True</c> if calculation was successful. Otherwise <c>False</c>.</returns>
        public bool Calculate(MelriNo.Recording.Data.ChannelDataClass channelData, RangeStruct measuringRange)
        {
            bool result = true;

            for (int i = 0; i < channelData.Values.Count; i++)
            {
                // The interpreter received ChannelVariable in Initialize, so setting Index here
                // makes each Execute evaluate the formula at sample i.
                this.ChannelVariable.Index = i;
                double value = this.interpreter.Execute(false);
                // A NaN sample marks the whole run as failed, but the loop goes on: the sample is
                // stored as 0.0 and then clamped like any other value.
                if (double.IsNaN(value))
                {
                    result = false;
                    value = 0.0;
                }
                // Values may exceed the measuring range by 1% of its span on each side. For
                // example, LowerValue 0, UpperValue 100 and Span 100 give limits -1 and 101, so
                // 150 is stored as 101.
                double overSpan = measuringRange.Span * 0.01;
                double minValue = measuringRange.LowerValue - overSpan;
                double maxValue = measuringRange.UpperValue + overSpan;
                if (value < minValue)
                {
                    value = minValue;
                }
                if (value > maxValue)
                {
                    value = maxValue;
                }
                channelData.Values.SetValue(i, value);
            }
            return result;
        }
    }
}
