using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Renrebex.Testsuite.Runtime;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Xunit;

namespace Testsuite.Tests.SystemTest
{
    /// <summary>Issue 23's system test jobs behind the licence: the editor and the Openness commands of a test case.</summary>
    public class EditorAndOpennessJobs
    {
        /// <summary>
        /// The Openness execution (085, as its dispatcher runs it after the licence check) of one test case twice in a
        /// session: the hidden editor view of the first run leaves the session with its logic, the second run opens it again.
        /// </summary>
        [Fact]
        public void OpennessExecutesATestcaseTwice()
        {
            Environment.SetEnvironmentVariable("RENREBEX_OPCUA_SERVERS", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "Data", "Servers.xml"));
            OpcuaServer.Reset();
            var host = ProjectTreeJobs.Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            ProjectTreeJobs.EditorLogic(host, session, created[0], "opc.tcp://localhost:4840");
            ProjectTreeJobs.SaveText(session, created[0], ProjectTreeJobs.c_Script.Replace("Speed, 0", "Speed, 7"));
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var command = processor.CreateCommand("Testsuite.SystemTest.Openness.ExecuteTestcase", new System.Collections.ArrayList { created[0] },
                new NameObjectCollection { { "Parameters", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("systemtestcase", created[0]) } } });
            var handler = new Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler.ExecuteTestcase(SystemTestTargetRepo.GetInstance.GetSemanticDataProvider);
            Assert.Equal(CommandReturnCodes.Successful, handler.Execute(command).ReturnCode);
            Assert.Equal(CommandReturnCodes.Successful, handler.Execute(command).ReturnCode);
            // the test case's log files hold both runs
            string log = string.Concat(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs")).Select(File.ReadAllText));
            Assert.Equal(2, log.Split(new[] { "Error: \"Motor_DB\".Speed:" }, StringSplitOptions.None).Length - 1);
        }
    }
}
