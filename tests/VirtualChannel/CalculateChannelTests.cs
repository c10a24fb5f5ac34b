using System;
using System.IO;
using MelriNo.HmgWin.Recording;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Tests.Recording;
using Xunit;

namespace MelriNo.Tests.VirtualChannel
{
    public class CalculateChannelTests
    {
        internal static RecordingClass LoadExample()
        {
            return RecordingTests.LoadExample(RecordingTests.NewDirectory(), 2, 20);
        }

        [Fact]
        public void CalculatedChannelHoldsFormulaOfRecordingChannels()
        {
            RecordingClass recording = LoadExample();
            var calculate = new CalculateChannelClass(recording);
            Assert.True(calculate.CheckFormula("S1 + 2 * S2 - 100"));
            calculate.Initialize("S1 + 2 * S2 - 100");
            recording.AddChannel("C1", "Calc", 0, new RangeStruct(-1000, 1000), "bar", 3);
            var data = recording.Data.GetChannel(2);
            Assert.True(calculate.Calculate(data, new RangeStruct(-1000, 1000)));
            for (int i = 0; i < 20; i++)
            {
                double expected = recording.Data.GetChannel(0).Values.GetValue(i) + 2 * recording.Data.GetChannel(1).Values.GetValue(i) - 100;
                Assert.Equal(expected, data.Values.GetValue(i), 2);
            }
        }

        [Theory]
        [InlineData("S1 +")]
        [InlineData("S3 * 2")]
        [InlineData("Unknown + 1")]
        public void WrongFormulaIsReported(string formula)
        {
            Assert.False(new CalculateChannelClass(LoadExample()).CheckFormula(formula));
        }
    }
}
