using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Ruleset children of RuleSets which holds all the attributes present in xml.
    /// </summary>
    internal class XRuleset
    {
        /// <summary>
        /// Xml SchemaValidationInformation Instance to validate schema
        /// </summary>
        internal SchemaValidationInformation SchemaInformation;

        /// <summary>
        /// Name of RuleSet
        /// </summary>
        internal string RulesetName { get; private set; }

        /// <summary>
        /// RuleSet Attributes
        /// </summary>
        internal Dictionary<string, string> RulesetAttributes { get; }

        /// <summary>
        /// Rules for RuleSet
        /// </summary>
        internal List<XRule> Rules { get; }

        /// <summary>
        /// List of attributes which are missing from xml.
        /// </summary>
        internal List<string> MissingAttributes { get; private set; }

        /// <summary>
        /// List of attributes which are having invalid value
        /// </summary>
        internal List<string> InvalidValueAttributes { get; private set; }

        internal XLineInfo LineInformation { get; }

        /// <summary>
        /// Constructor of RuleSet
        /// </summary>
        /// <param name="lineInfo">XLineInfo</param>
        internal XRuleset(XLineInfo lineInfo)
        {
            if (lineInfo == null)
            {
                throw new ArgumentNullException(nameof(lineInfo));
            }
            LineInformation = lineInfo;
            // SchemaStatus stays Unknown until validation sets it. Line info for the ruleset is
            // tracked separately in LineInformation.
            SchemaInformation = new SchemaValidationInformation { SchemaStatus = Styleguide.Common.ConfigAccess.Import.SchemaStatus.Unknown, ErrorMessage = string.Empty };
            RulesetAttributes = new Dictionary<string, string>();
            Rules = new List<XRule>();
            MissingAttributes = new List<string>();
            InvalidValueAttributes = new List<string>();
        }

        /// <summary>
        /// To set property name and value in Attributes
        /// Considering single level hierarchy , ignoring internal properties
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <param name="propertyValue">property value</param>
        /// <returns>True, if property added to internal dictionary;otherwise false</returns>
        internal bool SetRulesetAttribute(string propertyName, string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            propertyValue = propertyValue ?? string.Empty;

            // "Name" is kept out of RulesetAttributes and goes to RulesetName trimmed, so "  Base
            // " becomes "Base". A later Name overwrites an earlier one, unlike other attributes.
            if (propertyName == "Name")
            {
                RulesetName = propertyValue.Trim();
                return true;
            }

            // For other attributes the first value wins, and a duplicate name still returns true.
            if (!RulesetAttributes.ContainsKey(propertyName))
            {
                RulesetAttributes.Add(propertyName, propertyValue);
            }
            return true;
        }

        /// <summary>
        /// Add rule in a list
        /// </summary>
        /// <param name="xRule">Instance of XRule</param>
        internal void AddRule(XRule xRule)
        {
            // Rules keep the order they were added in.
            if (xRule == null)
            {
                throw new ArgumentNullException(nameof(xRule));
            }
            Rules.Add(xRule);
        }

        /// <summary>
        /// Mark missing attributes
        /// </summary>
        internal void SetMissingAttributes(List<string> missingAttributes)
        {
            if (missingAttributes == null)
            {
                throw new ArgumentNullException(nameof(missingAttributes));
            }

            // The caller's list replaces the current one as is. Unlike XRule.SetMissingAttributes,
            // nothing is appended and no "Missing:" or "Invalid:" prefixes are stripped.
            MissingAttributes = missingAttributes;
        }

        internal void SetInvalidValueAttributes(List<string> invalidValueAttributes)
        {
            if (invalidValueAttributes == null)
            {
                throw new ArgumentNullException(nameof(invalidValueAttributes));
            }

            InvalidValueAttributes = invalidValueAttributes;
        }
    }
}
