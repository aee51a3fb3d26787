/*
 * Routes commands by CommandID to one of three handlers kept in a dictionary: import, execute and
 * export of test cases. The base command handler calls the On... overrides. The responsibility and
 * UI-update checks test for the key first. Execute, undo behavior and description index the
 * dictionary directly, so they expect a command that was already accepted. Execution is gated by a
 * license check for the listed IDs; the license checker is loaded through the command's working
 * context. As an IDlc the dispatcher is attached to a working context, can be cloned for another
 * context, and empties its handler table on PreDetach.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest;
using Siemens.Welrator.Testsuite.SystemTest.Openness.Constants;
using Siemens.Welrator.Testsuite.Openness.Exception;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler
{
  internal class OpennessCommandDispatcher : BaseCommandHandler, IDlc
  {
    /// <summary>
    /// Maps each command id to its handler; only the execute handler receives the semantic data
    /// provider.
    /// </summary>
    private readonly IDictionary<string, ICommandTarget> m_Container;
    /// <summary>
    /// The IDs that need a valid license before they run; at present these are the same three IDs
    /// that have handlers.
    /// </summary>
    private readonly List<string> m_APIListToLicenseCheck;

    public OpennessCommandDispatcher()
    {
      // Construction, including construction through Clone, throws when the target repository has
      // no semantic data provider.
      var semanticDataProvider = SystemTestTargetRepo.GetInstance.GetSemanticDataProvider
                                 ?? throw new InvalidOperationException("Target configuration not available");

      m_Container = new Dictionary<string, ICommandTarget>
      {
        { OpennessCommandId.ImportOpennessTestcase, new ImportTestcase() },
        { OpennessCommandId.ExecuteTestcase, new ExecuteTestcase(semanticDataProvider) },
        { OpennessCommandId.ExportOpennessTestcase, new ExportTestcase() }
      };

      // Register Ext API's which require license check.
      m_APIListToLicenseCheck = new List<string>
      {
        OpennessCommandId.ImportOpennessTestcase,
        OpennessCommandId.ExecuteTestcase,
        OpennessCommandId.ExportOpennessTestcase
      };
    }

    protected override bool OnIsResponsible(ICommand command)
    {
      if (command == null)
        throw new ArgumentNullException("command");

      if (string.IsNullOrEmpty(command.CommandID))
        throw new ArgumentException("CommandID is NULL");

      // A command is accepted only when its ID has a handler and that handler also accepts it.
      return m_Container.ContainsKey(command.CommandID) &&
             m_Container[command.CommandID].IsResponsible(command);
    }

    protected override bool OnUpdateCommandUi(ICommand command,
                                                 ICommandUIUpdate updateUi)
    {
      if (command == null)
        throw new ArgumentNullException("command");

      if (updateUi == null)
        throw new ArgumentNullException("updateUi");

      if (string.IsNullOrEmpty(command.CommandID))
        throw new ArgumentException("CommandID is NULL");

      // The result is assigned to updateUi.Enabled and also returned, so an unknown ID disables
      // the UI element.
      return updateUi.Enabled = m_Container.ContainsKey(command.CommandID) &&
                                   m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
    }

    protected override CommandResult OnExecute(ICommand command)
    {
      if (command == null)
        throw new ArgumentNullException("command");

      if (string.IsNullOrEmpty(command.CommandID))
        throw new ArgumentException("CommandID is NULL");

      // The license check runs first; any result other than Executed is returned without calling
      // the handler.
      var licenseCheckResult = LicenseCheck(command);
      if (licenseCheckResult.ReturnCode != CommandReturnCodes.Executed)
        return licenseCheckResult;
      // An ID that has no handler throws KeyNotFoundException here, and so does any ID after
      // PreDetach.
      return m_Container[command.CommandID].Execute(command);
    }

    protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
    {
      if (command == null)
        throw new ArgumentNullException("command");

      if (string.IsNullOrEmpty(command.CommandID))
        throw new ArgumentException("CommandID is NULL");

      // Indexes the dictionary directly, with the same KeyNotFoundException for unknown IDs.
      return m_Container[command.CommandID].GetUndoBehavior(command);
    }

    protected override void OnGetDescription(ICommand command,
                                                out MultiLanguageString simpleDescription,
                                                out MultiLanguageString detailedDescription,
                                                out MultiLanguageString tooltipText)
    {
      if (command == null)
        throw new ArgumentNullException("command");

      if (string.IsNullOrEmpty(command.CommandID))
        throw new ArgumentException("CommandID is NULL");

      m_Container[command.CommandID].GetDescription(command,
                                                    out simpleDescription,
                                                    out detailedDescription,
                                                    out tooltipText);
    }

    public bool Attach(IWorkingContext workingContext)
    {
      // Attaching only stores the context; it returns true whenever the context is non-null.
      WorkingContext = workingContext ?? throw new ArgumentNullException(nameof(workingContext));
      return true;
    }

    public void PostAttach()
    {
    }

    public IDlc Clone(IWorkingContext workingContext)
    {
      // Returns a new instance with its own handler table, bound to the given working context.
      var context = workingContext ?? throw new ArgumentNullException(nameof(workingContext));
      // The context is set through the private setter, so the clone does not pass through Attach.
      return new OpennessCommandDispatcher { WorkingContext = context };
    }

    /// <summary>
    /// Unloading is never blocked.
    /// </summary>
    public PreDetachResults CanUnload => PreDetachResults.OK;

    public string ClassName => GetType().FullName;

    public IWorkingContext WorkingContext { get; private set; }

    public void PreDetach()
    {
      // After this, OnIsResponsible returns false for every command, and execute, undo and
      // description lookups throw.
      m_Container.Clear();
    }

    public void Detach()
    {
    }

    /// <summary>
    /// License check for Ext APIs.
    /// </summary>
    private CommandResult LicenseCheck(ICommand command)
    {
      if (string.IsNullOrEmpty(command.CommandID))
      {
        throw new ArgumentException("CommandID is NULL");
      }

      if (command.WorkingContext == null)
      {
        throw new ArgumentException("WorkingContext");
      }

      // Because of the short-circuit &&, an ID that is not in the list returns Executed without
      // loading the checker. For example, ExecuteTestcase with a checker that reports no valid
      // license returns the license-not-found result. The cast throws if the loaded object is not
      // an ILicenseChecker.
      return m_APIListToLicenseCheck.Contains(command.CommandID) &&
             !((ILicenseChecker)command.WorkingContext.DlcManager
               .Load("Testsuite.LicenseChecker")).HasValidLicense_WithoutFeedback()
        ? new ShowException().LicenseNotFoundException()
        : new CommandResult(CommandReturnCodes.Executed);
    }
  }
}
