using System.Globalization;
using System.Threading;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>A sequence step's time as the user types it into the time column.</summary>
    public class SequenceTimeTests
    {
        [Fact]
        public void DecimalSecondsUnderACommaCultureAreOneAndAHalfSeconds()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(TimeFormatConverter.ParseTime("1,5", out int ms));
                Assert.Equal(1500, ms);
                // the seconds column shows "1.500" and reads it back as it showed it
                Assert.Equal(1500, TimeFormatConverter.FromSecondsToSequenceTime("1.500").Time);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MillisecondsBeyondTheIntRangeAreInvalid()
        {
            Assert.False(TimeFormatConverter.FromMilliSecondsToSequenceTime("99999999999").TimeIsValid);
        }
    }
}
