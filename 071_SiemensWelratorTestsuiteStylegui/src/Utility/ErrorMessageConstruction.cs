using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Utility
{
	/// <summary>
	/// Turns rule check error codes into localized texts taken from the RulesErrorMessages
	/// resources.
	/// </summary>
	internal class ErrorMessageConstruction
	{
		/// <summary>
		/// Maps each error code to a resource id in RulesErrorMessages, for example MaxValue to
		/// "MaximumLength". A code missing from this table yields an empty text in both methods
		/// below instead of an error.
		/// </summary>
		private static Dictionary<ExecutionErrorCode, string> m_ErrorMessageMapping = new Dictionary<ExecutionErrorCode, string>
		{
			{ ExecutionErrorCode.MaxValue, "MaximumLength" },
			{ ExecutionErrorCode.MinValue, "MinimumLength" },
			{ ExecutionErrorCode.NotExists, "IsNotSet" },
			{ ExecutionErrorCode.Exists, "IsSet" },
			{ ExecutionErrorCode.BlockExists, "Exists" },
			{ ExecutionErrorCode.BlockNotExists, "DoesNotExists" },
			{ ExecutionErrorCode.NotFound, "ShouldContain" },
			{ ExecutionErrorCode.Found, "ShouldNotContain" },
			{ ExecutionErrorCode.MatchStartsWith, "ShouldNotStartWith" },
			{ ExecutionErrorCode.MatchEndsWith, "ShouldNotEndWith" },
			{ ExecutionErrorCode.NotMatchStartsWith, "ShouldStartWith" },
			{ ExecutionErrorCode.NotMatchEndsWith, "ShouldEndWith" },
			{ ExecutionErrorCode.NotCamelCase, "ShouldBeCamelCased" },
			{ ExecutionErrorCode.NotUpperCase, "ShouldBeInUpperCased" },
			{ ExecutionErrorCode.NotPascalCase, "ShouldBePascalCased" },
			{ ExecutionErrorCode.MatchCamelCase, "ShouldNotBeCamelCased" },
			{ ExecutionErrorCode.MatchUpperCase, "ShouldNotBeInCapitalLetters" },
			{ ExecutionErrorCode.MatchPascalCase, "ShouldNotBePascalCased" }
		};

		/// <summary>
		/// Parameters fill the placeholders of the resource text. The list must not be null when
		/// the code is in the table, because its Count is read.
		/// </summary>
		public MultiLanguageString GetFeedbackErrorMessage(ExecutionErrorCode errorCode, List<MultiLanguageString> parameters)
        {
            MultiLanguageString errorLogMessage = (MultiLanguageString)string.Empty;

            if (m_ErrorMessageMapping.ContainsKey(errorCode))
            {
                // An empty list uses the constructor without format arguments.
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

		/// <summary>
		/// Builds the same texts as the method above, as a resource-based MultilingualText for
		/// logging. It looks up the resource by module name and type name.
		/// </summary>
		public Automation.Basics.MultilingualText GetLogErrorMessage(ExecutionErrorCode errorCode, List<Automation.Basics.MultilingualText> parameters)
        {
            string resourceAssemblyName = typeof(RulesErrorMessages).Assembly.ManifestModule.Name;
            string resourceTypes = typeof(RulesErrorMessages).ToString();
            Automation.Basics.MultilingualText logMessage = (Automation.Basics.MultilingualText)string.Empty;

            if (m_ErrorMessageMapping.ContainsKey(errorCode))
            {
                // An empty list uses the factory overload without format arguments.
                if (parameters.Count == 0)
                {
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
