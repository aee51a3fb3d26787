using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.ClipboardSupport;
using Siemens.Welrator.Testsuite.Base.UIL.Clipboard;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using System;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Paste command for testcase
    /// </summary>
    class PasteTestcase : BaseCommandHandler
    {
        /// <summary>
        /// Actual source for copied items
        /// </summary>
        private CopySourceType m_SourceType;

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

            return "Common.Paste" == command.CommandID;
        }

        /// <summary>
        /// The method is called during context menu actions.
        /// </summary>
        /// <param name="command">The command for which the update of the UI has to be executed.</param>
        /// <param name="updateUi">The description object declares how the UI should be updated by UI components
        /// that are associated to a command ID.</param>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException(@"Arguments is NULL");
            }
            // In the device details view the handler claims the command but leaves Enabled
            // untouched.
            if (command.Arguments.AllKeys.Contains("ViewId") 
                && (command.Arguments["ViewId"].ToString() 
                        == "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default")) 
            {
                return true;
            }
            // Disabled first, so every early return below leaves paste disabled: when the
            // clipboard has no independent formatter data, or when it holds no testcase objects.
            updateUi.Enabled = false;

            // The destination site utility is disposed once the clipboard check is done.
            using (var pasteSiteUtility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // Check whether clipboard contains IIndependenFormatter data.
                if ((IIndependentFormatter)pasteSiteUtility.FormatterCache.
                    GetReadOnlyFormatter(typeof(IIndependentFormatter)) == null)
                {
                    return true;
                }

                // The source type is reset before each check and filled by the clipboard handler.
                // OnGetDescription later reads it to choose the undo text, so it reflects the last
                // UI update, not the execute call.
                m_SourceType = CopySourceType.Invalid;
                var handler = (TestcaseClipboardHandler)command.WorkingContext.DlcManager.Load("Testsuite.ApplicationTest.Clipboard");
                var objectsforpaste = handler.GetTestcaseClipboardObjects(pasteSiteUtility.FormatterCache,
                    ref m_SourceType);
                // The clipboard handler is loaded per use and unloaded right after, so no instance
                // is kept between calls.
                command.WorkingContext.DlcManager.Unload(handler);
                if (objectsforpaste.Count <= 0)
                {
                    return true;
                }

                updateUi.Enabled = true;
            }

            return true;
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

            if (command.CommandObjects == null)
            {
                throw new ArgumentException(@"CommandObjects is NULL");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException(@"CommandObjects collection is empty");
            }

            // The first command object is the paste destination.
            var destinationBrowsable = (IBrowsable)command.CommandObjects[0];

            using (var pasteSiteUtility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var handler = (TestcaseClipboardHandler)command.WorkingContext.DlcManager.Load("Testsuite.ApplicationTest.Clipboard");
                var pasted = handler.TestcasePaste(pasteSiteUtility.FormatterCache, destinationBrowsable);
                // The handler is unloaded before the result is built. An exception from
                // TestcasePaste skips this unload.
                command.WorkingContext.DlcManager.Unload(handler);

                // True from the paste gives Successful, false gives PartialSuccessful.
                return new CommandResult(
                   pasted ? CommandReturnCodes.Successful : CommandReturnCodes.PartialSuccessful);
            }
        }

        /// <summary>
        /// Get undo behavior for command
        /// </summary>
        /// <param name="command">command instance</param>
        /// <returns>target undo behavior</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            return TargetUndoBehavior.Required;
        }

        /// <summary>
        /// Gets the command description associated with the given command
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="simpleDescription">short description for the command</param>
        /// <param name="detailedDescription">detailed description for the command</param>
        /// <param name="tooltipText">tooltip text for the command</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Depends on m_SourceType set during OnUpdateCommandUi; before any UI update it keeps
            // its default value.
            var description = (m_SourceType == CopySourceType.MasterCopy) ?
                                                                                                new MultiLanguageString("Undo_MultipleMasterCopy", typeof(Pnv).Assembly.ManifestModule.Name, typeof(Pnv).FullName) :
                                                                                                new MultiLanguageString("Undo_CopyTestcase", typeof(Pnv).Assembly.ManifestModule.Name, typeof(Pnv).FullName);
            simpleDescription = detailedDescription = tooltipText = description;
        }
    }
}
