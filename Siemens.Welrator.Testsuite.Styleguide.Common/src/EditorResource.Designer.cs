namespace Siemens.Welrator.Testsuite.Styleguide.Common {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EditorResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EditorResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Welrator.Testsuite.Styleguide.Common.EditorResource", typeof(EditorResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdditionalProperty {
            get {
                return ResourceManager.GetString("AdditionalProperty", resourceCulture);
            }
        }
        
        public static string Author {
            get {
                return ResourceManager.GetString("Author", resourceCulture);
            }
        }
        
        public static string AutoFillActionUndoDescription {
            get {
                return ResourceManager.GetString("AutoFillActionUndoDescription", resourceCulture);
            }
        }
        
        public static string AutofillAnnouncementText {
            get {
                return ResourceManager.GetString("AutofillAnnouncementText", resourceCulture);
            }
        }
        
        public static string CamelCasing {
            get {
                return ResourceManager.GetString("CamelCasing", resourceCulture);
            }
        }
        
        public static string CaseInsensitive {
            get {
                return ResourceManager.GetString("CaseInsensitive", resourceCulture);
            }
        }
        
        public static string CaseSensitive {
            get {
                return ResourceManager.GetString("CaseSensitive", resourceCulture);
            }
        }
        
        public static string Casing {
            get {
                return ResourceManager.GetString("Casing", resourceCulture);
            }
        }
        
        public static string CasingRule {
            get {
                return ResourceManager.GetString("CasingRule", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string Clipboard_IdGenerator {
            get {
                return ResourceManager.GetString("Clipboard_IdGenerator", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string Contains {
            get {
                return ResourceManager.GetString("Contains", resourceCulture);
            }
        }
        
        public static string Context {
            get {
                return ResourceManager.GetString("Context", resourceCulture);
            }
        }
        
        public static string Default_AdditionalProperty {
            get {
                return ResourceManager.GetString("Default_AdditionalProperty", resourceCulture);
            }
        }
        
        public static string Default_Rule {
            get {
                return ResourceManager.GetString("Default_Rule", resourceCulture);
            }
        }
        
        public static string DoesNotContain {
            get {
                return ResourceManager.GetString("DoesNotContain", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EndsWith {
            get {
                return ResourceManager.GetString("EndsWith", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Error_RuleCharacterLengthValidation {
            get {
                return ResourceManager.GetString("Error_RuleCharacterLengthValidation", resourceCulture);
            }
        }
        
        public static string Exist {
            get {
                return ResourceManager.GetString("Exist", resourceCulture);
            }
        }
        
        public static string GreaterThan {
            get {
                return ResourceManager.GetString("GreaterThan", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon ICO_Collapse {
            get {
                object obj = ResourceManager.GetObject("ICO_Collapse", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_Expand {
            get {
                object obj = ResourceManager.GetObject("ICO_Expand", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_ImportList {
            get {
                object obj = ResourceManager.GetObject("ICO_ImportList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_PE_TbExportList {
            get {
                object obj = ResourceManager.GetObject("ICO_PE_TbExportList", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_RowAfter {
            get {
                object obj = ResourceManager.GetObject("ICO_RowAfter", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_RowBefore {
            get {
                object obj = ResourceManager.GetObject("ICO_RowBefore", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_Run {
            get {
                object obj = ResourceManager.GetObject("ICO_Run", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ICO_Styleguide {
            get {
                object obj = ResourceManager.GetObject("ICO_Styleguide", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        
        public static string IsEqual {
            get {
                return ResourceManager.GetString("IsEqual", resourceCulture);
            }
        }
        
        public static string IsNotEqual {
            get {
                return ResourceManager.GetString("IsNotEqual", resourceCulture);
            }
        }
        
        public static string IsNotSet {
            get {
                return ResourceManager.GetString("IsNotSet", resourceCulture);
            }
        }
        
        public static string IsSet {
            get {
                return ResourceManager.GetString("IsSet", resourceCulture);
            }
        }
        
        public static string LengthError {
            get {
                return ResourceManager.GetString("LengthError", resourceCulture);
            }
        }
        
        public static string LengthError_NameLength {
            get {
                return ResourceManager.GetString("LengthError_NameLength", resourceCulture);
            }
        }
        
        public static string LessThan {
            get {
                return ResourceManager.GetString("LessThan", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string MatchType {
            get {
                return ResourceManager.GetString("MatchType", resourceCulture);
            }
        }
        
        public static string Menu_ExportRuleset {
            get {
                return ResourceManager.GetString("Menu_ExportRuleset", resourceCulture);
            }
        }
        
        public static string Menu_ImportRuleset {
            get {
                return ResourceManager.GetString("Menu_ImportRuleset", resourceCulture);
            }
        }
        
        public static string MetadataLengthError {
            get {
                return ResourceManager.GetString("MetadataLengthError", resourceCulture);
            }
        }
        
        public static string MetaDataRule {
            get {
                return ResourceManager.GetString("MetaDataRule", resourceCulture);
            }
        }
        
        public static string MsgInvalidPath {
            get {
                return ResourceManager.GetString("MsgInvalidPath", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameContainsRule {
            get {
                return ResourceManager.GetString("NameContainsRule", resourceCulture);
            }
        }
        
        public static string NameLengthRule {
            get {
                return ResourceManager.GetString("NameLengthRule", resourceCulture);
            }
        }
        
        public static string NotContains {
            get {
                return ResourceManager.GetString("NotContains", resourceCulture);
            }
        }
        
        public static string NotExist {
            get {
                return ResourceManager.GetString("NotExist", resourceCulture);
            }
        }
        
        public static string NullValue {
            get {
                return ResourceManager.GetString("NullValue", resourceCulture);
            }
        }
        
        public static string ObjectSelector {
            get {
                return ResourceManager.GetString("ObjectSelector", resourceCulture);
            }
        }
        
        public static string ObjectSelector_ToolTip {
            get {
                return ResourceManager.GetString("ObjectSelector_ToolTip", resourceCulture);
            }
        }
        
        public static string Operator {
            get {
                return ResourceManager.GetString("Operator", resourceCulture);
            }
        }
        
        public static string PascalCasing {
            get {
                return ResourceManager.GetString("PascalCasing", resourceCulture);
            }
        }
        
        public static string PrefixSuffixRule {
            get {
                return ResourceManager.GetString("PrefixSuffixRule", resourceCulture);
            }
        }
        
        public static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        public static string RuleCategory_ToolTip {
            get {
                return ResourceManager.GetString("RuleCategory_ToolTip", resourceCulture);
            }
        }
        
        public static string RuleComment_ToolTip {
            get {
                return ResourceManager.GetString("RuleComment_ToolTip", resourceCulture);
            }
        }
        
        public static string RuleEnabled_ToolTip {
            get {
                return ResourceManager.GetString("RuleEnabled_ToolTip", resourceCulture);
            }
        }
        
        public static string RuleName_ToolTip {
            get {
                return ResourceManager.GetString("RuleName_ToolTip", resourceCulture);
            }
        }
        
        public static string Ruleset_EmptyRow {
            get {
                return ResourceManager.GetString("Ruleset_EmptyRow", resourceCulture);
            }
        }
        
        public static string RulesetEditorCaption {
            get {
                return ResourceManager.GetString("RulesetEditorCaption", resourceCulture);
            }
        }
        
        public static string RuleTarget_ToolTip {
            get {
                return ResourceManager.GetString("RuleTarget_ToolTip", resourceCulture);
            }
        }
        
        public static string RuleType_ToolTip {
            get {
                return ResourceManager.GetString("RuleType_ToolTip", resourceCulture);
            }
        }
        
        public static string ScopeSelector_Label {
            get {
                return ResourceManager.GetString("ScopeSelector_Label", resourceCulture);
            }
        }
        
        public static string ScopeSelector_ToolTip {
            get {
                return ResourceManager.GetString("ScopeSelector_ToolTip", resourceCulture);
            }
        }
        
        public static string StartsWith {
            get {
                return ResourceManager.GetString("StartsWith", resourceCulture);
            }
        }
        
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        public static string TargetName {
            get {
                return ResourceManager.GetString("TargetName", resourceCulture);
            }
        }
        
        public static string TargetProperty {
            get {
                return ResourceManager.GetString("TargetProperty", resourceCulture);
            }
        }
        
        public static string Tooltip_AddAdditionalProperty {
            get {
                return ResourceManager.GetString("Tooltip_AddAdditionalProperty", resourceCulture);
            }
        }
        
        public static string Tooltip_CollapseAll {
            get {
                return ResourceManager.GetString("Tooltip_CollapseAll", resourceCulture);
            }
        }
        
        public static string Tooltip_ExpandAll {
            get {
                return ResourceManager.GetString("Tooltip_ExpandAll", resourceCulture);
            }
        }
        
        public static string Tooltip_ExportRuleset {
            get {
                return ResourceManager.GetString("Tooltip_ExportRuleset", resourceCulture);
            }
        }
        
        public static string Tooltip_ImportRuleset {
            get {
                return ResourceManager.GetString("Tooltip_ImportRuleset", resourceCulture);
            }
        }
        
        public static string Tooltip_InsertAfter {
            get {
                return ResourceManager.GetString("Tooltip_InsertAfter", resourceCulture);
            }
        }
        
        public static string Tooltip_InsertBefore {
            get {
                return ResourceManager.GetString("Tooltip_InsertBefore", resourceCulture);
            }
        }
        
        public static string Tooltip_RunRuleSet {
            get {
                return ResourceManager.GetString("Tooltip_RunRuleSet", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string Undo_RulesetEditor {
            get {
                return ResourceManager.GetString("Undo_RulesetEditor", resourceCulture);
            }
        }
        
        public static string UpperCasing {
            get {
                return ResourceManager.GetString("UpperCasing", resourceCulture);
            }
        }
        
        public static string UserDefinedID {
            get {
                return ResourceManager.GetString("UserDefinedID", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VersionValidation {
            get {
                return ResourceManager.GetString("VersionValidation", resourceCulture);
            }
        }
        
        public static string ViolationCondition {
            get {
                return ResourceManager.GetString("ViolationCondition", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
