/*
 * Builds and shows the file dialogs for testcase import and export. GetFileDialog picks an open or
 * save dialog from the payload's DialogMode and initial directory, and the two Show methods
 * display it and add the chosen path or paths to payload.FilePath. An unknown mode, a cancelled
 * dialog and the caught path exceptions (too long, unsupported format, missing directory) all give
 * false.
 */
using System;
using System.Windows.Forms;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.ImportExport
{
	/// <summary>
	/// Shows the open and save file dialogs used to import and export system testcases.
	/// </summary>
	internal class ImportExportDialog
	{
		#region Instance methods / properties

		public bool ShowSaveDialog(IImportExportPayload payload)
		{
			var ret = false;

			if (null == payload)
			{
				throw new ArgumentNullException(nameof(payload));
			}

			try
			{
				var dlg = GetFileDialog(payload);
				if (null == dlg)
				{
					return false;
				}

				var dialogResult = dlg.ShowDialog();

				if (dialogResult == DialogResult.OK)
				{
					// The extension test ignores case, so "cases.TST" is kept as is, while "cases"
					// becomes "cases.tst".
					if (dlg.FileName.EndsWith(".tst", StringComparison.InvariantCultureIgnoreCase))
					{
						payload.FilePath.Add(dlg.FileName);
					}
					else
					{
						payload.FilePath.Add(dlg.FileName + ".tst");
					}
					// The path is added to the payload before this check, so a false result can
					// still leave an entry in FilePath; the check uses the name as returned by the
					// dialog.
					ret = m_WindowsFileSupport.IsFilePathValidFileName(dlg.FileName);
				}

				return ret;
			}
			catch (System.IO.PathTooLongException)
			{
				return false;
			}
			catch (NotSupportedException)
			{
				return false;
			}
			catch (System.IO.DirectoryNotFoundException)
			{
				return false;
			}
		}

		internal bool ShowOpenFileDialog(IImportExportPayload payload)
		{
			if (null == payload)
			{
				throw new ArgumentNullException(nameof(payload));
			}

			try
			{
				var dlg = GetFileDialog(payload);
				if (null == dlg)
				{
					return false;
				}

				var dialogResult = dlg.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
					// Multi-select is on for open dialogs, so each selected file is added.
					foreach (var fileName in dlg.FileNames)
						payload.FilePath.Add(fileName);

					return true;
				}

				return false;
			}
			catch (System.IO.PathTooLongException)
            {
				return false;
            }
			catch (NotSupportedException)
			{
				return false;
			}
			catch (System.IO.DirectoryNotFoundException)
			{
				return false;
			}
		}

		internal IFileDialog GetFileDialog(IImportExportPayload payload)
		{
			IFileDialog ret = null;
			switch (payload.DialogMode)
			{
				case ImportExportDialogModes.Open:
					ret = m_WindowsFileSupport.CreateOpenFileDialog();
					// Three filter entries joined by "|": all supported extensions first, then the
					// two single-extension entries.
					ret.Filter = StringResources.ImportExport.AllSupportedFileExtionsionsForDialogFilter + "|"
						+ StringResources.ImportExport.SingleFileExtensionsTSTForDialogFilter + "|"
						+ StringResources.ImportExport.SingleFileExtensionsTATForDialogFilter;
					ret.CheckFileExists = true;
					ret.CheckPathExists = true;
					ret.InitialDirectory = payload.InitialDirectory;
					ret.RestoreDirectory = true;
					ret.MultiSelect = true;
					ret.DefaultExt = ".tst";
					return ret;
				// The save dialog suggests a default file name and, through the last
				// OverwritePrompt assignment, asks before overwriting an existing file.
				case ImportExportDialogModes.Save:
					ret = m_WindowsFileSupport.CreateSaveFileDialog();
					ret.OverwritePrompt = false;
					ret.Filter = StringResources.ImportExport.SingleFileExtensionsTSTForDialogFilter;
					ret.CheckFileExists = false;
					ret.DefaultExt = ".tst";
					ret.FileName = "TSTestCases.TST";
					ret.InitialDirectory = payload.InitialDirectory;
					ret.CheckPathExists = true;
					ret.RestoreDirectory = true;
					ret.OverwritePrompt = true;
					return ret;
			}

			// Reached for any mode other than Open or Save; both Show methods turn this null into
			// false.
			return null;
		}


		private readonly IWindowsFileSupport m_WindowsFileSupport = new WindowsFileSupport();
		#endregion
	}
}
