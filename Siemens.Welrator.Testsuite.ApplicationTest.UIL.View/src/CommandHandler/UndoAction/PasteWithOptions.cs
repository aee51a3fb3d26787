/*
 * Pastes copied testcases into a destination and lets the user settle name clashes. OnExecute
 * takes the copied items from CommandObjects and the destination from the "Parent" argument. It
 * asks PasteWithOptionsLogic which items clash by name, shows a modal conflict dialog only when at
 * least one does, and then either pastes new copies or overwrites existing testcases. The one
 * TestcaseBrowsableUtility built in the constructor is passed to the logic object on every
 * execution. The undo text is chosen from the "CopySourceType" command argument.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.Base.UIL.Control;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
	/// <summary>
	/// Paste command for testcase
	/// </summary>
	class PasteWithOptions : BaseCommandHandler
    {
        /// <summary>
        /// Testcase utility instance
        /// </summary>
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;

        /// <summary>
        /// default constructor
        /// </summary>
        internal PasteWithOptions() : base()
        {
            // This single instance lives as long as the handler and is passed to each
            // PasteWithOptionsLogic that OnExecute creates.
            m_TestcaseUtility = new TestcaseBrowsableUtility();
        }

        /// <summary>
        /// This method is called during the command to execute the given command is responsible or not.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Returns true if command is responsible.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException(@"CommandID is NULL");
            }

            return "Testsuite.ApplicationTest.PasteWithOptions" == command.CommandID;
        }

        /// <summary>
        /// The method is called during context menu actions.
        /// </summary>
        /// <param name="command">The command for which the update of the UI has to be executed.</param>
        /// <param name="updateUi">The description object declares how the UI should be updated by UI components
        /// that are associated to a command ID.</param>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command is null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi is null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }
            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments");
            }

            // In the device details view the method returns true without setting updateUi.Enabled,
            // so the item keeps whatever enabled state it already had there.
            if (command.Arguments.AllKeys.Contains("ViewId")
                 && (command.Arguments["ViewId"].ToString() == "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default"))
            {
                return true;
            }

            // The assignment itself evaluates to true, so one statement both enables the item and
            // reports the update as handled.
            return updateUi.Enabled = true;
        }

        /// <summary>
        /// Gets the undo behavior for the given command.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Returns undo behavior.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Always Required, whatever the command; unlike the other overrides, this one does not
            // check command for null.
            return TargetUndoBehavior.Required;
        }

        /// <summary>
        /// Gets the command description.
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="simpleDescription">Simple Description</param>
        /// <param name="detailedDescription">Detailed description</param>
        /// <param name="tooltipText">Tooltip text</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.Arguments.Count < 0)
            {
                throw new ArgumentException("Invalid command arguments.");
            }

            // The argument must hold a boxed CopySourceType or the unboxing cast throws.
            // MasterCopy selects the master-copy undo text, and every other value selects the
            // testcase-copy text.
            var description = (CopySourceType)command.Arguments["CopySourceType"] == CopySourceType.MasterCopy ?
                                                                                            new MultiLanguageString("Undo_MultipleMasterCopy", typeof(Pnv).Assembly.ManifestModule.Name, typeof(Pnv).FullName) :
                                                                                            new MultiLanguageString("Undo_CopyTestcase", typeof(Pnv).Assembly.ManifestModule.Name, typeof(Pnv).FullName);
            // All three outputs share one MultiLanguageString instance.
            simpleDescription = detailedDescription = tooltipText = description;
        }

        /// <summary>
        /// Executes paste operation
        /// </summary>
        /// <param name="command">Command instance</param>
        /// <returns>Shows the command result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // CommandObjects hold the copied source testcases, while the paste target comes from
            // the "Parent" argument rather than from CommandObjects.
            var browsables = command.CommandObjects.Cast<IBrowsable>().ToList();
            var destinationBrowsable = (IBrowsable)command.Arguments["Parent"];
            var newTestcaseDOs = new List<ITestcaseDO>();
            // The session is taken from the destination's own working context, not from
            // command.WorkingContext.
            var session = ApplicationTestManager.GetSessionInstance(destinationBrowsable.GetService<IWorkingContextProvider>().WorkingContext);
            var pasteObj = new PasteWithOptionsLogic(m_TestcaseUtility, session, destinationBrowsable);
            // Each entry pairs a source browsable (Item1) with a flag (Item2) that is true when
            // its name has no clash at the destination; the two lists below split on that flag.
            var CheckConflictResult = pasteObj.CheckTestcaseNameUniqueness(browsables);
            var conflicttestcases = CheckConflictResult.Where(x => !x.Item2).Select(x => x.Item1).ToList();
            var nonconflictTestcases = CheckConflictResult.FindAll(x => x.Item2).Select(x => x.Item1).ToList();
            // Example: with 3 sources of which 1 clashes, the dialog opens. Overwrite pastes 2 and
            // updates 1, while AddSuffix pastes all 3. Cancel or any other answer pastes nothing
            // and still returns Successful with an empty list. With no clashes, the dialog is
            // skipped and AddSuffix is used.
            var dialogresult = conflicttestcases.Count > 0 ? ShowPasteConflictDialog(command.WorkingContext) : PasteConflictResolution.AddSuffix;//result of conflict dialog
            if (dialogresult == PasteConflictResolution.Overwrite)
            {
                foreach (var item in nonconflictTestcases)///no conflict in destination
                {
                    // Each workflow call can yield several new data objects, and all of them are
                    // collected for the command result.
                    newTestcaseDOs.AddRange(pasteObj.PasteTestcaseWorkflow(item));
                }
                foreach (var conflictitem in conflicttestcases)///overwrite
                {
                    // UpdateTestcaseWorkflow yields nothing to collect, so overwritten testcases
                    // do not appear in the returned list.
                    pasteObj.UpdateTestcaseWorkflow(conflictitem);
                }
            }
            if (dialogresult == PasteConflictResolution.AddSuffix)///add testcase with suffix
            {
                // This branch walks every source, conflicting ones included, so each gets a new
                // copy.
                foreach (var item in browsables)
                {
                    newTestcaseDOs.AddRange(pasteObj.PasteTestcaseWorkflow(item));
                }
            }
            // The created data objects travel back to the caller as the result payload.
            return new CommandResult(CommandReturnCodes.Successful, newTestcaseDOs);
        }

        /// <summary>
        /// Shows the Cross testcase paste conflict dialog.
        /// </summary>
        /// <param name="workingContext">Working context instance</param>
        /// <returns>Shows the conflictresolution value</returns>
        private PasteConflictResolution ShowPasteConflictDialog(IWorkingContext workingContext)
        {
            var service = (IFeedbackService)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            var defaultcontext = service.DefaultContext;
            var datacontainer = new DataContainer();
            // Overwrite is the preselected choice, held in the container handed to the dialog UI
            // below.
            datacontainer.ConflictResolution = PasteConflictResolution.Overwrite; //By default
            // Cancel is returned if the dialog is dismissed with ConfirmationOption.None.
            var result = PasteConflictResolution.Cancel;
            var messageCellUI = new MessageCellUIDlc(datacontainer, "PasteFlatConflict.UserControl");
            // The shared default context's title is saved so the finally block can restore it
            // after the dialog's own heading.
            var previousTitle = defaultcontext.TitleMultiLanguageString;
            try
            {
                defaultcontext.TitleMultiLanguageString = new MultiLanguageString(PasteFlatConflictRes.HeadingPaste);
                // The modal display strategy blocks here until the user closes the dialog.
                var feedbackresult = defaultcontext.Log("Testsuite.ApplicationTest.FeedbackMessage",
                                                        "PasteConflictDialog",
                                                        DisplayStrategy.Modal,
                                                        new MessageCellParameters(null,
                                                                                 null,
                                                                                 false,
                                                                                 messageCellUI));
                if (feedbackresult.ConfirmationResult != ConfirmationOption.None)
                {
                    // The choice is read back from the data container of the message cell UI,
                    // where the dialog stored the user's selection.
                    result = ((DataContainer)messageCellUI.DataContainer).ConflictResolution;
                }
            }
            finally
            {
                // Runs even if Log throws, so the default context never keeps the paste-conflict
                // heading.
                defaultcontext.TitleMultiLanguageString = previousTitle;
            }
            return result;
        }
    }
}
