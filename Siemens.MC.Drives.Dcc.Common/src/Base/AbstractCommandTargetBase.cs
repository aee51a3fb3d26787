using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.MC.Drives.Dcc.Common.Base
{
    /// <summary>
    /// Abstract base class for command target implementations.
    /// </summary>
    public abstract class AbstractCommandTargetBase : AbstractDlcBase, ICommandTarget
    {
        #region ICommandTarget implementation

        /// <summary>
        /// Check whether this command target is responsible for the specified command.
        /// </summary>
        public abstract bool IsResponsible(ICommand command);

        /// <summary>
        /// Update command text and image.
        /// </summary>
        public abstract bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi);

        /// <summary>
        /// Execute the specified command.
        /// </summary>
        public abstract CommandResult Execute(ICommand command);

        /// <summary>
        /// Get descriptions.
        /// </summary>
        public virtual void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three out parameters must be assigned before returning. The tooltip always stays
            // null, and every text stays null when command is null.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            if (command != null)
            {
                // When a command is given, its raw command ID becomes both the simple and the
                // detailed text. Derived targets override this to show other text.
                simpleDescription = command.CommandID;
                detailedDescription = command.CommandID;
            }
        }

        /// <summary>
        /// Create a macro for the command.
        /// </summary>
        public virtual string CreateMacro(ICommand command)
        {
            // By default no macro is created. Derived targets override this to return one.
            return null;
        }

        /// <summary>
        /// Gets the Undo Behavior for the command
        /// </summary>
        public virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Every command counts as undoable unless a derived target overrides this.
            return TargetUndoBehavior.Undoable;
        }

        #endregion
    }
}
