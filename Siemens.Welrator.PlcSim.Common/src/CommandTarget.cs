/*
 * Adapts plain delegates to the ICommandTarget interface, so a command can be handled without
 * writing a dedicated target class. The constructor stores an execute delegate plus optional
 * enablement, undo-behaviour and description delegates, and puts a default in place of any
 * optional one left null. The interface methods then just forward to the stored delegates. A
 * target answers only for commands whose CommandID equals its id. MakeExecuter and MakeUiUpdater
 * turn simple bool-returning functions into the delegate shapes the constructor expects.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Common
{
    public class CommandTarget : ICommandTarget
    {
        private readonly Func<ICommand, MultiLanguageString> CreateUndoDescription;
        private readonly Func<ICommand, CommandResult> Execute;
        private readonly Func<ICommand, TargetUndoBehavior> GetUndoBehavior;
        private readonly string Id;
        private readonly Func<ICommand, ICommandUIUpdate, bool> IsEnabled;

        public CommandTarget([NotNull] string id,  [NotNull]Func<ICommand, CommandResult> execute, Func<ICommand, ICommandUIUpdate, bool> isEnabled = null, Func<ICommand, TargetUndoBehavior> undoBehavior = null, Func<ICommand, MultiLanguageString> undoDescription = null)
        {
            // Only id and execute are checked; the optional delegates get defaults below instead.
            ThrowIfNull(id, execute);

            Id = id;
            Execute = execute;
            IsEnabled = isEnabled ?? UiAlwaysEnabled;
            GetUndoBehavior = undoBehavior ?? GetDefaultUndoBehavior;
            CreateUndoDescription = undoDescription ?? CommonCommandDescriptions.EvaluateDescriptionString;
        }

        /// <summary>
        /// Default enablement: marks the UI element enabled and reports the update as handled for
        /// any command.
        /// </summary>
        public static bool UiAlwaysEnabled(ICommand command, ICommandUIUpdate commandUiUpdate)
        {
            commandUiUpdate.Enabled = true;
            return true;
        }

        private void ThrowIfNull(params object[] args)
        {
            // A single null among the arguments is enough to throw.
            if (args.Any(a => a == null))
            {
                throw new ArgumentNullException();
            }
        }

        #region ICommandTarget

        public bool IsResponsible(ICommand command)
        {
            // Plain string equality, so the match is exact and case-sensitive.
            return command.CommandID == Id;
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return IsEnabled(command, updateUi);
        }

        CommandResult ICommandTarget.Execute(ICommand command)
        {
            return Execute(command);
        }

        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            return GetUndoBehavior(command);
        }

        public string CreateMacro(ICommand command)
        {
            return "";
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // Only the simple description is filled, from the undo-description delegate; detailed
            // and tooltip text come back null.
            simpleDescription = CreateUndoDescription(command);
            detailedDescription = null;
            tooltipText = null;
        }

        #endregion

        public static Func<ICommand, CommandResult> MakeExecuter(Func<ICommand, bool> exec)
        {
            // Maps true to Success and false to Unsuccessful, e.g. exec returning false gives a
            // CommandResult with CommandReturnCodes.Unsuccessful.
            return c => new CommandResult(exec(c) ? CommandReturnCodes.Success : CommandReturnCodes.Unsuccessful);
        }

        public static Func<ICommand, ICommandUIUpdate, bool> MakeUiUpdater(Func<ICommand, bool> ui)
        {
            // The wrapped function decides Enabled, while the returned true reports the update as
            // handled even when the element ends up disabled.
            return (c, u) =>
            {
                u.Enabled = ui(c);
                return true;
            };
        }

        /// <summary>
        /// Only the two paste command ids default to supporting undo; every other id gets None plus
        /// a debug trace line.
        /// </summary>
        private static TargetUndoBehavior GetDefaultUndoBehavior(ICommand command)
        {
            if (command.CommandID == "Common.SubPaste")
            {
                return TargetUndoBehavior.SupportsUndo;
            }

            if (command.CommandID == "Common.Paste")
            {
                return TargetUndoBehavior.SupportsUndo;
            }

            Debug.WriteLine($"DynamicCommandTarget '{command}' has no undo.");
            return TargetUndoBehavior.None;
        }
    }
}
