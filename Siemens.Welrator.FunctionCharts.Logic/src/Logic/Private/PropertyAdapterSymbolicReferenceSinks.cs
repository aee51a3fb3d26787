using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Linq;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    ///     Provides access to the assignment of a symbolic reference.
    /// </summary>
    internal sealed class PropertyAdapterSymbolicReferenceSinks : PropertyAdapterBase
    {
        /// <summary>
        ///     ctor
        /// </summary>
        public PropertyAdapterSymbolicReferenceSinks(string name, IDomainObject symbolicReference) : base(name, typeof(string))
        {
            m_SymbolicReference = symbolicReference;
        }

        /// <summary>
        ///     Gets PropertyOwner
        /// </summary>
        public override object PropertyOwner
        {
            get { return m_SymbolicReference; }
        }

        /// <summary>
        ///     Gets PropertyValue
        /// </summary>
        public override object PropertyValue
        {
            get { return GetSinks(); }
        }

        /// <summary>
        ///     Enables event handling.
        /// </summary>
        protected override void EnableEvent()
        {
            // The collection is held only for its change event; DisableEvent disposes and releases
            // it, so EnableEvent must run first.
            m_Assignments = m_SymbolicReference.GetLinkedObjects(DomainObjectIds.SymbolicReference.Relations.IOAssignmentsAsSource, DomainCollectionKind.ByAssociatedObjectLink);
            m_Assignments.CollectionChangedEvent += Assignments_CollectionChangedEvent;
        }

        /// <summary>
        ///     Disables event handling.
        /// </summary>
        protected override void DisableEvent()
        {
            m_Assignments.Dispose();
            m_Assignments = null;
        }

        private string GetSinks()
        {
            // A separate collection is read on each call and disposed here, independent of
            // m_Assignments.
            using(IDomainObjectCollection collection = m_SymbolicReference.GetLinkedObjects(DomainObjectIds.SymbolicReference.Relations.IOAssignmentsAsSource, null))
            {
                // Example: sinks with paths "A.x" and "B.y" give "A.x; B.y". No assignments give
                // an empty string. Trailing spaces and semicolons of the last path are trimmed as
                // well.
                return collection.Select(ioAssignment => ioAssignment.GetLinkedObject(SinkRef)).Select(sink => PathHelper.GetPath(sink)).
                    Aggregate(string.Empty, (all, path) => all + path + "; ").TrimEnd(new char[] { ' ', ';' });
            }
        }

        /// <summary>
        ///     Is called if the linked assignments collection has been changed
        /// </summary>
        private void Assignments_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Any added or removed assignment can change the sink list.
            OnPropertyChanged(false);
        }

        private const int SinkRef = 30504; // link from an assignment to its sink

        private readonly IDomainObject m_SymbolicReference; // the symbolic reference

        private IDomainObjectCollection m_Assignments;       // linked assignments collection
    }
}
