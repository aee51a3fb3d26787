/*
 * Runs the styleguide's rule executors directly and checks the ExecutionErrorCode each returns for
 * a name. Each test builds a rule's attribute dictionary, gets the executor for a rule type name
 * from the RuleCheckerFactory singleton, and runs it. The cases cover length limits at and past
 * their bound, a limit that is not a number, an unknown rule type, and casing on names with
 * umlauts.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;
using Siemens.Welrator.Testsuite.Styleguide.Services;
using Xunit;

namespace Testsuite.Tests.Styleguide
{
    /// <summary>
    /// The styleguide's rule execution (028): a rule's attributes, joined through 022's property names and
    /// 013's condition names, decide the rule's result on an object's name.
    /// </summary>
    public class RuleExecutionJobs
    {
        /// <summary>
        /// The limit goes in as a string under Value, with the condition and the name to check
        /// beside it.
        /// </summary>
        private static ExecutionErrorCode Execute(string type, string value, string condition, string target)
            => RuleCheckerFactory.GetInstance.GetRuleExecutor(type).ExecuteRule(new Dictionary<string, object>
            {
                [ConstantsProperty.Value] = value,
                [ConstantsProperty.ViolationCondition] = condition,
                [ConstantsProperty.TargetData] = target,
            });

        [Fact]
        public void NameLengthRuleFindsTooLongAndTooShortNames()
        {
            // Motor_Control has 13 characters, which is past the limit of 10.
            Assert.Equal(ExecutionErrorCode.LengthGreaterThan, Execute("NameLengthRule", "10", RuleConditionConstants.GreaterThan, "Motor_Control"));
            // Motor_Ctrl has exactly 10 characters, and GreaterThan fails only beyond the limit,
            // so this name passes.
            Assert.Equal(ExecutionErrorCode.Success, Execute("NameLengthRule", "10", RuleConditionConstants.GreaterThan, "Motor_Ctrl"));
            // DB has 2 characters, which is under 4.
            Assert.Equal(ExecutionErrorCode.LengthLessThan, Execute("NameLengthRule", "4", RuleConditionConstants.LessThan, "DB"));
        }

        [Fact]
        public void BadValueOrUnknownRuleTypeIsNoSilentPass()
        {
            // A limit that isn't a number must give an execution failure, not Success.
            Assert.Equal(ExecutionErrorCode.RuleCheckerFailedToExecute, Execute("NameLengthRule", "ten", RuleConditionConstants.GreaterThan, "Motor"));
            // An unknown type name must not fall back to the name length executor.
            Assert.IsNotType<Siemens.Welrator.Testsuite.Styleguide.Services.ExecutionEngine.NameLengthRuleExecutor>(RuleCheckerFactory.GetInstance.GetRuleExecutor("NoSuchRule"));
        }

        [Fact]
        public void CasingRuleTakesNamesWithUmlautsAsCased()
        {
            // The casing rule reads its style from Casing instead of Value.
            ExecutionErrorCode Casing(string casing, string target) => RuleCheckerFactory.GetInstance.GetRuleExecutor("CasingRule").ExecuteRule(new Dictionary<string, object>
            {
                [ConstantsProperty.Casing] = casing,
                [ConstantsProperty.ViolationCondition] = RuleConditionConstants.IsNotSet,
                [ConstantsProperty.TargetData] = target,
            });
            Assert.Equal(ExecutionErrorCode.Success, Casing(CasingTypeConstants.PascalCasing, "Förderband"));
            Assert.Equal(ExecutionErrorCode.Success, Casing(CasingTypeConstants.CamelCasing, "türStatus"));
        }
    }
}
