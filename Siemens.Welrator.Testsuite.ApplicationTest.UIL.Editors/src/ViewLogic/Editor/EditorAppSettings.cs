namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor
{
    /// <summary>
    /// Class for managing application settings for editor.
    /// </summary>
    internal static class EditorAppSettings
    {
        #region Constants (internal)

        /// <summary>
        /// ID for the draw setting 'Font'.
        /// </summary>
        internal const string DrawSettingsIDFontFamily = "General/TextEditors/Font/Family";

        /// <summary>
        /// ID for the draw setting 'Font size'.
        /// </summary>
        internal const string DrawSettingsIDFontSize = "General/TextEditors/Font/Size";

        /// <summary>
        /// ID for the draw setting 'Keyword coloring'.
        /// </summary>
        internal const string DrawSettingsIDKeywordHighlighting = "Welrator/Lang/Frame/SCL/KeywordHighlighting";

        /// <summary>
        /// ID for the draw setting 'Block indentation'.
        /// </summary>
        internal const string DrawSettingsIDBlockIndentation = "General/TextEditors/Tabs/BlockIndent";

        /// <summary>
        /// ID for the draw setting 'Show line numbers'.
        /// </summary>
        internal const string DrawSettingsIDShowLineNumbers = "Welrator/Lang/Frame/SCL/ShowLineNumbers";

        /// <summary>
        /// ID for the draw setting 'Tab size'.
        /// </summary>
        internal const string DrawSettingsIDTabSize = "General/TextEditors/Tabs/TabSize";

        /// <summary>
        /// ID for the draw setting 'Automatic operand browser'.
        /// </summary>
        internal const string DrawSettingsIDAutomaticOperandBrowser = "Welrator/Lang/Frame/DisplaySettings/AutomaticOperandBrowser";

        /// <summary>
        /// ID for the draw setting 'Text color'.
        /// </summary>
        internal const string DrawSettingsIDColorText = "General/TextEditors/Font/Colors/Text";

        /// <summary>
        /// ID for the draw setting 'Comment'.
        /// </summary>
        internal const string DrawSettingsIDColorComment = "General/TextEditors/Font/Colors/Comment";

        /// <summary>
        /// ID for the draw setting 'Tool specification'.
        /// </summary>
        internal const string DrawSettingsIDColorTag = "General/TextEditors/Font/Colors/Tag";

        /// <summary>
        /// ID for the draw setting 'Keyword'.
        /// </summary>
        internal const string DrawSettingsIDColorKeyword = "General/TextEditors/Font/Colors/Keyword";

        /// <summary>
        /// ID for the draw setting 'Operators'.
        /// </summary>
        internal const string DrawSettingsIDColorOperators = "General/TextEditors/Font/Colors/Operation";

        /// <summary>
        /// ID for the draw setting 'System function'.
        /// </summary>
        internal const string DrawSettingsIDColorSystemFunction = "General/TextEditors/Font/Colors/SystemFunction";

        /// <summary>
        /// ID for the draw setting 'Standard function'.
        /// </summary>
        internal const string DrawSettingsIDColorStandardFunction = "General/TextEditors/Font/Colors/StandardFunction";

        /// <summary>
        /// ID for the draw setting 'Formal parameters'.
        /// </summary>
        internal const string DrawSettingsIDColorFormalParameters = "General/TextEditors/Font/Colors/FormalParameters";

        /// <summary>
        /// ID for the draw setting 'String constant'.
        /// </summary>
        internal const string DrawSettingsIDColorConstantString = "General/TextEditors/Font/Colors/ConstantString";

        /// <summary>
        /// ID for the draw setting 'Tag constant'.
        /// </summary>
        internal const string DrawSettingsIDColorConstantTag = "General/TextEditors/Font/Colors/ConstantTag";

        /// <summary>
        /// ID for the draw setting 'Number constant'.
        /// </summary>
        internal const string DrawSettingsIDColorConstantNumber = "General/TextEditors/Font/Colors/ConstantNumber";

        #endregion
    }
}
