using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

namespace Siemens.Welrator.Testsuite.Styleguide.BL
{
    /// <summary>
    /// Helper class to support AdditionalPropertyType functionality.
    /// </summary>
    internal class AdditionalPropertyDataHelper
    {
        #region Internal Methods

        /// <summary>
        /// Validates the input parameters of additional property.
        /// </summary>
        /// <param name="scopeData">The scope data.</param>
        /// <param name="additionalProperty">The additional property.</param>
        /// <param name="objectSelector">The object selector.</param>
        internal void ValidateAdditionalPropertyParams(ITiaObject scopeData, IDictionary<string, object> additionalProperty, string objectSelector)
        {
            // Each argument is checked in turn, so the first failing one decides which exception
            // is thrown.
            if (scopeData == null)
            {
                throw new ArgumentNullException("scopeData");
            }

            if (additionalProperty == null)
            {
                throw new ArgumentNullException("additionalProperty");
            }

            // An empty dictionary is rejected with the same exception type and parameter name as a
            // null one.
            if (additionalProperty.Count == 0)
            {
                throw new ArgumentNullException("additionalProperty");
            }

            // Whitespace-only selectors are rejected as well, not only null or empty ones.
            if (string.IsNullOrWhiteSpace(objectSelector))
            {
                throw new ArgumentNullException("objectSelector");
            }
        }

        /// <summary>
        /// Checks whether additional property exists in the rule attributes and it is having values.
        /// IMP!: Not considering the multiple addition property attributes.
        /// </summary>
        /// <param name="ruleAttributes">The rule attributes.</param>
        /// <returns></returns>
        internal bool DoesRuleContainAdditionalAttribute(IDictionary<string, object> ruleAttributes)
        {
            //Note: Assuming that there will be only one AdditionalProperties
            if (ruleAttributes.ContainsKey("AdditionalProperties"))
            {
                // Only the first dictionary in the list is examined and later entries are ignored.
                // An empty list gives null here, and the method returns false.
                Dictionary<string, object> additionalProperty = (ruleAttributes["AdditionalProperties"] as List<Dictionary<string, object>>).FirstOrDefault();

                // A first entry that is present but empty counts as no additional property.
                if (additionalProperty != null && additionalProperty.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Validates the and gets conditon value from a additional property.
        /// </summary>
        /// <param name="additionalPropertyCollection">The additional property collection.</param>
        /// <param name="operatorValue">The operator value.</param>
        /// <param name="validAdditionalPropertOperator">The valid additional propert operator.</param>
        /// <returns></returns>
        internal bool ValidateAndGetConditonalValue(IDictionary<string, object> additionalPropertyCollection, string operatorValue, IList<string> validAdditionalPropertOperator)
        {
            // operatorValue is the key to look up, not the operator itself. A missing key yields
            // an empty string and ends in the throw below.
            string operatorType = this.GetElementFromDictionary(additionalPropertyCollection, operatorValue);

            if (string.IsNullOrEmpty(operatorType))
            {
                throw new InvalidOperationException("Additional Property Condition is Empty");
            }

            // There are three outcomes: "IsEqual" gives true, any other listed operator gives
            // false, and an unlisted one throws. The comparison with "IsEqual" is ordinal and
            // case-sensitive.
            if (validAdditionalPropertOperator.Contains(operatorType))
            {
                if (operatorType.Equals("IsEqual"))
                {
                    return true;
                }

                return false;
            }

            throw new InvalidOperationException("Additional Property Condition is Invalid");
        }

        /// <summary>
        /// Gets the value of the AdditionalProperty.
        /// </summary>
        /// <param name="additionalPropertyCollection">The additional property collection.</param>
        /// <param name="additionalPropertyValue">The additional property value.</param>
        /// <param name="validPropertyValues">The valid property values.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">
        /// Additional Property Value is Empty
        /// or
        /// Additional Property Condition is Invalid
        /// </exception>
        internal string ValidateAndGetAdditionalPropertValue(IDictionary<string, object> additionalPropertyCollection, string additionalPropertyValue, IList<string> validPropertyValues)
        {
            // The second argument is a key, as above. A missing key gives an empty string, which
            // throws.
            string actualValue = this.GetElementFromDictionary(additionalPropertyCollection, additionalPropertyValue);

            if (string.IsNullOrEmpty(actualValue))
            {
                throw new InvalidOperationException("Additional Property Value is Empty");
            }

            // The value is returned unchanged only when it appears in validPropertyValues.
            if (validPropertyValues.Contains(actualValue))
            {
                return actualValue;
            }

            throw new InvalidOperationException("Additional Property Condition is Invalid");
        }

        /// <summary>
        /// Gets the element from dictionary.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        internal string GetElementFromDictionary(IDictionary<string, object> dictionary, string key)
        {
            // A missing key returns an empty string instead of throwing, and callers treat empty
            // as absent.
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key].ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
