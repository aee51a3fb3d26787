/*
 * Defines transition sequences: a builder creates a TransitionSequence and passes it to
 * InitDomainObject with the hook context, and the sequence reports deletion as enabled.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TransitionSequence : Sequence
    {
        #region object creation
        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            public override IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                return InitDomainObject(new TransitionSequence(), hookContext);
            }
        }
        #endregion

        /// <summary>
        /// Deletion is allowed unconditionally.
        /// </summary>
        public override bool IsDeleteEnabled()
        {
            return true;
        }
    }
}
