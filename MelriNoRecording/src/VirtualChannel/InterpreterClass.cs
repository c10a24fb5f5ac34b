namespace MelriNo.Recording.VirtualChannel
{
    /// <summary>
    /// Calculates the value of a formula from the program of the <see cref="ParserClass"/>.
    /// </summary>
    public class InterpreterClass
    {
        private TokenProviderClass tokenProvider;
        private VariableProviderClass variableProvider;
        private TokenStruct[] program;
        private int programLength;
        private double[] stack = new double[0];

        /// <summary>
        /// Variable source for checking a formula without channel values: every variable is 1.
        /// </summary>
        public static VariableProviderClass VariableSimulator { get; } = new VariableSimulatorClass();

        /// <summary>
        /// Sets the sources of the literals and variables.
        /// </summary>
        public void Initialize(TokenProviderClass tokenProvider, VariableProviderClass variableProvider)
        {
            this.tokenProvider = tokenProvider;
            this.variableProvider = variableProvider;
        }

        /// <summary>
        /// Sets the program to execute.
        /// </summary>
        public void SetProgram(TokenStruct[] program, int length)
        {
            this.program = program;
            this.programLength = length;
            this.stack = new double[length];
        }

        /// <summary>
        /// Executes the program.
        /// </summary>
        /// <param name="check">True to check the formula only: a value the operators can't
        /// compute from the current variables counts as 0, so only an invalid program gives NaN.</param>
        /// <returns>The value of the formula, NaN if it can't be calculated.</returns>
        public double Execute(bool check)
        {
            if ((this.program == null) || (this.programLength <= 0) || (this.tokenProvider == null) || (this.variableProvider == null))
            {
                return double.NaN;
            }

            double[] stack = this.stack;
            int count = 0;

            for (int i = 0; i < this.programLength; i++)
            {
                short number = this.program[i].Number;
                double value;

                if ((40 <= number) && (number < 60))
                {
                    value = this.tokenProvider.GetLiteral(number);
                }
                else if ((60 <= number) && (number < 80))
                {
                    value = this.variableProvider.GetVariableValue(this.tokenProvider.GetVariable(number));
                }
                else if (number <= 4)
                {
                    if (count < 2)
                    {
                        return double.NaN;
                    }
                    double right = stack[--count];
                    double left = stack[--count];
                    switch (number)
                    {
                        case 0: value = left + right; break;
                        case 1: value = left - right; break;
                        case 2: value = left * right; break;
                        case 3: value = left / right; break;
                        default: value = System.Math.Pow(left, right); break;
                    }
                }
                else
                {
                    if (count < 1)
                    {
                        return double.NaN;
                    }
                    double x = stack[--count];
                    switch (number)
                    {
                        case 10: value = -x; break;
                        case 21: value = x * x; break;
                        case 22: value = System.Math.Sqrt(x); break;
                        case 23: value = System.Math.Log(x); break;
                        case 25: value = System.Math.Abs(x); break;
                        case 26: value = System.Math.Sin(x); break;
                        case 27: value = System.Math.Cos(x); break;
                        case 28: value = System.Math.Tan(x); break;
                        case 29: value = System.Math.Asin(x); break;
                        case 30: value = System.Math.Acos(x); break;
                        case 31: value = System.Math.Atan(x); break;
                        default: return double.NaN;
                    }
                }

                if (check && (double.IsNaN(value) || double.IsInfinity(value)))
                {
                    value = 0.0;
                }
                stack[count++] = value;
            }

            return (count == 1) ? stack[0] : double.NaN;
        }

        /// <summary>
        /// Variable source of <see cref="VariableSimulator"/>.
        /// </summary>
        private class VariableSimulatorClass : VariableProviderClass
        {
            public override double GetVariableValue(VariableStruct var)
            {
                return 1.0;
            }
        }
    }
}
