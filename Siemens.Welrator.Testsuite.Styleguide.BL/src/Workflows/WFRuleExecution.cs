/*
 * Runs one style-guide rule against one target object and reports the outcome. Execute reads the
 * rule configuration and target from the first information entry, gets the scope object through
 * SplDataAdapter, and records its display path. A leaf object that can be changed is checked once,
 * and the result is returned directly. An object with children instead has every changeable
 * descendant checked, with one StepExecuted event raised per descendant. Execute stores the
 * property name, selector and path in fields that the helper methods read afterwards, so these
 * methods rely on Execute having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.Execution;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    /// <summary>
    ///     <para>Class  for performing Styleguide Rule Execution</para>
    /// </summary>
    internal class WFRuleExecution : IInteractiveWorkflow
    {
        private const string m_Separator = " - ";
        /// <summary>
        /// Set by Execute before any result is written; SetExecutionResult copies it into every
        /// result dictionary, including the results for child members, which carry the scope
        /// object's path rather than the child's.
        /// </summary>
        private string m_TargetPath;
        private readonly IRuleEngine m_RuleEngine;
        /// <summary>
        /// Attribute name read from the scope object and its descendants; it is also copied into
        /// ErrorData and into the results.
        /// </summary>
        private string m_Property;
        private string m_ObjectSelector;
        private readonly ITargetBlDataProvider m_BlDataProvider;


        /// <summary>
        /// Initializes a new instance of the <see cref="WFRuleExecution"/> class.
        /// </summary>
        /// <param name="ruleEngine">The rule engine.</param>
        /// <param name="blDataProvider">The BLDataProvider</param>
        public WFRuleExecution(IRuleEngine ruleEngine, ITargetBlDataProvider blDataProvider)
        {
            m_RuleEngine = ruleEngine;
            // A missing data provider fails at construction, while the rule engine is stored
            // without any check.
            m_BlDataProvider = blDataProvider ?? throw new ArgumentNullException("Target-BL configuration not available");
        }


        /// <summary>
        /// Occurs when [wf step executed].
        /// </summary>
        public event StepExecutedEventHandler StepExecuted;

        #region Override IWorkflow Methods

        /// <summary>
        /// Executes the specified platform wrapper.
        /// </summary>
        /// <param name="platformWrapper">It holds PlatformObject/TiaPortalModel
        /// PlatformObject - Can accept any platform object.
        /// TiaPortalModel - Should be of type ITiaPortalModel</param>
        /// <param name="informationList">The information list.</param>
        /// <param name="isInteractive">if set to <c>true</c> [is interactive].</param>
        /// <returns>
        ///   <c>true</c> if successful otherwise <c>false</c>
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// informationList
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// informationList is not valid
        /// </exception>
        /// <exception cref="System.IO.InvalidDataException">
        /// Scope data not available
        /// </exception>
        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            // An empty list is rejected because the rule and target are read from index 0.
            if (informationList.Count < 1)
            {
                throw new ArgumentException("informationList is not valid");
            }

            RuleExecutionHelper ruleHelper = new RuleExecutionHelper();
            // Only the first entry is read; any later entries in the list are ignored.
            Dictionary<string, object> ruleAttributes = (Dictionary<string, object>)informationList[0].Data["RuleConfiguration"];
            IPlatformWrapper target = (IPlatformWrapper)informationList[0].Data["TargetElement"];

            // The same property lookup that GetScopeData performs internally; here the result is
            // kept as the attribute name passed to GetAttribute.
            m_Property = ruleHelper.GetRuleProperty(ruleAttributes, ruleAttributes["Type"].ToString());
            m_ObjectSelector = ruleAttributes["ObjectSelector"].ToString();

            SplDataAdapter dataAdapter = new SplDataAdapter();
            // Throws InvalidOperationException when the scope field or selector is empty; when the
            // rule has additional properties, the returned object has already been filtered by
            // them.
            ITiaObject scopeData = dataAdapter.GetScopeData(target.PlatformObject, ruleAttributes, m_BlDataProvider);

            if (scopeData == null)
            {
                throw new InvalidDataException("Scope data not available");
            }

            // Must run before any SetExecutionResult call, since that method reads m_TargetPath.
            m_TargetPath = GetDisplayPath(scopeData);
            IWorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty);
            IDictionary<string, object> resultDict = new Dictionary<string, object>();

            if (scopeData.IsExecutable)
            {
                // Container objects return Success no matter what the individual members produce;
                // per-member outcomes reach callers only through StepExecuted.
                if (scopeData.HasChildren)
                {
                    ExecuteRuleForMember(scopeData, m_Property, ruleAttributes);
                    SetExecutionResult(resultDict, ExecutionErrorCode.Success, Status.Success, workflowResult);
                    workflowResult.Result = resultDict;
                    return workflowResult;
                }

                ITiaObjectAttribute scopeDataAttribute = scopeData.GetAttribute(m_Property);

                // A null IsChangable counts as not changeable, so the object falls through to the
                // Skipped result.
                if (scopeDataAttribute.IsChangable.HasValue && scopeDataAttribute.IsChangable.Value == true)
                {
                    // The rule engine reads the value to check from this entry of the shared
                    // attribute dictionary.
                    ruleAttributes["TargetData"] = GetAttributeValue(scopeDataAttribute);

                    ExecutionErrorCode ruleExecutionResult = m_RuleEngine.ExecuteRule(ruleAttributes);

                    if (ruleExecutionResult == ExecutionErrorCode.Success)
                    {
                        SetExecutionResult(resultDict, ruleExecutionResult, Status.Success, workflowResult);
                    }
                    else
                    {
                        // Holds the rule and the property so that a caller can identify which
                        // check failed.
                        ErrorData errorData = new ErrorData()
                        {
                            RuleAttributes = ruleAttributes,
                            ObjectSelector = this.m_ObjectSelector,
                            Property = this.m_Property
                        };
                        // Must come before adding ErrorData, because SetExecutionResult clears the
                        // dictionary.
                        SetExecutionResult(resultDict, ruleExecutionResult, Status.Failure, workflowResult);
                        resultDict.Add("ErrorData", errorData);
                    }

                    resultDict.Add("TargetName", scopeData.Name);
                    resultDict.Add("Property", m_Property);

                    workflowResult.Result = resultDict;

                    return workflowResult;
                }
            }

            // Reached when the object is not executable or its attribute is not changeable; the
            // error code stays Success and only the status marks the skip.
            SetExecutionResult(resultDict, ExecutionErrorCode.Success, Status.Skipped, workflowResult);
            workflowResult.Result = resultDict;
            return workflowResult;
        }

        #endregion

        private void OnStepExecuted(WfStepResultEventArg executionEventArg)
        {
            // Does nothing when no handler is attached.
            StepExecuted?.Invoke(this, executionEventArg);
        }

        /// <summary>
        /// Joins the PLC name, the optional unit and the object name with " - ". For example,
        /// PlcName "PLC_1", Unit "U1" and Name "Main" give "PLC_1 - U1 - Main"; with an empty unit
        /// the result is "PLC_1 - Main".
        /// </summary>
        private string GetDisplayPath(ITiaObject scopeData)
        {
            StringBuilder displayPathBuilder = new StringBuilder();
            displayPathBuilder.Append(scopeData.GetAttribute("PlcName").Value);

            string unitName = scopeData.GetAttribute("Unit").Value?.ToString();
            if (!string.IsNullOrEmpty(unitName))
            {
                displayPathBuilder.Append(m_Separator).Append(unitName);
            }
            displayPathBuilder.Append(m_Separator).Append(scopeData.Name);
            return displayPathBuilder.ToString();
        }

        /// <summary>
        /// Sets the execution result.
        /// </summary>
        /// <param name="resultDict">The result dictionary.</param>
        /// <param name="error">The error.</param>
        /// <param name="status">The status.</param>
        /// <param name="result">The result.</param>
        private void SetExecutionResult(IDictionary<string, object> resultDict, ExecutionErrorCode error, Status status, IWorkflowResult result)
        {
            // Clearing first lets the same dictionary be reused for each result without
            // duplicate-key exceptions on Add.
            resultDict.Clear();
            resultDict.Add("TargetPath", m_TargetPath);
            resultDict.Add("ErrorCode", error);
            result.Status = status;
        }

        /// <summary>
        /// Walks the object tree depth-first. Each changeable child is checked and reported through
        /// an event before its own children are visited. The object passed in is never checked
        /// itself, only its descendants.
        /// </summary>
        private void ExecuteRuleForMember(ITiaObject scopeData, string target, Dictionary<string, object> ruleAttributes)
        {
            IWorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty);
            // One dictionary and one result object serve every child at this level, so each event
            // carries the same instances refilled for that child.
            IDictionary<string, object> resultDict = new Dictionary<string, object>();

            if (scopeData.HasChildren)
            {
                foreach (ITiaObject child in scopeData.Children)
                {
                    ITiaObjectAttribute scopeDataAttribute = child.GetAttribute(target);
                    if (scopeDataAttribute.IsChangable.HasValue && scopeDataAttribute.IsChangable.Value == true)
                    {
                        // Overwrites the previous child's value in the shared rule dictionary
                        // before the engine is called.
                        ruleAttributes["TargetData"] = GetAttributeValue(scopeDataAttribute);

                        ExecutionErrorCode ruleExecutionResult = m_RuleEngine.ExecuteRule(ruleAttributes);

                        if (ruleExecutionResult == ExecutionErrorCode.Success)
                        {
                            SetExecutionResult(resultDict, ExecutionErrorCode.Success, Status.Success, workflowResult);
                        }
                        else
                        {
                            ErrorData errorData = new ErrorData()
                            {
                                RuleAttributes = ruleAttributes,
                                ObjectSelector = this.m_ObjectSelector,
                                Property = this.m_Property
                            };
                            SetExecutionResult(resultDict, ruleExecutionResult, Status.Failure, workflowResult);
                            resultDict.Add("ErrorData", errorData);
                        }

                        // The member id lets event listeners tell apart children that share a
                        // name.
                        resultDict.Add("MemberId", child.Id);
                        resultDict.Add("TargetName", child.Name);
                        resultDict.Add("Property", m_Property);

                        workflowResult.Result = resultDict;
                        OnStepExecuted(new WfStepResultEventArg(workflowResult));
                    }

                    // Recursion happens whether or not the child itself was changeable, so deeper
                    // members are still checked under a non-changeable parent.
                    if (child.HasChildren)
                    {
                        ExecuteRuleForMember(child, target, ruleAttributes);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value of the attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>empty if the attribute value is null.</returns>
        private string GetAttributeValue(ITiaObjectAttribute attribute)
        {
            // A null value becomes an empty string, so the rule engine receives an empty string
            // rather than null.
            if (null == attribute.Value)
            {
                return string.Empty;
            }
            return attribute.Value.ToString();
        }
    }
}
