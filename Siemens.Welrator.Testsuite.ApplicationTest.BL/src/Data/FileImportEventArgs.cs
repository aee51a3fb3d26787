/*
 * Carries a file name and its import status as workflow event data, on top of the base workflow
 * event arguments.
 */
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Data
{
    [ExcludeFromCodeCoverage]
    public  class FileImportEventArgs : WorkflowEventArgs
    {
        public  string FileName { get; set; }

        public FileImportStatus TestcaseImportStatus { get; set; }
    }
}
