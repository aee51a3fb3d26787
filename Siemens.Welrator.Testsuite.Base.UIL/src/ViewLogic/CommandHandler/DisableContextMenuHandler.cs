/*
 * Disables five application commands in the view: print, print preview, go online, go offline and
 * the search-and-replace editor. It claims these commands and sets their UI to disabled. Executing
 * one returns a default result and does nothing.
 */
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using System;

namespace Siemens.Welrator.Testsuite.Base.UIL.ViewLogic.CommandHandler
{
    /// <summary>
    /// Handler to disable context menu commands
    /// </summary>
    internal class DisableContextMenuHandler : BaseCommandHandler
    {
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                // A null command throws instead of being reported as not handled.
                throw new ArgumentNullException(nameof(command));
            }

            // This list must match the one in OnUpdateCommandUi; an ID added only here would be
            // claimed but left enabled.
            return "Application.Print" == command.CommandID
                   || "Application.PrintPreviewSem" == command.CommandID
                   || "Application.GoOnline" == command.CommandID
                   || "Application.GoOffline" == command.CommandID
                   || "Application.SearchReplace.OpenEditorWithSearchScopeValidation" == command.CommandID;
        }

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

            if ("Application.Print" == command.CommandID || "Application.PrintPreviewSem" == command.CommandID
                || "Application.GoOnline" == command.CommandID || "Application.GoOffline" == command.CommandID || "Application.SearchReplace.OpenEditorWithSearchScopeValidation" == command.CommandID)
            {
                updateUi.Enabled = false;
            }

            // Returns true for every command, including unlisted ones whose UI state is left
            // unchanged.
            return true;

        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // No action is taken; a default result is returned for any command.
            return new CommandResult();
        }

    }
}
