/*
 * Data-only workflow event arguments for import progress. One reports a file and its
 * FileImportStatus; the other reports a ruleset and a rule within a file, with their import status
 * and schema status. Both are excluded from coverage and carry no logic.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Data
{
    [ExcludeFromCodeCoverage]
    internal class FileImportEventArgs : WorkflowEventArgs
    {
        public string FileName { get; set; }
        public FileImportStatus FileImportStatus { get; set; }
    }

    [ExcludeFromCodeCoverage]
    internal class RulesetImportEventArgs : WorkflowEventArgs
    {
        public string FileName { get; set; }
        public string RulesetName { get; set; }
        public string RuleName { get; set; }
        public RulesetImportStatus RulesetImportStatus { get; set; }
        public SchemaStatus SchemaStatus { get; set; }
        public string[] Attributes { get; set; }
        public string LineInformation { get;set; }
    }
}
