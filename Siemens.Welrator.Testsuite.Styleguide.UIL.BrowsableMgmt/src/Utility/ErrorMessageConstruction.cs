/*
 * Turns a rule-check failure code into a localized message whose resource key states the expected
 * condition, looked up in the RulesErrorMessages resource type. GetFeedbackErrorMessage builds a
 * MultiLanguageString, and GetLogErrorMessage builds a resource-based MultilingualText from the
 * assembly module name and the type name. Both read the same static mapping. A code that is not in
 * the mapping yields a message cast from an empty string. When parameters are given, they are
 * passed on as format arguments.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Utility
{
	internal class ErrorMessageConstruction
	{
		/// <summary>
		/// Each key is the failed check and its value is the resource key for the opposite
		/// expectation, for example IsSet maps to "IsNotSet" and Contains maps to
		/// "ShouldNotContain". An ExecutionErrorCode without an entry here produces the empty
		/// message in both methods.
		/// </summary>
		private static Dictionary<ExecutionErrorCode, string> m_ErrorMessageMapping = new Dictionary<ExecutionErrorCode, string>
		{
			{ ExecutionErrorCode.LengthGreaterThan, "MaximumLength" },
			{ ExecutionErrorCode.LengthLessThan, "MinimumLength" },
			{ ExecutionErrorCode.IsSet, "IsNotSet" },
			{ ExecutionErrorCode.IsNotSet, "IsSet" },
			{ ExecutionErrorCode.NotExists, "Exists" },
			{ ExecutionErrorCode.Exists, "DoesNotExists" },
			{ ExecutionErrorCode.DoesNotContain, "ShouldContain" },
			{ ExecutionErrorCode.Contains, "ShouldNotContain" },
			{ ExecutionErrorCode.StartsWith, "ShouldNotStartWith" },
			{ ExecutionErrorCode.EndsWith, "ShouldNotEndWith" },
			{ ExecutionErrorCode.DoesNotStartsWith, "ShouldStartWith" },
			{ ExecutionErrorCode.DoesNotEndsWith, "ShouldEndWith" },
			{ ExecutionErrorCode.IsNotCamelCased, "ShouldBeCamelCased" },
			{ ExecutionErrorCode.IsNotUpperCased, "ShouldBeInUpperCased" },
			{ ExecutionErrorCode.IsNotPascalCased, "ShouldBePascalCased" },
			{ ExecutionErrorCode.IsCamelCased, "ShouldNotBeCamelCased" },
			{ ExecutionErrorCode.IsUpperCased, "ShouldNotBeInCapitalLetters" },
			{ ExecutionErrorCode.IsPascalCased, "ShouldNotBePascalCased" }
		};

		public MultiLanguageString GetFeedbackErrorMessage(ExecutionErrorCode errorCode, List<MultiLanguageString> parameters)
        {
            // This stays the result for unmapped codes, so callers receive an empty text rather
            // than an exception.
            MultiLanguageString errorLogMessage = (MultiLanguageString)string.Empty;

            if (m_ErrorMessageMapping.ContainsKey(errorCode))
            {
                // The parameters list must not be null, because Count is read on it directly. For
                // example, LengthGreaterThan with the single parameter "30" takes the else branch
                // and builds key "MaximumLength" with format arguments ["30"].
                if (parameters.Count == 0)
                {
                    errorLogMessage = new MultiLanguageString(m_ErrorMessageMapping[errorCode], typeof(RulesErrorMessages));
                }
                else
                {
                    errorLogMessage = new MultiLanguageString(m_ErrorMessageMapping[errorCode], typeof(RulesErrorMessages), parameters.ToArray());
                }
            }

            return errorLogMessage;
        }

		public Automation.Basics.MultilingualText GetLogErrorMessage(ExecutionErrorCode errorCode, List<Automation.Basics.MultilingualText> parameters)
        {
            // The module file name and the full type name (Type.ToString gives the
            // namespace-qualified name) tell the factory where to resolve the resource key.
            string resourceAssemblyName = typeof(RulesErrorMessages).Assembly.ManifestModule.Name;
            string resourceTypes = typeof(RulesErrorMessages).ToString();
            Automation.Basics.MultilingualText logMessage = (Automation.Basics.MultilingualText)string.Empty;

            if (m_ErrorMessageMapping.ContainsKey(errorCode))
            {
                if (parameters.Count == 0)
                {
                    // No format arguments are passed, so the resource text is used as it stands.
                    logMessage = Automation.Basics.MultilingualTextFactory.CreateResourceBased(m_ErrorMessageMapping[errorCode], resourceAssemblyName, resourceTypes);
                }
                else
                {
                    logMessage = Automation.Basics.MultilingualTextFactory.CreateResourceBased(m_ErrorMessageMapping[errorCode], resourceAssemblyName, resourceTypes, parameters.ToArray());
                }
            }

            return logMessage;
        }
    }
}
