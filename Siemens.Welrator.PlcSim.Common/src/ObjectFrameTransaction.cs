/*
 * Runs an arbitrary action as a command through the project's command processor, so the change
 * takes part in that processor's undo handling. Each public helper fixes one undo behaviour
 * (break, ignore or support) and passes it on to Execute. Execute wraps the action in a private
 * single-use command target, creates a command with the given id, objects and arguments, and hands
 * it to the processor. The class registers itself as a singleton and uses CurrentProject to find
 * the processor, so that path needs an open project.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.Common
{
    public class ObjectFrameTransaction
    {
        private readonly CurrentProject Project;

        public ObjectFrameTransaction(CurrentProject project)
        {
            this.RegisterSingleton();
            Project = project;
        }

        /// <summary>
        /// Uses TargetUndoBehavior.BreakUndo with no undo text; the id defaults to a single space,
        /// as in the other helpers.
        /// </summary>
        public void BreakUndo(Action act, string id = " ", List<IPropertyContainer> obj = null, NameObjectCollection arg = null)
        {
            Execute(TargetUndoBehavior.BreakUndo, id, act, obj, arg, null);
        }

        public void IgnoreUndo(Action act, string id = " ", List<IPropertyContainer> obj = null, NameObjectCollection arg = null)
        {
            Execute(TargetUndoBehavior.Ignore, id, act, obj, arg, null);
        }

        public void CanUndo(Action act, Func<ICommand, MultiLanguageString> undoText, string id = " ", List<IPropertyContainer> obj = null, NameObjectCollection arg = null)
        {
            Execute(TargetUndoBehavior.SupportsUndo, id, act, obj, arg, undoText);
        }

        /// <summary>
        /// This overload takes no argument collection, so the only argument sent is
        /// RequiresInputValidation set to the string "false".
        /// </summary>
        public void CanUndoNoValidate(Action act, Func<ICommand, MultiLanguageString> undoText, string id = " ", List<IPropertyContainer> obj = null)
        {
            var arg = new NameObjectCollection { { "RequiresInputValidation", "false" } };
            CanUndo(act, undoText, id, obj, arg);
        }

        public virtual void Execute(TargetUndoBehavior undo, string id, Action act, List<IPropertyContainer> obj, NameObjectCollection arg, Func<ICommand, MultiLanguageString> undoText)
        {
            // Looked up again on every call; with no open project cp is null and the next call
            // throws NullReferenceException.
            ICommandProcessor cp = Project.GetDlcFromProjectContext<ICommandProcessor>();
            var target = new DynamicCommandTarget(act, undo, undoText);
            ICommand cmd = cp.CreateCommand(id, obj, arg, target);
            cp.Execute(cmd);
        }

        /// <summary>
        /// Same steps with a caller-supplied processor, so this path does not depend on
        /// CurrentProject.
        /// </summary>
        public virtual void Execute(ICommandProcessor cp, TargetUndoBehavior undo, string id, Action act, List<IPropertyContainer> obj, NameObjectCollection arg, Func<ICommand, MultiLanguageString> undoText)
        {
            var target = new DynamicCommandTarget(act, undo, undoText);
            ICommand cmd = cp.CreateCommand(id, obj, arg, target);
            cp.Execute(cmd);
        }

        /// <summary>
        /// Built per call: it claims every command, reports its UI as handled, runs the stored
        /// action on Execute and reports its fixed undo behaviour.
        /// </summary>
        private class DynamicCommandTarget : ICommandTarget
        {
            private readonly Action Act;
            private readonly Func<ICommand, MultiLanguageString> DescriptionForUndo;
            private readonly TargetUndoBehavior Undo;

            public DynamicCommandTarget(Action act, TargetUndoBehavior undo, Func<ICommand, MultiLanguageString> descriptionForUndo = null)
            {
                Act = act;
                Undo = undo;
                DescriptionForUndo = descriptionForUndo;
            }

            public bool IsResponsible(ICommand command)
            {
                return true;
            }

            public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
            {
                return true;
            }

            public CommandResult Execute(ICommand command)
            {
                Act();
                // Stores the Success result on the command as well as returning it; if the action
                // throws, no result is set.
                return command.CommandResult = new CommandResult(CommandReturnCodes.Success);
            }

            public TargetUndoBehavior GetUndoBehavior(ICommand command)
            {
                return Undo;
            }

            public string CreateMacro(ICommand command)
            {
                return "";
            }

            public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription,
                out MultiLanguageString tooltipText)
            {
                // The common evaluated description is the fallback; a supplied undo-text delegate
                // replaces it, and that one text fills all three outputs.
                MultiLanguageString text = CommonCommandDescriptions.EvaluateDescriptionString(command);
                if (DescriptionForUndo != null)
                {
                    text = DescriptionForUndo(command);
                }
                simpleDescription = detailedDescription = tooltipText = text;
            }
        }
    }
}
