/*
 * Supplies the domain objects that a deletion should remove; the default provider ignores the
 * deletion parameters and returns a fixed set given at construction.
 */
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal abstract class DomainDeleteProvider
    {
        public abstract IEnumerable<DomainObject> GetObjectsToDelete(DeletionParams deletionParams);
    }

    /// <summary>
    /// The default implementation of the domain deletion provider which always returns the 
    /// objects passed to its constructor.
    /// </summary>
    internal sealed class DefaultDomainDeleteProvider : DomainDeleteProvider
    {
        private readonly IEnumerable<DomainObject> m_ObjectsToDelete;

        public DefaultDomainDeleteProvider(DomainObject objectToDelete)
        {
            // A single object is wrapped in a one-element array.
            m_ObjectsToDelete = new[] { objectToDelete };
        }

        public DefaultDomainDeleteProvider(IEnumerable<DomainObject> objectsToDelete)
        {
            // Stored as given; the sequence is enumerated only when a caller iterates the result
            // of GetObjectsToDelete.
            m_ObjectsToDelete = objectsToDelete;
        }

        public override IEnumerable<DomainObject> GetObjectsToDelete(DeletionParams deletionParams)
        {
            return m_ObjectsToDelete;
        }
    }
}
