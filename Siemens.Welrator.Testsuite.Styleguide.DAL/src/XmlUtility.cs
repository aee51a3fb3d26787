/*
 * Converts ruleset objects to XML and back. Writing goes from CreateRulesetXmlElement through
 * CreateRuleXmlElement for each rule to CreateAdditionalPropertyXmlElement for each additional
 * property. Each rule becomes a Rule element with ID and ModifiedTime attributes, then its
 * Attribute children carrying Name and Value, then its AdditionalProperty children. Reading
 * mirrors this from CreateRulesetObject through CreateRuleObject to
 * CreateAdditionalPropertyObject. A missing id is filled with a new GUID, a missing time with the
 * current UTC ticks, and a missing Name or Value with an empty string. The id attribute is spelled
 * "ID" on Rule but "Id" on AdditionalProperty, and each reader uses its writer's spelling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL
{
    /// <summary>
    /// helper functions to serialize rulsets
    /// </summary>
    internal static class XmlUtility
    {
        // Element and attribute names used in the ruleset xml.
        internal const string Ruleset = "Ruleset";

        internal const string Rule = "Rule";

        internal const string Attribute = "Attribute";

        internal const string Name = "Name";

        internal const string Value = "Value";

        internal const string AdditionalProperty = "AdditionalProperty";

        /// <summary>
        /// Gets generated unique identifier.
        /// </summary>
        /// <returns>New unique identifier.</returns>
        internal static Guid GetUniqueIdGuid()
        {
            // Each call returns a new random GUID. An element loaded without an id therefore gets
            // a different id on every load.
            return Guid.NewGuid();
        }

        /// <summary>
        /// Method to create xml element for ruleset object.
        /// </summary>
        /// <param name="ruleset">Ruleset information.</param>
        /// <returns>Xml element for ruleset information.</returns>
        internal static XElement CreateRulesetXmlElement(RulesetElement ruleset)
        {
            // Only the rule list is checked, and its absence is reported under the parameter name
            // "ruleset".
            if (ruleset.RuleElements == null)
            {
                throw new ArgumentNullException("ruleset");
            }

            // Rules are added as children in list order, and an empty list yields an empty Ruleset
            // element.
            XElement rulesetUpdatedXml = new XElement(Ruleset);

            foreach (var ruleElement in ruleset.RuleElements)
            {
                rulesetUpdatedXml.Add(CreateRuleXmlElement(ruleElement));
            }

            return rulesetUpdatedXml;
        }

        /// <summary>
        /// Method to create xml element for rule object.
        /// </summary>
        /// <param name="rule">Rule Information</param>
        /// <returns>Xml Element for rule information.</returns>
        internal static XElement CreateRuleXmlElement(RuleElement rule)
        {
            // The missing attribute list is reported under the parameter name "rule".
            if (rule.RuleAttributes == null)
            {
                throw new ArgumentNullException("rule");
            }

            // "ID" and "ModifiedTime" are written as strings exactly as stored; CreateRuleObject
            // reads the same attribute names back.
            XElement ruleElement = new XElement(Rule, new XAttribute("ID", rule.RuleId), new XAttribute("ModifiedTime", rule.ModifiedTime));
            foreach (var preference in rule.RuleAttributes)
            {
                ruleElement.Add(new XElement(Attribute, new XAttribute(Name, preference.AttributeName), new XAttribute(Value, preference.AttributeValue)));
            }

            // Additional properties are written after all plain Attribute children of the rule.
            foreach (var additionalProperty in rule.AdditionalPropertyElements)
            {
                ruleElement.Add(CreateAdditionalPropertyXmlElement(additionalProperty));
            }

            return ruleElement;
        }

        /// <summary>
        /// Method to create xml element for AdditionalPropertyXml object.
        /// </summary>
        /// <param name="additionalProperty">AdditionalPropertyXml information.</param>
        /// <returns>Xml element for AdditionalPropertyXml information.</returns>
        internal static XElement CreateAdditionalPropertyXmlElement(AdditionalPropertyElement additionalProperty)
        {
            if (additionalProperty.AdditionalPropertyAttributes == null)
            {
                throw new ArgumentNullException("AdditionalPropertyElement");
            }

            // Uses "Id" in mixed case, unlike the rule's "ID"; CreateAdditionalPropertyObject
            // looks up this exact spelling.
            XElement additionalPropertyElement = new XElement(AdditionalProperty, new XAttribute("Id", additionalProperty.AdditionalPropertyId), new XAttribute("ModifiedTime", additionalProperty.ModifiedTime));
            foreach (var preference in additionalProperty.AdditionalPropertyAttributes)
            {
                additionalPropertyElement.Add(new XElement(Attribute, new XAttribute(Name, preference.AttributeName), new XAttribute(Value, preference.AttributeValue)));
            }

            return additionalPropertyElement;
        }

        /// <summary>
        /// Method to create ruleset object from xml elements.
        /// </summary>
        /// <param name="rulesetElement">Ruleset xml element.</param>
        /// <returns>RuleSet Object.</returns>
        internal static RulesetElement CreateRulesetObject(XElement rulesetElement)
        {
            if (rulesetElement == null)
            {
                throw new ArgumentNullException("rulesetElement");
            }

            RulesetElement ruleset = new RulesetElement
            {
                RuleElements = new List<RuleElement>()
            };
            // Descendants finds Rule elements at any depth below the given element, not only its
            // direct children.
            var rules = rulesetElement.Descendants(Rule).ToList();
            foreach (var rule in rules)
            {
                ruleset.RuleElements.Add(CreateRuleObject(rule));
            }

            return ruleset;
        }

        /// <summary>
        /// Method to create rule object from rule xml element.
        /// </summary>
        /// <param name="ruleElement">Rule xml element.</param>
        /// <returns>Rule object.</returns>
        internal static RuleElement CreateRuleObject(XElement ruleElement)
        {
            if (ruleElement == null)
            {
                throw new ArgumentNullException("ruleElement");
            }

            // A missing ID gets a fresh GUID string, and a missing ModifiedTime gets
            // DateTime.UtcNow.Ticks as a decimal string, so such a rule differs from the file each
            // time it is loaded.
            RuleElement rule = new RuleElement
            {
                RuleId = (ruleElement.Attribute("ID") != null) ? ruleElement.Attribute("ID").Value : GetUniqueIdGuid().ToString(),
                ModifiedTime = (ruleElement.Attribute("ModifiedTime") != null) ? ruleElement.Attribute("ModifiedTime").Value : DateTime.UtcNow.Ticks.ToString(),
                RuleAttributes = new List<RuleAttribute>(),
                AdditionalPropertyElements = new List<AdditionalPropertyElement>()
            };

            // Elements takes only the rule's direct Attribute children. The Attribute elements
            // nested inside AdditionalProperty are therefore not also read as rule attributes.
            foreach (var preference in ruleElement.Elements(Attribute).ToList())
            {
                // A missing Name or Value becomes an empty string. For example, an Attribute with
                // only Name="Casing" yields the name Casing with an empty value.
                rule.RuleAttributes.Add(new RuleAttribute()
                {
                    AttributeName = (preference.Attribute(Name) == null) ? string.Empty : preference.Attribute(Name).Value,
                    AttributeValue = (preference.Attribute(Value) == null) ? string.Empty : preference.Attribute(Value).Value
                });
            }

            // Descendants matches AdditionalProperty elements at any depth inside the rule, in
            // document order.
            foreach (var groupingInformation in ruleElement.Descendants(AdditionalProperty).ToList())
            {
                rule.AdditionalPropertyElements.Add(CreateAdditionalPropertyObject(groupingInformation));
            }

            return rule;
        }

        /// <summary>
        /// Method to create AdditionalPropertyXml object from GroupingXml element.
        /// </summary>
        /// <param name="additionalPropertyElement">AdditionalProperty xml element.</param>
        /// <returns>AdditionalProperty Object.</returns>
        internal static AdditionalPropertyElement CreateAdditionalPropertyObject(XElement additionalPropertyElement)
        {
            // A null element throws here, before any attribute is read.
            if (additionalPropertyElement == null)
            {
                throw new ArgumentNullException("additionalPropertyElement");
            }

            // Same defaults as for rules: a new GUID for a missing "Id" and the current UTC ticks
            // for a missing "ModifiedTime".
            AdditionalPropertyElement additionalProperty = new AdditionalPropertyElement()
            {
                AdditionalPropertyId = (additionalPropertyElement.Attribute("Id") == null) ? GetUniqueIdGuid().ToString() : additionalPropertyElement.Attribute("Id").Value,
                ModifiedTime = (additionalPropertyElement.Attribute("ModifiedTime") == null) ? DateTime.UtcNow.Ticks.ToString() : additionalPropertyElement.Attribute("ModifiedTime").Value,
                AdditionalPropertyAttributes = new List<AdditionalPropertyAttribute>()
            };
            // Descendants collects every Attribute element beneath the additional property,
            // including any nested deeper than one level.
            foreach (var preference in additionalPropertyElement.Descendants(Attribute).ToList())
            {
                additionalProperty.AdditionalPropertyAttributes.Add(new AdditionalPropertyAttribute()
                {
                    AttributeName = (preference.Attribute(Name) == null) ? string.Empty : preference.Attribute(Name).Value,
                    AttributeValue = (preference.Attribute(Value) == null) ? string.Empty : preference.Attribute(Value).Value
                });
            }

            return additionalProperty;
        }
    }
}
