using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading;
using PlatformHost;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The common services the jobs rest on (the node-set reader 027 and lookup 039 are the system test's
    /// ProjectTreeJobs.EditorLogicChecksTheTextAgainstTheScope).</summary>
    public class CommonServiceTests
    {
        [Fact]
        public void ValuesAreConvertedATestLogWrittenAndConfigurationsUpgraded()
        {
            // 065: PLC literals to values.
            var converter = new DataValueConverter();
            Assert.Equal((short)255, converter.GetStandardValue("16#FF", DataType.Int));
            Assert.Equal(true, converter.GetStandardValue("TRUE", DataType.Bool));

            // 049: a test log in the project's log folder.
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.AppTest.Tests", Path.GetRandomFileName(), "Project"), "ApplicationTest");
            var logger = new TestsuiteLogger("Testcase_1", host.WorkingContext.DlcManager);
            logger.Log(null, NotificationType.Information, new MultilingualText("Motor started"), null, null);
            logger.Close();
            Assert.Contains("Motor started", File.ReadAllText(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs")).Single()));

            // 067: the upgrade hook takes the test suite's configuration objects over as they are.
            host.Run("Common.Create Type=Siemens.Welrator.Testsuite.Model.TestsuiteData Name=Config Subtype=TSVSConfig @Project");
            var hook = (IConvertInstanceHook)host.WorkingContext.DlcManager.Load("Siemens.Welrator.Testsuite.Model.Upgrade.TestSuiteBLFactory");
            Assert.True(hook.OnConvert(host.Find("Config"), new ConvertInfo()));
            Assert.False(hook.OnConvert(host.RootObject, new ConvertInfo()));
        }

        [Fact]
        public void ATestLogClosedBeforeAnyEntryIsClosedWithoutAnError()
        {
            // 049: the log file is opened by the first entry, so there is none to close yet.
            Assert.Null(Record.Exception(() => new TestsuiteLogger().Close()));
        }

        [Fact]
        public void DurationsInTheDocumentedUnderscoreFormGiveTheirTotal()
        {
            // 065: units separated by underscores, as the extractor's own examples write them.
            var extractor = new DataExtractor();
            Assert.Equal(98745012d, extractor.GetTotalMilliSeconds("1d_3h_25m_45s_12ms"));
            Assert.Equal(new BigInteger(1000005000), extractor.GetTotalNanoSeconds("1s_5us"));
            Assert.Equal("1000005000", extractor.GetTotalNanoSecondsInLtimeFormat("1s_5us"));
        }

        [Fact]
        public void ANegativeDurationKeepsItsSignInTheLtimeForm()
        {
            // 065: the minus sign the pattern admits, as the millisecond total keeps it.
            Assert.Equal("-1000005000", new DataExtractor().GetTotalNanoSecondsInLtimeFormat("-1s_5us"));
        }

        [Fact]
        public void ANegativeRealIsRoundedUnderACultureWithAnotherMinusSign()
        {
            // 065: a user's regional settings may use U+2212 as the minus sign.
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.NumberFormat.NegativeSign = "\u2212";
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
            try
            {
                Assert.Equal(-1.234568f, new RealValueConverter().ProcessRealValue("-1.2345675"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void ADataBlockObjectTellsItsSoftwareUnit()
        {
            // 087: the data block as the member lookup gets it (069's DataBlockContributor).
            Host host = ProjectTreeTests.StartWithFolder();
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.ControllerTargetData Name=PLC_1 Subtype=S71500.CPU @Project");
            host.Run("Common.Create Type=Siemens.Welrator.Lang.Model.Blocks.DataBlockData Name=Motor Subtype=DB @PLC_1");
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            var db = provider.GetBlDataProvider().GetObject(host.Find("Motor"), ObjectType.DataBlock);

            // The block lies in no software unit.
            Assert.Null(db.GetAttribute("Unit").Value);
        }

        [Fact]
        public void AControllerObjectTellsItsName()
        {
            // 087: the wrapper a block or tag table gives as its parent, read before any attribute.
            Host host = ProjectTreeTests.StartWithFolder();
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.ControllerTargetData Name=PLC_1 Subtype=S71500.CPU @Project");
            Type plcObject = typeof(SplDataProvider).Assembly.GetType("Siemens.Welrator.Testsuite.Common.SplInjection.BL.SplPlcObject");
            var plc = (ITiaObject)Activator.CreateInstance(plcObject, host.Find("PLC_1"));

            Assert.Equal("PLC_1", plc.Name);
        }

        /// <summary>What the platform hands a conversion hook (the hook reads none of it).</summary>
        private sealed class ConvertInfo : IConvertInfo
        {
            public int GetAlreadyPassedHookCycle(ICoreObject coreObject) => 0;
            public IConvertStates GetConvertStates() => null;
            public Version GetOldVersion(IObjectTypeInfo objectType) => null;
            public Version GetNewVersion(IObjectTypeInfo objectType) => null;
            public void Output(MessageType messageType, MultiLanguageString message) { }
        }
    }
}
