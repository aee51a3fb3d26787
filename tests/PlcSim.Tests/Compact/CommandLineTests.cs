/*
 * Parses command lines with clipr into CommandLineArgs and checks which starts count as coming
 * from the engineering tool. The family given with -f is a name of the interprocess Family, parsed
 * and then converted to the runtime Family. The last test checks that the two Convert extensions
 * round-trip every supported runtime family, and what happens to the ones without a counterpart.
 */
using PlcSim.Compact;
using PlcSim.Compact.Util;
using Xunit;
using Family = PlcSim.Interproc.Family;
using RuntimeFamily = Siemens.Welrator.PlcSim.VplcApi.Types.Family;

namespace PlcSim.Tests.Compact
{
    /// <summary>
    /// What OnAppStart.ParseArgs reads from the command line: the engineering tool starts the view
    /// with family, language, mnemonic and semaphore name.
    /// </summary>
    [Collection(CompactCollection.Name)]
    public class CommandLineTests
    {
        [Fact]
        public void StartFromTheEngineeringToolCarriesFamilyLanguageAndSemaphore()
        {
            // Short options, long options and the name=value form are mixed on one line; each must
            // reach its property.
            var args = clipr.CliParser.Parse<CommandLineArgs>(new[]
                { "-f", "WELRATOR_S7_1500", "--language", "de-DE", "-m", "German", "--SemaphoreName=Sim1" });

            Assert.True(args.WasStartedByStep7());
            Assert.Equal("de-DE", args.Language);
            Assert.Equal("German", args.Mnemonic);
            Assert.Equal("Sim1", args.SemaphoreName);
            // ParseArgs: the family name is one of the interprocess Family, then converted.
            var family = (Family)System.Enum.Parse(typeof(Family), args.CpuFamily);
            Assert.Equal(RuntimeFamily.S71500, family.Convert());
        }

        [Fact]
        public void WithoutLanguageTheStartIsNotFromTheEngineeringTool()
        {
            // No --language is given, so Language stays null and WasStartedByStep7 returns false.
            var args = clipr.CliParser.Parse<CommandLineArgs>(new[] { "-f", "WELRATOR_S7_1200", "-p", "Sim1" });

            Assert.False(args.WasStartedByStep7());
            Assert.Null(args.Language);
        }

        [Fact]
        public void EveryRuntimeFamilyCrossesTheProcessBoundaryAndBack()
        {
            foreach (RuntimeFamily family in new[] { RuntimeFamily.S71200, RuntimeFamily.S71500, RuntimeFamily.ET200SP, RuntimeFamily.ET200PRO, RuntimeFamily.S71500_RH })
            {
                Assert.NotEqual(Family.UnknownDevice, family.Convert());
                // Each supported runtime family must map to a known interprocess value and come
                // back unchanged.
                Assert.Equal(family, family.Convert().Convert());
            }
            // WinAC has no interprocess counterpart and maps to UnknownDevice, and UnknownDevice
            // has no runtime family, so converting it throws ArgumentOutOfRangeException.
            Assert.Equal(Family.UnknownDevice, RuntimeFamily.WinAC.Convert());
            Assert.Throws<System.ArgumentOutOfRangeException>(() => Family.UnknownDevice.Convert());
        }
    }
}
