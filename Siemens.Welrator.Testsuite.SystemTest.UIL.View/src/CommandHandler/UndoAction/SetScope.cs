/*
 * Handles the set-scope-selector command by opening the scope selector view as a dialog. The
 * command is always enabled. Execute checks the working context, its DLC manager and the context
 * object, then loads the view manager through the DLC manager and creates a frame group. It shows
 * the scope selector view for the context object and displays the dialog frame that the resulting
 * view frame provides. It returns Ok once the dialog has been shown.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    internal class SetScope : BaseCommandHandler
    {
        /// <summary>
        /// Set from the text view passed to the constructor, which requires that view to be a
        /// ViewControl.
        /// </summary>
        private ViewControl m_ViewControl;

        public SetScope(PLITextView pliTextView)
        {
            if (pliTextView == null)
            {
                throw new ArgumentNullException("pliTextView");
            }

            // The as-cast yields null for any other view type, which the next check rejects.
            m_ViewControl = pliTextView as ViewControl;

            if (m_ViewControl == null)
            {
                throw new ArgumentException("m_ViewControl");
            }
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            return command.CommandID == "Testsuite.SystemTest.SetScopeSelector";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // The assignment expression evaluates to true, so the command is enabled and true is
            // returned.
            return updateUi.Enabled = true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentNullException("WorkingContext");
            }

            if (command.WorkingContext.DlcManager == null)
            {
                throw new ArgumentNullException("DlcManager");
            }

            if (command.ContextObject == null)
            {
                throw new ArgumentNullException("ContextObject");
            }

            // The view manager is loaded by name through the DLC manager; the direct cast throws
            // if the loaded object is not an IViewManager.
            var viewManager = (IViewManager)command.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager");

            // The following statement shows the view in this group, passing the context object as
            // IBrowsable (null if it is not one). It casts the returned frame to a service
            // provider, asks it for its IDialogFrame, and shows that dialog.
            var frameGroup = viewManager.CreateFrameGroup(null);

            ((IDialogFrame)((IServiceProvider)(IViewFrame)frameGroup.Show("Siemens.Welrator.Testsuite.SystemTest.UIL.View.ScopeSelector.ScopeSelectorView", command.ContextObject as IBrowsable)).GetService(typeof(IDialogFrame))).Show();

            // Ok is returned after the dialog's Show call returns; no dialog result is inspected.
            return new CommandResult(CommandReturnCodes.Ok);
        }
    }
}
