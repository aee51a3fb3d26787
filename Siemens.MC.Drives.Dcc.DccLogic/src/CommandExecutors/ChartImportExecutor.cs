/*
 * Imports a chart file chosen by the user into the folder that a single command object belongs to.
 * UpdateCommandUI enables the command only when it meets several conditions: exactly one command
 * object is given, the view and folder are writable, the user may request changes, and the parent
 * device passes IsDeviceOfflineSinamicsSupportingDcc. Execute repeats the object-count checks,
 * this time as exceptions, then asks for a file and picks an importer by file extension. It also
 * sets the undo text to match the importer it used.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.MC.Drives.Dcc.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.Import.RunningTimeMeasurement;
using Path = System.IO.Path;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	internal class ChartImportExecutor : ImportExportBase
	{
		public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			if (updateUI == null)
			{
				return false;
			}
			// The command is disabled first so that every early return below leaves it greyed out.
			updateUI.Enabled = false;
			
			if (command == null)
			{
				return false;
			}

			if (!IsCommandObjectsCountValid(command))
			{
				return false;
			}

			// This check must run after the count check, because IsContextReadOnly reads
			// CommandObjects[0].
			if (IsContextReadOnly(command))
			{
				return false;
			}

			if (!DccPrivilegeChecker.MayRequestChange(command.WorkingContext))
			{
				return false;
			}
			if (!BusinessLogic.UDevice.IsDeviceOfflineSinamicsSupportingDcc(GetChartFolderParent(command)))
			{
				return false;
			}

			updateUI.Enabled = true;
			return true;
		}

		public override CommandResult Execute(ICommand command)
		{
			if (command == null)
			{
				throw new System.ArgumentException("Command cannot be null!");
			}

			// The result starts from the command's own result, so if a recognised import fails,
			// this unchanged return code is what the caller gets back.
			CommandResult commandResult = new CommandResult(command.CommandResult);

			if (command.CommandObjects == null)
			{
				throw new System.ArgumentException("CommandObject cannot be null!");
			}

			if (command.CommandObjects.Count != 1)
			{
				throw new System.ArgumentException("CommandObject must contain exactly one CommandObject!");
			}

			ICoreObject folderChart = GetChartFolderParent(command);
			string fileName = OpenFileDialog();
			// A null file name means the dialog was dismissed, which is reported as Cancel.
			if (fileName == null)
			{
				commandResult = new CommandResult(CommandReturnCodes.Cancel);
				return commandResult;
			}

			string extension = Path.GetExtension(fileName);
			bool ok = false;
			// Extensions are compared case-insensitively, so "Chart.XML" takes the classic import
			// path.
			if (string.Equals(extension, ".xml", System.StringComparison.OrdinalIgnoreCase))
			{
				ok = ImportDccClassicChart.Import(command.WorkingContext, folderChart, fileName, new DccProgressBoxFactory(silent: false));
				m_UndoText = new MultiLanguageString(UI.Resources.UndoText_ImportDccClassicChart);
			}
			else if (string.Equals(extension, ".dcc", System.StringComparison.OrdinalIgnoreCase))
			{
				ChartImporter chartImporter = new ChartImporter(command.WorkingContext, ImportProcess.PlusImport, ImportConfiguration.None);
				ok = chartImporter.Import(folderChart, fileName).IsOK;
				m_UndoText = new MultiLanguageString(UI.Resources.UndoText_ImportDccPlusChart);
			}
			else if (string.Equals(extension, RtMeasurementImporter.s_MeasurementExtension, System.StringComparison.OrdinalIgnoreCase))
			{
				// Measurement files reuse the plus-chart undo text.
				var rtMeasurementImporter = new RtMeasurementImporter(command.WorkingContext);
				ok = rtMeasurementImporter.Import(folderChart, fileName).IsOK;
				m_UndoText = new MultiLanguageString(UI.Resources.UndoText_ImportDccPlusChart);
			}
			else
			{
				// For an unknown extension nothing is imported and the command reports Cancel.
				commandResult.ReturnCode = CommandReturnCodes.Cancel;
			}

			if (ok)
			{
				commandResult.ReturnCode = CommandReturnCodes.Done;
			}

			return commandResult;
		}

		private static bool IsCommandObjectsCountValid(ICommand command)
		{
			if (command.CommandObjects == null) { return false; }

			if (command.CommandObjects.Count != 1) { return false; }
			return true;
		}

		private static bool IsContextReadOnly(ICommand command)
		{
			// The context "ReferenceProjectView" is always ReadOnly
			if (command.Arguments["ViewId"].Equals("Siemens.Automation.FrameApplication.Navigation.Device.ReferenceProjectView"))
			{
				return true;
			}

			// Check if the folder is inside sharedTargetData
			ICoreObject coreObject = command.CommandObjects[0] as ICoreObject;
			// Command objects that are not an ICoreObject are not treated as read-only.
			if (coreObject != null && coreObject.Context.IsReadOnly)
			{
				return true;
			}
			return false;
		}
	}
}
