/*
 * Imports a block library from a zip file that the user picks, into a library folder object.
 * UpdateCommandUI enables the command only for exactly one core object selection that passes the
 * change privilege check and has a writable context. Execute asks for the file through an
 * open-file dialog, which starts in the last chosen folder of this executor instance. It then
 * passes the path to DcbLibraryImporter. If the import result is not OK, Execute shows the
 * importer's feedback and reports Failed.
 */
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.UI;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	internal class ImportDcbLibraryExecutor : CommandExecutorBase
	{
		/// <summary>
		/// Folder of the last chosen zip, kept on the instance so the next dialog opens there; null
		/// until a file has been chosen once.
		/// </summary>
		private string m_LastImportLocation;

		public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			if (updateUI == null)
			{
				return false;
			}

			// Disabled before any check, so each false return below leaves the command disabled.
			updateUI.Enabled = false;
			if (command == null || command.CommandObjects == null || command.CommandObjects.Count != 1)
			{
				return false;
			}

			ICoreObject coreObject = command.CommandObjects[0] as ICoreObject;
			if (coreObject == null)
			{
				return false;
			}

			if (!DccPrivilegeChecker.MayRequestChange(command.WorkingContext))
			{
				return false;
			}

			// Returns true even for a read-only context; the command is then listed but disabled.
			updateUI.Enabled = !this.IsCoreContextReadOnly(coreObject);
			return true;
		}

		public override CommandResult Execute(ICommand command)
		{
			Argument.VerifyNotNull(command, "command");
			// The result defaults to Handled, so a selection that is not library data returns
			// Handled without importing anything.
			command.CommandResult = new CommandResult(CommandReturnCodes.Handled);
			ICoreObject coreObject = command.CommandObjects[0] as ICoreObject;
			if (coreObject == null || !coreObject.IsTypeOf(LibraryData.FullName))
			{
				return command.CommandResult;
			}

			string libraryZipPath = this.OpenStudioLibraryZip();
			// A dialog closed without OK yields null and reports NotHandled.
			if (libraryZipPath == null)
			{
				command.CommandResult = new CommandResult(CommandReturnCodes.NotHandled);
				return command.CommandResult;
			}

			SinamicsResult sinamicsResult = DcbLibraryImporter.ImportDcbLibrary(command.WorkingContext, libraryZipPath, coreObject,
				LibraryImportConfiguration.None);
			// On failure the importer's feedback is shown before the result becomes Failed; an OK
			// result keeps Handled.
			if (!sinamicsResult.IsOK)
			{
				FeedbackMessageHandler.ShowSingleMessage(command.WorkingContext,
					sinamicsResult.GetFeedbackInfo(command.WorkingContext));
				command.CommandResult = new CommandResult(CommandReturnCodes.Failed);
			}

			return command.CommandResult;
		}

		public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription,
			out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			simpleDescription = new MultiLanguageString(Resources.UndoText_ImportDCBLibrary);
			detailedDescription = null;
			tooltipText = null;
			return true;
		}

		/// <summary>
		/// Returns the chosen path, or null when the dialog is not confirmed with OK. The filter
		/// adds a zip pattern to the localized label, so only .zip files are offered.
		/// </summary>
		private string OpenStudioLibraryZip()
		{
			var platformOpenFileDialog = new PlatformOpenFileDialog();
			if (!string.IsNullOrEmpty(this.m_LastImportLocation))
			{
				platformOpenFileDialog.InitialDirectory = this.m_LastImportLocation;
			}

			platformOpenFileDialog.Title = Resources.Library_WindowTitle;
			platformOpenFileDialog.Filter = Resources.Library_WindowFilter + "|*.zip";
			string libraryZipPath = null;
			if (platformOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				libraryZipPath = platformOpenFileDialog.FileName;
				this.m_LastImportLocation = Path.GetDirectoryName(libraryZipPath);
			}

			return libraryZipPath;
		}

		private bool IsCoreContextReadOnly(ICoreObject libraryFolderCoreObject)
		{
			return libraryFolderCoreObject.Context.IsReadOnly;
		}
	}
}
