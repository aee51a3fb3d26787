/*
 * Resolves a rule type string to the object that validates a rule's attributes or the object that
 * executes the rule, through one factory instance built the first time GetInstance is read. Three
 * tables register the same five rule types: auto-correcting validators, plain validators and
 * executors. GetRuleValidator chooses between the two validator tables with its injectMissingInfo
 * flag, and GetRuleExecutor reads the executor table. A blank or unknown type does not throw; it
 * yields a new NullRuleValidator, which reports "Type" as invalid, or a new NullRuleExecutor.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine;
using Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.AutoCorrectValidationEngine;
using Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine;

namespace Siemens.Welrator.Testsuite.Styleguide.Services
{
    internal sealed class RuleCheckerFactory
    {
        private class Constants
        {
            internal const String NullRuleType = "Null";

            internal const String NameLengthRuleType = "NameLengthRule";
            internal const String NameContainsRuleType = "NameContainsRule";
            internal const String MetaDataRuleType = "MetaDataRule";
            internal const String PrefixSuffixRuleType = "PrefixSuffixRule";
            internal const String CasingRuleType = "CasingRule";
        }

        /// <summary>
        /// Used only when injectMissingInfo is true. The three tables share their keys, so a new
        /// rule type needs an entry in each one, or lookups in the table that lacks it fall back to
        /// a null object.
        /// </summary>
        private readonly Dictionary<String, IRuleValidator> m_autoCorrectingValidators = new Dictionary<String, IRuleValidator>()
        {
            {Constants.NameLengthRuleType, new AutoCorrectNameLengthValidator()},
            {Constants.MetaDataRuleType, new AutoCorrectMetadataValidator()},
            {Constants.NameContainsRuleType, new AutoCorrectNameContainsValidator()},
            {Constants.PrefixSuffixRuleType, new AutoCorrectPrefixSuffixValidator()},
            {Constants.CasingRuleType, new AutoCorrectCasingValidator()},
        };

        /// <summary>
        /// Used when injectMissingInfo is false, which is the default value of that parameter.
        /// </summary>
        private readonly Dictionary<String, IRuleValidator> m_Validators = new Dictionary<String, IRuleValidator>()
        {
            {Constants.NameLengthRuleType, new NameLengthRuleValidator()},
            {Constants.MetaDataRuleType, new MetadataRuleValidator()},
            {Constants.NameContainsRuleType, new NameContainsRuleValidator()},
            {Constants.PrefixSuffixRuleType, new PrefixSuffixRuleValidator()},
            {Constants.CasingRuleType, new CasingRuleValidator()},
        };

        /// <summary>
        /// One executor per rule type; the same instance is returned on every GetRuleExecutor call
        /// for that type.
        /// </summary>
        private readonly Dictionary<String, IRuleExecutor> m_ExecutorCollection = new Dictionary<string, IRuleExecutor>()
        {
            {Constants.NameLengthRuleType, new NameLengthRuleExecutor()},
            {Constants.MetaDataRuleType, new MetadataRuleExecutor()},
            {Constants.NameContainsRuleType, new NameContainsRuleExecutor()},
            {Constants.PrefixSuffixRuleType, new PrefixSuffixRuleExecutor()},
            {Constants.CasingRuleType, new CasingRuleExecutor()},
        };

        private RuleCheckerFactory()
        {
        }

        internal static RuleCheckerFactory GetInstance
        {
            get { return FactoryInstance.Value; }
        }

        /// <summary>
        /// Lazy in its default mode builds the factory once, even if several threads read
        /// GetInstance together.
        /// </summary>
        private static readonly Lazy<RuleCheckerFactory> FactoryInstance = new Lazy<RuleCheckerFactory>(() =>
                                                                                                            {
                                                                                                                return new RuleCheckerFactory();
                                                                                                            });

        /// <summary>
        /// For example, ("CasingRule", false) returns the shared CasingRuleValidator,
        /// ("CasingRule", true) returns the shared AutoCorrectCasingValidator, and ("casingRule",
        /// either flag) returns a new NullRuleValidator, because keys are matched case-sensitively.
        /// </summary>
        internal IRuleValidator GetRuleValidator(String type, Boolean injectMissingInfo = false)
        {
            // Checked before any lookup because ContainsKey throws ArgumentNullException on a null
            // key.
            if (String.IsNullOrWhiteSpace(type))
            {
                return new NullRuleValidator();
            }
            if (injectMissingInfo)
            {
                if (!m_autoCorrectingValidators.ContainsKey(type))
                {
                    return new NullRuleValidator();
                }
                return m_autoCorrectingValidators[type];
            }
            else
            {
                if (!m_Validators.ContainsKey(type))
                {
                    return new NullRuleValidator();
                }
                return m_Validators[type];
            }


        }


        internal IRuleExecutor GetRuleExecutor(String type)
        {
            // Same fallback order as GetRuleValidator: a blank type is caught first, then an
            // unregistered one.
            if (String.IsNullOrWhiteSpace(type))
            {
                return new NullRuleExecutor();
            }
            if (!m_ExecutorCollection.ContainsKey(type))
            {
                return new NullRuleExecutor();
            }
            return m_ExecutorCollection[type];
        }
    }
}
