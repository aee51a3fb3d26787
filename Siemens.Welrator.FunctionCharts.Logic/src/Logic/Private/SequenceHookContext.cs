/*
 * Carries the details of a sequence change (the object, relation id, index and count) through the
 * hook dispatcher, so that each target module, and then either a supplied delegate or the target
 * system, receives this same context.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The concrete implementation of the ISequenceHookContext interface.
    /// </summary>
    internal sealed class SequenceHookContext : HookDispatcher<ISequenceHookContext>, ISequenceHookContext
    {
        #region ISequenceHookContext Members

        /// <summary>
        /// The four values are set only here, because the properties have getters only, so every
        /// hook sees the same values.
        /// </summary>
        public SequenceHookContext(IDomainObject obj, int relationId, int index, int count)
        {
            Object = obj;
            RelationId = relationId;
            Index = index;
            Count = count;
        }

        protected override IEsResult PrepareHook(TargetModule module)
        {
            return module.OnChangeSequence(this);
        }

        protected override IEsResult ExecuteHook(Func<ISequenceHookContext, IEsResult> hookExecution)
        {
            // With no delegate, the target system is called instead: the inherited CheckOnly flag
            // picks Validate when set and ValidateAndGenerate otherwise.
            return hookExecution == null ?
                TargetSystem.OnChangeSequence((CheckOnly ? HookMode.Validate : HookMode.ValidateAndGenerate), this) :
                hookExecution(this);
        }

        public IDomainObject Object { get; }

        public int RelationId { get; }

        public int Index { get; }

        public int Count { get; }

        #endregion
    }
}
