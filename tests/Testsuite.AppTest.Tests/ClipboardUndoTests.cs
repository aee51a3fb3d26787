using System.Collections;
using PlatformHost;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Base.UIL.Control;
using Xunit;
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Testsuite.AppTest.Tests
{
    /// <summary>
    /// Copy/paste and undo/redo behind the licence check: test cases made as the create command makes them after
    /// a grant, then the platform's copy, paste, undo and redo commands.
    /// </summary>
    public class ClipboardUndoTests
    {
        private static Host StartWithTestcase()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            Assert.True(new CreateTestcaseLogic().ExecuteWorkflow(ApplicationTestManager.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out _));
            return host;
        }

        /// <summary>
        /// A copied test case is pasted beside itself under a new name; pasted as a master copy's test case is (the paste
        /// with options), its name conflicts and the user's choice in the conflict dialog decides: Rename adds it under a
        /// new name, Replace overwrites the test case of that name.
        /// </summary>
        [Fact]
        public void CopiedTestcaseIsPastedAndAConflictIsResolvedAsTheUserChooses()
        {
            Host host = StartWithTestcase();
            Assert.Contains("result: Success", host.Run("Common.Copy @Testcase_1"));
            Assert.Contains("Testcase_2 (TestsuiteData)", host.Run("Common.Paste @Tests"));

            var choice = Constants.PasteConflictResolution.Rename;
            ((StandardFeedbackService)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService")).FeedbackLogged += (sender, e) =>
            {
                if (e.Cell.DynamicParameters.Length == 1 && e.Cell.DynamicParameters[0] is MessageCellUIDlc dialog)
                {
                    ((DataContainer)dialog.DataContainer).ConflictResolution = choice;
                    ((MessageCell)e.Cell).ConfirmationResult = ConfirmationResult.OK;
                }
            };
            string PasteWithOptions()
            {
                var processor = (ICommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                var command = processor.CreateCommand("Testsuite.ApplicationTest.PasteWithOptions", new ArrayList { host.Find("Testcase_1") },
                    new NameObjectCollection { { "Parent", host.Browsable(host.Find("Tests")) } });
                Assert.Equal(CommandReturnCodes.Successful, processor.Execute(command).CommandResult.ReturnCode);
                return host.Tree();
            }

            Assert.Contains("Testcase_3 (TestsuiteData)", PasteWithOptions());
            choice = Constants.PasteConflictResolution.Replace;
            Assert.DoesNotContain("Testcase_4", PasteWithOptions());
        }

        /// <summary>Creating, renaming, editing the Author of and deleting a test case are undone and redone, in the project tree and its browsables.</summary>
        [Fact]
        public void CreateRenameEditAndDeleteAreUndoneAndRedone()
        {
            Host host = StartWithTestcase();
            Assert.DoesNotContain("Testcase_1", host.Run("Application.Undo"));
            Assert.Contains("Testcase_1 (TestsuiteData)", host.Run("Application.Redo"));

            var name = ((IBrowsable)host.Browsable(host.Find("Testcase_1"))).GetService<IPropertyContainer>()["Name"];
            name.PropertyValue = "Motor_Start";
            Assert.Contains("Testcase_1 (TestsuiteData)", host.Run("Application.Undo"));
            Assert.Equal("Testcase_1", name.PropertyValue);
            Assert.Contains("Motor_Start (TestsuiteData)", host.Run("Application.Redo"));

            var author = ((IBrowsable)host.Browsable(host.Find("Motor_Start"))).GetService<IPropertyContainer>()["Author"];
            author.PropertyValue = "Alice";
            host.Run("Application.Undo");
            Assert.NotEqual("Alice", author.PropertyValue);
            host.Run("Application.Redo");
            Assert.Equal("Alice", author.PropertyValue);

            host.Run("Common.Delete @Motor_Start");
            Assert.Null(host.Find("Motor_Start"));
            Assert.Contains("Motor_Start (TestsuiteData)", host.Run("Application.Undo"));
            Assert.Equal("ApplicationTest.Browsable.Testcase", ((IBrowsable)host.Browsable(host.Find("Motor_Start"))).GetBrowsableType().TypeName);
            host.Run("Application.Redo");
            Assert.Null(host.Find("Motor_Start"));
        }
    }
}
