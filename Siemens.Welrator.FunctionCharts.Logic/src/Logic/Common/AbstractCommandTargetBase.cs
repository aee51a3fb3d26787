using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  /// <summary>
  /// Defines a base class for command targets.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix",
    Justification = "<TBSfuncloc>")]
  public abstract class AbstractCommandTargetBase : AbstractDlcBase, ICommandTarget
  {
    /// <summary>
    /// Checks, whether the command is the responsibility of the command target.
    /// </summary>
    /// <param name="command">The command to check.</param>
    /// <returns><c>True</c> when the command is for this command target, <c>false</c> when not.</returns>
    public abstract bool IsResponsible(ICommand command);

    /// <summary>
    /// Updates the state of the target's command using the context supplied in the ICommandUIUpdate parameter.
    /// </summary>
    /// <param name="command">The command to update.</param>
    /// <param name="updateUi">The UI interface to update.</param>
    /// <returns><c>True</c> when the state of the command was updated, <c>false</c> when not.</returns>
    public abstract bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi);

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="command">The command to execute.</param>
    /// <returns>The <see cref="CommandResult"/>.</returns>
    public abstract CommandResult Execute(ICommand command);

    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractCommandTargetBase"/> class.
    /// </summary>
    protected AbstractCommandTargetBase()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractCommandTargetBase"/> class.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    protected AbstractCommandTargetBase(IWorkingContext workingContext)
      : base(workingContext)
    {
    }

    /// <summary>
    /// Returns a description for the specified command, e.g. for the undo stack.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="simpleDescription">The description used in the undo stack.</param>
    /// <param name="detailedDescription">The description used in the Edit to context menu.</param>
    /// <param name="tooltipText">The tooltip text.</param>
    public virtual void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
    {
      // Precedence: the explicit "UndoText" argument, then GetDefaultUndoText, then the command
      // id. A null command leaves both descriptions null.
      MultiLanguageString undoText = null;
      if (command != null)
      {
        object dummy = command.Arguments != null ? command.Arguments["UndoText"] : null;
        if (dummy != null)
        {
          // A value that is not a MultiLanguageString is converted through its string form.
          undoText = dummy as MultiLanguageString;
          if (undoText == null)
            undoText = dummy.ToString();
        }
        else
        {
          undoText = GetDefaultUndoText(command);
          if (undoText == null)
            undoText = command.CommandID;
        }
      }
      simpleDescription = undoText;
      detailedDescription = undoText;
      // No tooltip is ever supplied.
      tooltipText = null;
    }

    /// <summary>
    /// Returns a macro to be executed after the target has finished executing the command or <c>null</c>.
    /// </summary>
    /// <param name="command">The command.</param>
    public virtual string CreateMacro(ICommand command)
    {
      return null;
    }

    /// <summary>
    /// Returns the undo behavior of the settings change command.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>The <see cref="TargetUndoBehavior"/>.</returns>
    public virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
    {
      return TargetUndoBehavior.Native;
    }

    /// <summary>
    /// Sets the undo text.
    /// </summary>
    /// <param name="command">The command to set the argument for.</param>
    /// <param name="undoText">The undo text.</param>
    protected static void SetUndoText(ICommand command, MultiLanguageString undoText)
    {
      if (command != null)
      {
        // Creates the argument collection if it is missing, so setting the text works on a command
        // that has no arguments.
        NameObjectCollection nameObjectCollection = command.Arguments;
        if (nameObjectCollection == null)
        {
          nameObjectCollection = new NameObjectCollection(1);
          command.Arguments = nameObjectCollection;
        }
        // Overwrites any earlier undo text.
        nameObjectCollection["UndoText"] = undoText;
      }
    }

    /// <summary>
    /// Gets the command objects. Make sure that an array is returned and never a null reference.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>The objects determining the command context.</returns>
    protected static IList GetCommandObjects(ICommand command)
    {
      // The command itself must not be null. Only a null object list is replaced, by an empty
      // array.
      return command.CommandObjects ?? new object[0];
    }

    /// <summary>
    /// Gets the default undo text.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>The default undo text that is used when the command argument "UndoText" is not set.</returns>
    protected virtual MultiLanguageString GetDefaultUndoText(ICommand command)
    {
      // Returning null makes GetDescription fall back to the command id.
      return null;
    }
  }
}
