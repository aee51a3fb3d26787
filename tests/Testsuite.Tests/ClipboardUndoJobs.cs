using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Xunit;

namespace Testsuite.Tests
{
    /// <summary>
    /// Copy/paste and undo/redo behind the licence check: objects made as the create commands make them
    /// after a grant, then the platform's copy, paste, undo and redo commands.
    /// </summary>
    public class ClipboardUndoJobs
    {
        private static Host Start(string addIn, string folderSubtype)
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Path.GetRandomFileName(), "Project"), addIn);
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Tests Subtype=" + folderSubtype + " @Project");
            return host;
        }

        // A styleguide folder with one ruleset, NewRuleset_1, made as the create command makes it.
        private static Host StartWithANewRuleset()
        {
            Host host = Start("Styleguide", "StyleguideFolder");
            var folder = (IBrowsable)host.Find("Tests");
            var collection = (RulesetCollection)host.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>()
                .GetAdditionalChildren(folder, new[] { "AggregatedElements" }, null, null, null);
            collection.Add(new RulesetCreateHandler().CreateRuleset(new Dictionary<string, object> { ["CreateCoreFolder"] = string.Empty }, folder, StyleguideManager.GetSessionInstance(host.WorkingContext)), folder, true);
            return host;
        }

        /// <summary>
        /// A system test case's creation, rename and deletion are undone and redone, its browsable following;
        /// copied, it is pasted beside itself, and the paste undone.
        /// </summary>
        [Fact]
        public void SystemTestcaseIsCopiedPastedAndUndone()
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            Assert.True(new CreateTestcase().ExecuteWorkflow(SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out _));
            Assert.DoesNotContain("Systemtestcase_1", host.Run("Application.Undo"));
            Assert.Contains("Systemtestcase_1 (TestsuiteData)", host.Run("Application.Redo"));
            AssertRenameAndDeleteAreUndone(host, "Systemtestcase_1", "SystemTest.Browsable.SystemTestcase");

            Assert.Contains("result: Success", host.Run("Common.Copy @Systemtestcase_1"));
            Assert.Contains("Systemtestcase_2 (TestsuiteData)", host.Run("Common.Paste @Tests"));
            Assert.Contains("Systemtestcase_3 (TestsuiteData)", host.Run("Common.Paste @Systemtestcase_1"));
            Assert.DoesNotContain("Systemtestcase_3", host.Run("Application.Undo"));
        }

        /// <summary>A copied ruleset is pasted into its folder under a new name; its rename and deletion are undone.</summary>
        [Fact]
        public void RulesetIsCopiedPastedAndUndone()
        {
            Host host = StartWithANewRuleset();

            Assert.Contains("result: Success", host.Run("Common.Copy @NewRuleset_1"));
            Assert.Contains("NewRuleset_2 (TestsuiteData)", host.Run("Common.Paste @Tests"));
            AssertRenameAndDeleteAreUndone(host, "NewRuleset_2", "Styleguide.Browsable.Ruleset");
        }

        /// <summary>A drag over a ruleset by an external sender, which gives no view description, is refused, not thrown.</summary>
        [Fact]
        public void DragOverARulesetByAnExternalSenderIsRefused()
        {
            Host host = StartWithANewRuleset();
            var ruleset = (IBrowsable)host.Browsable(host.Find("NewRuleset_1"));
            var drag = new DragEventArgs(null, 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            ruleset.GetService<IClipboardTarget>().DoDragOver(ruleset, null, drag, new StandardClipboardService().CreateFormatterCache(), PasteBehaviour.Original, MouseButton.Left, null);
            Assert.Equal(DragDropEffects.None, drag.Effect);
        }

        // Renamed through its browsable, undone: the old name is back in the browsable; deleted, undone: its browsable is back.
        private static void AssertRenameAndDeleteAreUndone(Host host, string name, string browsableType)
        {
            var browsable = (IBrowsable)host.Browsable(host.Find(name));
            browsable.GetService<IPropertyContainer>()["Name"].PropertyValue = "Renamed";
            host.Run("Application.Undo");
            Assert.Equal(name, ((IBrowsable)host.Browsable(host.Find(name))).GetService<IPropertyContainer>()["Name"].PropertyValue);
            host.Run("Common.Delete @" + name);
            Assert.Null(host.Find(name));
            host.Run("Application.Undo");
            Assert.Equal(browsableType, ((IBrowsable)host.Browsable(host.Find(name))).GetBrowsableType().TypeName);
        }
    }
}
