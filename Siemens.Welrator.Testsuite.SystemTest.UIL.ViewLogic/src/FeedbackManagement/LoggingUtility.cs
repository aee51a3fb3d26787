/*
 * Builds localised feedback texts for step results, statement results and parser errors, all drawn
 * from the resources that belong to FeedbackWindow. Each kind of text is built twice. The first
 * group of methods returns MultiLanguageString values built from the FeedbackWindow type. The
 * second group returns MultilingualText values built by MultilingualTextFactory from a module name
 * and a resource location. The constructor fills the two fields that the MultilingualText methods
 * read, and they then keep those values for the life of the instance. Both groups map the same
 * statuses to the same resource keys, but the MultilingualText statement method turns assertion
 * values into strings, while the MultiLanguageString one passes them as objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Parser;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement {
    /// <summary>
    ///   This class is used to provide helper methods to the Log Utility Service Wrapper 
    /// </summary>
    internal class LoggingUtility {

        /// <summary>
        /// Name of the manifest module of the assembly that defines FeedbackWindow, passed to
        /// MultilingualTextFactory as the resource assembly.
        /// </summary>
        private string m_FeedbackResourceAssembly;
        /// <summary>
        /// Full type name of FeedbackWindow, used as the resource location; CreateMultilingualText
        /// and GetMultiLingualStatementMessage compute the same value inline instead of reading
        /// this field.
        /// </summary>
        private string m_ResourceLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggingUtility"/> class.
        /// </summary>
        public LoggingUtility() {
            // ManifestModule.Name is the file name of the module, not the assembly's display name.
            m_FeedbackResourceAssembly = typeof(FeedbackWindow).Assembly.ManifestModule.Name;
            m_ResourceLocation = typeof(FeedbackWindow).ToString();
        }

        /// <summary>
        ///   Returns the step status
        /// </summary>
        /// <param name = "stepExecutionResult">The stepexcution result</param>
        internal MultiLanguageString GetStepStatusMlString(StepExecutionResult stepExecutionResult) {
            // Inconclusive is checked first and wins whatever the statement results are; the
            // step's own status is not consulted for any other value.
            if (stepExecutionResult.StepExecutionStatus.Equals(StepExecutionStatus.Inconclusive)) {
                return new MultiLanguageString("Status_Inconclusive", typeof(FeedbackWindow));
            }
            // A step counts as passed when no statement has status Fail, which includes a step
            // with no statements and statements with error statuses such as ReadOperationError.
            // Example: statements Pass and Fail give Status_Fail even if the step status is Pass.
            if (!stepExecutionResult.StatementResults.Any(s => s.StatementExecutionStatus.Equals(StatementExecutionStatus.Fail))) {
                return new MultiLanguageString("Status_Pass", typeof(FeedbackWindow));
            }
            return new MultiLanguageString("Status_Fail", typeof(FeedbackWindow));
        }

        /// <summary>
        ///   Translate the resource to the MultiLingualstring class to display instance based strings in the syntax/executions tab
        /// </summary>
        /// <param name = "message">Message to be pushed as MulilingualString</param>
        /// <param name = "parameters">parameters which need to be passed</param>
        internal MultiLanguageString CreateMultiLanguageString(string message, object[] parameters = null) {
            // With parameters, they are handed to the resource as its arguments; with null, only
            // the resource key is used. An empty array still takes the first branch.
            if (parameters != null) {
                return new MultiLanguageString(message, typeof(FeedbackWindow), parameters);
            }
            return new MultiLanguageString(message, typeof(FeedbackWindow));
        }

        /// <summary>
        ///   Return the MultiLingualString from the errorNode
        /// </summary>
        /// <param name = "errorMessage">Error message to be pushed</param>
        internal MultiLanguageString GetMessageFromErrorNode(ErrorMessage errorMessage) {
            // A null message is rejected with ArgumentNullException instead of producing a text.
            if (errorMessage == null) {
                throw new ArgumentNullException("errorMessage");
            }
            // AdditionalText, when present, is passed as the argument for the resource named by
            // MessageId.
            if (errorMessage.AdditionalText != null) {
                return new MultiLanguageString(errorMessage.MessageId, typeof(FeedbackWindow), errorMessage.AdditionalText);
            }
            return new MultiLanguageString(errorMessage.MessageId, typeof(FeedbackWindow));
        }

        /// <summary>
        ///   Return the statement multilingual message returned in the execution tab
        /// </summary>
        /// <param name = "statementResult">Statement result of the last executed statement</param>
        internal MultiLanguageString GetMultiLanguageStatementMessage(BaseStatementResult statementResult) {
            // Each branch fills this list with the resource arguments in the order the resource
            // text expects them.
            List<object> messageList = new List<object>();
            switch (statementResult.StatementExecutionStatus) {
                // The five error statuses each pass only the runtime error code and differ only in
                // the resource key they choose.
                case StatementExecutionStatus.ReadOperationError:
                    messageList.Add(statementResult.RuntimeErrorCode);
                    return new MultiLanguageString("Execution_ReadOperationError", typeof(FeedbackWindow), messageList.ToArray());

                case StatementExecutionStatus.WriteOperationError:
                    messageList.Add(statementResult.RuntimeErrorCode);
                    return new MultiLanguageString("Execution_WriteOperationError", typeof(FeedbackWindow), messageList.ToArray());

                case StatementExecutionStatus.ReconnectError:
                    messageList.Add(statementResult.RuntimeErrorCode);
                    return new MultiLanguageString("Execution_ReconnectError", typeof(FeedbackWindow), messageList.ToArray());

                case StatementExecutionStatus.ConversionErrorForRead:
                    messageList.Add(statementResult.RuntimeErrorCode);
                    return new MultiLanguageString("Execution_ConversionErrorCodeRead", typeof(FeedbackWindow), messageList.ToArray());

                case StatementExecutionStatus.ConversionErrorForWrite:
                    messageList.Add(statementResult.RuntimeErrorCode);
                    return new MultiLanguageString("Execution_ConversionErrorWrite", typeof(FeedbackWindow), messageList.ToArray());

                case StatementExecutionStatus.Pass:
                case StatementExecutionStatus.Fail:
                    // Pass and Fail produce text only for assertion results; other statement types
                    // break out of the switch and end with null.
                    if (statementResult is AssertStatementResult) {
                        AssertStatementResult assertStatementResult = statementResult as AssertStatementResult;
                        // InRange reads expected values at indexes 0 and 1, so ExpectedValue must
                        // hold at least two entries here. The arguments are the actual value, the
                        // first expected value and the second expected value.
                        if (assertStatementResult.AssertionType == AssertTypes.InRange) {
                            messageList.Add(assertStatementResult.ActualValue);
                            messageList.Add(assertStatementResult.ExpectedValue[0]);
                            messageList.Add(assertStatementResult.ExpectedValue[1]);
                            return new MultiLanguageString("Execution_AssertInRange_MessageCell", typeof(FeedbackWindow), messageList.ToArray());
                        }
                        // Every other assertion type passes the actual value, the first expected
                        // value and the enum name of the assertion type. For example, actual 5 and
                        // expected 3 give the arguments 5, 3 and the name of the AssertTypes
                        // member.
                        messageList.Add(assertStatementResult.ActualValue);
                        messageList.Add(assertStatementResult.ExpectedValue[0]);
                        messageList.Add(assertStatementResult.AssertionType.ToString());
                        return new MultiLanguageString("Execution_AssertDefault_MessageCell", typeof(FeedbackWindow), messageList.ToArray());
                    }
                    break;
            }
            // Reached for statuses not listed above and for Pass or Fail on results that are not
            // assertions, so callers must handle null.
            return null;
        }

        /// <summary>
        ///   Returns the step status
        /// </summary>
        /// <param name = "stepExecutionResult">The stepexcution result</param>
        internal MultilingualText GetStepStatusMlText(StepExecutionResult stepExecutionResult) {
            // Same decision order as GetStepStatusMlString, but it produces MultilingualText from
            // the module name and location set in the constructor.
            if (stepExecutionResult.StepExecutionStatus.Equals(StepExecutionStatus.Inconclusive)) {
                return MultilingualTextFactory.CreateResourceBased(
                    "Status_Inconclusive",
                    m_FeedbackResourceAssembly,
                    m_ResourceLocation
                );
            }
            if (!stepExecutionResult.StatementResults.Any(s => s.StatementExecutionStatus.Equals(StatementExecutionStatus.Fail))) {
                return MultilingualTextFactory.CreateResourceBased(
                    "Status_Pass",
                    m_FeedbackResourceAssembly,
                    m_ResourceLocation
                 );
            }
            return MultilingualTextFactory.CreateResourceBased(
                "Status_Fail",
                m_FeedbackResourceAssembly,
                m_ResourceLocation
            );
        }

        /// <summary>
        ///   Translate the resource to the MultiLingualstring class to display instance based strings in the syntax/executions tab
        /// </summary>
        /// <param name = "message">Message to be pushed as MulilingualString</param>
        /// <param name = "parameters">parameters which need to be passed</param>
        internal MultilingualText CreateMultilingualText(string message, object[] parameters = null) {
            // Without parameters, only the resource key is resolved. With parameters, each one is
            // turned into a string, so a null element throws NullReferenceException.
            if (parameters == null) {
                return MultilingualTextFactory.CreateResourceBased(
                    message,
                    m_FeedbackResourceAssembly,
                    typeof(FeedbackWindow).ToString()
                );
            }
            List<MultilingualText> mlList = new List<MultilingualText>();
            foreach (object parameter in parameters) {
                // The string is added to the MultilingualText list through a conversion from
                // string; for example, parameters 3 and "abc" become the texts "3" and "abc".
                mlList.Add(parameter.ToString());
            }
            return MultilingualTextFactory.CreateResourceBased(
                message,
                m_FeedbackResourceAssembly,
                typeof(FeedbackWindow).ToString(),
                mlList.ToArray()
            );
        }

        /// <summary>
        ///   Return the statement multilingual message returned in the execution tab
        /// </summary>
        /// <param name = "statementResult">Statement result of the last executed statement</param>
        internal MultilingualText GetMultiLingualStatementMessage(BaseStatementResult statementResult) {
            // This local hides the field of the same name and is computed the same way as in the
            // constructor.
            string m_FeedbackResourceAssembly = typeof(FeedbackWindow).Assembly.ManifestModule.Name;
            List<MultilingualText> mlList = new List<MultilingualText>();
            switch (statementResult.StatementExecutionStatus) {
                case StatementExecutionStatus.ReadOperationError:
                    // RuntimeErrorCode is added directly as a list element, as in the
                    // MultiLanguageString version.
                    mlList.Add(statementResult.RuntimeErrorCode);
                    return MultilingualTextFactory.CreateResourceBased("Execution_ReadOperationError", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());

                case StatementExecutionStatus.WriteOperationError:
                    mlList.Add(statementResult.RuntimeErrorCode);
                    return MultilingualTextFactory.CreateResourceBased("Execution_WriteOperationError", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());

                case StatementExecutionStatus.ReconnectError:
                    mlList.Add(statementResult.RuntimeErrorCode);
                    return MultilingualTextFactory.CreateResourceBased("Execution_ReconnectError", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());

                case StatementExecutionStatus.ConversionErrorForRead:
                    mlList.Add(statementResult.RuntimeErrorCode);
                    return MultilingualTextFactory.CreateResourceBased("Execution_ConversionErrorCodeRead", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());

                case StatementExecutionStatus.ConversionErrorForWrite:
                    mlList.Add(statementResult.RuntimeErrorCode);
                    return MultilingualTextFactory.CreateResourceBased("Execution_ConversionErrorWrite", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());

                case StatementExecutionStatus.Pass:
                case StatementExecutionStatus.Fail:
                    // Unlike the MultiLanguageString version, the values are converted with
                    // ToString here, so a null ActualValue or a null expected entry throws
                    // NullReferenceException.
                    if (statementResult is AssertStatementResult) {
                        AssertStatementResult assertStatementResult = statementResult as AssertStatementResult;
                        // InRange again reads two expected entries, at indexes 0 and 1.
                        if (assertStatementResult.AssertionType == AssertTypes.InRange) {
                            mlList.Add(assertStatementResult.ActualValue.ToString());
                            mlList.Add(assertStatementResult.ExpectedValue[0].ToString());
                            mlList.Add(assertStatementResult.ExpectedValue[1].ToString());
                            return MultilingualTextFactory.CreateResourceBased("Execution_AssertInRange_MessageCell", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());
                        }
                        mlList.Add(assertStatementResult.ActualValue.ToString());
                        mlList.Add(assertStatementResult.ExpectedValue[0].ToString());
                        mlList.Add(assertStatementResult.AssertionType.ToString());
                        return MultilingualTextFactory.CreateResourceBased("Execution_AssertDefault_MessageCell", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString(), mlList.ToArray());
                    }
                    break;
            }
            // Returns null for unhandled statuses and for Pass or Fail on results that are not
            // assertions, matching GetMultiLanguageStatementMessage.
            return null;
        }
    }
}
