/*
 * Turns each DCC parameter description into a block of XML-like text and returns the blocks keyed
 * by parameter number. Export walks the descriptions, and for each one
 * ProcessParameterDescriptionHolder writes the opening element with its attributes, then the enum
 * values and texts, then the array properties, then the closing element. Every write goes through
 * the one shared ExportTools instance, which is cleared before each description and read back
 * after it.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Export
{
    using System.Collections.Generic;
    using Acx.BusinessLogic.Dcc.Interfaces;
    using BusinessLogic;
    using Common;
    using Siemens.MC.Drives.Dcc.Common.DataType;

    /// <summary>
    /// Export of parameter data for xml export.
    /// </summary>
    internal class ParameterDescriptionExporter
    {
        /// <summary>
        /// Holds the text of only the description currently being built; Export clears it before
        /// each one, so two overlapping Export calls on one instance would mix their output.
        /// </summary>
        private readonly ExportTools m_ExportTools;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDescriptionExporter" /> class.
        /// </summary>
        internal ParameterDescriptionExporter()
        {
            m_ExportTools = new ExportTools(2, " ");
        }

        /// <summary>
        /// Gets the <see cref="SortedDictionary{String,String}"/> with exported parameter descriptions.
        /// </summary>
        /// <param name="parameterNumber2ParameterDescriptions">The parameter number 2 parameter descriptions.</param>
        internal SortedDictionary<string, string> Export(SortedDictionary<ushort, DccParameterDescriptionHolder> parameterNumber2ParameterDescriptions)
        {
            // Keys are parameter numbers as strings and sort as strings, so "100" comes before
            // "20" in the result.
            var parameterDescriptions = new SortedDictionary<string, string>();

            // A null input gives an empty dictionary rather than an exception.
            if (parameterNumber2ParameterDescriptions == null)
            {
                return parameterDescriptions;
            }

            foreach (var parameterDescription in parameterNumber2ParameterDescriptions?.Values)
            {
                // Only numbers that ParameterHandler accepts as DCC parameters are exported; all
                // others are left out of the result.
                if (!ParameterHandler.IsDccParameterNumber(parameterDescription.ParameterNumber))
                {
                    continue;
                }

                // The order clear, write, read matters: without the clear, each entry would also
                // hold the text of every earlier parameter.
                m_ExportTools.ClearContent();
                ProcessParameterDescriptionHolder(parameterDescription);
                parameterDescriptions.Add(parameterDescription.ParameterNumber.ToString(), m_ExportTools.GetContent());
            }

            return parameterDescriptions;
        }

        private void ProcessParameterDescriptionHolder(DccParameterDescriptionHolder parameterDescription)
        {
            StartTag("KhpParameterDescription");
            // Attributes are written in this fixed order; ParameterText and UnitText are the
            // string attributes passed with escaping turned on.
            AddAttribute("ParameterNumber", parameterDescription.ParameterNumber);
            AddAttribute("ParameterText", parameterDescription.ParameterText, true);
            AddAttribute("DataType", parameterDescription.DataType);
            AddAttribute("DisplayType", parameterDescription.DisplayType);
            AddAttribute("DecimalPlaces", parameterDescription.DecimalPlaces);
            AddAttribute("IsInput", parameterDescription.IsInput);
            AddAttribute("BicoInputType", parameterDescription.BicoInputType);
            AddAttribute("BicoOutputFlags", parameterDescription.BicoOutputFlags);
            // Default, minimum and maximum values go through
            // DataTypeHelper.ConvertToInvariantFormat before they are written.
            string invariantDefaultValue = DataTypeHelper.ConvertToInvariantFormat(parameterDescription.DefaultValue, true);
            AddAttribute("DefaultValue", invariantDefaultValue);
            string invariantMinValue = DataTypeHelper.ConvertToInvariantFormat(parameterDescription.MinValue, true);
            AddAttribute("MinValue", invariantMinValue);
            string invariantMaxValue = DataTypeHelper.ConvertToInvariantFormat(parameterDescription.MaxValue, true);
            AddAttribute("MaxValue", invariantMaxValue);
            AddAttribute("UsedBitsMask", parameterDescription.UsedBitsMask);
            AddAttribute("UnitText", parameterDescription.UnitText, true);
            AddAttribute("Traceable", parameterDescription.Tracable);
            AddAttribute("DriveAccessLevel", parameterDescription.DriveAccessLevel);
            // The opening element is ended in the non-inline form because child elements follow;
            // the enum list is written before the array list.
            EndOpenTag(false);
            ProcessValuesAndTexts(parameterDescription);
            ProcessArrayProperties(parameterDescription);
            EndTag("KhpParameterDescription");
        }

        private void ProcessArrayProperties(DccParameterDescriptionHolder parameterDescription)
        {
            // Nothing is written when there are no array properties or the static size is zero or
            // negative.
            if (parameterDescription.ArrayProperties == null || parameterDescription.ArrayProperties.StaticArraySize <= 0)
            {
                return;
            }

            StartTag("ArrayProperties");
            AddAttribute("Count", parameterDescription.ArrayProperties.StaticArraySize);
            EndOpenTag(false);

            // One ArrayProperty is written per index: for example, a size of 3 writes Count 3 and
            // then indexes 0, 1 and 2 in order.
            for (int idx = 0; idx < parameterDescription.ArrayProperties.StaticArraySize; ++idx)
            {
                ProcessArrayProperty(parameterDescription.ArrayProperties, idx);
            }

            EndTag("ArrayProperties");
        }

        private void ProcessArrayProperty(DccArrayParamProperties arrayProperties, int idx)
        {
            StartTag("ArrayProperty");
            AddAttribute("DefaultValue", arrayProperties.GetIndexDefaultValue(idx));
            AddAttribute("Text", arrayProperties.GetIndexText(idx), true);
            // This element is finished with an inline EndOpenTag and gets no EndTag call, unlike
            // the container elements.
            EndOpenTag();
        }

        private void ProcessValuesAndTexts(DccParameterDescriptionHolder parameterDescription)
        {
            // Only null skips the block; an empty collection still writes EnumValuesAndTexts with
            // Count 0 and no children.
            if (parameterDescription.EnumValuesAndTexts == null)
            {
                return;
            }

            StartTag("EnumValuesAndTexts");
            AddAttribute("Count", parameterDescription.EnumValuesAndTexts?.Count);
            EndOpenTag(false);

            foreach (var enumValuesAndText in parameterDescription.EnumValuesAndTexts)
            {
                ProcessValueAndText(enumValuesAndText);
            }

            EndTag("EnumValuesAndTexts");
        }

        private void ProcessValueAndText(KeyValuePair<int, string> enumValuesAndText)
        {
            // Each pair becomes one inline element whose Value is the key and whose escaped Text
            // is the string.
            StartTag("EnumValuesAndText");
            AddAttribute("Value", enumValuesAndText.Key);
            AddAttribute("Text", enumValuesAndText.Value, true);
            EndOpenTag();
        }

        /// <summary>
        /// Adds tag from export tools
        /// </summary>
        private void StartTag(string name, bool isOpen = true)
        {
            m_ExportTools.StartTag(name, isOpen);
        }

        /// <summary>
        /// Adds attribute from export tools.
        /// </summary>
        private void AddAttribute(string name, object value, bool escapeDataString = false)
        {
            m_ExportTools.AddAttribute(name, value, escapeDataString);
        }

        /// <summary>
        /// Ends the open tag. The inline parameter indicates if attributes will be written in a separate lines
        /// or all in line.
        /// </summary>
        /// <param name="isInline">the parameter value false changes the export output</param>
        private void EndOpenTag(bool isInline = true)
        {
            m_ExportTools.EndOpenTag(isInline);
        }

        /// <summary>
        /// Ends the tag from from export tools.
        /// </summary>
        private void EndTag(string name, bool isNewLine = true)
        {
            m_ExportTools.EndTag(name, isNewLine);
        }
    }
}
