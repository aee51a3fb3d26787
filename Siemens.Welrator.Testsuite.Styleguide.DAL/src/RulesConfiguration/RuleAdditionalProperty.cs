/*
 * Builds the additional-property element attached to a member type rule. The element gets a new
 * GUID as its id, the current UTC tick count as its modified time, and then one attribute each for
 * AdditionalProperty, Operator and Value, in that order. Each attribute value comes from the
 * caller's Data dictionary when the key is there, and otherwise from the DefaultItem of the
 * matching StyleguideConfig entry. The class is reached only through its lazily created Instance.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration
{
    /// <summary>
    /// Creates additional property elements for rules.
    /// </summary>
    internal class RuleAdditionalProperty
    {
        /// <summary>
        /// Backing field for Instance: it is created on the first read and then returned on every
        /// later read.
        /// </summary>
        private static RuleAdditionalProperty m_RuleAdditionalProperty;

        internal static RuleAdditionalProperty Instance
        {
            get
            {
                return m_RuleAdditionalProperty ?? (m_RuleAdditionalProperty = new RuleAdditionalProperty());
            }
        }

        /// <summary>
        /// Private so that instances can only be obtained through Instance.
        /// </summary>
        private RuleAdditionalProperty()
        {
        }

        /// <summary>
        /// Function to create the additional property element of a member type rule.
        /// </summary>
        /// <returns>Additional property element.</returns>
        internal AdditionalPropertyElement MemberTypeAdditionalPropertyElement(TestsuiteInformation additionalPropertyInfo)
        {
            AdditionalPropertyElement additionalPropertyElement = new AdditionalPropertyElement
            {
                AdditionalPropertyId = XmlUtility.GetUniqueIdGuid().ToString(),
                ModifiedTime = System.DateTime.UtcNow.Ticks.ToString(),
                AdditionalPropertyAttributes = new List<AdditionalPropertyAttribute>()
            };

            // The order of these calls fixes the order of the attribute list, and
            // CreateAdditionalPropertyXmlElement writes the Attribute children in that same order.
            AddAttributeValueIfPresentElseAddDefaultValue(additionalPropertyInfo, additionalPropertyElement, "AdditionalProperty", "AdditionalPropertyAttributeConfig");
            AddAttributeValueIfPresentElseAddDefaultValue(additionalPropertyInfo, additionalPropertyElement, "Operator", "AdditionalPropertyOperatorConfig");
            AddAttributeValueIfPresentElseAddDefaultValue(additionalPropertyInfo, additionalPropertyElement, "Value", "AdditionalPropertyValueConfig");

            return additionalPropertyElement;
        }

        private void AddAttributeValueIfPresentElseAddDefaultValue(TestsuiteInformation additionalPropertyInfo, AdditionalPropertyElement additionalPropertyElement, string attribute, string attributeConfig)
        {
            // The key looked up in Data is also the attribute name written, so a Data entry
            // "Operator" becomes an attribute named Operator.
            if (additionalPropertyInfo.Data.ContainsKey(attribute))
            {
                AddAttributeToAdditionalProperty(additionalPropertyElement, attribute, additionalPropertyInfo.Data[attribute].ToString());
            }
            else
            {
                // When the caller omits a key, the configured default is used. For example, Data
                // without "Value" gives the DefaultItem of the "AdditionalPropertyValueConfig"
                // entry.
                AddAttributeToAdditionalProperty(additionalPropertyElement, attribute, StyleguideConfig.Instance.ConfigObjects[attributeConfig].DefaultItem);
            }
        }

        private void AddAttributeToAdditionalProperty(AdditionalPropertyElement additionalPropertyElement, string attributeName, string attributeValue)
        {
            // The attribute is appended to the list, so calls add entries in the order they are
            // made.
            additionalPropertyElement.AdditionalPropertyAttributes.Add(new AdditionalPropertyAttribute { AttributeName = attributeName, AttributeValue = attributeValue });
        }
    }
}
