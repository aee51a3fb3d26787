using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Validator;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Common.Resources.Resources;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>
    /// The application test's jobs behind the licence check, in a PlatformHost started in process with the add-in's
    /// registration: the classes the check guards, called as the commands call them after a grant.
    /// </summary>
    public class ProjectTreeTests
    {
        internal static Host StartWithFolder()
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.AppTest.Tests", Path.GetRandomFileName(), "Project"), "ApplicationTest");
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Tests Subtype=ApplicationTestFolder @Project");
            return host;
        }

        [Fact]
        public void CreateRenameAndDeleteATestcaseInTheProjectTree()
        {
            Host host = StartWithFolder();
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);

            Assert.True(new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out _));
            Assert.True(new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out _));
            var testcase = (IBrowsable)host.Browsable(host.Find("Testcase_2"));
            Assert.Equal("ApplicationTest.Browsable.Testcase", testcase.GetBrowsableType().TypeName);
            Assert.Equal("0.1", testcase.GetService<IPropertyContainer>()["Version"].PropertyValue);
            // The rename's validation, as the platform runs it before it sets the name: empty and taken names are refused.
            var name = testcase.GetService<IPropertyContainer>()["Name"];
            var error = new RolloutInfo();
            Assert.False(name.GetService<IPropertyValidateValue>().ValidateValue(" ", null, CultureInfo.CurrentCulture, error));
            Assert.False(name.GetService<IPropertyValidateValue>().ValidateValue("testcase_1", null, CultureInfo.CurrentCulture, error));
            Assert.Equal(Validation.Error_UniqueNameValidation, error.ErrorDescription);
            Assert.True(name.GetService<IPropertyValidateValue>().ValidateValue("Motor_Start", null, CultureInfo.CurrentCulture, error));
            name.PropertyValue = "Motor_Start";
            Assert.Contains("Motor_Start (TestsuiteData)", host.Tree());

            string output = host.Run("Common.Delete @Motor_Start");

            Assert.Contains("result: Success" + Environment.NewLine, output);
            Assert.DoesNotContain("Motor_Start", output.Substring(output.IndexOf("tree:")));
            Assert.Contains("Testcase_1 (TestsuiteData)", output);
        }

        [Fact]
        public void ScopeIsSetToAPlcByNameAndLostWithIt()
        {
            Host host = StartWithFolder();
            ExecutionTests.Station(host);
            new CreateTestcaseLogic().ExecuteWorkflow(ApplicationTestManager.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out var created);
            var scope = new TestcaseScopeLogic(created[0], TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE).GetUIDataProvider());

            // By name, among the project's supported PLCs (the devices' controllers), ignoring case.
            Assert.False(scope.IsPlcSupported("PLC_2"));
            Assert.True(scope.UpdateScope("plc_1"));
            Assert.Same(host.Find("PLC_1"), new TestcaseBrowsableUtility().GetScopeDO(created[0]).TargetLink);

            // A scope that no longer exists: the execution's precondition reads the deleted PLC as an empty scope.
            host.Find("PLC_1").Delete();
            Assert.True(((IBrowsable)new TestcaseBrowsableUtility().GetScopeDO(created[0]).TargetLink).IsDeleted);
        }

        /// <summary>An open editor's scope selector (069 SetScope), not yet shown, meets a scope set from the project tree.</summary>
        [Fact]
        public void ScopeIsSetWhileAnEditorsScopeSelectorWasNeverShown()
        {
            Host host = StartWithFolder();
            ExecutionTests.Station(host);
            new CreateTestcaseLogic().ExecuteWorkflow(ApplicationTestManager.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out var created);
            var ui = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE).GetUIDataProvider();
            new SetScope(created[0], ui);

            Assert.True(new TestcaseScopeLogic(created[0], ui).UpdateScope("PLC_1"));
        }

        /// <summary>The project closes before its test cases were ever browsed: the browsing extension (069) is disposed.</summary>
        [Fact]
        public void BrowsingExtensionIsDisposedBeforeAnyBrowse()
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.AppTest.Tests", Path.GetRandomFileName(), "Project"), "ApplicationTest");

            ((IDisposable)host.WorkingContext.DlcManager.Load("TestcaseBrowsingExtension")).Dispose();
        }

        [Fact]
        public void ScopeThatIsNotAPlcOfTheProjectIsRefused()
        {
            var validator = new ScopeValidator(false, new List<string> { "plc_1" });

            Assert.True(validator.ValidateValue("PLC_1", null, CultureInfo.CurrentCulture, new RolloutInfo()));
            Assert.False(validator.ValidateValue("PLC_2", null, CultureInfo.CurrentCulture, new RolloutInfo()));
        }
    }
}
