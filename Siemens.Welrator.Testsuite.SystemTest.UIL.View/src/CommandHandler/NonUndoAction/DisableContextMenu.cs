/*
 * Claims five fixed application commands (go online, go offline, print, print preview and the
 * search-replace editor) and greys them out. The UI update disables the element when the command
 * is one of them and reports it handled either way, while execution does nothing and returns Ok.
 */
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction
{
	internal class DisableContextMenu : BaseCommandHandler
	{
		protected override bool OnIsResponsible(ICommand command)
		{
			if (command == null)
				throw new System.ArgumentNullException(nameof(command));

			if (command.CommandID == null)
				throw new System.ArgumentException("CommandID is NULL");

			return
				"Application.GoOnline" == command.CommandID ||
				"Application.GoOffline" == command.CommandID ||
				"Application.Print" == command.CommandID ||
				"Application.PrintPreviewSem" == command.CommandID ||
				"Application.SearchReplace.OpenEditorWithSearchScopeValidation" == command.CommandID;
		}

		protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
		{
			if (command == null)
				throw new System.ArgumentNullException(nameof(command));

			if (updateUi == null)
				throw new System.ArgumentNullException(nameof(updateUi));

			// The responsibility check doubles as the test for disabling; any other command ID is
			// left enabled but still reported handled.
			if (OnIsResponsible(command))
				updateUi.Enabled = false;

			return true;
		}

		protected override CommandResult OnExecute(ICommand command)
		{
			return new CommandResult(CommandReturnCodes.Ok);
		}
	}
}
