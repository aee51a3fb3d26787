/*
 * Fills in default values for attributes that a rule dictionary lacks, writing them straight into
 * the caller's dictionary. SetMissingPropertiesDefaultValues picks a per-rule initializer from the
 * rule's "Type" value. Each initializer walks the missing keys: it first applies
 * InitializeCommonProperties for Category, Enabled and Comment, then runs its own switch for the
 * rule-specific keys. Most rule-specific defaults are the DefaultItem of a config object looked up
 * in the StyleguideConfig singleton, so the configuration must hold every object name used here.
 * The auto-correcting validators call this after their missing-key check and before they validate
 * any values.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

/// <summary>
/// Class for validation rules
/// </summary>
internal class AutoCorrectUtility
{
    /// <summary>
    /// The method sets the default value for the missing keys
    /// </summary>
    /// <param name="ruleAttributes"></param>
    /// <param name="missingKeys"></param>
    internal void SetMissingPropertiesDefaultValues(IDictionary<string, object> ruleAttributes, List<string> missingKeys)
    {
        // The rule must already carry a non-null "Type" entry, because the lookup and the ToString
        // call run before any branch. Matching is exact and case-sensitive: a Type of "casingRule"
        // falls to the default case and nothing is added.
        switch (ruleAttributes["Type"].ToString())
        {
            case "MetaDataRule":
                InitMetaDataPropertiesDefaultValues(ruleAttributes, missingKeys);
                break;

            case "CasingRule":
                InitCasingPropertiesDefaultValues(ruleAttributes, missingKeys);
                break;

            case "NameContainsRule":
                InitNameContainsDefaultValues(ruleAttributes, missingKeys);
                break;

            case "NameLengthRule":
                InitNameLengthDefaultValues(ruleAttributes, missingKeys);
                break;

            case "PrefixSuffixRule":
                InitPrefixSuffixContainsDefaultValues(ruleAttributes, missingKeys);
                break;

            // For an unknown rule type nothing is written, so its missing keys stay absent.
            default:
                break;
        }
    }

    /// <summary>
    /// The method sets the default value for attributes of type common properties.
    /// </summary>
    /// <param name="ruleAttributes"></param>
    /// <param name="ruleKey"></param>
	internal void InitializeCommonProperties(IDictionary<string, object> ruleAttributes, string ruleKey)
    {
        // Only these three keys are handled. Any other key passes through without a write, which
        // lets every initializer call this for each missing key before its own switch. The indexer
        // set adds the key or replaces an existing value.
        switch (ruleKey)
        {
            case "Category":
                ruleAttributes[ruleKey] = EditorResource.Error;
                break;

            case "Enabled":
                // Stored as the string "True" rather than as a bool value.
                ruleAttributes[ruleKey] = true.ToString();
                break;

            case "Comment":
                ruleAttributes[ruleKey] = string.Empty;
                break;
        }
    }

    /// <summary>
    /// The method assing the default value for attributes of MetaData
    /// </summary>
    /// <param name="ruleAttributes"></param>
    /// <param name="missingKeys"></param>
	internal void InitMetaDataPropertiesDefaultValues(IDictionary<string, object> ruleAttributes, List<string> missingKeys)
    {
        // Each key gets at most one default, because the common switch and this switch share no
        // case labels. Keys listed in neither switch, such as "Name" or "Type", remain missing.
        foreach (string missingKey in missingKeys)
        {
            InitializeCommonProperties(ruleAttributes, missingKey);
            switch (missingKey)
            {
                case "ObjectSelector":
                    // Metadata rules take their selector default from "MetaRuleObjectSelector",
                    // while the other rule types use "CommonObjectSelector".
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects["MetaRuleObjectSelector"].DefaultItem;
                    break;

                case "Target":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleTarget].DefaultItem;
                    break;

                case "Property":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleProperty].DefaultItem;
                    break;

                case "ViolationCondition":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MetaRuleCondition].DefaultItem;
                    break;

                // The value starts empty; no config object supplies it.
                case "Value":
                    ruleAttributes[missingKey] = string.Empty;
                    break;

            }
        }
    }

    /// <summary>
    /// Inits the casing properties default values.
    /// </summary>
    /// <param name="ruleAttributes">The rule attributes.</param>
    /// <param name="missingKeys">The missing keys.</param>
	internal void InitCasingPropertiesDefaultValues(IDictionary<string, object> ruleAttributes, List<string> missingKeys)
    {
        // Casing rules have no "Value" case, so a missing "Value" key is not filled in for them.
        foreach (string missingKey in missingKeys)
        {
            InitializeCommonProperties(ruleAttributes, missingKey);

            switch (missingKey)
            {
                case "ObjectSelector":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].DefaultItem;
                    break;

                case "Target":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.RuleTargetDefinition].DefaultItem;
                    break;

                case "ViolationCondition":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.CasingCondition].DefaultItem;
                    break;

                case "Casing":
                    // The casing style default comes from the CasingType config object, so
                    // changing the default means changing the configuration, not this code.
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.CasingType].DefaultItem;
                    break;
            }
        }
    }

    /// <summary>
    /// Inits the name length default values.
    /// </summary>
    /// <param name="ruleAttributes">The rule attributes.</param>
    /// <param name="missingKeys">The missing keys.</param>
	internal void InitNameLengthDefaultValues(IDictionary<string, object> ruleAttributes, List<string> missingKeys)
    {
        foreach (string missingKey in missingKeys)
        {
            InitializeCommonProperties(ruleAttributes, missingKey);

            switch (missingKey)
            {
                case "ObjectSelector":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].DefaultItem;
                    break;

                case "Target":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.RuleTargetDefinition].DefaultItem;
                    break;

                case "ViolationCondition":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.NameLengthRuleCondition].DefaultItem;
                    break;

                case "Value":
                    // The default is the literal string "24" rather than a config DefaultItem, so
                    // configuration cannot change it.
                    ruleAttributes[missingKey] = "24";
                    break;
            }
        }
    }

    /// <summary>
    /// Inits the name contains default values.
    /// </summary>
    /// <param name="ruleAttributes">The rule attributes.</param>
    /// <param name="missingKeys">The missing keys.</param>
	internal void InitNameContainsDefaultValues(IDictionary<string, object> ruleAttributes, List<string> missingKeys)
    {
        foreach (string missingKey in missingKeys)
        {
            InitializeCommonProperties(ruleAttributes, missingKey);

            switch (missingKey)
            {
                case "ObjectSelector":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].DefaultItem;
                    break;

                case "Target":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.RuleTargetDefinition].DefaultItem;
                    break;

                case "ViolationCondition":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.NameContainsRuleCondition].DefaultItem;
                    break;

                // ConstantsProperty.MatchType works as a case label because it is a constant. Its
                // default comes from the MatchTypeConfig object.
                case ConstantsProperty.MatchType:
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MatchTypeConfig].DefaultItem;
                    break;

                case "Value":
                    ruleAttributes[missingKey] = string.Empty;
                    break;
            }
        }
    }

    /// <summary>
    /// Inits the prefix suffix contains default values.
    /// </summary>
    /// <param name="ruleAttributes">The rule attributes.</param>
    /// <param name="missingKeys">The missing keys.</param>
	internal void InitPrefixSuffixContainsDefaultValues(IDictionary<string, object> ruleAttributes, List<string> missingKeys)
    {
        // Covers the same keys as the name-contains initializer plus "Context". Each key is filled
        // from its own config object, except "Value", which starts empty.
        foreach (string missingKey in missingKeys)
        {
            InitializeCommonProperties(ruleAttributes, missingKey);

            switch (missingKey)
            {
                case "ObjectSelector":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects["CommonObjectSelector"].DefaultItem;
                    break;

                case "Target":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.RuleTargetDefinition].DefaultItem;
                    break;

                case "Context":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.PrefixSuffixRuleContext].DefaultItem;
                    break;

                case "ViolationCondition":
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.PrefixSuffixRuleCondition].DefaultItem;
                    break;

                case ConstantsProperty.MatchType:
                    ruleAttributes[missingKey] = StyleguideConfig.Instance.ConfigObjects[ConfigDefConstants.MatchTypeConfig].DefaultItem;
                    break;

                case "Value":
                    ruleAttributes[missingKey] = string.Empty;
                    break;
            }
        }
    }
}
