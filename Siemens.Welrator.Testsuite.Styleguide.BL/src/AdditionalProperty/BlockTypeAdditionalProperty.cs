/*
 * Decides whether a whole TIA object stays executable based on one boolean attribute named in the
 * additional property. ApplyAdditionalProperty validates the inputs through
 * AdditionalPropertyDataHelper and rejects any selector other than the four code block and PLC
 * data type ones. It then reads the operator as a bool and takes the attribute name from the
 * single allowed value, and checks that attribute on scopeData itself. Unlike the member and data
 * type filters, it never touches children: a mismatch only sets IsExecutable to false on
 * scopeData.
 */
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty
{
    internal class BlockTypeAdditionalProperty : IDataFilter
    {
        /// <summary>
        /// Allowed Operator names, handed to the helper that turns the Operator entry into the bool
        /// used below.
        /// </summary>
        private readonly List<string> m_ValidAdditionalPropertOperator = new List<string>()
        {
            "IsEqual", "IsNotEqual"
        };

        private readonly List<string> m_ValidAdditionalPropertyValues = new List<string>()
        {
            "LibraryType",
        };

        public void ApplyAdditionalProperty(ITiaObject scopeData, IDictionary<string, object> additionalProperty,
            string objectSelector)
        {
            AdditionalPropertyDataHelper additionalPropertyDataHelper = new AdditionalPropertyDataHelper();
            additionalPropertyDataHelper.ValidateAdditionalPropertyParams(scopeData, additionalProperty, objectSelector);
            // An unsupported selector is not an error here: the object is marked non-executable,
            // and Operator and Value are never read.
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

        private bool IsObjectSelectorRelevant(string objectSelector)
        {
            List<string> validObjectSelectors = new List<string>()
            {
                "CodeBlock_FB",
                "CodeBlock_FB_FC_OB",
                "CodeBlock_FC",
                "PLCDataType",
            };
            return validObjectSelectors.Any(s => s.Equals(objectSelector, StringComparison.InvariantCulture));
        }

        private void ApplyMemberTypeAdditionalProperty(ITiaObject scopeData, bool additionalPropertyOperator,
            string additionalPropertyValue)
        {
            if (scopeData == null)
            {
                throw new ArgumentNullException(nameof(scopeData));
            }
            // Example: with the operator bool true and LibraryType false, the object becomes
            // non-executable, and the same happens with false and LibraryType true. Matching cases
            // leave IsExecutable as it was and never set it back to true.
            bool memberTypeProperty = scopeData.GetAttributeValue(additionalPropertyValue);
            if (additionalPropertyOperator)
            {
                if (!memberTypeProperty)
                {
                    scopeData.IsExecutable = false;
                }
            }
            else
            {
                if (memberTypeProperty)
                {
                    scopeData.IsExecutable = false;
                }
            }
        }
    }
}
