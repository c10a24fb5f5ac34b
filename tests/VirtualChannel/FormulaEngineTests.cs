using System;
using MelriNo.HmgWin.Recording;
using MelriNo.Recording;
using MelriNo.Tests.Recording;
using Xunit;

namespace MelriNo.Tests.VirtualChannel
{
    /// <summary>
    /// The formula engine (MelriNo.Recording.VirtualChannel parser and interpreter) through the lexers the program uses:
    /// HmgWin CalculateChannelLexerClass for a calculated channel, MelriNoHmg4k LexerClass for a device's virtual channel.
    /// </summary>
    public class FormulaEngineTests
    {
        [Fact]
        public void PrecedencePowerSignAndFunctionsCalculatePerSample()
        {
            RecordingClass recording = RecordingTests.LoadExample(RecordingTests.NewDirectory(), 2, 20);
            var calculate = new CalculateChannelClass(recording);
            Assert.True(calculate.CheckFormula("sqrt(-S1)"));   // checked on simulated values, not on the samples
            const string formula = "-(S1 - S2) * 2 ^ 3 ^ 0.5 + sqrt(abs(S2)) / ln(sqr(S1))";
            Assert.True(calculate.CheckFormula(formula));
            calculate.Initialize(formula);
            recording.AddChannel("C1", "Calc", 0, new RangeStruct(-1000, 1000), "bar", 3);
            var data = recording.Data.GetChannel(2);
            Assert.True(calculate.Calculate(data, new RangeStruct(-1000, 1000)));
            for (int i = 0; i < 20; i++)
            {
                double s1 = recording.Data.GetChannel(0).Values.GetValue(i), s2 = recording.Data.GetChannel(1).Values.GetValue(i);
                Assert.Equal(-(s1 - s2) * Math.Pow(2, Math.Pow(3, 0.5)) + Math.Sqrt(Math.Abs(s2)) / Math.Log(s1 * s1), data.Values.GetValue(i), 2);
            }
        }

        [Fact]
        public void MoreThanTenLiteralsAreNotTakenForChannels()
        {
            RecordingClass recording = RecordingTests.LoadExample(RecordingTests.NewDirectory(), 1, 5);
            var calculate = new CalculateChannelClass(recording);
            calculate.Initialize("S1 + 1 + 1 + 1 + 1 + 1 + 1 + 1 + 1 + 1 + 1 + 100");
            recording.AddChannel("C1", "Calc", 0, new RangeStruct(-1000, 1000), "bar", 3);
            var data = recording.Data.GetChannel(1);
            Assert.True(calculate.Calculate(data, new RangeStruct(-1000, 1000)));
            Assert.Equal(recording.Data.GetChannel(0).Values.GetValue(0) + 110, data.Values.GetValue(0), 2);
        }

        [Fact]
        public void DeviceLexerKeepsPortAndChannelOfEachVariable()
        {
            var lexer = new MelriNo.Hmg4k.Device.Configurations.VirtualChannel.LexerClass();
            Assert.True(lexer.Lex("a1 + c12"));
            Assert.Equal(0, lexer.GetVariable(60).Port);
            Assert.Equal(0, lexer.GetVariable(60).Channel);
            Assert.Equal(2, lexer.GetVariable(61).Port);
            Assert.Equal(11, lexer.GetVariable(61).Channel);
            Assert.True(lexer.Lex("e1 * e"));   // port E's first channel times Euler's number
            Assert.Equal(4, lexer.GetVariable(60).Port);
            Assert.Equal(3, lexer.GetTokenStringLength());
        }
    }
}
