/*
 * Carries the program, statement and task-change flags for a task-change hook, and routes it
 * either to each target module or to the target system. In execute mode the target system is
 * called with HookMode.Execute, and with CheckOnly when the inherited CheckOnly flag is set.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TaskHookContext : HookDispatcher<ITaskHookContext>, ITaskHookContext, IHookExecution<ITaskHookContext>, IHookOnlineAccess
    {
        public IDomainObject Program
        {
            get;
        }

        public IDomainObject Statement
        {
            get;
        }

        public bool TaskRemoved
        {
            get; set;
        }

        public bool TaskAdded
        {
            get; set;
        }

        public IDomainObject OldTask
        {
            get; set;
        }

        public IDomainObject NewTask
        {
            get; set;
        }

        public TaskHookContext(IDomainObject program, IDomainObject statement)
        {
            Program = program;
            Statement = statement;
        }

        protected override IEsResult PrepareHook(TargetModule module)
        {
            return module.OnChangeTask(this);
        }

        /// <summary>
        /// A supplied delegate replaces the default call entirely. Without one, the target system
        /// is called with the mode derived from CheckOnly.
        /// </summary>
        protected override IEsResult ExecuteHook(Func<ITaskHookContext, IEsResult> hookExecution)
        {
            if (hookExecution != null)
            {
                return hookExecution(this);
            }
            return TargetSystem.OnChangeTask(CheckOnly ? HookMode.CheckOnly : HookMode.Execute, this);
        }
    }
}
