/*
 * Defines step sequences. A builder creates a StepSequence and passes it to InitDomainObject. The
 * persisted kind allows deletion. The transient kind is fixed to the object id type given at
 * construction, refuses its own deletion, and supplies a delete provider over the objects linked
 * through its Elements relation.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class StepSequence : Sequence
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
                // Construction goes through InitDomainObject with the hook context; the
                // aggregation id given to the builder is handled by the base builder.
                return InitDomainObject(new StepSequence(), hookContext);
            }
        }
        #endregion


        public override bool IsDeleteEnabled()
        {
            return true;
        }
    }

    /// <summary>
    /// Sequence that does not exists in the micromodel. Rather serializes its state up front by aggregation data.
    /// </summary>
    internal sealed class StepSequenceTransient : StepSequence
    {
        /// <summary>
        /// The id type is supplied by the creator, since there is no stored data to read it from.
        /// </summary>
        public StepSequenceTransient(byte coidType)
        {
            m_COIDType = coidType;
        }

        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(DomainDeleteProvider))
            {
                // Deleting through this provider removes the objects linked as Elements, even
                // though the sequence itself reports deletion as disabled.
                return new DefaultDomainDeleteProvider(this.EnumerateLinkedObjects(DomainObjectIds.StepSequence.Relations.Elements).Cast<DomainObject>());
            }

            return base.GetService(serviceType);
        }

        public override byte CommonObjectIdType { get { return m_COIDType; } }

        public override bool IsDeleteEnabled()
        {
            // The transient sequence itself cannot be deleted.
            return false;
        }

        private readonly byte m_COIDType;
    }
}
