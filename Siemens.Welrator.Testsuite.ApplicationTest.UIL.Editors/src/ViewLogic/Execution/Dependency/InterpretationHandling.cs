/*
 * Connects a testcase interpreter to a PLC runtime while a testcase runs. StartInterpreter
 * attaches four handlers to the interpreter's events and starts interpretation; from then on the
 * interpreter drives PLC writes, reads, executions and step completion through those callbacks.
 * Read callbacks turn validated PLC values into assert results, which are queued for the test
 * result window and also gathered into the current step's log entry. When a step finishes, both
 * collections are published and reset, together with m_StepExecutionResult, which carries an
 * execute step's outcome into that publishing. Each callback updates progress and, once cancel is
 * requested, flushes pending asserts and throws OperationCanceledException.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Resources = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency.Validation;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Runtime = Siemens.Welrator.Testsuite.ApplicationTest.Runtime;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
  internal class InterpretationHandling
  {
    private readonly TestResultLogger m_TestResultTabLogger;
    private ITestcaseInterpreter m_TestcaseInterpreter;
    private readonly Runtime.Public.IPlcRuntime m_PlcRuntime;
    /// <summary>
    /// Asserts read during the current step that are not yet shown in the test result window;
    /// cleared after each publish.
    /// </summary>
    private readonly List<AssertResult> m_AssertPublishPending; 

    private readonly IProgress m_VerificationProgress;
    private readonly IMessageCell m_ActiveTestcaseCell;
    private readonly LogFileHandling m_LogFileHandling;
    /// <summary>
    /// Log entry for the current step. An empty StepName means no entry has been started for this
    /// step; after each log file write it is replaced by a fresh, empty instance.
    /// </summary>
    internal LogResult StepLogResult { get; private set; }
    private readonly Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses.DataValueConverter m_ValueConverter;

    /// <summary>
    /// Every argument is required. verificationProgress is passed by ref, but only its value at
    /// construction is stored, so a later reassignment by the caller is not seen here.
    /// </summary>
    internal InterpretationHandling(Runtime.Public.IPlcRuntime plcRuntime, TestResultLogger testResultTabLogger, IMessageCell testcaseCell, LogFileHandling logFileHandling, ref IProgress verificationProgress)
    {
      if (plcRuntime == null) throw new ArgumentNullException(nameof(plcRuntime));
      if (testResultTabLogger == null)
        throw new ArgumentNullException(nameof(testResultTabLogger));
      if (testcaseCell == null)
        throw new ArgumentNullException(nameof(testcaseCell));
      if (logFileHandling == null)
        throw new ArgumentNullException(nameof(logFileHandling));
      if (verificationProgress == null)
        throw new ArgumentNullException(nameof(verificationProgress));
      m_PlcRuntime = plcRuntime;
      m_TestResultTabLogger = testResultTabLogger;
      m_ActiveTestcaseCell = testcaseCell;
      m_AssertPublishPending = new List<AssertResult>();
      StepLogResult = new LogResult();
      m_LogFileHandling = logFileHandling;
      m_VerificationProgress = verificationProgress;
      m_ValueConverter = new Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses.DataValueConverter();
    }

    internal void StartInterpreter(IResolver dlcResolver, ApplicationTestLogic logicInstance)
    {
      if (dlcResolver == null) throw new ArgumentNullException(nameof(dlcResolver));
      if (logicInstance == null) throw new ArgumentNullException(nameof(logicInstance));

      m_VerificationProgress.Update(new UpdateParameters
      {
        Text = string.Format(Resources.Editor.Progress_TestcaseExecution, Resources.Editor.Label_Testcases)
      });
      // Cancellation is checked before any handler is attached, so no pending asserts can exist
      // yet and nothing needs flushing.
      if (m_VerificationProgress.IsCancelRequested) throw new OperationCanceledException();
      // Must be set before Interpret, because HandleCancelling reads the testcase name from it in
      // every handler and the assert navigators point into it.
      ActiveTestcaseBrowsable = logicInstance.TestcaseBrowsable;
      m_TestcaseInterpreter = dlcResolver.Get<ITestcaseInterpreter>();

      m_TestcaseInterpreter.WriteToPlcHandler += TestcaseInterpreter_WriteToPlcHandler; 
      m_TestcaseInterpreter.ReadFromPlcHandler += TestcaseInterpreter_ReadFromPlcHandler;       
      m_TestcaseInterpreter.ExecutePlcHandler += TestcaseInterpreter_ExecutePlcHandler; 
      m_TestcaseInterpreter.StepExecutionFinished += TestcaseInterpreter_StepExecutionFinished;

      m_TestcaseInterpreter.Interpret(logicInstance.LogicalRoot, logicInstance.SemanticData.VariableCollection);
    }

    /// <summary>
    /// The mode decides both the runtime mode and how RunValue is converted: SetRunValue gives Set
    /// with an unsigned integer value, and ExecuteRuntimeProfile gives Cycle with a time value. Any
    /// other mode runs with a default ExecutionMode.
    /// </summary>
    private void TestcaseInterpreter_ExecutePlcHandler(PlcExecuteEventArgs args)
    {
      // Clears the previous execute step's result so no conditional status carries over into this
      // one.
      m_StepExecutionResult = null;
      string stepInformation = m_TestcaseInterpreter.StepInformation.Text;
      HandleCancelling(string.Format(Resources.Editor.Progress_StepExecution_InProgress, stepInformation));
      var executionMode = new Runtime.Public.ExecutionMode();
      var executionStatus = ConditionalExecutionStatus.Default;
      if (args.PlcExecutionMode == Welrator.Testsuite.ApplicationTest.Interpreter.Public.Enums.PlcExecutionModes.SetRunValue)
      {
        executionMode.Mode = Runtime.Utilities.RunMode.Set;
        // The run value is the cycle count for Set mode and the run time in milliseconds for Cycle
        // mode.
        executionMode.Value = m_ValueConverter.GetStandardValue(args.RunValue, DataType.UInt).ToString();
        // A conditional run records its parameters and the status returned by the runtime, then
        // reads back the condition member. It returns early so the plain Execute below is not also
        // run.
        if (args.RunConditionalParams != null)
        {
          m_PlcRuntime.Execute(executionMode, args.RunConditionalParams, out executionStatus);
          m_StepExecutionResult = new StepExecutionResult(false, args.RunConditionalParams, executionStatus);
          GetConditionalParamValue();
          return;
        }        
      }
      else if (args.PlcExecutionMode == Welrator.Testsuite.ApplicationTest.Interpreter.Public.Enums.PlcExecutionModes.ExecuteRuntimeProfile)
      {
        executionMode.Mode = Runtime.Utilities.RunMode.Cycle;
        executionMode.Value = m_ValueConverter.GetStandardValue(args.RunValue, DataType.Time).ToString();  
      }

      // Even a plain run records a result, so publishing at step end finds a non-null,
      // non-conditional outcome.
      m_StepExecutionResult = new StepExecutionResult(false, null, ConditionalExecutionStatus.Default);
      m_PlcRuntime.Execute(executionMode);
    }

    private void TestcaseInterpreter_ReadFromPlcHandler(PlcMemberInformationOutputArgs args)
    {
      string stepInformation = m_TestcaseInterpreter.StepInformation.Text;
      HandleCancelling(string.Format(Resources.Editor.Progress_StepExecution_InProgress, stepInformation));
      // Chooses a validator by assert behavior: IgnoreOrder checks a single expected value and
      // NotMandatory checks several. Any other behavior is rejected with an ArgumentException.
      var validatorTypes = new Dictionary<AssertBehavior, Func<PlcMemberInformationOutputArgs, IAssertValidator>>
      {
        { AssertBehavior.IgnoreOrder, outputArgs => new SingleExpectedValueValidator(outputArgs, m_PlcRuntime)},
        { AssertBehavior.NotMandatory, outputArgs => new MultipleExpectedValueValidator(outputArgs, m_PlcRuntime)}
      };
      if (!validatorTypes.ContainsKey(args.AssertBehavior))
      {
        throw new ArgumentException("Validation behavior not defined");
      }

      var validator = validatorTypes[args.AssertBehavior](args);
      var assertStatus = validator.CompareValue() ? AssertStatus.Success : AssertStatus.Failure;

      // Actual and expected values are first turned into strings with the invariant culture, then
      // formatted for the member's data type, so the display does not depend on the machine's
      // culture.
      var actualValue = m_ValueConverter.GetOutputValueFormat(Convert.ToString(validator.ActualValue, CultureInfo.InvariantCulture), args.PlcMemberDataType);
      var expectedValues = validator.ExpectedValues.Select(x => m_ValueConverter.GetOutputValueFormat(Convert.ToString(x, CultureInfo.InvariantCulture), args.PlcMemberDataType)).ToArray();
      var assertMsgId = GetFeedBackMessageId(assertStatus, validator.AssertType);

      var assertResult = new AssertResult()
      {
        ActualValue = actualValue,
        ExpectedValue = expectedValues,
        PlcMemberName = args.PlcMemberName,
        FeedbackMessageId = assertMsgId,
        AssertType = validator.AssertType,
        AssertStatus = assertStatus
      };

      // The same AssertResult instance goes into both the pending queue and the step log. The
      // navigator that ManageLogResults assigns therefore replaces the one set here.
      AddAssertResultToPublishQueue(assertResult);
      m_TestResultTabLogger.SetSummaryText();
      ManageLogResults(m_TestcaseInterpreter.StepInformation, m_TestcaseInterpreter.AssertInformation, assertResult);   
    }

    /// <summary>
    /// Returns a resource key for the message cell. For example, Failure with an InRange assert
    /// gives "Error_AssertFailure_InRange_MessageCell", and Success with any other assert type
    /// gives "Success_AssertPass_MessageCell".
    /// </summary>
    private string GetFeedBackMessageId(AssertStatus assertStatus, Welrator.Testsuite.Common.ParserServiceLibrary.Enums.AssertTypes assertType)
    {
      if (assertStatus == AssertStatus.Success)
      {
        return assertType != Welrator.Testsuite.Common.ParserServiceLibrary.Enums.AssertTypes.InRange
          ? "Success_AssertPass_MessageCell"
          : "Success_AssertPass_InRange_MessageCell";       
      }

      return assertType != Welrator.Testsuite.Common.ParserServiceLibrary.Enums.AssertTypes.InRange
        ? "Error_AssertFailure_MessageCell"
        : "Error_AssertFailure_InRange_MessageCell";          
    }

    /// <summary>
    /// Reads the conditional member's current value after a conditional execution. The value is
    /// created empty and filled by ReadTag; if the read fails, ActualValue stays unchanged.
    /// </summary>
    private void GetConditionalParamValue()
    {
      if (m_StepExecutionResult?.RunParams == null)
        return;

      var plcMember = new Runtime.Public.MemberInformation
      {
        Name = m_StepExecutionResult.RunParams.PlcMemberName,
        Value = new Runtime.MemberValue(m_StepExecutionResult.RunParams.PlcMemberDataType, null)
      };

      if (m_PlcRuntime.ReadTag(ref plcMember))
        m_StepExecutionResult.ActualValue = plcMember.Value.Value;
    }

    private void TestcaseInterpreter_WriteToPlcHandler(PlcMemberInformationInputArgs args)
    {
      // StepInformation may be null in this handler. The progress detail is then empty instead of
      // a formatted step text.
      string stepInformation = m_TestcaseInterpreter.StepInformation?.Text;
      HandleCancelling(stepInformation == null ? string.Empty : string.Format(Resources.Editor.Progress_StepExecution_InProgress, stepInformation));

      // A null value skips the write, but the cancel check above has already run.
      if (args.PlcMemberValue == null)
        return;
      var plcMember = new Runtime.Public.MemberInformation
      {
        Name = args.PlcMemberName,
        Value = new Runtime.MemberValue(args.PlcMemberDataType, m_ValueConverter.GetStandardValue(args.PlcMemberValue, args.PlcMemberDataType))
      };

      m_PlcRuntime.WriteTag(plcMember);
    }    

    /// <summary>
    /// Cancellation is not checked here, so a finishing step always publishes its results. The test
    /// result window is updated first, then the log file. The result is cleared last so the next
    /// step starts without it.
    /// </summary>
    private void TestcaseInterpreter_StepExecutionFinished()
    {
      string stepInformation = m_TestcaseInterpreter.StepInformation.Text;
      HandleCancelling(string.Format(Resources.Editor.Progress_StepExecution_Finishing, stepInformation), false);
      PublishPendingAssertResultInTestResult();
      PublishPendingAssertResultInLogs();
      m_StepExecutionResult = null;
    }

    /// <summary>
    /// The cancel path passes true to skip publishing when nothing is pending. A normal step end
    /// publishes even an empty list; All returns true on an empty list, so a step with no asserts
    /// counts as all passed.
    /// </summary>
    private void PublishPendingAssertResultInTestResult(bool publishCheckRequired = false)
    {
      if(publishCheckRequired && !m_AssertPublishPending.Any())
        return;

      if (m_StepExecutionResult == null)
      {
        m_StepExecutionResult = new StepExecutionResult(false, null, ConditionalExecutionStatus.Default);
      }

      m_StepExecutionResult.AllAssertPassed = m_AssertPublishPending.All(result => result.AssertStatus == AssertStatus.Success);
      m_TestResultTabLogger.LogAssertResultsInTestResultWindow(m_ActiveTestcaseCell, ActiveTestcaseBrowsable, m_TestcaseInterpreter.StepInformation, m_AssertPublishPending, m_StepExecutionResult);
      m_AssertPublishPending.Clear();
    }

    /// <summary>
    /// Set by StartInterpreter and used for progress text and for the assert navigators.
    /// </summary>
    internal IBrowsable ActiveTestcaseBrowsable;

    private void AddAssertResultToPublishQueue(AssertResult assertResult)
    {
      assertResult.LocationNavigator = new ErrorLocationNavigator(ActiveTestcaseBrowsable, m_TestcaseInterpreter.AssertInformation, assertResult.PlcMemberName);
      m_AssertPublishPending.Add(assertResult);       
    }
    
    /// <summary>
    /// If no assert was read during the step, StepName is still empty. An entry is then built from
    /// the step's text and line with an empty assert list, so the step is still logged. Resetting
    /// afterwards marks the next step as not yet started.
    /// </summary>
    private void PublishPendingAssertResultInLogs()
    {
      if (String.IsNullOrEmpty(StepLogResult.StepName))
      {
        var stepName = m_TestcaseInterpreter.StepInformation.Text;
        StepLogResult = new LogResult()
        {
          StepName = stepName,
          StepLineNumber = m_TestcaseInterpreter.StepInformation.LineNumber,
          AssertResults = new List<AssertResult>()
        };
      }

      if (m_StepExecutionResult == null)
      {
        m_StepExecutionResult = new StepExecutionResult(false, null, ConditionalExecutionStatus.Default);
      }

      m_LogFileHandling.UpdateLogFile(StepLogResult, m_StepExecutionResult);
      StepLogResult = new LogResult();
    }

    /// <summary>
    /// Creates the step's log entry when its first assert arrives and appends each later assert to
    /// that same entry.
    /// </summary>
    private void ManageLogResults(PLINode stepNode, PLINode assertNode, AssertResult assertResult)
    {
      var isStepExists = !String.IsNullOrEmpty(StepLogResult.StepName);
      StepLogResult = isStepExists ? StepLogResult :
        new LogResult()
        {
          StepName = stepNode.Text,
          StepLineNumber = stepNode.LineNumber,
          AssertResults = new List<AssertResult>()
        };

      // The navigator opens the testcase with the "Application.EditObject" command at the assert's
      // line number.
      assertResult.LocationNavigator = LocationNavigatorUtility.GetLocationNavigator(ActiveTestcaseBrowsable,
        "Application.EditObject",
        new NameObjectCollection { { "Goto.LineNumber", assertNode.LineNumber } },
        assertResult.PlcMemberName);

      StepLogResult.AssertResults.Add(assertResult);
    }

    private StepExecutionResult m_StepExecutionResult;
    /// <summary>
    /// Updates progress with the testcase name and the given detail. When checking is enabled and
    /// cancel is requested, it sends pending asserts to the test result window and then throws. The
    /// log file is not written on this path.
    /// </summary>
    private void HandleCancelling(string detailText, bool cancelCheckRequired = true)
    {
      m_VerificationProgress.Update(new UpdateParameters
      {
        Text = string.Format(Resources.Editor.Progress_TestcaseExecution, ActiveTestcaseBrowsable.GetService<Base.BL.DomainLogic.Internal.IDomainObject>().Name),
        DetailedText = detailText
      });

      if (cancelCheckRequired && m_VerificationProgress.IsCancelRequested)
      {
        PublishPendingAssertResultInTestResult(true);
        throw new OperationCanceledException();
      }
    }

    /// <summary>
    /// Returns without action if StartInterpreter never resolved an interpreter. Otherwise it
    /// detaches the same four handlers that StartInterpreter attached.
    /// </summary>
    internal void DisposeInterpreterEvent()
    {
      if (m_TestcaseInterpreter == null)
        return;
      m_TestcaseInterpreter.WriteToPlcHandler -= TestcaseInterpreter_WriteToPlcHandler;
      m_TestcaseInterpreter.ReadFromPlcHandler -= TestcaseInterpreter_ReadFromPlcHandler;
      m_TestcaseInterpreter.ExecutePlcHandler -= TestcaseInterpreter_ExecutePlcHandler;
      m_TestcaseInterpreter.StepExecutionFinished -= TestcaseInterpreter_StepExecutionFinished;

    }
  }
}
