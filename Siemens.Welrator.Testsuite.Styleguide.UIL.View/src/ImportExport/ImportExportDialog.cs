/*
 * Shows a file dialog for importing or exporting and records the chosen paths in the payload.
 * GetFileDoalog builds an open dialog for IMPORT or a save dialog for EXPORT from the payload's
 * DialogMode. ShowSaveDialog and ShowOpenDialog show that dialog and add each selected name to
 * payload.FilePath, appending ".xml" when it is missing. They return whether the names pass the
 * file-name check of the shared WindowsFileSupport, and turn path exceptions raised along the way
 * into a false result.
 */
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using System;
using System.IO;
using System.Windows.Forms;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport
{
    internal class ImportExportDialog
    {
        /// <summary>
        /// File-system helper that creates the dialogs and validates the chosen names; it is
        /// created once per dialog object in the constructor.
        /// </summary>
        private readonly IWindowsFileSupport m_WindowsFileSupport;

        public ImportExportDialog()
        {
            m_WindowsFileSupport = new WindowsFileSupport();
        }


        /// <summary>
        /// Returns true only when the user confirms with OK and the chosen name passes the validity
        /// check. Cancel, an unknown dialog mode or a caught path exception gives false. The path
        /// is added to payload.FilePath before validation, so the payload can hold a path even when
        /// false is returned.
        /// </summary>
        internal bool ShowSaveDialog(IImportExportPayload payload)
        {
            bool retVal = false;

            if (payload == null)
            {
                throw new ArgumentNullException(nameof(payload));
            }

            IFileDialog fileDialog = null;
            try
            {
                // True is passed for multi-select, but GetFileDoalog applies that flag only in
                // IMPORT mode, so it has no effect on the save dialog.
                fileDialog = GetFileDoalog(payload, true);

                if (fileDialog == null)
                    return false;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The check ignores case, so "Rules.XML" is kept as it is while "Rules" is
                    // stored as "Rules.xml".
                    if (fileDialog.FileName.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
                    {
                        payload.FilePath.Add(fileDialog.FileName); // & add the chosen one
                    } 
                    else
                    {
                        payload.FilePath.Add(fileDialog.FileName + ".xml"); // & add the chosen one
                    }
                    // Validation runs on the name exactly as the dialog returned it, without the
                    // ".xml" suffix that may have been appended above.
                    retVal = m_WindowsFileSupport.IsFilePathValidFileName(fileDialog.FileName);
                }

              
                return retVal;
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
        /// Starts from true and ANDs in the check for each selected file, so one invalid name makes
        /// the whole result false while every path is still added. Passing optionalIsMultiSelect as
        /// false limits an IMPORT dialog to a single file.
        /// </summary>
        internal bool ShowOpenDialog(IImportExportPayload payload, bool optionalIsMultiSelect = true)
        {
            bool retVal = true;

            if (payload == null)
            {
                throw new ArgumentNullException(nameof(payload));
            }               

            try
            {
                IFileDialog fileDialog = GetFileDoalog(payload, optionalIsMultiSelect);

                if (fileDialog == null)
                    return false;

                if (fileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                
                // For example, picking "a.xml" and "b" adds "a.xml" and "b.xml" in the order the
                // dialog lists them.
                foreach (string opendPath in fileDialog.FileNames) // check every chosen one and add it
                {
                    if (opendPath.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
                    {
                        payload.FilePath.Add(opendPath);
                    }
                    else
                    {
                        payload.FilePath.Add(opendPath + ".xml");
                    }
                    
                    retVal &= m_WindowsFileSupport.IsFilePathValidFileName(opendPath);
                }

                return retVal;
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
        /// Builds the dialog without showing it. It returns null for any mode other than IMPORT or
        /// EXPORT, and both callers treat that as a false result. The payload is dereferenced
        /// without a null check, so callers must pass a non-null one.
        /// </summary>
        internal IFileDialog GetFileDoalog(IImportExportPayload payload, bool optionalIsMultiSelect = true)
        {
            switch (payload.DialogMode)
            {
                case ImportExportDialogModes.IMPORT:
                    IFileDialog openFileDialog = m_WindowsFileSupport.CreateOpenFileDialog();
                    // Joins two resource filter strings with "|", so the all-supported entry is
                    // listed first and the single-extension entry second.
                    openFileDialog.Filter = ExportImportResource.AllSupportedFileExtionsionsForDialogFilter +
                                        "|" + ExportImportResource.SingleFileExtensionsForDialogFilter;
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.CheckPathExists = true;
                    openFileDialog.MultiSelect = optionalIsMultiSelect;
                    return openFileDialog;

                case ImportExportDialogModes.EXPORT:
                    IFileDialog saveFileDialog = m_WindowsFileSupport.CreateSaveFileDialog();
                    // OverwritePrompt is set to false here and to true further down, so its final
                    // value is true.
                    saveFileDialog.OverwritePrompt = false;
                    saveFileDialog.Filter = ExportImportResource.SingleFileExtensionsForDialogFilter;
                    saveFileDialog.CheckFileExists = false;
                    saveFileDialog.DefaultExt = "xml";
                    saveFileDialog.FileName = "TSRulesets.xml";
                    // Starts browsing in the payload's InitialDirectory and proposes
                    // "TSRulesets.xml" as the file name.
                    saveFileDialog.InitialDirectory = payload.InitialDirectory;
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.OverwritePrompt = true;
                    return saveFileDialog;
                default:
                    return null;
            }
        }

    }
}
