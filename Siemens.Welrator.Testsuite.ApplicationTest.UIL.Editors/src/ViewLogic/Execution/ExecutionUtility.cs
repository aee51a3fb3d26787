/*
 * Turns a step's execution result into a localized status message, picked from two inputs: the
 * step's conditional execution status and whether all its asserts passed. Both methods make the
 * same six-way choice of resource key. GetStepStatusMlString builds a MultiLanguageString from
 * resources tied to the FeedbackWindow type. GetStepStatusMlText builds a MultilingualText through
 * MultilingualTextFactory. Only the ConditionNotMet case passes arguments, namely the PLC member
 * name and the actual value. The class holds no state, so the methods can be called in any order.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Settings;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution
{
    /// <summary>
    /// Provides execution utilities.
    /// </summary>
    internal class ExecutionUtility
    {
        #region Internal Methods
        /// <summary>
        /// Gets the step status string.
        /// </summary>
        /// <param name="stepExecutionResult">Step executuion status.</param>
        internal MultiLanguageString GetStepStatusMlString(StepExecutionResult stepExecutionResult)
        {
            // This stays null when ConditionalExecStatus matches none of the three cases below, so
            // callers then receive null.
            MultiLanguageString stepStatusMlString = null;
            // The result comes from two inputs: this status picks a key pair, and AllAssertPassed
            // picks pass or fail within that pair.
            switch (stepExecutionResult.ConditionalExecStatus)
            {
                case ConditionalExecutionStatus.ConditionNotApplied:
                {
                    // With no condition involved, only the asserts decide; for example,
                    // AllAssertPassed true gives "Status_Pass".
                    stepStatusMlString = stepExecutionResult.AllAssertPassed ?
                                             new MultiLanguageString("Status_Pass", typeof(FeedbackWindow)) :
                                             new MultiLanguageString("Status_Fail", typeof(FeedbackWindow));
                    break;
                }
                case ConditionalExecutionStatus.ConditionMet:
                {   // show both asserted and executed status
                    stepStatusMlString = stepExecutionResult.AllAssertPassed ?
                                             new MultiLanguageString("RunPassWithConditionMet", typeof(FeedbackWindow)) :
                                             new MultiLanguageString("RunFailConditionMet", typeof(FeedbackWindow));
                    break;
                }
                // Only this branch formats arguments into the message: the PLC member name, then
                // the actual value.
                case ConditionalExecutionStatus.ConditionNotMet:
                {
                    // show execution status, if condition is not met, show both PLC member and actual value in it
                    stepStatusMlString = stepExecutionResult.AllAssertPassed ?
                        new MultiLanguageString("RunPassConditionNotMet", typeof(FeedbackWindow),
                            stepExecutionResult.RunParams.PlcMemberName, stepExecutionResult.ActualValue) :
                        new MultiLanguageString("RunFailConditionNotMet", typeof(FeedbackWindow),
                            stepExecutionResult.RunParams.PlcMemberName, stepExecutionResult.ActualValue);
                    break;
                }
            }
            return stepStatusMlString;
        }

        /// <summary>
        /// Gets the step status string.
        /// </summary>
        /// <param name="stepExecutionResult">Step executuion status.</param>
        internal MultilingualText GetStepStatusMlText(StepExecutionResult stepExecutionResult)
        {
            // The module name and type name passed to the factory must together identify the same
            // resource set that FeedbackWindow uses in the first method.
            string resourceModuleName = typeof(FeedbackWindow).Assembly.ManifestModule.Name;
            string resourceType = typeof(FeedbackWindow).ToString();
            // As in GetStepStatusMlString, this is null for any status outside the three handled
            // cases.
            MultilingualText stepStatusMlString = null;
            switch (stepExecutionResult.ConditionalExecStatus)
            {
                case ConditionalExecutionStatus.ConditionNotApplied:
                    {
                        // These are the same keys as the first method, so both forms of the text
                        // stay consistent for one result.
                        stepStatusMlString = stepExecutionResult.AllAssertPassed ?
                                                 MultilingualTextFactory.CreateResourceBased("Status_Pass", resourceModuleName, resourceType) :
                                                 MultilingualTextFactory.CreateResourceBased("Status_Fail", resourceModuleName, resourceType);
                        break;
                    }
                case ConditionalExecutionStatus.ConditionMet:
                    {   // show both asserted and executed status
                        stepStatusMlString = stepExecutionResult.AllAssertPassed ?
                                                 MultilingualTextFactory.CreateResourceBased("RunPassWithConditionMet", resourceModuleName, resourceType) :
                                                 MultilingualTextFactory.CreateResourceBased("RunFailConditionMet", resourceModuleName, resourceType);
                        break;
                    }
                case ConditionalExecutionStatus.ConditionNotMet:
                    {
                        // ToString is called on ActualValue, so it must be non-null here, and both
                        // arguments are cast to MultilingualText in the order member name, then
                        // value.
                        var messageTextParams = new List<MultilingualText> { (MultilingualText)stepExecutionResult.RunParams.PlcMemberName, (MultilingualText)stepExecutionResult.ActualValue.ToString() };
                        // show execution status, if condition is not met, show both PLC member and actual value in it
                        stepStatusMlString = stepExecutionResult.AllAssertPassed ?
                            MultilingualTextFactory.CreateResourceBased("RunPassConditionNotMet", typeof(FeedbackWindow), messageTextParams.ToArray()) :
                            MultilingualTextFactory.CreateResourceBased("RunFailConditionNotMet", typeof(FeedbackWindow), messageTextParams.ToArray());
                        break;
                    }
            }
            // The returned text has its resource key chosen but no language fixed, so the language
            // is applied only when the text is shown.
            return stepStatusMlString;
        }
        #endregion Internal Methods
    }
} // End of namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution
