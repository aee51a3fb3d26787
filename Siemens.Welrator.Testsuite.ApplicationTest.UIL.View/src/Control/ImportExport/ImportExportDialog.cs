/*
 * Wraps the file dialogs used for import and export. GetFileDialog builds and configures an open
 * or save dialog according to the payload's DialogMode. ShowSaveDialog and ShowOpenFileDialog show
 * that dialog and append the chosen paths to payload.FilePath. Both rely on the
 * IWindowsFileSupport created in the constructor, which creates the dialogs and validates the
 * saved name. A PathTooLongException, NotSupportedException or DirectoryNotFoundException raised
 * while the dialog is built or shown becomes a false result; any other exception propagates.
 */
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces;
using System;
using System.IO;
using System.Windows.Forms;
using static Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.ImportExportResources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.ImportExport
{
    internal class ImportExportDialog
    {
        /// <summary>
        /// Creates the dialog objects and checks whether a chosen save name is a valid file name.
        /// </summary>
        private readonly IWindowsFileSupport m_WindowsFileSupport;

        public ImportExportDialog()
        {
            m_WindowsFileSupport = new WindowsFileSupport();
        }

        /// <summary>
        /// Handles save operation.
        /// </summary>
        internal bool ShowSaveDialog(IImportExportPayload payload)
        {
            bool result = false;
            // This check sits outside the try, so a null payload throws to the caller instead of
            // returning false.
            if (payload == null) { throw new ArgumentNullException(nameof(payload)); }

            try
            {
                IFileDialog saveFileDialog = GetFileDialog(payload);

                // GetFileDialog returns null for a DialogMode other than Import or Export; this
                // case is reported as false and no dialog is shown.
                if (null == saveFileDialog)
                {
                    return false;
                }
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The comparison ignores case, so "Cases.TAT" is stored unchanged. Any other
                    // name gets ".tat" appended: "Cases" becomes "Cases.tat" and "Cases.txt"
                    // becomes "Cases.txt.tat".
                    if (saveFileDialog.FileName.EndsWith(".tat", StringComparison.InvariantCultureIgnoreCase))
                    {
                        payload.FilePath.Add(saveFileDialog.FileName);
                    }
                    else
                    {
                        payload.FilePath.Add(saveFileDialog.FileName + ".tat");
                    }

                    // The validity check runs on the name returned by the dialog, not on the
                    // stored path with the extension added. The path is already in
                    // payload.FilePath even when this returns false.
                    result = m_WindowsFileSupport.IsFilePathValidFileName(saveFileDialog.FileName);
                }
                // A cancelled dialog leaves result false and payload.FilePath unchanged.
                return result;
            }
            catch (PathTooLongException)
            {
                // Path errors from creating, showing or reading the dialog count as an
                // unsuccessful save.
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Handle to Open a file dialog.
        /// </summary>
        internal bool ShowOpenFileDialog(IImportExportPayload payload)
        {
            if (payload == null) { throw new ArgumentNullException(nameof(payload)); }

            try
            {
                IFileDialog fileDialog = GetFileDialog(payload);
                if (null == fileDialog)
                {
                    return false;
                }
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Each name in FileNames is appended in the order given, and entries already
                    // in payload.FilePath are kept.
                    foreach (var item in fileDialog.FileNames)
                    {
                        payload.FilePath.Add(item);
                    }
                    return true;
                }
                return false;
            }
            catch (PathTooLongException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Capable of showing both open and save dialog.
        /// </summary>
        internal IFileDialog GetFileDialog(IImportExportPayload payload)
        {
            switch (payload.DialogMode)
            {
                case ImportExportDialogModes.Import:
                    IFileDialog openFileDialog = m_WindowsFileSupport.CreateOpenFileDialog();
                    // The two filter entries are joined with "|", which separates filter entries
                    // in the Windows Forms filter syntax.
                    openFileDialog.Filter = AllSupportedFileExtionsionsForDialogFilter + "|" + SingleFileExtensionsForDialogFilter;
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.CheckPathExists = true;
                    openFileDialog.InitialDirectory = payload.InitialDirectory;
                    openFileDialog.RestoreDirectory = true;
                    // Multi-select is what allows ShowOpenFileDialog to collect several files in
                    // one pass.
                    openFileDialog.MultiSelect = true;
                    return openFileDialog;

                case ImportExportDialogModes.Export:
                    IFileDialog saveFileDialog = m_WindowsFileSupport.CreateSaveFileDialog();
                    saveFileDialog.OverwritePrompt = false;
                    saveFileDialog.Filter = SingleFileExtensionsForDialogFilter;
                    saveFileDialog.CheckFileExists = false;
                    // The default extension and the suggested file name give a save target even if
                    // the user types no extension.
                    saveFileDialog.DefaultExt = "tat";
                    saveFileDialog.FileName = "TSTestCases.TAT";
                    saveFileDialog.InitialDirectory = payload.InitialDirectory;
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.OverwritePrompt = true;
                    return saveFileDialog;
                default:
                    // Both Show methods treat this null as failure.
                    return null;
            }
        }
    }
}
