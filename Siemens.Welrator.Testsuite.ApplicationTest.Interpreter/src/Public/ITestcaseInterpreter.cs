using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Automation.CommonServices.TextEditor.Tree;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public
{
  /// <summary>
  /// This delegate is used to notify when read information from Plc.
  /// </summary>
  public delegate void ReadInformationFromPlc( PlcMemberInformationOutputArgs args );

  /// <summary>
  /// This delegate is used to notify when write information to Plc.
  /// </summary>
  public delegate void WriteInformationToPlc( PlcMemberInformationInputArgs args );

  /// <summary>
  /// This delegate is used to notify when the Plc is to be executed.
  /// </summary>
  public delegate void ExecutePlc( PlcExecuteEventArgs args );

  /// <summary>
  /// This delegate is used to notify when Step execution is completed.
  /// </summary>
  public delegate void StepExecutionFinished();

  /// <summary>
  /// Hosts should subscribe to the events before calling Interpret, because an event raised with no
  /// subscriber reaches no handler.
  /// </summary>
  public interface ITestcaseInterpreter
  {
    /// <summary>
    /// This method is used as interface to start parsing 
    /// </summary>
    /// <param name="logicalRootNode">logical root node</param>
    /// <param name="plcMembers">list of plc members</param> 
    void Interpret( PLINode logicalRootNode, List<VariableDetails> plcMembers );

    /// <summary>
    /// Property for step information
    /// </summary>
    PLINode StepInformation
    {
      // Read-only for hosts. During a step it holds the latest identifier node seen, so handlers
      // can use it to name the running step.
      get;
    }


    /// <summary>
    /// Property for Assert information
    /// </summary>
    PLINode AssertInformation
    {
      // Read-only for hosts; it gives assert handlers access to the assert node behind the current
      // read request.
      get;
    }

    /// <summary>
    /// Event used to notify that information is to be written to the Plc.
    /// Specific information about the data is located within input args.
    /// </summary>
    event WriteInformationToPlc WriteToPlcHandler;

    /// <summary>
    /// Event used to notify that information is to be read from the Plc.
    /// Specific information about the data is located within output args.
    /// </summary>
    event ReadInformationFromPlc ReadFromPlcHandler;

    /// <summary>
    /// Event delegate used to Execute plc
    /// </summary>
    event ExecutePlc ExecutePlcHandler;

    /// <summary>
    /// Event delegate used to notify when Step execution is completed.
    /// </summary>
    event StepExecutionFinished StepExecutionFinished;
  }
}
