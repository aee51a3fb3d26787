/*
 * Gives one shared entry point to the style-guide configuration of the SPL target. The private
 * constructor fetches the SPL data provider from TargetRepository and then its style-guide
 * provider, and Instance creates that object on first use and keeps it. ConfigObjects builds, on
 * its first read, a name-keyed table of configuration objects, mostly other singletons, and
 * returns that same table on every later read.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.TargetProvider;

namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    public class StyleguideConfig
    {
        /// <summary>
        /// Null until ConfigObjects is first read; after that it holds the one table handed to
        /// every caller, so a change made by one caller is seen by all.
        /// </summary>
        private Dictionary<string, IConfigObject> m_SupportedConfiguration;

        /// <summary>
        /// Set only in the constructor, which throws rather than leave it null, so ConfigObjects
        /// uses it without a check.
        /// </summary>
        public IConfigInput SplConfigInput { get; }

        private StyleguideConfig()
        {
            var targetProviderRepoInstance = TargetRepository.GetTargetRepoInstance;
            ITargetDataProvider targetDataInput = targetProviderRepoInstance.GetDataProvider(ProductSupport.SPL);

            // A null provider stops construction with InvalidOperationException, so no instance
            // exists without one.
            if (targetDataInput == null)
            {
                throw new InvalidOperationException("Target configuration not available");
            }
            this.SplConfigInput = targetDataInput.GetStyleguideProvider();

            // This case throws InvalidCastException, not the InvalidOperationException above, so a
            // caller catching one type misses the other.
            if (this.SplConfigInput == null)
            {
                throw new InvalidCastException("Styleguide configuration not available");
            }
        }

        private static StyleguideConfig m_Instance;

        public static StyleguideConfig Instance
        {
            get
            {
                if (m_Instance != null)
                {
                    return m_Instance;
                }

                // m_Instance is assigned only after the constructor returns, so if construction
                // throws it stays null and the next read tries again.
                m_Instance = new StyleguideConfig();
                return m_Instance;
            }
        }

        /// <summary>
        /// Most keys are the nameof of the type whose Instance they hold, such as "CasingType";
        /// "RuleCategoryDefinition" maps to CategoryConfig, "AdditionalPropertyDefinitionConfig" to
        /// AdditionalPropertyDefinition, several entries come from AssociatedConfigObjects under
        /// the same key, and "CommonObjectSelector" comes from SplConfigInput.GetEnum.
        /// </summary>
        public Dictionary<string, IConfigObject> ConfigObjects
        {
            get
            {
                if (m_SupportedConfiguration != null)
                {
                    return m_SupportedConfiguration;
                }

                // The field is set only after the whole initializer has run, so if any Instance
                // access or cast below throws, it stays null and the next read rebuilds; each pair
                // is added with Add, so a repeated key would throw ArgumentException.
                m_SupportedConfiguration = new Dictionary<string, IConfigObject>()
                {
                    {nameof(ConfigAccess.RuleTypeDefinition), (IConfigObject)ConfigAccess.RuleTypeDefinition.Instance },
                    {"RuleCategoryDefinition", (IConfigObject)ConfigAccess.CategoryConfig.Instance },
                    {nameof(ConfigAccess.RuleTargetDefinition), (IConfigObject)ConfigAccess.RuleTargetDefinition.Instance },
                    {nameof(ConfigAccess.CommonRuleDefinition), (IConfigObject)ConfigAccess.CommonRuleDefinition.Instance },
                    {nameof(ConfigAccess.CasingRuleDefinition), (IConfigObject)ConfigAccess.CasingRuleDefinition.Instance },
                    {nameof(ConfigAccess.CasingCondition), (IConfigObject)ConfigAccess.CasingCondition.Instance },
                    {nameof(ConfigAccess.CasingType), (IConfigObject)ConfigAccess.CasingType.Instance},
                    {nameof(ConfigAccess.PrefixSuffixRuleDefinition), (IConfigObject)ConfigAccess.PrefixSuffixRuleDefinition.Instance },
                    {nameof(ConfigAccess.PrefixSuffixRuleCondition), (IConfigObject)ConfigAccess.PrefixSuffixRuleCondition.Instance },
                    {nameof(ConfigAccess.PrefixSuffixRuleContext), (IConfigObject)ConfigAccess.PrefixSuffixRuleContext.Instance },
                    {nameof(ConfigAccess.NameContainsRuleDefinition), (IConfigObject)ConfigAccess.NameContainsRuleDefinition.Instance },
                    {nameof(ConfigAccess.NameContainsRuleCondition), (IConfigObject)ConfigAccess.NameContainsRuleCondition.Instance },
                    {nameof(ConfigAccess.NameLengthRuleDefinition), (IConfigObject)ConfigAccess.NameLengthRuleDefinition.Instance },
                    {nameof(ConfigAccess.NameLengthRuleCondition), (IConfigObject)ConfigAccess.NameLengthRuleCondition.Instance },
                    {nameof(ConfigAccess.MetaRuleDefinition), (IConfigObject)ConfigAccess.MetaRuleDefinition.Instance },
                    {"MetaRuleObjectSelector", ConfigAccess.MetaRuleDefinition.Instance.AssociatedConfigObjects["MetaRuleObjectSelector"] },
                    {"MetaRuleProperty", ConfigAccess.MetaRuleDefinition.Instance.AssociatedConfigObjects["MetaRuleProperty"] },
                    {"MetaRuleCondition", ConfigAccess.MetaRuleDefinition.Instance.AssociatedConfigObjects["MetaRuleCondition"] },
                    {nameof(ConfigAccess.MetaRuleTarget), (IConfigObject)ConfigAccess.MetaRuleTarget.Instance },
                    {"CommonObjectSelector", this.SplConfigInput.GetEnum("CommonObjectSelector", "CommonObjectSelector") },
                    {nameof(ConfigAccess.MatchTypeConfig), (IConfigObject)ConfigAccess.MatchTypeConfig.Instance },
                    {"AdditionalPropertyDefinitionConfig", (IConfigObject)ConfigAccess.AdditionalPropertyDefinition.Instance },
                    {"AdditionalPropertyOperatorConfig", ConfigAccess.AdditionalPropertyDefinition.Instance.AssociatedConfigObjects["AdditionalPropertyOperatorConfig"] },
                    {"AdditionalPropertyValueConfig", ConfigAccess.AdditionalPropertyDefinition.Instance.AssociatedConfigObjects["AdditionalPropertyValueConfig"] },
                    {"AdditionalPropertyAttributeConfig", ConfigAccess.AdditionalPropertyDefinition.Instance.AssociatedConfigObjects["AdditionalPropertyAttributeConfig"] }
                };

                // Later reads return this dictionary as built, without calling
                // AssociatedConfigObjects or GetEnum again.
                return m_SupportedConfiguration;
            }
        }

    }
}
