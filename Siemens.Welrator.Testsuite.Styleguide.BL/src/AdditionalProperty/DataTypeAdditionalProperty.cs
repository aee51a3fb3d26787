/*
 * Filters the children of a TIA object by one boolean data type attribute chosen through the
 * additional property. ApplyAdditionalProperty validates the arguments with
 * AdditionalPropertyDataHelper. It marks scopeData non-executable when the selector is not one of
 * the interface, member, static or tag table selectors. Otherwise it gets the operator as a bool
 * and the attribute name, which must be one of the listed type names. ApplyDataTypeFilter then
 * removes, in place, each child whose attribute disagrees with the operator bool.
 */
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty
{
    internal class DataTypeAdditionalProperty : IDataFilter
    {
        private readonly List<string> m_ValidAdditionalPropertyOperator = new List<string>()
        {
            "IsEqual", "IsNotEqual"
        };

        /// <summary>
        /// Names accepted for Value; the chosen name is passed unchanged to GetAttributeValue on
        /// each child.
        /// </summary>
        private readonly List<string> m_ValidAdditionalPropertyValues = new List<string>()
        {
            "Bool","Byte","Word","DWord","LWord","SInt","USInt",
            "Int" , "UInt" , "DInt" , "UDInt" , "LInt" , "ULInt" ,"Real" ,
            "LReal","Time" , "LTime","S5Time","Date","Time_Of_Day" ,
            "LTime_Of_Day" , "Date_And_Time" ,"DTL","LDT","Char" , "WChar" ,
            "String","WString","PLC_data_types","REF_TO","VARIANT","POINTER",
            "ANY","DB_ANY","BLOCK_FC","BLOCK_FB","BLOCK_DB","IEC_COUNTER",
            "IEC_DCOUNTER","IEC_LCOUNTER","IEC_LTIMER","IEC_SCOUNTER","IEC_TIMER",
            "IEC_UCOUNTER","IEC_UDCOUNTER","IEC_ULCOUNTER","IEC_USCOUNTER"
        };
        public void ApplyAdditionalProperty(ITiaObject scopeData, IDictionary<string, object> additionalProperty,
            string objectSelector)
        {
            AdditionalPropertyDataHelper additionalPropertyDataHelper = new AdditionalPropertyDataHelper();
            additionalPropertyDataHelper.ValidateAdditionalPropertyParams(scopeData, additionalProperty, objectSelector);
            // For an unrelated selector the whole object is excluded, although a relevant selector
            // would only prune children.
            if (!IsObjectSelectorRelevant(objectSelector))
            {
                scopeData.IsExecutable = false;
                return;
            }
            bool additionalPropertyOperator = additionalPropertyDataHelper.ValidateAndGetConditonalValue(
                additionalProperty, "Operator", m_ValidAdditionalPropertyOperator);
            string additionalPropertyValue = additionalPropertyDataHelper.ValidateAndGetAdditionalPropertValue(
                additionalProperty, "Value", m_ValidAdditionalPropertyValues);
            ApplyDataTypeFilter(scopeData, additionalPropertyOperator, additionalPropertyValue);
        }

        private void ApplyDataTypeFilter(ITiaObject scopeData, bool additionalPropertyOperator,
            string additionalPropertyValue)
        {
            if (scopeData == null)
            {
                throw new ArgumentNullException(nameof(scopeData));
            }
            // A null or empty child list leaves scopeData untouched and still executable.
            if (scopeData.Children != null && scopeData.Children.Any())
            {
                // Walking backwards keeps RemoveAt from shifting children that have not been
                // visited yet. Example: with the bool true and Int values [true, false, true] for
                // children 0 to 2, index 2 stays, index 1 is removed and index 0 stays, leaving
                // two children.
                for (int i = scopeData.Children.Count - 1; i >= 0; i--)
                {
                    bool dataTypeProperty = scopeData.Children[i].GetAttributeValue(additionalPropertyValue);
                    // When the bool is false the test flips, so only children whose attribute is
                    // false survive.
                    if (additionalPropertyOperator)
                    {
                        if (!dataTypeProperty)
                        {
                            scopeData.Children.RemoveAt(i);
                        }
                    }
                    else
                    {
                        if (dataTypeProperty)
                        {
                            scopeData.Children.RemoveAt(i);
                        }
                    }
                }
            }
        }

        private bool IsObjectSelectorRelevant(string objectSelector)
        {
            List<string> validObjectSelectors = new List<string>()
            {
                "CodeBlock_Interface_Input_Output_InOut",
                "CodeBlock_Interface_Input",
                "CodeBlock_Interface_Output",
                "CodeBlock_Interface_InOut",
                "CodeBlock_Interface_Static",
                "CodeBlock_Interface_Temp",
                "CodeBlock_Interface_Constant",
                "PLCDataType_Member",
                "GlobalDataBlock_Static",
                "PLCTagTable_Constants",
                "PLCTagTable_Tags"
            };
            return validObjectSelectors.Any(s => s.Equals(objectSelector, StringComparison.InvariantCulture));
        }
    }
}
