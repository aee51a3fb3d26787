using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DlcLifetimeManager;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Properties;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.ClipboardSupport;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Command handler for ClipBoard Paste.
    /// </summary>
    internal class PasteTestcase : BaseCommandHandler
    {
        /// <summary>
        /// SourceType OfCopy
        /// </summary>
        private CopySourceType m_SourceType;

        #region Command_Callbacks

        /// <summary>
        /// This function implements the callback mechanism of OnExecute command of Undoaction framework.
        /// </summary>
        /// <param name="command">Id of the command to be executed</param>
        /// <returns> Returns command result of execution</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects collection is empty");
            }

            // The first command object is the paste destination; any further objects are ignored.
            IBrowsable destinationSite = (IBrowsable)command.CommandObjects[0];

            // The utility is disposed when the block exits, whether the paste succeeds or fails.
            using (IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // The clipboard handler is loaded for this paste only and unloaded right after it.
                SystemTestcaseClipboardHandler clipboardHandler = (SystemTestcaseClipboardHandler)command.WorkingContext.DlcManager.Load("Testsuite.SystemTest.UIL.Clipboard");
                bool returnValue = clipboardHandler.TestcasePaste(utility.FormatterCache, destinationSite);
                command.WorkingContext.DlcManager.Unload(clipboardHandler);
                // A false result from the paste is reported as Fail.
                return new CommandResult(returnValue ? CommandReturnCodes.OK : CommandReturnCodes.Fail);
            }
        }

        /// <summary>
        /// This function implements the callback mechanism of IsResponsible command of Undoaction framework.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns> Returns flag , wheather its responsible for the command or not.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Responsible only for the common Paste command, matched exactly.
            return "Common.Paste" == command.CommandID;
        }

        /// <summary>
        /// This function implements the callback mechanism of OnGetUndoBehavior command of Undoaction framework.
        /// </summary>
        /// <param name="command">Id of the command to be executed</param>
        /// <returns> Returns where to the command modifies the document Model or not.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Validates the input parameter
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Paste changes the target and is recorded as an undoable step.
            return TargetUndoBehavior.ModifiesTargetAndUndo;
        }

        /// <summary>
        /// This function implements the callback mechanism of OnGetDescription command of Undoaction framework.
        /// </summary>
        /// <param name="command">Id of the command to be executed</param>
        /// <param name="simpleDescription">Gives short description of command</param>
        /// <param name="detailedDescription">Gives detailed description of command</param>
        /// <param name="tooltipText">Tooltip text</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // Validates the input parameter
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // m_SourceType holds the value left by the last OnUpdateCommandUi that reached the
            // clipboard query, or the field's default before that. When the clipboard held
            // multiple instances, the undo step gets the multiple-copy name.
            MultiLanguageString description = m_SourceType == CopySourceType.MultipleInstances ?
                new MultiLanguageString("Undo_MultipleMasterCopy", typeof(Pnv).Assembly.ManifestModule.Name, typeof(Pnv).FullName) :
                new MultiLanguageString("Undo_CopyTestcase", typeof(Pnv).Assembly.ManifestModule.Name, typeof(Pnv).FullName);

            // Set return values
            simpleDescription = detailedDescription = tooltipText = description;
        }

        /// <summary>
        /// This function implements the callback mechanism of OnUpdateUI command of Undoaction framework.
        /// </summary>
        /// <param name="command">Id of the command to be executed</param>
        /// <param name="updateUi">Specifies whether command is enabled or not.</param>
        /// <returns>true if the command status is handled.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Validates the input parameter
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments is NULL");
            }

            // In the device details view the call is reported as handled without changing Enabled.
            if (command.Arguments.AllKeys.Contains("ViewId") && command.Arguments["ViewId"].ToString() == "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default")
            {
                return true;
            }

            // Stays disabled until test case objects are found on the clipboard; every early
            // return below leaves it disabled.
            updateUi.Enabled = false;

            using (IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // Without an independent format on the clipboard there is nothing to paste.
                if (utility.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) == Format.NotAvailable)
                {
                    return true;
                }

                m_SourceType = CopySourceType.Unknown;
                SystemTestcaseClipboardHandler clipBoardTestcaseHandler = (SystemTestcaseClipboardHandler)command.WorkingContext.DlcManager.Load("Testsuite.SystemTest.UIL.Clipboard");
                List<IBrowsable> testcaseClipboardBrowsables = clipBoardTestcaseHandler.GetTestcaseClipboardObjects(utility.FormatterCache, ref m_SourceType);
                command.WorkingContext.DlcManager.Unload(clipBoardTestcaseHandler);
                // An empty list keeps the command disabled.
                if (testcaseClipboardBrowsables.Count <= 0)
                {
                    return true;
                }

                updateUi.Enabled = true;
            }
            return true;
        }
        #endregion Command_Callbacks
    }
}
