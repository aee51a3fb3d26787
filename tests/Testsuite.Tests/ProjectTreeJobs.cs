using System;
using System.Collections.Generic;
using System.IO;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Xunit;

namespace Testsuite.Tests
{
    /// <summary>
    /// Jobs 1 and 7 behind the licence check, in a PlatformHost with the add-in's registration: the classes the check
    /// guards, called as the project tree's commands call them after a grant.
    /// </summary>
    public class ProjectTreeJobs
    {
        private static Host Start(string addIn, string folderSubtype)
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Path.GetRandomFileName(), "Project"), addIn);
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Tests Subtype=" + folderSubtype + " @Project");
            return host;
        }

        /// <summary>Job 1: a system test case is created in the system test folder and deleted from the project tree.</summary>
        [Fact]
        public void CreateAndDeleteASystemTestcase()
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            Assert.Equal("SystemTest.Browsable.SystemTestcase", Assert.Single(created).GetBrowsableType().TypeName);
            Assert.NotNull(host.Find("Systemtestcase_1"));
            string output = host.Run("Common.Delete @Systemtestcase_1");
            Assert.True(output.Contains("result: Success"), output);
            Assert.Null(host.Find("Systemtestcase_1"));
        }

        /// <summary>Job 7: a ruleset is created in the styleguide folder and shown by the ruleset browsing extension.</summary>
        [Fact]
        public void CreateARuleset()
        {
            Host host = Start("Styleguide", "StyleguideFolder");
            var folder = (IBrowsable)host.Find("Tests");
            var extension = host.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();
            var collection = (RulesetCollection)extension.GetAdditionalChildren(folder, new[] { "AggregatedElements" }, null, null, null);
            var rulesets = new RulesetCreateHandler().CreateRuleset(new Dictionary<string, object> { ["CreateCoreFolder"] = string.Empty }, folder, StyleguideManager.GetSessionInstance(host.WorkingContext));
            Assert.Equal("NewRuleset_1", Assert.Single(collection.Add(rulesets, folder, true)).GetService<IRulesetDO>().Name);
            Assert.NotNull(host.Find("NewRuleset_1"));
        }
    }
}
