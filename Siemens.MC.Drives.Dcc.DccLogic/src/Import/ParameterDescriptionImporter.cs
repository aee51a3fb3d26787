/*
 * Builds parameter descriptions from XML text: each value of the given sorted dictionary is one
 * XML element, and its attributes and child lists are read through the ImportTools helpers and
 * passed to IParameterDescriptionFactory. Import runs the loop and keys the results by parameter
 * number. ProcessParameterDescriptionHolder reads one element and calls ProcessValuesAndTexts and
 * ProcessArrayProperties for its child lists. Required attributes that are missing or empty go to
 * the ImportTools exception sink. Besides the two constructor arguments the importer holds no
 * state, so each Import call builds a new dictionary.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    /// <summary>
    /// This class represent the Import process for the PDS/ACX description list
    /// </summary>
    internal class ParameterDescriptionImporter
    {
        /// <summary>
        /// The keys only set the iteration order; each value must be the XML text of one element,
        /// because Import parses it with XElement.Parse.
        /// </summary>
        private readonly SortedDictionary<string, string> m_ParameterNumberToDescriptionList;
        private readonly IParameterDescriptionFactory m_ParameterDescriptionFactory;

        internal ParameterDescriptionImporter(SortedDictionary<string, string> parameterNumberToDescriptionList, IParameterDescriptionFactory parameterDescriptionFactory)
        {
            m_ParameterNumberToDescriptionList = parameterNumberToDescriptionList;
            m_ParameterDescriptionFactory = parameterDescriptionFactory;
        }

        #region Import
        /// <summary>
        /// Returns an empty dictionary when no source list was given. Entries are visited in the
        /// source dictionary's key order, and a value that is not well-formed XML makes
        /// XElement.Parse throw out of Import.
        /// </summary>
        internal SortedDictionary<ushort, DccParameterDescriptionHolder> Import()
        {
            var parameterDescriptionList = new SortedDictionary<ushort, DccParameterDescriptionHolder>();

            if (m_ParameterNumberToDescriptionList == null)
                return parameterDescriptionList;

            foreach (KeyValuePair<string, string> parameterDescription in m_ParameterNumberToDescriptionList)
            {
                XElement parameterDescXElement = XElement.Parse(parameterDescription.Value);
                DccParameterDescriptionHolder parameterDescInstance = ProcessParameterDescriptionHolder(parameterDescXElement);
                // The first description for a parameter number wins: two entries that both have
                // ParameterNumber="1000" give one result, the one whose key sorts first.
                if (!parameterDescriptionList.ContainsKey(parameterDescInstance.ParameterNumber))
                    parameterDescriptionList.Add(parameterDescInstance.ParameterNumber, parameterDescInstance);
            }

            return parameterDescriptionList;
        }

        /// <summary>
        /// dataType is converted before defaultValue, minValue and maxValue, because
        /// GetComparableAcxValue takes the data type along with each of those strings.
        /// </summary>
        private DccParameterDescriptionHolder ProcessParameterDescriptionHolder(XElement parameterDescription)
        {
            // Every attribute read here is required except UsedBitsMask. A missing or empty one
            // goes to EmptyImportExceptionSink, and if the sink returns, the numeric readers fall
            // back to 0: ParameterNumber="abc" yields parameter number 0.
            var parameterNumber = GetAttributeUshort(parameterDescription, "ParameterNumber");
            var parameterText = GetAttribute(parameterDescription, "ParameterText", unescape: true);

            var dataTypeString = GetAttribute(parameterDescription, "DataType");
            var displayTypeString = GetAttribute(parameterDescription, "DisplayType");
            // DecimalPlaces must fit a signed byte (-128 to 127); any other text gives 0.
            var decimalPlaces = GetAttributeSByte(parameterDescription, "DecimalPlaces");

            // IsInput and Traceable default to true when missing or empty. "true" and "false"
            // parse in any letter case, "0" gives false, and any other text, such as "1", gives
            // true.
            var isInput = GetAttributeBool(parameterDescription, "IsInput", defaultValue: true);
            var bicoInputTypeString = GetAttribute(parameterDescription, "BicoInputType");
            var bicoOutputFlags = GetAttribute(parameterDescription, "BicoOutputFlags");

            // Default, min and max stay raw strings here and get their type only once dataType is
            // known below.
            object defaultValue = GetAttribute(parameterDescription, "DefaultValue");
            object minValue = GetAttribute(parameterDescription, "MinValue");
            object maxValue = GetAttribute(parameterDescription, "MaxValue");
            // UsedBitsMask is optional: when it is absent or unparsable it stays null rather than
            // 0.
            uint? usedBitsMask = GetAttributeUintOrNull(parameterDescription, "UsedBitsMask", required: false);
            var unitText = GetAttribute(parameterDescription, "UnitText", unescape: true);
            var tracable = GetAttributeBool(parameterDescription, "Traceable", defaultValue: true);
            var driveAccessLevel = GetAttributeByte(parameterDescription, "DriveAccessLevel");

            Dictionary<int, string> enumValuesAndTexts = ProcessValuesAndTexts(parameterDescription);

            var arrayProperty = ProcessArrayProperties(parameterDescription);

            var bicoInputType = StringToDataTypeValueConverter.StringToBicoInputType(bicoInputTypeString);
            var bicoOutputFlagsConverted = StringToDataTypeValueConverter.StringToBicoOutputFlags(bicoOutputFlags);
            var dataType = StringToDataTypeValueConverter.StringToAcxDataType(dataTypeString);
            var displayType = StringToDataTypeValueConverter.StringToAcxDisplayType(displayTypeString);
            defaultValue = DataTypeHelper.GetComparableAcxValue(dataType, defaultValue);
            minValue = DataTypeHelper.GetComparableAcxValue(dataType, minValue);
            maxValue = DataTypeHelper.GetComparableAcxValue(dataType, maxValue);


            var parameterDescriptionHolder = m_ParameterDescriptionFactory.
                 CreateDccParameterDescriptionHolder(
                 parameterNumber,
                 parameterText,
                 dataType,
                 displayType,
                 decimalPlaces,
                 isInput,
                 bicoInputType,
                 bicoOutputFlagsConverted,
                 defaultValue,
                 minValue,
                 maxValue,
                 usedBitsMask,
                 enumValuesAndTexts);

            // Without an ArrayProperties element, the holder keeps whatever ArrayProperties the
            // factory gave it.
            if (arrayProperty != null)
                parameterDescriptionHolder.ArrayProperties = arrayProperty;

            // These three values are not factory arguments, so they are set on the holder after it
            // is created.
            parameterDescriptionHolder.UnitText = unitText;
            parameterDescriptionHolder.Tracable = tracable;
            parameterDescriptionHolder.DriveAccessLevel = driveAccessLevel;

            return parameterDescriptionHolder;
        }

        /// <summary>
        /// Returns null when there is no ArrayProperties child. The two lists stay index-aligned,
        /// so text i belongs to default i: texts A, B, A with defaults "0", "1", "2" give [A, B]
        /// and ["0", "1"].
        /// </summary>
        private DccArrayParamProperties ProcessArrayProperties(XElement element)
        {
            XElement arrayPropertyElements = element.Element("ArrayProperties");
            if (arrayPropertyElements == null)
                return null;

            var arrayPropertiesTexts = new List<string>();
            var arrayPropertiesDefaultValues = new List<object>();
            foreach (XElement arrayPropertyElement in arrayPropertyElements.Elements("ArrayProperty"))
            {
                var arrayProperty = ProcessArrayProperty(arrayPropertyElement);
                // An entry is kept if its text is new; entries may share a default value, such as "0".
                if (!arrayPropertiesTexts.Contains(arrayProperty.Item1))
                {
                    arrayPropertiesTexts.Add(arrayProperty.Item1);
                    arrayPropertiesDefaultValues.Add(arrayProperty.Item2);
                }
            }
            return new DccArrayParamProperties(arrayPropertiesTexts, arrayPropertiesDefaultValues);
        }

        /// <summary>
        /// Item1 is the unescaped Text and Item2 the DefaultValue string as read; both attributes
        /// are required.
        /// </summary>
        private Tuple<string, object> ProcessArrayProperty(XElement element)
        {
            object defaultValue = GetAttribute(element, "DefaultValue");
            var arrayText = GetAttribute(element, "Text", unescape: true);
            return new Tuple<string, object>(arrayText, defaultValue);
        }

        /// <summary>
        /// Unlike ProcessArrayProperties, a missing EnumValuesAndTexts element gives an empty
        /// dictionary, not null. Only direct EnumValuesAndText children are read, and the first
        /// text for a value is kept.
        /// </summary>
        private Dictionary<int, string> ProcessValuesAndTexts(XElement element)
        {
            var enumValuesAndTextsElement = element.Element("EnumValuesAndTexts");
            var enumValuesAndTexts = new Dictionary<int, string>();
            if (enumValuesAndTextsElement == null)
                return enumValuesAndTexts;

            foreach (XElement enumValuesAndTextElement in enumValuesAndTextsElement.Elements("EnumValuesAndText"))
            {
                Tuple<int, string> enumValueAndText = ProcessValueAndText(enumValuesAndTextElement);
                if (!enumValuesAndTexts.ContainsKey(enumValueAndText.Item1))
                    enumValuesAndTexts.Add(enumValueAndText.Item1, enumValueAndText.Item2);
            }
            return enumValuesAndTexts;
        }

        private Tuple<int, string> ProcessValueAndText(XElement element)
        {
            // An unparsable Value reads as 0, so with Value="x" followed by Value="0" the second
            // entry is dropped as a duplicate of key 0.
            var enumValue = GetAttributeInt(element, "Value");
            var enumText = GetAttribute(element, "Text", unescape: true);
            return new Tuple<int, string>(enumValue, enumText);
        }
        #endregion

        /// <summary>
        /// These wrappers forward to ImportTools with the same defaults. The string wrapper has no
        /// allowEmpty parameter, so through it an empty required attribute always reaches the sink.
        /// </summary>
        private string GetAttribute(XElement element, string attribute, bool required = true, bool unescape = false)
            => ImportTools.GetAttribute(element, attribute, required, unescape);
        private int GetAttributeInt(XElement element, string attribute, bool required = true, int defaultValue = 0)
            => ImportTools.GetAttributeInt(element, attribute, required, defaultValue);
        private ushort GetAttributeUshort(XElement element, string attribute, bool required = true, ushort defaultvalue = 0)
            => ImportTools.GetAttributeUshort(element, attribute, required, defaultvalue);
        private bool GetAttributeBool(XElement element, string attribute, bool required = true, bool defaultValue = false)
            => ImportTools.GetAttributeBool(element, attribute, required, defaultValue);
        private uint? GetAttributeUintOrNull(XElement element, string attribute, bool required = true, uint? defaultValue = null)
            => ImportTools.GetAttributeUintOrNull(element, attribute, required, defaultValue);
        private byte GetAttributeByte(XElement element, string attribute, bool required = true, byte defaultValue = 0)
            => ImportTools.GetAttributeByte(element, attribute, required, defaultValue);
        private sbyte GetAttributeSByte(XElement element, string attribute, bool required = true, sbyte defaultValue = 0)
            => ImportTools.GetAttributeSByte(element, attribute, required, defaultValue);
    }
}
