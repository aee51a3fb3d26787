/*
 * Fixed strings that name each part of a parameter description, so every reader and writer of that
 * format spells them the same way; two further constants give an indentation unit of one space
 * character and a length of 2.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Holds the element and attribute names of parameter descriptions.
    /// </summary>
    internal static class ParameterDescriptionConstants
    {
        internal const string s_IndentationCharacter = " ";
        internal const ushort s_IndentationLength = 2;
        internal const string s_ParameterNumber = "ParameterNumber";
        /// <summary>
        /// The value carries a Khp prefix that the field name lacks, so a search for the literal
        /// text must use the value, not the field name.
        /// </summary>
        internal const string s_ParameterDescription = "KhpParameterDescription";
        internal const string s_DataType = "DataType";
        internal const string s_DisplayType = "DisplayType";
        internal const string s_DecimalPlaces = "DecimalPlaces";
        internal const string s_IsInput = "IsInput";
        internal const string s_BicoInputType = "BicoInputType";
        internal const string s_BicoOutputFlags = "BicoOutputFlags";
        internal const string s_DefaultValue = "DefaultValue";
        internal const string s_MinValue = "MinValue";
        internal const string s_MaxValue = "MaxValue";
        internal const string s_UsedBitsMask = "UsedBitsMask";
        /// <summary>
        /// The plural name marks the container and the singular one each entry in it; the two
        /// differ only by the final s, as ArrayProperties and ArrayProperty do.
        /// </summary>
        internal const string s_EnumValuesAndTexts = "EnumValuesAndTexts";
        internal const string s_EnumValuesAndText = "EnumValuesAndText";
        internal const string s_UnitText = "UnitText";
        internal const string s_Traceable = "Traceable";
        internal const string s_ParameterText = "ParameterText";
        internal const string s_ArrayProperties = "ArrayProperties";
        internal const string s_ArrayProperty = "ArrayProperty";
        internal const string s_DriveAccessLevel = "DriveAccessLevel";
        internal const string s_Count = "Count";
        internal const string s_Text = "Text";
        internal const string s_Value = "Value";
    }
}
