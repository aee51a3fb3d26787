using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Rule children of RuleSet which holds all the attributes present in xml.
    /// </summary>
    internal partial class XRule
    {
        /// <summary>
        /// Keyed by attribute name. The first value stored for a name wins. The whole dictionary
        /// can be replaced through ModifyRuleAttributes.
        /// </summary>
        internal Dictionary<string, string> RuleAttributes { get; private set; }
        internal IList<XAdditionalProperty> AdditionalProperties { get; private set; }

        /// <summary>
        /// List of attributes which are missing from xml.
        /// </summary>
        internal List<string> MissingAttributes { get; private set; }

        /// <summary>
        /// List of attributes which are having invalid value
        /// </summary>
        internal List<string> InvalidValueAttributes { get; private set; }

        /// <summary>
        /// Check rule attribute for Schema Validation.
        /// </summary>
        internal bool IsSchemaValid
        {
            get
            {
                // All three keys must be present with this exact casing. Their values are not
                // checked here.
                return RuleAttributes.ContainsKey("Name") &&
                       RuleAttributes.ContainsKey("Type") &&
                       RuleAttributes.ContainsKey("Enabled");
            }
        }

        /// <summary>
        /// Check attribute Value for Schema Validation.
        /// </summary>
        internal bool IsSchemaHasValidValue
        {
            get
            {
                // The value check only runs when all three keys exist.
                return IsSchemaValid &&
                    IsAttributeValueValid("Name",
                    "Type",
                    "Enabled");
            }
        }

        /// <summary>
        /// Check any attribute is having invalid value
        /// </summary>
        internal bool HasInvalidValueAttributes => InvalidValueAttributes.Count > 0;

        internal XLineInfo LineInformation { get; }

        /// <summary>
        /// Constructor of XRule
        /// </summary>
        /// <param name="lineInformation">XLineInfo</param>
        internal XRule(XLineInfo lineInformation)
        {
            if (lineInformation == null)
            {
                throw new ArgumentNullException(nameof(lineInformation));
            }

            LineInformation = lineInformation;
            RuleAttributes = new Dictionary<string, string>();
            AdditionalProperties = new List<XAdditionalProperty>();
            MissingAttributes = new List<string>();
            InvalidValueAttributes = new List<string>();
        }


        /// <summary>
        /// Overridden method
        /// Passing XAttribute will combine attribute name as property
        /// and value as attribute value
        /// </summary>
        /// <param name="attribute">XAttribute instance</param>
        /// <returns>True, if property added to internal dictionary;otherwise false</returns>
        internal bool SetRuleAttribute(System.Xml.Linq.XAttribute attribute)
        {
            //Properties are Attribute node
            var propertyName = attribute.Name.ToString();

            // XName.ToString includes the namespace in braces for namespaced attributes. For
            // example, "{urn:x}Name" is stored under that full text and will not satisfy the
            // "Name" key check.
            return SetRuleAttribute(propertyName, attribute.Value);
        }

        /// <summary>
        /// To set property name and value in Attributes
        /// Considering single level hierarchy , ignoring internal properties
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <param name="propertyValue">property value</param>
        /// <returns>True, if property added to internal dictionary;otherwise false</returns>
        internal bool SetRuleAttribute(string propertyName, string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            // Null values become empty strings, so GetRuleAttribute returning null always means
            // the key is absent.
            propertyValue = propertyValue ?? string.Empty;

            // Duplicate names keep the first value but still return true.
            if (!RuleAttributes.ContainsKey(propertyName))
            {
                RuleAttributes.Add(propertyName, propertyValue);
            }
            return true;
        }

        /// <summary>
        /// Returns null both for a null or empty name and for a name that was never set.
        /// </summary>
        internal string GetRuleAttribute(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            if (!RuleAttributes.ContainsKey(propertyName))
            {
                return null;
            }

            return RuleAttributes[propertyName];
        }

        /// <summary>
        /// For RuleSet validation: modify the Casing of the property and its value
        /// </summary>
        /// <param name="newRuleAttributes">update attributes</param>
        internal void ModifyRuleAttributes(Dictionary<string, string> newRuleAttributes)
        {
            if (newRuleAttributes == null)
            {
                throw new ArgumentNullException(nameof(newRuleAttributes));
            }
            // This replaces the whole dictionary with the caller's instance, so entries added
            // earlier through SetRuleAttribute are dropped.
            RuleAttributes = newRuleAttributes;
        }

        /// <summary>
        /// Mark missing attributes
        /// Remove if string has Invalid or Missing
        /// </summary>
        internal void SetMissingAttributes(List<string> missingAttributes)
        {
            if (missingAttributes == null)
            {
                throw new ArgumentNullException(nameof(missingAttributes));
            }

            // Entries are appended to any existing list, not replaced. Both prefixes are stripped
            // in order: "Missing:Type" becomes "Type", "Invalid:Enabled" becomes "Enabled", and
            // "Missing:Invalid:Name" becomes "Name".
            foreach (string item in missingAttributes)
            {
                var attribute = item;
                if (attribute.StartsWith("Missing:"))
                {
                    attribute = attribute.Replace("Missing:", "");
                }
                if (attribute.StartsWith("Invalid:"))
                {
                    attribute = attribute.Replace("Invalid:", "");
                }
                MissingAttributes.Add(attribute);
            }
        }

        internal void SetInvalidValueAttributes(List<string> invalidValueAttributes)
        {
            if (invalidValueAttributes == null)
            {
                throw new ArgumentNullException(nameof(invalidValueAttributes));
            }

            // The caller's list replaces the current one rather than being merged into it.
            InvalidValueAttributes = invalidValueAttributes;
        }

        internal void AddRuleFilterAttributes(XAdditionalProperty additionalProperty)
        {
            // Unlike the other setters, a null argument is ignored instead of throwing.
            if (additionalProperty == null)
            {
                return;
            }
            AdditionalProperties.Add(additionalProperty);
        }
    }
}
