using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    /// <summary>
    /// Base class for rows of a browsable grid that offers services by type.
    /// </summary>
    public abstract class BrowsableGridRow : StandardBrowsable, IGridRow, IBrowsable, IServiceProvider
    {
        /// <summary>
        /// Holds the services registered for this row.
        /// </summary>
        private readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableGridRow"/> class.
        /// </summary>
        /// <param name="rowId">Identifier of the row.</param>
        /// <param name="parent">Parent row or <c>null</c>.</param>
        protected BrowsableGridRow(string rowId = null, IGridRow parent = null) : base("RowId", null)
        {
            RowId = rowId;
            Parent = parent;
            AddService<IPropertyContainer>(new Support.GridRowCells(this));
        }

        /// <summary>
        /// Gets the cell of the specified column.
        /// </summary>
        public abstract IGridCell GetCell(string columnId);

        /// <summary>
        /// Gets the identifier of the row.
        /// </summary>
        public string RowId { get; }

        /// <summary>
        /// Gets the parent row.
        /// </summary>
        public IGridRow Parent { get; }

        /// <summary>
        /// Gets the child rows. Returns an empty sequence if there are none.
        /// </summary>
        public IEnumerable<IGridRow> Children
            => GetRelatedObjects(new[] { "children" }, null, null, null, BrowsableCollectionBehavior.Live)?.OfType<IGridRow>()
               ?? new IGridRow[0];

        /// <summary>
        /// Gets the service of the specified type. The row itself is returned if it is of that type.
        /// </summary>
        public object GetService(Type serviceType)
        {
            // The row itself takes precedence over registered services for any type it implements.
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            object service;
            // Unregistered types give null.
            return Services.TryGetValue(serviceType, out service) ? service : null;
        }

        /// <summary>
        /// Registers a service for this row.
        /// </summary>
        protected void AddService<T>(T service)
        {
            // Keyed by the static type argument, so register under the type callers ask for.
            // AddService<IFoo>(x) is found by GetService(typeof(IFoo)); AddService(x) with x typed
            // as its concrete class is not. A second registration of the same type replaces the
            // first.
            Services[typeof(T)] = service;
        }
    }
}
