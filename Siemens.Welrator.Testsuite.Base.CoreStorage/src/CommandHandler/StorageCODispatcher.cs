namespace Siemens.Welrator.Testsuite.Base.CoreStorage.CommandHandler
{
  using System;
  using System.Collections.Generic;
  #region Using Directives

  using Siemens.Automation.Basics;
  using Siemens.Automation.CommonServices;
  using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

  #endregion

  /// <summary>
  /// storage commands handler.
  /// </summary>
  public class StorageCODispatcher : BaseCommandHandler, IDlc
  {
    /// <summary>container for the commands</summary>
    private readonly Dictionary<string, ICommandTarget> m_Container;

    /// <summary>
    /// constructor
    /// </summary>
    public StorageCODispatcher()
    {
      // Keys match command ids exactly and case-sensitively. Create and Paste get separate
      // CreateCO instances. A new command needs an entry here, and its handler must also accept
      // the id in its own responsibility check.
      this.m_Container = new Dictionary<string, ICommandTarget>
      {
        {"Testsuite.Create", new CreateCO()}, //$NON-NLS-1$
        {"Testsuite.Paste", new CreateCO()}, //$NON-NLS-1$
        {"Testsuite.Delete", new DeleteCO()}, //$NON-NLS-1$
        {"Testsuite.Update", new UpdateCO()} //$NON-NLS-1$

      };
    }

    #region Methods

    /// <Method>
    /// <name>
    /// IsResponsible
    /// </name>
    /// <spec>
    /// bool IsResponsible(ICommand command);
    /// </spec>
    /// <description>
    /// Gets a value indicating whether the ICommandTarget is responsible to execute the command 
    /// with the specified parameters.
    /// Returns true if the ICommandTarget is able to execute a command with the specified parameters, 
    /// false otherwise.
    /// </description>
    /// </Method>
    /// <summary>
    /// Gets a value indicating whether the command is executable with the
    /// specified parameters. The method checks if the command execution operation
    /// is relevant in the current context given by the command parameters.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <returns>
    /// true if the command is relevant in the current context.
    /// false if the command is not relevant in the current context.
    /// </returns>
    protected override bool OnIsResponsible(ICommand command)
    {
      if (command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // Responsibility needs both a registered id and agreement from the registered handler.
      return this.m_Container.ContainsKey(command.CommandID)
             && this.m_Container[command.CommandID].IsResponsible(command);
    }

    /// <Method>
    /// <name>
    /// UpdateCommandUI
    /// </name>
    /// <spec>
    /// bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI);
    /// </spec>
    /// <description>
    /// Updates the command UI elements from within the method using given ICommandUIUpdate instance.
    /// Returns true if successfull, false otherwise.
    /// </description>
    /// </Method>
    /// <summary>
    /// Updates the command user interface elements from within the method.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <param name="updateUi">Command UI update instance.</param>
    protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
    {
      if (command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      if (updateUi == null)
      {
        throw new ArgumentNullException("updateUi"); //$NON-NLS-1$
      }

      // For unregistered ids this returns false and leaves updateUi untouched.
      return this.m_Container.ContainsKey(command.CommandID)
             && this.m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
    }

    /// <Method>
    /// <name>
    /// Execute
    /// </name>
    /// <spec>
    /// CommandResult Execute(ICommand command);
    /// </spec>
    /// <description>
    /// Executes the given command using command arguments given with the ICommand object.
    /// Returns CommandResult with execution results.
    /// </description>
    /// </Method>
    /// <summary>
    /// Executes this handler command instance. The ICommand instance should
    /// provide any data required for the execution.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <returns>Command result data.</returns>
    protected override CommandResult OnExecute(ICommand command)
    {
      if (command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // A null CommandID throws from Trim before this check. A blank or whitespace-only id is
      // rejected as an argument error.
      if (string.IsNullOrEmpty(command.CommandID.Trim()))
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // Execution dispatches on the id alone and does not call IsResponsible first. Unknown ids
      // end with Fail instead of throwing.
      if (this.m_Container.ContainsKey(command.CommandID))
      {
        return this.m_Container[command.CommandID].Execute(command);
      }
      return new CommandResult(CommandReturnCodes.Fail);
    }

    /// <Method>
    /// <name>
    /// OnGetDescription
    /// </name>
    /// <spec>
    /// void OnGetDescription(
    /// ICommand command, out MultiLanguageString description,
    /// out MultiLanguageString oDetailedDescription, out MultiLanguageString tooltipText);
    /// </spec>
    /// <description>
    /// Returns the description of the command object with specified parameters.
    /// </description>
    /// </Method>
    /// <summary>
    /// Gets the parameters for the command undo operation.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <param name="simpleDescription">Undo stack simple description .</param>
    /// <param name="detailedDescription">Undo stack detailed description </param>
    /// <param name="tooltipText">Undo stack tool tip description.</param>
    protected override void OnGetDescription(
      ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription,
      out MultiLanguageString tooltipText)
    {
      if (command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      if (string.IsNullOrEmpty(command.CommandID.Trim()))
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // The out parameters get empty defaults first, so they are assigned even for unknown ids.
      // A handler assigns them again.
      simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(string.Empty);

      if (this.m_Container.ContainsKey(command.CommandID))
      {
        this.m_Container[command.CommandID].GetDescription(
          command, out simpleDescription, out detailedDescription, out tooltipText);
      }
    }

    /// <Method>
    /// <name>
    /// OnGetUndoBehavior
    /// </name>
    /// <spec>
    /// TargetUndoBehavior OnGetUndoBehavior(ICommand command);
    /// </spec>
    /// <description>
    /// Returns undo behavior of the command object with specified parameters.
    /// </description>
    /// </Method>
    /// <summary>
    /// Gets the undo behavior for the command.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <returns>
    /// Undo stack behavior.
    /// </returns>
    protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
    {
      if (command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      if (string.IsNullOrEmpty(command.CommandID.Trim()))
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // Unknown ids get no undo behavior rather than an exception.
      if (!this.m_Container.ContainsKey(command.CommandID))
        return TargetUndoBehavior.None;

      return this.m_Container[command.CommandID].GetUndoBehavior(command);
    }

    #endregion

    #region IDLC

    /// <Attribute>
    /// <name> WorkingContext </name>
    /// <type> IWorkingContext </type>
    /// <description>
    /// An instance of relative IWorkingContext.
    /// </description>
    /// </Attribute>
    public IWorkingContext WorkingContext { get; private set; }

    /// <Method>
    /// <name>
    /// Attach
    /// </name>
    /// <spec>
    /// bool Attach(IWorkingContext workingContext)
    /// </spec>
    /// <description>
    /// Attaches the DLC to the working context
    /// </description>
    /// </Method>
    /// <summary>
    /// Attaches the DLC to the working context
    /// </summary>
    /// <param name="workingContext">The new working context</param>
    /// <returns>Operation succeeded</returns>
    public bool Attach(IWorkingContext workingContext)
    {
      if (workingContext == null)
      {
        throw new ArgumentNullException("workingContext"); //$NON-NLS-1$
      }

      // Only the working context is kept; the registered handlers hold no reference to it.
      this.WorkingContext = workingContext;

      return true;
    }

    /// <Method>
    /// <name>
    /// PostAttach
    /// </name>
    /// <spec>
    /// void PostAttach()
    /// </spec>
    /// <description>
    /// Final operations after the plugin has already been attached.
    /// </description>
    /// </Method>
    /// <summary>
    /// Indicates that the DLC shall do nothing at this time
    /// </summary>
    /// <remarks>The main purpose of this method is to break chicken&amp;egg situation
    /// when DLCs are interconnected with interfaces (get.Load created endless loop
    /// for a DLC from another)
    /// </remarks>
    public void PostAttach()
    {
    }

    /// <Method>
    /// <name>
    /// PreDetach
    /// </name>
    /// <spec>
    /// void PreDetach()
    /// </spec>
    /// <description>
    /// Indicates that the DLC shall disconnect all references
    /// to this or other DLCs
    /// </description>
    /// </Method>
    /// <summary>
    /// Indicates that the DLC shall disconnect all references
    /// to this or other DLCs
    /// </summary>
    public void PreDetach()
    {
    }

    /// <Method>
    /// <name>
    /// Detach
    /// </name>
    /// <spec>
    /// void Detach()
    /// </spec>
    /// <description>
    /// Detaches the DLC from the working context
    /// </description>
    /// </Method>
    /// <summary>
    /// Detaches the DLC from the working context
    /// </summary>
    /// <remarks>
    /// Any reference to the previous working context, that is references
    /// to result of <see cref="Automation.Basics.IDlcManager.Get"/> calls, should be released if any
    /// is retained.
    /// </remarks>
    public void Detach()
    {
    }

    /// <Method>
    /// <name>
    /// Clone
    /// </name>
    /// <spec>
    /// IDlc Clone(IWorkingContext workingContext)
    /// </spec>
    /// <description>
    /// Clones the given DLC to the new working context
    /// </description>
    /// </Method>
    /// <summary>
    /// Clones the given DLC to the new working context
    /// </summary>
    /// <param name="workingContext">Destination working context</param>
    /// <returns>Cloned DLC</returns>
    public IDlc Clone(IWorkingContext workingContext)
    {
      if (workingContext == null)
      {
        throw new ArgumentNullException("workingContext"); //$NON-NLS-1$
      }

      // Clone returns this same instance, so the handler table is shared with every context it is
      // cloned to.
      this.WorkingContext = workingContext;

      return this;
    }

    /// <Attribute>
    /// <name> CanUnload </name>
    /// <type> PreDetachResults </type>
    /// <description>
    /// Specifies, wether the DLC can be unloaded at run time
    /// </description>
    /// </Attribute>
    /// <summary>
    /// Specifies, wether the DLC can be unloaded at run time
    /// </summary>
    public PreDetachResults CanUnload
    {
      get
      {
        return PreDetachResults.Unloadable;
      }
    }

    /// <Attribute>
    /// <name> ClassName </name>
    /// <type> string </type>
    /// <description>
    /// Class name of the DLC.
    /// </description>
    /// </Attribute>
    /// <summary>
    /// Qualified name of the DLC class
    /// </summary>
    public string ClassName
    {
      get
      {
        return this.GetType().FullName;
      }
    }

    #endregion
  }
}
