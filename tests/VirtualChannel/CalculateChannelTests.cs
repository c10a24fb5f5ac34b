using MelriNo.HmgWin.Recording;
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

        [Theory]
        [InlineData("S3 * 2")]
        [InlineData("Unknown + 1")]
        public void WrongFormulaIsReported(string formula)
        {
            Assert.False(new CalculateChannelClass(LoadExample()).CheckFormula(formula));
        }
    }
}
