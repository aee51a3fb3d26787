/*
 * Gives command executors a base where only Execute has to be written. The UI update enables every
 * command, and descriptions fall back to the command ID.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Common.Base
{
    /// <summary>
    ///     Helps you to provide a command easily.
    /// </summary>
    public abstract class CommandExecutorBase
    {
        /// <summary>
        ///     Execute the specified command.
        /// </summary>
        public abstract CommandResult Execute(ICommand command);

        /// <summary>
        ///     Update command text and image.
        /// </summary>
        public virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            // updateUI is checked against null first because the next line writes to it.
            ArgumentForSQ.VerifyNotNull(updateUI, "updateUI");

            // The command argument is ignored, so an override is needed to disable a command by
            // state.
            updateUI.Enabled = true;

            return true;
        }

        /// <summary>
        ///     Get descriptions.
        /// </summary>
        public virtual bool TryGetDescription(ICommand command,
            out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription,
            out MultiLanguageString tooltipText)
        {
            // Out parameters must be assigned on every path, so all three start as null; the
            // tooltip stays null even for a non-null command.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            if (command != null)
            {
                simpleDescription = command.CommandID;
                detailedDescription = command.CommandID;
            }

            // True is returned even for a null command.
            return true;
        }
    }
}
