using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using MelriNo.Recording.VirtualChannel;
using Xunit;

namespace MelriNo.Tests.VirtualChannel
{
    public class FormulaEngineTests
    {
        /// <summary>
        /// Minimal lexer with the token numbers of the 003 and 006 lexers; s1..s9 are channels.
        /// </summary>
        private class Lexer : TokenProviderClass
        {
            private static readonly Dictionary<string, short> Names = new Dictionary<string, short>
            {
                { "+", 0 }, { "-", 1 }, { "*", 2 }, { "/", 3 }, { "^", 4 }, { "(", 35 }, { ")", 36 },
                { "sqr", 21 }, { "sqrt", 22 }, { "ln", 23 }, { "log", 23 }, { "abs", 25 }, { "sin", 26 },
                { "cos", 27 }, { "tan", 28 }, { "asin", 29 }, { "acos", 30 }, { "atan", 31 },
            };
            private readonly List<float> literals = new List<float>();
            private readonly List<VariableStruct> variables = new List<VariableStruct>();
            public readonly TokenStruct[] Tokens = new TokenStruct[63];
            public int Length;

            public Lexer(string formula)
            {
                foreach (Match m in Regex.Matches(formula, @"\d+(\.\d+)?|[a-z]+\d*|\S"))
                {
                    string s = m.Value;
                    short n;
                    bool argumentBefore = Length > 0 && (Tokens[Length - 1].Number >= 36);
                    if (char.IsDigit(s[0]) || s == "pi" || s == "e")
                    {
                        literals.Add(s == "pi" ? (float)Math.PI : s == "e" ? (float)Math.E : float.Parse(s, CultureInfo.InvariantCulture));
                        n = (short)(39 + literals.Count);
                    }
                    else if (Regex.IsMatch(s, @"^s\d$"))
                    {
                        variables.Add(new VariableStruct { Channel = (short)(s[1] - '1') });
                        n = (short)(49 + variables.Count);
                    }
                    else
                    {
                        n = (s == "-" && !argumentBefore) ? (short)10 : Names[s];
                    }
                    Tokens[Length++].Number = n;
                }
            }

            public override float GetLiteral(short token) => literals[token - 40];

            public override VariableStruct GetVariable(short token) => variables[token - 50];
        }

        private class Channels : VariableProviderClass
        {
            public double[][] Values;
            public int Index;

            public override double GetVariableValue(VariableStruct var) => Values[var.Channel][Index];
        }

        private static double Evaluate(string formula, bool check = false, Channels channels = null)
        {
            var lexer = new Lexer(formula);
            var parser = new ParserClass();
            Assert.True(parser.Parse(lexer.Tokens, lexer.Length));
            var interpreter = new InterpreterClass();
            interpreter.Initialize(lexer, channels ?? InterpreterClass.VariableSimulator);
            interpreter.SetProgram(parser.GetProgram(), parser.GetProgramLength());
            return interpreter.Execute(check);
        }

        [Fact]
        public void FormulaOverTwoChannelsGivesValuePerSample()
        {
            var lexer = new Lexer("(s1 + s2) / 2 - s1");
            var parser = new ParserClass();
            Assert.True(parser.Parse(lexer.Tokens, lexer.Length));
            var channels = new Channels { Values = new[] { new[] { 1.0, 4.0, -2.0 }, new[] { 3.0, 0.0, 8.0 } } };
            var interpreter = new InterpreterClass();
            interpreter.Initialize(lexer, channels);
            interpreter.SetProgram(parser.GetProgram(), parser.GetProgramLength());
            var expected = new[] { 1.0, -2.0, 5.0 };
            for (channels.Index = 0; channels.Index < 3; channels.Index++)
            {
                Assert.Equal(expected[channels.Index], interpreter.Execute(false));
            }
        }

        [Theory]
        [InlineData("2 + 3 * 4", 14.0)]
        [InlineData("(2 + 3) * 4", 20.0)]
        [InlineData("10 - 4 - 3", 3.0)]
        [InlineData("8 / 4 / 2", 1.0)]
        [InlineData("2 ^ 3 ^ 2", 512.0)]
        [InlineData("-2 ^ 2", -4.0)]
        [InlineData("2 * -3 + s1", -5.0)]
        [InlineData("-(1 - 3) * 2 ^ 2", 8.0)]
        public void OperatorsFollowPrecedenceAndParentheses(string formula, double expected)
        {
            Assert.Equal(expected, Evaluate(formula));
        }

        [Theory]
        [InlineData("sqr(3)", 9.0)]
        [InlineData("sqrt 16", 4.0)]
        [InlineData("ln(e)", 1.0)]
        [InlineData("log(e ^ 2)", 2.0)]
        [InlineData("abs(-2.5)", 2.5)]
        [InlineData("sin(pi / 2)", 1.0)]
        [InlineData("cos(0)", 1.0)]
        [InlineData("tan(pi / 4)", 1.0)]
        [InlineData("asin(1) * 2", Math.PI)]
        [InlineData("acos(0) * 2", Math.PI)]
        [InlineData("atan(1) * 4", Math.PI)]
        [InlineData("sqrt(4) ^ 2", 4.0)]
        public void FunctionsCalculate(string formula, double expected)
        {
            Assert.Equal(expected, Evaluate(formula), 5);
        }

        [Theory]
        [InlineData("2 + * 3")]
        [InlineData("(2 + 3")]
        [InlineData("2 + 3)")]
        [InlineData("2 3")]
        [InlineData("sqrt")]
        [InlineData("")]
        public void SyntaxErrorIsReported(string formula)
        {
            var lexer = new Lexer(formula);
            Assert.False(new ParserClass().Parse(lexer.Tokens, lexer.Length));
        }

        [Fact]
        public void CheckAcceptsFormulaThatFailsOnSampleValues()
        {
            Assert.Equal(0.0, Evaluate("sqrt(-s1)", true));
            Assert.True(double.IsNaN(Evaluate("sqrt(-s1)", false)));
        }

        [Fact]
        public void DeviceLexerKeepsPortAndChannelOfEachVariable()
        {
            var lexer = new MelriNo.Hmg4k.Device.Configurations.VirtualChannel.LexerClass();
            Assert.True(lexer.Lex("a1 + c12"));
            Assert.Equal(0, lexer.GetVariable(50).Port);
            Assert.Equal(0, lexer.GetVariable(50).Channel);
            Assert.Equal(2, lexer.GetVariable(51).Port);
            Assert.Equal(11, lexer.GetVariable(51).Channel);
        }
    }
}
