namespace Siemens.Welrator.Testsuite.SystemTest.BL.Data
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    /// <summary>
    /// Evnet argument class for file import
    /// </summary>
    [ExcludeFromCodeCoverage]
    [CLSCompliant(false)]
    public class FileImportEventArgs : WorkflowEventArgs
    {
        /// <summary>
        /// Gets or sets the fileName container.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the TestcaseImport Status.
        /// </summary>
        public FileImportStatus TestcaseImportStatus { get; set; }
    }

    /// <summary>
    /// Evnet argument class for Testcase import
    /// </summary>
    [ExcludeFromCodeCoverage]
    [CLSCompliant(false)]
    public class TestcaseImportEventArgs : WorkflowEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestcaseImportEventArgs"/> class.
        /// </summary>
        public TestcaseImportEventArgs()
            : base()
        {
            // Starts as an empty list so handlers can add error codes without a null check. The
            // public setter can still replace it, including with null.
            this.DataErrorCode = new List<DataValidationErrorCodes>();
        }

        /// <summary>
        /// Gets or sets the fileName container.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the testcase name.
        /// </summary>
        public string TestcaseName { get; set; }

        /// <summary>
        /// Gets or sets the testcase line number.
        /// </summary>
        public string TestcaseLineNumber { get; set; }

        /// <summary>
        /// Gets or sets the TestcaseImport Status.
        /// </summary>
        public TestcaseImportStatus TestcaseImportStatus { get; set; }

        /// <summary>
        /// Gets or sets the DataErrorCode.
        /// </summary>
        public IList<DataValidationErrorCodes> DataErrorCode { get; set; }
    }
}
