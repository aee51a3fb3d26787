/*
 * Shared base for command executors that act on the parent of a selected chart folder.
 * UpdateCommandUI finds that parent from the first command object. It enables the command only
 * when the change privilege check passes and the parent is a drive object that is offline and
 * supports DCC. Derived executors set m_UndoText, which TryGetDescription returns, and can call
 * OpenFileDialog, which remembers the last chosen folder per instance.
 */
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Import;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	internal abstract class ImportExportBase : CommandExecutorBase
	{
		public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			Argument.VerifyNotNull(updateUI, "updateUI");
			// Without change privilege, updateUI.Enabled is not touched here; only the later path
			// assigns it.
			if (!DccPrivilegeChecker.MayRequestChange(command.WorkingContext))
			{
				return false;
			}

			ICoreObject chartFolderParent = GetChartFolderParent(command);
			// The same value both sets the UI state and is returned.
			bool enabled = UDriveObject.IsDriveObjectOfflineAndSupportsDcc(chartFolderParent);
			updateUI.Enabled = enabled;
			return enabled;
		}

		public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription,
			out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			simpleDescription = m_UndoText;
			detailedDescription = null;
			tooltipText = null;
			return true;
		}

		/// <summary>
		/// Returns the chosen file path, or null if the dialog is cancelled. The using block
		/// disposes the dialog, and the folder of a chosen file is stored for the next call.
		/// </summary>
		protected string OpenFileDialog()
		{
			string result = null;
			using (var platformOpenFileDialog = new PlatformOpenFileDialog())
			{
				if (!string.IsNullOrEmpty(m_LastImportLocation))
				{
					platformOpenFileDialog.InitialDirectory = m_LastImportLocation;
				}

				platformOpenFileDialog.Title = ImportResource.Import_FileDialog_Title;
				platformOpenFileDialog.Filter = ImportResource.Import_FileDialog_Filter;
				if (platformOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					result = platformOpenFileDialog.FileName;
					m_LastImportLocation = Path.GetDirectoryName(result);
				}
			}

			return result;
		}

		/// <summary>
		/// Looks only at the first command object. A domain context's model parent is preferred; if
		/// that is absent or not a core object, a core object selection's parent is used instead.
		/// Any other selection gives null.
		/// </summary>
		protected static ICoreObject GetChartFolderParent(ICommand command)
		{
			object obj = command.CommandObjects[0];
			var domainContext = obj as IDomainContext;
			ICoreObject coreObject = ((domainContext != null) ? domainContext.ModelParent : null) as ICoreObject;
			if (coreObject == null)
			{
				var coreObject2 = obj as ICoreObject;
				coreObject = (coreObject2 != null) ? coreObject2.GetParent() : null;
			}

			return coreObject;
		}

		/// <summary>
		/// Description handed out by TryGetDescription; it stays null unless a derived executor
		/// sets it.
		/// </summary>
		protected MultiLanguageString m_UndoText;

		private string m_LastImportLocation;
	}
}
