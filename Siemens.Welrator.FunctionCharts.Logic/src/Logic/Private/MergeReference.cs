using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Describes an external reference that points to an object that already exists in the destination source.
    /// </summary>
    internal sealed class MergeReference : IExternalReference
    {
        public MergeReference(IDomainObject externalObject)
        {
            ExternalObject = externalObject;
        }

        public IDomainObject Source => null;

        public IDomainObject ExternalObject { get; }

        public IDomainObject Copy => null;

        public int OutgoingRelationId => 0;

        public IEsResult Restore(IDomainObject externalObject)
        {
            return EsResult.OperationNotSupported;
        }
    }
}
