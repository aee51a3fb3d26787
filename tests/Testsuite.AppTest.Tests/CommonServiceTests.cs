using System;
using System.IO;
using System.Linq;
using PlatformHost;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The common services the jobs rest on (job 6; the node-set reader 027 and lookup 039 are the system test's
    /// ServerInterfaceLoadsAndTheSemanticChecksUseIt).</summary>
    public class CommonServiceTests
    {
        [Fact]
        public void ValuesAreConvertedAndATestLogWritten()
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
        }
    }
}
