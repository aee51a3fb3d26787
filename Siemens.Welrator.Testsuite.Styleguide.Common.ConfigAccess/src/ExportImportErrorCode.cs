/*
 * Lists the error codes of configuration import and export, from path and I/O failures to schema,
 * duplicate-entry and invalid-configuration problems. The first block numbers members from 0 in
 * order, and Success and Valid both reuse the value of None, so a zero code reads as success under
 * any of the three names.
 */
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    [CLSCompliant(true)]
    public enum ExportImportErrorCode
    {
        None,
        Unspecified,
        PATH_ERROR,
        IO_ERROR,
        IOException,
        ArgumentException,
        DirectoryNotFoundException,
        UnauthorizedAccessException,
        READ_ERROR,
        XML_SCHEMA_ERROR,
        MULTIPLE_ENTRY,
        INVALID_CONFIGURATION,
        MISSING_CONFIGURATION,
        XML_ERROR,
        RulesetXML_SCHEMA_ERROR,
        RulesetNameXML_SCHEMA_ERROR,
        ADDITIONALPROPERTY_INVALID_CONFIGURATION,

        // the names the import and export workflows set and read
        Success = None,
        Valid = None,
        /// <summary>
        /// MultipleEntries is an alias equal to MULTIPLE_ENTRY, not a new code.
        /// </summary>
        MultipleEntries = MULTIPLE_ENTRY,
        AttributeMissing,
        Directory,
        FileFormat,
        InvalidAttributeFilter,
        InvalidPath,
        InvalidRuleset,
        MismatchedAttribute,
        MissingRuleAttributes,
        MultipleRule,
        MutlipleRuleSetsExist,
        NoImportRuleFound,
        RuleAttributes,
        RuleAttributesFilter,
        RuleSetRulesNotExist,
        RuleXmlParseFailed,
        WritingFileFailed,
        XmlInvalid,
    }
}
