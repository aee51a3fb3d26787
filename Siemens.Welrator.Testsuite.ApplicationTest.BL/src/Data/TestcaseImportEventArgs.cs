/*
 * Carries one testcase's import result as workflow event data: its source file, name, line number,
 * import status and any data validation error codes.
 */
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Data
{
    [ExcludeFromCodeCoverage]
    public  class TestcaseImportEventArgs : WorkflowEventArgs
    {
        public TestcaseImportEventArgs()
        {
            // Starts as an empty list so code can add error codes without a null check.
            DataErrorCode = new List<DataValidationErrorCodes>();
        }

        public  string FileName { get; set; }

        public  string TestcaseName { get; set; }

        public string TestcaseLineNumber { get; set; }

        public TestcaseImportStatus TestcaseImportStatus { get; set; }

        public IList<DataValidationErrorCodes> DataErrorCode { get; set; }
    }
}
