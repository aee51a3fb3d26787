/*
 * Defines string and integer constants shared across the styleguide code, grouped into classes by
 * concern: command identifiers, editor actions, scope selection, export and import names, service
 * identifiers, attribute names for rulesets, rules and additional properties, browsable type
 * names, rule execution keys and feedback keys. Nothing here holds state or runs logic; the
 * classes only supply fixed values. Several values repeat across classes, such as "ID", "Name",
 * "Comment" and "AdditionalProperty". Each class keeps its own copy, so editing one field does not
 * change another field with the same text.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common
{
    /// <summary>
    /// Command identifiers split into UI, BL and a single-entry "variable" region. Because every
    /// field is const, C# copies each value into every assembly that uses it at compile time, so
    /// changing a value here takes effect there only after those assemblies are rebuilt.
    /// </summary>
    public class CommandIdConstants
    {
        #region UI ID Constants

        /// <summary>
        /// The dotted prefixes are not uniform within a region; this one starts
        /// "Application.Styleguide" while the next starts "Testsuite.Styleguide". Each value has to
        /// be used exactly as written rather than rebuilt from a shared prefix.
        /// </summary>
        public const string UICreateRuleset = "Application.Styleguide.CreateRuleset";
        public const string UILoadRuleset = "Testsuite.Styleguide.LoadRuleset";
        public const string UIInsertBefore = "Testsuite.Ruleset.InsertBefore";
        public const string UIInsertAfter = "Testsuite.Ruleset.InsertAfter";
        public const string UIAddAdditionalProperty = "Testsuite.Ruleset.AddAdditionalProperty";
        public const string UIExpandAll = "Testsuite.Ruleset.ExpandAll";
        public const string UICollapseAll = "Testsuite.Ruleset.CollapseAll";
        public const string RulesetUniqueName = "Testsuite.RulesetName.UniqueCheck";
        public const string RuleUniqueName = "Testsuite.RuleName.UniqueCheck";
        public const string DisplayScope = "Testsuite.Ruleset.DisplayScope";
        public const string SaveScope = "Testsuite.Ruleset.SaveScope";
        public const string RefreshScope = "Testsuite.Ruleset.RefreshScope";
        public const string UIRunRuleset = "Application.Styleguide.RunRuleset";
        public const string UIDeleteRule = "Application.Styleguide.UIDeleteRule";
        public const string UIDeleteAdditionalProperty = "Application.Styleguide.UIDeleteAdditionalProperty";

        /// <summary>
        /// These two use "TestSuite" with a capital S, unlike the "Testsuite" entries above; an
        /// ordinal string comparison treats the two spellings as different.
        /// </summary>
        public const string UIImportRules = "TestSuite.Ruleset.ImportRules";
        public const string UIExportRules = "TestSuite.Ruleset.ExportRules";

        /// <summary>
        /// Unlike its neighbours, this value has only two dotted segments.
        /// </summary>
        public const string UIPasteWithOptions = "Testsuite.PasteWithOptions";

        public const string UIImportRuleset = "Application.Styleguide.ImportRuleset";

        public const string UIExportRuleset = "Testsuite.Styleguide.ExportRuleset";

        public const string ShowBlockProperty = "Application.Styleguide.ShowBlockProperty";
        #endregion

        #region BL ID Constants

        /// <summary>
        /// Holds the same text as EditorActionConstants.CreateRule, so the two fields compare equal
        /// even though they are declared separately.
        /// </summary>
        public const string CreateRule = "Ruleset.CreateRule";

        public const string UpdateRulesetProperty = "TestSuite.Ruleset.UpdateRulesetProperty";

        public const string ValidateRulesetConfiguration = "Testsuite.Styleguide.ValidateConfiguration";

        #endregion

        #region variable
        /// <summary>
        /// The only entry in this region; it uses the "TestSuite" casing.
        /// </summary>
        public const string UpdateRulesetFromCopiedObject = "TestSuite.Ruleset.UpdateRulesetFromCopiedObject";

        #endregion
    }

    /// <summary>
    /// Holds a single key string for a ruleset domain object identifier.
    /// </summary>
    public class DomainObjectConstants
    {
        public const string RulesetID = "Ruleset.DomainObjectID";
    }

    /// <summary>
    /// Editor action names plus the keys for paste source and target identifiers.
    /// </summary>
    public class EditorActionConstants
    {
        public const string UpdateRule = "Ruleset.UpdateRule";
        public const string CreateRule = "Ruleset.CreateRule";
        public const string PasteRule = "Ruleset.PasteRule";

        /// <summary>
        /// The value "PastedRulesetID" does not match the field name, so a search for the field
        /// name finds no usages of the string form.
        /// </summary>
        public const string PasteTargetRulesetId = "PastedRulesetID";
        public const string CreateAdditionalProperty = "Ruleset.AdditionalProperty";
        public const string UpdateAdditionalProperty = "Ruleset.UpdateAdditionalProperty";

        /// <summary>
        /// The paste source keys use their own field names as values, with no dotted prefix.
        /// </summary>
        public const string PasteSourceAdditionalPropertyId = "PasteSourceAdditionalPropertyId";
        public const string PasteSourceRuleId = "PasteSourceRuleId";
        public const string PasteSourceRulesetId = "PasteSourceRulesetId";
        public const string PasteAdditionalProperty = "Ruleset.PasteAdditionalProperty";

        public const string AdditionalPropertyDoId = "AdditionalPropertyDoId";
    }

    /// <summary>
    /// ScopeSelector and ScopeSelectorMultipleSelection are plain keys, and Typename holds a fully
    /// qualified type name.
    /// </summary>
    public class ScopeSelectorConstants
    {
        public const string ScopeSelector = "ScopeSelector";
        /// <summary>
        /// This is only a string, so the compiler never checks it against a real type, and renaming
        /// that type leaves this value stale.
        /// </summary>
        public const string Typename = "Siemens.Automation.DomainModel.ProjectData";
        public const string ScopeSelectorMultipleSelection = "ScopeSelectorMultipleSelection";
    }

    /// <summary>
    /// Names used by export and import, including operation kinds, status words, a default file
    /// name and names for rulesets, rules and additional properties.
    /// </summary>
    public class ExportImportConstants
    {
        public const string Export = "Export";
        public const string Import = "Import";
        public const string ImportRuleset = "ImportRuleset";
        /// <summary>
        /// A composite format string with two placeholders. string.Format must receive at least two
        /// arguments, or it throws a FormatException. The double and triple spaces around {0} and
        /// {1} stay in the output as written.
        /// </summary>
        public const string ExportComment = "exported by  {0}   © 2022  {1}  - all rights reserved";
        public const string FileName = "FileName";

        public const string RuleAttribute = "RuleAttribute";
        public const string RuleSet = "RuleSet";
        public const string Rules = "Rules";
        public const string Rule = "Rule";
        public const string RuleSets = "RuleSets";
        public const string Version = "Version";
        public const string Property = "Property";
        public const string PropertyStatus = "PropertyStatus";
        public const string PropertyAttribute = "PropertyAttribute";
        /// <summary>
        /// A slash-separated key, not a file system path.
        /// </summary>
        public const string DataExportStorageLocation = "General/Application/DataExportStorageLocation";
        /// <summary>
        /// The default file name including its extension; export code that adds another extension
        /// would double it.
        /// </summary>
        public const string ExportDefaultFileName = "TSRulesets.xml";
        public const string UpdateRuleset = "UpdateRuleset";
        public const string CreateNewRuleset = "CreateNewRuleset";
        public const string OperationType = "OperationType";
        public const string RulesetDo = "RulesetDo";
        public const string Missing = "Missing";
        public const string Invalid = "Invalid";
        public const string Styleguide = "Styleguide";

        public const string SupportAllExtensions = "SupportAllExtensions";

        //Additional Property
        public const string AdditionalProperties = "AdditionalProperties";
        public const string AdditionalProperty = "AdditionalProperty";
        public const string AdditionalPropertyAttribute = "AdditionalPropertyAttribute";
    }


    /// <summary>
    /// Service identifiers. Most carry a dotted layer prefix such as "UI.", "BL.", "DAL." or
    /// "Common.", but the extension and the three clipboard resolver identifiers are single
    /// undotted words.
    /// </summary>
    public class DlcServiceIdConstants
    {
        public const string UICommandDispatcher = "UI.Styleguide.CommandDispatcher";
        public const string LicenseCheckerDlc = "Testsuite.LicenseChecker";
        public const string RulesetExtension = "RulesetBrowsingExtension";
        public const string RulesetClipboardResolver = "RulesetBrowsableCommonObjectIDResolver";
        public const string RuleClipboardResolver = "RuleBrowsableCommonObjectIDResolver";
        //Additional Property
        public const string AdditionalPropertyClipboardResolver = "AdditionalPropertyBrowsableCommonObjectIDResolver";
        public const string RulesetEditor = "UI.Styleguide.OpenRulesetEditor";
        public const string StyleguideWorkflowManager = "BL.Styleguide.WorkflowManager";
        public const string RulesetDomainManager = "BL.Styleguide.RulesetManager";
        public const string BLCommandDispatcher = "BL.Styleguide.CommandDispatcher";
        public const string DataAccessManager = "DAL.Styleguide.DataAccessManager";
        public const string CoreStorageAccess = "Common.Storage.CoreStorageAccess";
        public const string CoreOperationManager = "Common.CoreObject.Operation";
        /// <summary>
        /// This value shares the ".CoreObject.Operation" ending with CoreOperationManager and
        /// differs only in its first segment.
        /// </summary>
        public const string RulesetStorageDispatcher = "Ruleset.CoreObject.Operation";
    }

    public class ViewIdConstants
    {
        public const string RulesetEditorView = "View.RulesetEditorView";
    }

    /// <summary>
    /// Attribute names for a ruleset. Several values equal those in RuleAttributeConstants but are
    /// declared separately.
    /// </summary>
    public class RulesetAttributeConstants
    {
        public const string Ruleset = "Ruleset";
        public const string Icon = "Icon";
        public const string Subtype = "Subtype";
        public const string Name = "Name";
        public const string Scope = "Scope";
        public const string Rules = "Rules";
        public const string Author = "Author";
        public const string Comment = "Comment";
        public const string Version = "Version";
        /// <summary>
        /// "ID" is all upper case here and in RuleAttributeConstants, while
        /// AdditionalPropertyAttributeConstants.Id is "Id"; ordinal comparisons treat them as
        /// different strings.
        /// </summary>
        public const string Id = "ID";
        public const string SchemaVersion = "SchemaVersion";
        public const string ApplicationInternalInfo = "ApplicationInternalInfo";
        public const string MetaInfo = "MetaInfo";
    }

    public class RuleAttributeConstants
    {
        public const string Id = "ID";
        public const string Name = "Name";
        public const string Type = "Type";
        public const string ObjectSelector = "ObjectSelector";
        public const string Category = "Category";
        public const string Target = "Target";
        public const string Enabled = "Enabled";
        public const string Comment = "Comment";
        public const string ViolationCondition = "ViolationCondition";
        public const string Value = "Value";
        public const string Context = "Context";
        public const string Casing = "Casing";
        /// <summary>
        /// The field name is MetadataProperty but the value is "Property", the same text as
        /// ExportImportConstants.Property.
        /// </summary>
        public const string MetadataProperty = "Property";
        public const string ModifiedTime = "ModifiedTime";
        public const string TargetData = "TargetData";
        public const string MatchType = "MatchType";
        public const string Attributes = "Attributes";
        public const string AdditionalProperties = "AdditionalProperties";
    }

    //Additional Property
    public class AdditionalPropertyAttributeConstants
    {
        /// <summary>
        /// Mixed-case "Id", unlike the "ID" in the ruleset and rule attribute classes.
        /// </summary>
        public const string Id = "Id";
        public const string ModifiedTime = "ModifiedTime";
        public const string Operator = "Operator";
        public const string Value = "Value";
        public const string AdditionalProperty = "AdditionalProperty";
        public const string Attribute = "Attribute";
    }

    /// <summary>
    /// Browsable type names. Most start with "Styleguide.Browsable.", while the two folder entries
    /// use full namespace-style names.
    /// </summary>
    public class BrowsableTypeConstants
    {
        public const string Ruleset = "Styleguide.Browsable.Ruleset";
        public const string StyleguideFolder = "Siemens.Automation.DomainModel.FolderData.StyleguideFolder";
        public const string EmptyRow = "Styleguide.Browsable.EmptyRow";
        public const string Rule = "Styleguide.Browsable.Rule";
        public const string RuleProperty = "Styleguide.Browsable.RuleProperty";
        public const string StyleguideVirtualFolder = "Siemens.Welrator.Testsuite.StyleguideVirtualFolder";
        public const string AdditionalProperty = "Styleguide.Browsable.AdditionalProperty";
        public const string AdditionalPropertyAttribute = "Styleguide.Browsable.AdditionalPropertyAttribute";
    }

    public class RuleExecutionConstants
    {
        public const string TargetElement = "TargetElement";
        public const string RuleConfiguration = "RuleConfiguration";
        public const string RulesetConfiguration = "RulesetConfiguration";
    }

    /// <summary>
    /// Feedback keys, plus two values naming a resource assembly file and a dotted name rooted in
    /// that assembly's namespace.
    /// </summary>
    public class FeedbackConstants
    {
        /// <summary>
        /// This includes the ".dll" extension, so it is a file name rather than an assembly display
        /// name.
        /// </summary>
        public const string ResourceAssemblyName = "Siemens.Welrator.Testsuite.Styleguide.Common.dll";
        public const string ResourceLocation =
            "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback";
        public const string FeedbackServiceID = "FeedbackStyleguide";
        public const string RootStyleguide = "RootStyleguide";
        /// <summary>
        /// The value starts with a space, so any key built from it keeps that space and matches
        /// only a key that has it as well.
        /// </summary>
        public const string InvalidRule = " InvalidRule";
        public const string CheckingConsistency = "CheckingConsistency";
        public const string PreCondition = "PreCondition";
        public const string ExecutionAborted = "ExecutionAborted";
        public const string ExecutionFinished = "ExecutionFinished";
        public const string ErrorExecutionResult = "ErrorExecutionResult";
        public const string WarningExecutionResult = "WarningExecutionResult";
        public const string Executing = "Executing";
        public const string ProgressHeaderText = "ProgressHeaderText";
        public const string ProgressCoreText = "ProgressCoreText";
        public const string SuccessfulExecution = "SuccessfulExecution";

        public const string Ruleset = "Ruleset";
        public const string ElementsWithoutViolation = "ElementsWithoutViolation";
        public const string ElementsWithViolation = "ElementsWithViolation";
        public const string RuleInformation = "RuleInformation";

        public const string ExportCompleted = "ExportCompleted";
        public const string ImportCompleted = "ImportCompleted";
        /// <summary>
        /// ImportCompletedWithWarnings and ImportCompleted_WithWarnings are distinct strings that
        /// differ only by the underscore.
        /// </summary>
        public const string ImportCompletedWithWarnings = "ImportCompletedWithWarnings";
        public const string ExportImport_IO_ERROR = "ExportImport_IO_ERROR";
        public const string ExportImport_READ_ERROR = "ExportImport_READ_ERROR";
        public const string ExportImport_MULTIPLE_ENTRY = "ExportImport_MULTIPLE_ENTRY";
        public const string ExportImport_INVALID_CONFIGURATION = "ExportImport_INVALID_CONFIGURATION";
        public const string Import_FAILED = "Import_FAILED";

        public const string Export_FAILED = "Export_FAILED";
        public const string Export_FAILED_PATH_ERROR = "Export_FAILED_PATH_ERROR";
        public const string Import_FAILED_PATH_ERROR = "Import_FAILED_PATH_ERROR";
        public const string Import_FAILED_MULTIPLE_ENTRY = "Import_FAILED_MULTIPLE_ENTRY";

        public const string PasteConflictDialog = "PasteConflictDialog";

        public const string Detail_PATH_ERROR = "Detail_PATH_ERROR";
        public const string MISSING_ATTRIBUTE = "MISSING_ATTRIBUTE";
        public const string ATTRIBUTE_MISSING_INVALID =
            "ATTRIBUTE_MISSING_INVALID";
        /// <summary>
        /// The value "Warning_OverwriteRulesets" does not follow the field name.
        /// </summary>
        public const string RulesetImportWarningDetail = "Warning_OverwriteRulesets";
        public const string RulesetImportWarningTitle = "RulesetImportWarningTitle";
        public const string ExportedSuccessfully = "ExportedSuccessfully";
        public const string ImportCompleted_WithWarnings = "ImportCompleted_WithWarnings";
        public const string ExportImport_PATH_ERROR = "ExportImport_PATH_ERROR";
        public const string File_Locked = "File_Locked";
        public const string File_NotWriteable = "File_NotWriteable";
        public const string File_Overwrite_Tiltle = "File_Overwrite_Tiltle";
    }

    /// <summary>
    /// Holds the same three values as the Operator, Value and AdditionalProperty fields of
    /// AdditionalPropertyAttributeConstants, but declared separately.
    /// </summary>
    public class RuleAdditionalPropertyConstants
    {
        public const string AdditionalProperty = "AdditionalProperty";
        public const string Operator = "Operator";
        public const string Value = "Value";
    }
}
