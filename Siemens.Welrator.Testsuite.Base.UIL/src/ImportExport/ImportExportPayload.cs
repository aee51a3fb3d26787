/*
 * Carries the dialog mode and starting directory into an import/export dialog. It collects the
 * selected paths in FilePath, which starts as an empty list and can be replaced.
 */
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Base.UIL.ImportExport
{
    public class ImportExportPayload : IImportExportPayload
    {
        public ImportExportDialogModes DialogMode { get; }

        public string InitialDirectory { get; }

        public List<string> FilePath { get; set; }

        public ImportExportPayload(ImportExportDialogModes dialogMode, string initialDirectory)
        {
            DialogMode = dialogMode;
            InitialDirectory = initialDirectory;
            FilePath = new List<string>();
        }
    }
}
