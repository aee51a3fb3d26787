using Siemens.Automation.AppSettings;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor
{
    /// <summary>
    /// Defines the IDs used inside the appsettings for configuring textual editor features.
    /// </summary>
    internal static class EditorAppSettings
    {
        /// <summary>
        /// Name of the DrawSettings Id in which the font family is set.
        /// </summary>
        internal const string DrawSettingsIDFontFamily = "General/TextEditors/Font/Family";

        /// <summary>
        /// Name of the DrawSettings Id in which the font size is set.
        /// </summary>
        internal const string DrawSettingsIDFontSize = "General/TextEditors/Font/Size";

        /// <summary>
        /// Name of the DrawSettings Id in which the highlighting is set.
        /// </summary>
        internal const string DrawSettingsIDKeywordHighlighting = "Welrator/Lang/Frame/SCL/KeywordHighlighting";

        /// <summary>
        /// Name of the DrawSettings Id in which the block indentation is set.
        /// </summary>
        internal const string DrawSettingsIDBlockIndentation = "General/TextEditors/Tabs/BlockIndent";

        /// <summary>
        /// Name of the DrawSettings Id in which the displaying of line numbers is set.
        /// </summary>
        internal const string DrawSettingsIDShowLineNumbers = "Welrator/Lang/Frame/SCL/ShowLineNumbers";

        /// <summary>
        /// Name of the DrawSettings Id in which the tab size is set.
        /// </summary>
        internal const string DrawSettingsIDTabSize = "General/TextEditors/Tabs/TabSize";

        /// <summary>
        /// Name of the DrawSettings Id in which the syntax popup of the editor is set.
        /// </summary>
        internal const string DrawSettingsIDAutomaticOperandBrowser = "Welrator/Lang/Frame/DisplaySettings/AutomaticOperandBrowser";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for text is set.
        /// </summary>
        internal const string DrawSettingsIDColorText = "General/TextEditors/Font/Colors/Text";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for comment is set.
        /// </summary>
        internal const string DrawSettingsIDColorComment = "General/TextEditors/Font/Colors/Comment";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for tags is set.
        /// </summary>
        internal const string DrawSettingsIDColorTag = "General/TextEditors/Font/Colors/Tag";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for keywords is set.
        /// </summary>
        internal const string DrawSettingsIDColorKeyword = "General/TextEditors/Font/Colors/Keyword";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for operators is set.
        /// </summary>
        internal const string DrawSettingsIDColorOperators = "General/TextEditors/Font/Colors/Operation";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for system functions is set.
        /// </summary>
        internal const string DrawSettingsIDColorSystemFunction = "General/TextEditors/Font/Colors/SystemFunction";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for standard functions is set.
        /// </summary>
        internal const string DrawSettingsIDColorStandardFunction =
            "General/TextEditors/Font/Colors/StandardFunction";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for formal parameters is set.
        /// </summary>
        internal const string DrawSettingsIDColorFormalParameters =
            "General/TextEditors/Font/Colors/FormalParameters";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for constant strings is set.
        /// </summary>
        internal const string DrawSettingsIDColorConstantString = "General/TextEditors/Font/Colors/ConstantString";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for constant tags is set.
        /// </summary>
        internal const string DrawSettingsIDColorConstantTag = "General/TextEditors/Font/Colors/ConstantTag";

        /// <summary>
        /// Name of the DrawSettings Id in which the color for constant numbers is set.
        /// </summary>
        internal const string DrawSettingsIDColorConstantNumber = "General/TextEditors/Font/Colors/ConstantNumber";
    }
}
