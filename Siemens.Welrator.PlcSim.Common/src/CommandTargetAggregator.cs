/*
 * Combines several command targets into one, so a single ICommandTarget can stand for a set of
 * commands. IsResponsible is true if any contained target claims the command. Every other
 * interface call goes to the first target, in insertion order, that claims it. Targets come from
 * the constructor or are appended later with Add, which together with IEnumerable also allows
 * collection-initializer syntax.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.Common
{
    public class CommandTargetAggregator : ICommandTarget, IEnumerable<ICommandTarget>
    {
        private readonly List<ICommandTarget> Targets;

        public CommandTargetAggregator(params ICommandTarget[] targets)
        {
            // Copies the params array into a list so Add can grow it later.
            Targets = targets.ToList();
        }

        public bool IsResponsible(ICommand command)
        {
            // Stops at the first responsible target; an empty aggregator is responsible for
            // nothing.
            return Targets.Where(target => target.IsResponsible(command)).Any();
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return GetFirstResponsibleHandler(command).UpdateCommandUI(command, updateUi);
        }

        public CommandResult Execute(ICommand command)
        {
            return GetFirstResponsibleHandler(command).Execute(command);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return GetFirstResponsibleHandler(command).GetUndoBehavior(command);
        }

        public string CreateMacro(ICommand command)
        {
            return GetFirstResponsibleHandler(command).CreateMacro(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            GetFirstResponsibleHandler(command).GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        public void Add(ICommandTarget target)
        {
            Targets.Add(target);
        }

        /// <summary>
        /// When two targets claim the same command, the one added first wins. First throws
        /// InvalidOperationException when none is responsible, so the forwarding methods assume
        /// IsResponsible was true.
        /// </summary>
        private ICommandTarget GetFirstResponsibleHandler(ICommand command)
        {
            return Targets.Where(target => target.IsResponsible(command)).First();
        }

        #region IEnumerable

        public IEnumerator<ICommandTarget> GetEnumerator()
        {
            return Targets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
