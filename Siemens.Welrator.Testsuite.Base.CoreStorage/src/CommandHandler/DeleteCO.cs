namespace Siemens.Welrator.Testsuite.Base.CoreStorage.CommandHandler
{
  using System;
  using System.Collections;

  using Siemens.Automation.Basics;
  using Siemens.Automation.CommonServices;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Welrator.Testsuite.Common.Entity;
  using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

  /// <summary>
  ///     delete core objects command.
  /// </summary>
  class DeleteCO : BaseCommandHandler
  {
    #region Implementation of ICommandTarget

    /// <summary>
    /// Executes the command options: Delete
    /// </summary>
    /// <param name="command">Command object executed.</param>
    /// <returns>Command result data.</returns>
    protected override CommandResult OnExecute(ICommand command)
    {
      if(command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      if(command.CommandObjects == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }
      IList commandObjects = command.CommandObjects;

      bool allDeleted = false;
      if(commandObjects != null)
      {
        // Every object is deleted even after one fails. Success needs all of them to report
        // IsDeleted afterwards; an empty list counts as success.
        allDeleted = true;
        // Each command object must be an ICoreObject, or the loop throws an InvalidCastException.
        foreach(ICoreObject coreObject in commandObjects)
        {
          coreObject.Delete();
          allDeleted &= coreObject.IsDeleted;
        }
      }
      return new CommandResult(allDeleted ? CommandReturnCodes.Success : CommandReturnCodes.Fail);
    }
    /// <summary>
    /// Gets a value indicating whether the command is executable with the
    /// specified parameters. The method checks if the command execution operation
    /// is relevant in the current context given by the command parameters.
    /// </summary>
    /// <param name="command">Command to check.</param>
    /// <returns>
    /// true if the command is relevant in the current context.
    /// false if the command is not relevant in the current context.
    /// </returns>
    protected override bool OnIsResponsible(ICommand command)
    {
      if(command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // Only the delete command is handled here; the dispatcher also routes by this same id.
      return (command.CommandID == "Testsuite.Delete"); //$NON-NLS-1$
    }

    /// <summary>
    /// Updates the command user interface elements from within the method.
    /// </summary>
    /// <param name="command">Command object executed.</param>
    /// <param name="updateUi">Command UI update object.</param>
    protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
    {
      if(command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      if(updateUi == null)
      {
        throw new ArgumentNullException("updateUi"); //$NON-NLS-1$
      }

      updateUi.Enabled = this.OnIsResponsible(command);
      return true;
    }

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
      if(command == null)
        throw new ArgumentNullException("command");  //$NON-NLS-1$

      // The undo text is built only after a successful delete; a failed one leaves it empty. On
      // success, UndoDescription must be present and of that type, or the casts throw.
      var isSuccess = command.CommandResult.ReturnCode == CommandReturnCodes.Success;

      MultiLanguageString multiLanguageString =
        !isSuccess ? new MultiLanguageString(string.Empty) :
             new MultiLanguageString(((UndoDescription)command.Arguments["UndoDescription"]).ResourceId,
                                     ((UndoDescription)command.Arguments["UndoDescription"]).ResourceAssembly,
                                     ((UndoDescription)command.Arguments["UndoDescription"]).TypeName,
                                     (object[])(((UndoDescription)command.Arguments["UndoDescription"]).SupportedValues));

      tooltipText = multiLanguageString;
      simpleDescription = detailedDescription = multiLanguageString;
    }

    /// <summary>
    /// Gets the undo behavior for the command.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <returns>
    /// Undo stack behavior.
    /// </returns>
    protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
    {
      if(command == null)
        throw new ArgumentNullException("command"); //$NON-NLS-1$

      return TargetUndoBehavior.AttributeChange;
    }

    #endregion
  }
}
