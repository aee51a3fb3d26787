namespace Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration
{
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Services.Naming;
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
    
    /// <summary>
    /// Provides a common class to hold logic specific to styleguide rule.
    /// </summary>
    internal class StyleguideRule
    {
        #region Private Data Fields
        /// <summary>
        /// Used to refer current object instance.
        /// </summary>
        private static StyleguideRule m_CurrentObject = null;
        #endregion Private Data Fields

        #region Public Properties
        /// <summary>
        /// Refers to current object.
        /// </summary>
        internal static StyleguideRule GetObject
        {
            // The instance is created on the first read and the same one is returned after that.
            // The private constructor makes this the only way to get one.
            get
            {
                return m_CurrentObject ?? (m_CurrentObject = new StyleguideRule());
            }
        }
        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// A private constructor so that instances are only created through GetObject.
        /// </summary>
        private StyleguideRule()
        {
        }
        #endregion Constructor

        #region Internal Methods
        /// <summary>
        /// A common method to hold and fill logic of RuleElement which is common to any type of rules in style guide.
        /// </summary>
        /// <param name="ruleInfo">Holding the rule information.</param>
        /// <param name="ruleName">Name of the rule to be set on the element.</param>
        /// <param name="ruleType">Styleguide rule type can be Default Naming Rules, Meta Rules, Plugin Rules, Style Convention Rules, etc.</param>
        /// <returns>Styleguide rule element with appropriate attributes.</returns>
        private RuleElement CreateCommonRuleElement(TestsuiteInformation ruleInfo, string ruleName, string ruleType)
        {
            // RuleId and ModifiedTime are set fresh on every call, so two elements built from the
            // same input never share an id. The ticks are formatted with the invariant culture so
            // the value is always plain digits.
            RuleElement ruleElement = new RuleElement()
            {
                RuleId = XmlUtility.GetUniqueIdGuid().ToString(),
                ModifiedTime = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture),
                RuleAttributes = new List<RuleAttribute>(),
                AdditionalPropertyElements = new List<AdditionalPropertyElement>()
            };
            // Attributes are appended in insertion order: Name, Type, ObjectSelector, Target,
            // Category, Enabled and Comment first, then whatever the type-specific builder adds.
            AddRuleAttribute(ref ruleElement, "Name", ruleName);
            AddRuleAttribute(ref ruleElement, "Type", ruleType);
            // MetaDataRule takes a different ObjectSelector config key and a different default
            // Target. Every other type shares one set of defaults. The same split appears in
            // UpdateToMetadataRuleElement, so keep the two in step.
            if (ruleType != "MetaDataRule")
            {
                if (ruleInfo.Data.ContainsKey("ObjectSelector"))
                {
                    AddRuleAttribute(ref ruleElement, "ObjectSelector", ruleInfo.Data["ObjectSelector"].ToString());
                }
                else
                {
                    AddRuleAttribute(ref ruleElement, "ObjectSelector", StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].DefaultItem);
                }
                if (ruleInfo.Data.ContainsKey("Target"))
                {
                    AddRuleAttribute(ref ruleElement, "Target", ruleInfo.Data["Target"].ToString());
                }
                else
                {
                    // This is the same default Target that the UpdateTo builders use for the
                    // non-metadata kinds.
                    AddRuleAttribute(ref ruleElement, "Target", "TargetName");
                }
            }
            else
            {
                if (ruleInfo.Data.ContainsKey("ObjectSelector"))
                {
                    AddRuleAttribute(ref ruleElement, "ObjectSelector", ruleInfo.Data["ObjectSelector"].ToString());
                }
                else
                {
                    AddRuleAttribute(ref ruleElement, "ObjectSelector", StyleguideConfig.Instance.ConfigObjects["MetaRuleObjectSelector"].DefaultItem);
                }
                if (ruleInfo.Data.ContainsKey("Target"))
                {
                    AddRuleAttribute(ref ruleElement, "Target", ruleInfo.Data["Target"].ToString());
                }
                else
                {
                    AddRuleAttribute(ref ruleElement, "Target", "TargetProperty");
                }
            }
            if (ruleInfo.Data.ContainsKey("Category"))
            {
                AddRuleAttribute(ref ruleElement, "Category", ruleInfo.Data["Category"].ToString());
            }
            else
            {
                // When the caller gives no value, the fallback is a fixed literal instead of a
                // config default.
                AddRuleAttribute(ref ruleElement, "Category", "Error");
            }
            if (ruleInfo.Data.ContainsKey("Enabled"))
            {
                AddRuleAttribute(ref ruleElement, "Enabled", ruleInfo.Data["Enabled"].ToString());
            }
            else
            {
                // bool.ToString() produces "True" with a capital T, so a defaulted rule stores
                // "True", not "true".
                AddRuleAttribute(ref ruleElement, "Enabled", true.ToString());
            }
            if (ruleInfo.Data.ContainsKey("Comment"))
            {
                AddRuleAttribute(ref ruleElement, "Comment", ruleInfo.Data["Comment"].ToString());
            }
            else
            {
                // The attribute is always written, even when empty, so every rule carries a
                // Comment attribute.
                AddRuleAttribute(ref ruleElement, "Comment", string.Empty);
            }
            // Additional properties are only parsed when the key is present. Without it the list
            // stays empty, not null.
            if (ruleInfo.Data.ContainsKey("AdditionalProperties"))
            {
                AddAdditionalProperty(ref ruleElement, ruleInfo);
            }
            return ruleElement;
        }

        /// <summary>
        /// A common method to remove the old rule specific for conversion.
        /// </summary>
        /// <param name="oldRuleType">Holding the old rule type.</param>
        /// <param name="attributes">Holding the rule element's attributes.</param>
        /// <param name="ruleElement">Holding the rule element.</param>
        /// <returns>Holding the removed attribute cache.</returns>
        internal string[] RemoveAttributeDependency(string oldRuleType, Dictionary<string, string> attributes, XElement ruleElement)
        {
            // An unknown or null oldRuleType matches no case. The array stays empty, nothing is
            // removed, and an empty array is returned.
            string[] removedAttributes = new string[] { };
            // Each removal list must name the same attributes that the matching UpdateTo builder
            // adds back. Otherwise a conversion leaves stale attributes or drops ones that were
            // never restored. For example, CasingRule removes Target, Casing and
            // ViolationCondition, and UpdateToCasingRuleElement adds those three.
            switch (oldRuleType)
            {
                case "NameLengthRule":
                    removedAttributes = new string[] { "Target", "ViolationCondition", "Value" };
                    break;
                case "PrefixSuffixRule":
                    removedAttributes = new string[] { "MatchType", "Target", "Context", "ViolationCondition", "Value" };
                    break;
                case "CasingRule":
                    removedAttributes = new string[] { "Target", "Casing", "ViolationCondition" };
                    break;
                case "NameContainsRule":
                    removedAttributes = new string[] { "Target", "ViolationCondition", "Value", "MatchType" };
                    break;
                case "MetaDataRule":
                    removedAttributes = new string[] { "Target", "Property", "ViolationCondition", "Value" };
                    break;
            }
            foreach (string removableAttribute in removedAttributes)
            {
                // attributes may be null. The XML element is still updated in that case.
                attributes?.Remove(removableAttribute);
                ConvertUtility.DeleteRuleXmlAttribute(ref ruleElement, removableAttribute);
            }
            // The removed names are returned so the caller knows which attributes the conversion
            // cleared, including names that were not present.
            return removedAttributes;
        }

        /// <summary>
        /// A common method to add the new rule specific for conversion.
        /// </summary>
        /// <param name="newRuleType">Holding the new rule type.</param>
        /// <returns>Holding the newly added Rule Element.</returns>
        internal RuleElement AddAttributeDependency(string newRuleType)
        {
            // RuleId is left empty, and no Name, Type or common attributes are added. The element
            // holds only the attributes that belong to the new kind. An unknown newRuleType
            // matches no case and returns an element with no attributes.
            RuleElement ruleElement = new RuleElement()
            {
                RuleAttributes = new List<RuleAttribute>(),
                RuleId = string.Empty,
                AdditionalPropertyElements = new List<AdditionalPropertyElement>()
            };
            switch (newRuleType)
            {
                case "NameLengthRule":
                    UpdateToNameLengthRuleElement(ref ruleElement);
                    break;
                case "PrefixSuffixRule":
                    UpdateToPrefixSuffixRuleElement(ref ruleElement);
                    break;
                case "CasingRule":
                    UpdateToCasingRuleElement(ref ruleElement);
                    break;
                case "NameContainsRule":
                    UpdateToNameContainsRuleElement(ref ruleElement);
                    break;
                case "MetaDataRule":
                    UpdateToMetadataRuleElement(ref ruleElement);
                    break;
            }
            return ruleElement;
        }

        /// <summary>
        /// Adds a rule element attribute from existing rule information object.
        /// </summary>
        /// <param name="ruleElement">Instance to be updated based on attributes present in Rule information.</param>
        /// <param name="attributeName">New Attribute Name.</param>
        /// <param name="attributeValue">New Attribute Value</param>
        private void AddRuleAttribute(ref RuleElement ruleElement, string attributeName, string attributeValue)
        {
            ruleElement.RuleAttributes.Add(new RuleAttribute()
            {
                AttributeName = attributeName,
                AttributeValue = attributeValue
            });
        }
        /// <summary>
        /// Adds a rule element attribute from existing rule information object.
        /// </summary>
        /// <param name="ruleElement">Instance to be updated based on attributes present in Rule information.</param>
        /// <param name="information">Information holding the rule's additional property.</param>
        private void AddAdditionalProperty(ref RuleElement ruleElement, TestsuiteInformation information)
        {
            // XElement.Parse throws on malformed XML, so a bad AdditionalProperties string fails
            // the whole rule creation.
            XElement parsedElement = XElement.Parse(information.Data["AdditionalProperties"].ToString());
            // These names are both the XPath lookup keys and, through each match's Name attribute,
            // the dictionary keys. Each AdditionalProperty therefore yields exactly these three
            // entries, and Data.Add sees no duplicate key.
            List<string> attributes = new List<string>() { "AdditionalProperty", "Operator", "Value" };
            // Descendants matches AdditionalProperty elements at any depth, not only direct
            // children of the root.
            foreach (var selected in parsedElement.Descendants("AdditionalProperty"))
            {
                var additionalProperty = new TestsuiteInformation();
                foreach (var attribute in attributes)
                {
                    // Each AdditionalProperty is expected to hold an Attribute child for every
                    // name in the list. A missing one returns null here and the next line cannot
                    // read from it.
                    var descendentAdditionalProperty = selected.XPathSelectElement($"Attribute[@Name='{attribute}']");
                    additionalProperty.Data.Add(
                        descendentAdditionalProperty.Attribute("Name")?.Value,
                        descendentAdditionalProperty.Attribute("Value")?.Value);
                }
                // One new element is added per AdditionalProperty found, in document order.
                var rule = RuleAdditionalProperty.Instance;
                ruleElement.AdditionalPropertyElements.Add(rule.MemberTypeAdditionalPropertyElement(additionalProperty));
            }
                
        }

        /// <summary>
        /// Used to Generate Rule Name for all different Style Guide rules.
        /// </summary>
        /// <param name="defaultRuleName">Default Rule Name which was defined in resource file</param>
        /// <param name="userDefinedName">User defined Rule name.</param>
        /// <param name="availableNames">Collection of Rule Names.</param>
        /// <returns>Returns Generated Unique Rule Name.</returns>
        internal string GenerateRuleName(string defaultRuleName, string userDefinedName, List<string> availableNames)
        {
            bool blankEntryCheck = false;
            // A null, empty or whitespace-only name counts as blank, and the default name is used
            // instead.
            if (string.IsNullOrEmpty(userDefinedName?.Trim()))
            {
                userDefinedName = defaultRuleName;
                blankEntryCheck = true;
            }
            // A blank entry skips the uniqueness check. The default name always goes through
            // GiveUniqueName, even if it is not yet taken.
            if (blankEntryCheck == false)
            {
                // The trimmed name is returned as is only when it is not already among
                // availableNames.
                if (NameProvider.IsUniqueName(userDefinedName.Trim(), availableNames))
                {
                    return userDefinedName.Trim();
                }
            }
            // This is reached for a defaulted name or for a user name that is already taken, with
            // "_" as the separator passed to NameProvider.
            return NameProvider.GiveUniqueName(userDefinedName, "_", availableNames);
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to NameLengthRule.
        /// </summary>
        /// <param name="ruleInfo">Holding the rule information.</param>
        /// <param name="userDefinedName">Ruleinformation's user defined name</param>
        /// <param name="availableNames">Available rule names across basic, extended and custom rules.</param>
        /// <param name="ruleName">Provides useful name of the rule.</param>
        /// <returns>Styleguide rule element with appropriate attributes.</returns>
        internal RuleElement NameLengthRuleElement(TestsuiteInformation ruleInfo, string userDefinedName, List<string> availableNames, out string ruleName)
        {
            // ruleName is assigned inside the argument list, so the out value is set before
            // CreateCommonRuleElement runs. The caller gets the same name that is written to the
            // Name attribute.
            RuleElement ruleElement = CreateCommonRuleElement(ruleInfo, ruleName =
                GenerateRuleName(Resources.Default_NamelengthRule, userDefinedName, availableNames)
               , "NameLengthRule");

            if (ruleInfo.Data.ContainsKey("ViolationCondition"))
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", ruleInfo.Data["ViolationCondition"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", 
                    StyleguideConfig.Instance.ConfigObjects["NameLengthRuleCondition"].DefaultItem);
            }

            if (ruleInfo.Data.ContainsKey("Value"))
            {
                AddRuleAttribute(ref ruleElement, "Value", ruleInfo.Data["Value"].ToString());
            }
            else
            {
                // This must match the literal in UpdateToNameLengthRuleElement so that a created
                // rule and a converted rule start from the same value.
                AddRuleAttribute(ref ruleElement, "Value", "24");
            }
            return ruleElement;
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to NameLengthRule.
        /// </summary>
        /// <param name="ruleElement">Rule element to be filled with the rule's member attributes.</param>
        private void UpdateToNameLengthRuleElement(ref RuleElement ruleElement)
        {
            // Target is re-added here because every removal list in RemoveAttributeDependency
            // strips it.
            AddRuleAttribute(ref ruleElement, "Target", "TargetName");
            AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects
                ["NameLengthRuleCondition"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "Value", "24");
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to PrefixSuffixRule.
        /// </summary>
        /// <param name="ruleInfo">Holding the rule information.</param>
        /// <param name="userDefinedName">Ruleinformation's user defined name</param>
        /// <param name="availableNames">Available rule names across basic, extended and custom rules.</param>
        /// <param name="ruleName">Provides useful name of the rule.</param>
        /// <returns>Styleguide rule element with appropriate attributes.</returns>
        internal RuleElement PrefixSuffixRuleElement(TestsuiteInformation ruleInfo, string userDefinedName, List<string> availableNames, out string ruleName)
        {
            // The "PrefixSuffixRule" type string must match the case labels in
            // RemoveAttributeDependency and AddAttributeDependency for later conversion to find
            // this rule's attributes.
            RuleElement ruleElement = CreateCommonRuleElement(ruleInfo, ruleName =
              GenerateRuleName(Resources.Default_PrefixSuffixRule, userDefinedName, availableNames)
              , "PrefixSuffixRule");
            
            if (ruleInfo.Data.ContainsKey("Context"))
            {
                AddRuleAttribute(ref ruleElement, "Context", ruleInfo.Data["Context"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "Context", StyleguideConfig.Instance.ConfigObjects["PrefixSuffixRuleContext"].DefaultItem);
            }
            if (ruleInfo.Data.ContainsKey("ViolationCondition"))
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", ruleInfo.Data["ViolationCondition"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects["PrefixSuffixRuleCondition"].DefaultItem);
            }
            if (ruleInfo.Data.ContainsKey("Value"))
            {
                AddRuleAttribute(ref ruleElement, "Value", ruleInfo.Data["Value"].ToString());
            }
            else
            {
                // An empty Value is written rather than omitted, so the attribute always exists.
                AddRuleAttribute(ref ruleElement, "Value", string.Empty);
            }
            // MatchType is appended last, after Value. UpdateToPrefixSuffixRuleElement follows the
            // same order.
            MatchTypeRuleElement(ruleInfo, ref ruleElement);
            return ruleElement;
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to PrefixSuffixRule.
        /// </summary>
        /// <param name="ruleElement">Rule element to be filled with the rule's member attributes.</param>
        private void UpdateToPrefixSuffixRuleElement(ref RuleElement ruleElement)
        {
            AddRuleAttribute(ref ruleElement, "Target", "TargetName");
            // Context is specific to this rule kind and is part of its removal list, so conversion
            // away from it clears Context.
            AddRuleAttribute(ref ruleElement, "Context", StyleguideConfig.Instance.ConfigObjects[
                "PrefixSuffixRuleContext"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects[
                "PrefixSuffixRuleCondition"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "Value", string.Empty);
            AddRuleAttribute(ref ruleElement, "MatchType", StyleguideConfig.Instance.ConfigObjects[
                "MatchTypeConfig"].DefaultItem);
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to Casing rule.
        /// </summary>
        /// <param name="ruleInfo">Holding the rule information.</param>
        /// <param name="userDefinedName">Ruleinformation's user defined name</param>
        /// <param name="availableNames">Available rule names across basic, extended and custom rules.</param>
        /// <param name="ruleName">Provides useful name of the rule.</param>
        /// <returns>Styleguide rule element with appropriate attributes.</returns>
        internal RuleElement CasingRuleElement(TestsuiteInformation ruleInfo, string userDefinedName, List<string> availableNames, out string ruleName)
        {
            RuleElement ruleElement = CreateCommonRuleElement(ruleInfo, ruleName = 
                GenerateRuleName(Resources.Default_Casing, userDefinedName, availableNames)
                , "CasingRule");
            
            if (ruleInfo.Data.ContainsKey("Casing"))
            {
                AddRuleAttribute(ref ruleElement, "Casing", ruleInfo.Data["Casing"].ToString());
            }
            else
            {
                // Casing and ViolationCondition fall back to config defaults. Casing rules get no
                // Value attribute, which matches the removal list for CasingRule.
                AddRuleAttribute(ref ruleElement, "Casing", StyleguideConfig.Instance.ConfigObjects["CasingType"].DefaultItem);
            }
            if (ruleInfo.Data.ContainsKey("ViolationCondition"))
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", ruleInfo.Data["ViolationCondition"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects["CasingCondition"].DefaultItem);
            }
            return ruleElement;
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to Casing Rule.
        /// </summary>
        /// <param name="ruleElement">Rule element to be filled with the rule's member attributes.</param>
        private void UpdateToCasingRuleElement(ref RuleElement ruleElement)
        {
            AddRuleAttribute(ref ruleElement, "Target", "TargetName");
            AddRuleAttribute(ref ruleElement, "Casing", StyleguideConfig.Instance.ConfigObjects[
                "CasingType"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects[
                "CasingCondition"].DefaultItem);
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to NameContains rule.
        /// </summary>
        /// <param name="ruleInfo">Holding the rule information.</param>
        /// <param name="userDefinedName">Ruleinformation's user defined name</param>
        /// <param name="availableNames">Available rule names across basic, extended and custom rules.</param>
        /// <param name="ruleName">Provides useful name of the rule.</param>
        /// <returns>Styleguide rule element with appropriate attributes.</returns>
        internal RuleElement NameContainsRuleElement(TestsuiteInformation ruleInfo, string userDefinedName, List<string> availableNames, out string ruleName)
        {
            // NameContainsRule gets no Context attribute, unlike PrefixSuffixRule, but shares the
            // MatchType handling.
            RuleElement ruleElement = CreateCommonRuleElement(ruleInfo, ruleName = GenerateRuleName(Resources.Default_NameContains, userDefinedName, availableNames), "NameContainsRule");

            if (ruleInfo.Data.ContainsKey("ViolationCondition"))
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", ruleInfo.Data["ViolationCondition"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, 
                    "ViolationCondition", StyleguideConfig.Instance.ConfigObjects["NameContainsRuleCondition"].DefaultItem);
            }
            if (ruleInfo.Data.ContainsKey("Value"))
            {
                AddRuleAttribute(ref ruleElement, "Value", ruleInfo.Data["Value"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "Value", string.Empty);
            }
            // MatchType is shared with PrefixSuffixRule through MatchTypeRuleElement, so both
            // kinds fall back to the same MatchTypeConfig default.
            MatchTypeRuleElement(ruleInfo, ref ruleElement);
            return ruleElement;
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to Metadata rule.
        /// </summary>
        /// <param name="ruleInfo">Holding the rule information</param>
        /// <param name="userDefinedName">Ruleinformation's user defined name</param>
        /// <param name="availableNames">Available rule names across basic, extended and custom rules.</param>
        /// <param name="ruleName">Provides useful name of the rule.</param>
        /// <returns>Styleguide rule element with appropriate attributes.</returns>
        internal RuleElement MetadataRuleElement(TestsuiteInformation ruleInfo, string userDefinedName, List<string> availableNames, out string ruleName)
        {
            // The type string "MetaDataRule" also selects the metadata-specific ObjectSelector and
            // Target defaults in CreateCommonRuleElement.
            RuleElement ruleElement = CreateCommonRuleElement(ruleInfo, ruleName = 
                GenerateRuleName(Resources.Default_MetadataRule, userDefinedName, availableNames), "MetaDataRule");

            // Property exists only on metadata rules and is in that kind's removal list.
            if (ruleInfo.Data.ContainsKey("Property"))
            {
                AddRuleAttribute(ref ruleElement, "Property", ruleInfo.Data["Property"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "Property", StyleguideConfig.Instance.ConfigObjects["MetaRuleProperty"].DefaultItem);
            }
            if (ruleInfo.Data.ContainsKey("ViolationCondition"))
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", ruleInfo.Data["ViolationCondition"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects["MetaRuleCondition"].DefaultItem);
            }
            if (ruleInfo.Data.ContainsKey("Value"))
            {
                AddRuleAttribute(ref ruleElement, "Value", ruleInfo.Data["Value"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "Value", string.Empty);
            }
            return ruleElement;
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to NameContains Rule.
        /// </summary>
        /// <param name="ruleElement">Rule element to be filled with the rule's member attributes.</param>
        private void UpdateToNameContainsRuleElement(ref RuleElement ruleElement)
        {
            AddRuleAttribute(ref ruleElement, "Target", "TargetName");
            AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects[
                "NameContainsRuleCondition"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "Value", string.Empty);
            AddRuleAttribute(ref ruleElement, "MatchType", StyleguideConfig.Instance.ConfigObjects[
                "MatchTypeConfig"].DefaultItem);
        }

        /// <summary>
        /// A common method to hold and fill logic of RuleElement specific to Metadata Rule.
        /// </summary>
        /// <param name="ruleElement">Rule element to be filled with the rule's member attributes.</param>
        private void UpdateToMetadataRuleElement(ref RuleElement ruleElement)
        {
            // TargetProperty is used here instead of TargetName, matching the metadata default set
            // in CreateCommonRuleElement.
            AddRuleAttribute(ref ruleElement, "Target", "TargetProperty");
            AddRuleAttribute(ref ruleElement, "Property", StyleguideConfig.Instance.ConfigObjects[
                "MetaRuleProperty"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "ViolationCondition", StyleguideConfig.Instance.ConfigObjects[
                "MetaRuleCondition"].DefaultItem);
            AddRuleAttribute(ref ruleElement, "Value", string.Empty);
        }

        /// <summary>
        /// Specific to PrefixSuffix, NameContains rule and reusable.
        /// </summary>
        /// <param name="ruleInfo">TS information</param>
        /// <param name="ruleElement">Rule element with attribute information.</param>
        private void MatchTypeRuleElement(TestsuiteInformation ruleInfo, ref RuleElement ruleElement)
        {
            // The value supplied in ruleInfo wins. Otherwise the MatchTypeConfig default is used,
            // which is the same default the UpdateTo builders write on conversion.
            if (ruleInfo.Data.ContainsKey("MatchType"))
            {
                AddRuleAttribute(ref ruleElement, "MatchType", ruleInfo.Data["MatchType"].ToString());
            }
            else
            {
                AddRuleAttribute(ref ruleElement, "MatchType", StyleguideConfig.Instance.ConfigObjects["MatchTypeConfig"].DefaultItem);
            }
        }
        #endregion
    }
}
