/*
 * Removes the children of a TIA object whose member-kind attribute, such as Array or Struct,
 * disagrees with the operator in the additional property. The interface method is implemented
 * explicitly, so it can only be called through an IDataFilter reference. It validates the
 * arguments with AdditionalPropertyDataHelper. It disables scopeData for selectors outside the
 * interface, PLC data type member and global data block static ones. Otherwise it reads the
 * operator bool and the attribute name and prunes the child list in place.
 */
using System;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty
{
    internal class MemberTypeAdditionalProperty : IDataFilter
    {
        private readonly List<string> m_ValidAdditionalPropertOperator = new List<string>()
        {
            "IsEqual", "IsNotEqual"
        };

        /// <summary>
        /// Only these four names pass Value validation; each is read as a boolean attribute of a
        /// child.
        /// </summary>
        private readonly List<string> m_ValidAdditionalPropertyValues = new List<string>()
        {
            "Array","Struct","BlockInstance","ArrayOfBlockInstances"
        };

        void IDataFilter.ApplyAdditionalProperty(ITiaObject scopeData, IDictionary<string, object> additionalProperty, string objectSelector)
        {
            AdditionalPropertyDataHelper additionalPropertyDataHelper = new AdditionalPropertyDataHelper();
            additionalPropertyDataHelper.ValidateAdditionalPropertyParams(scopeData, additionalProperty, objectSelector);
            if (!IsObjectSelectorRelevant(objectSelector))
            {
                scopeData.IsExecutable = false;
                return;
            }
            bool additionalPropertyOperator = additionalPropertyDataHelper.ValidateAndGetConditonalValue(
                additionalProperty, "Operator", m_ValidAdditionalPropertOperator);
            string additionalPropertyValue = additionalPropertyDataHelper.ValidateAndGetAdditionalPropertValue(
                additionalProperty, "Value", m_ValidAdditionalPropertyValues);
            ApplyMemberTypeAdditionalProperty(scopeData, additionalPropertyOperator, additionalPropertyValue);
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and a null selector matches none. The tag table
        /// selectors that the data type filter accepts are not listed here.
        /// </summary>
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
                "GlobalDataBlock_Static"
            };
            return validObjectSelectors.Any(s => s.Equals(objectSelector, StringComparison.InvariantCulture));
        }

        private void ApplyMemberTypeAdditionalProperty(ITiaObject scopeData, bool additionalPropertyOperator, string additionalPropertyValue)
        {
            if (scopeData == null)
            {
                throw new ArgumentNullException(nameof(scopeData));
            }
            // Without children there is nothing to filter, and scopeData keeps its executable
            // state.
            if (scopeData.Children != null && scopeData.Children.Any())
            {
                // Reverse order lets RemoveAt run inside the loop without skipping the child that
                // would slide into index i.
                for (int i = scopeData.Children.Count - 1; i >= 0; i--)
                {
                    bool memberTypeProperty = scopeData.Children[i].GetAttributeValue(additionalPropertyValue);
                    if (additionalPropertyOperator)
                    {
                        if (!memberTypeProperty)
                        {
                            scopeData.Children.RemoveAt(i);
                        }
                    }
                    else
                    {
                        // With the bool false, children whose attribute is true are dropped, for
                        // example excluding Array members.
                        if (memberTypeProperty)
                        {
                            scopeData.Children.RemoveAt(i);
                        }
                    }
                }
            }
        }
    }
}
