using System;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Adapts one organization unit. Equality and hashing follow that unit, so any two logics of
    /// the same closed generic type over equal units compare equal.
    /// </summary>
    internal abstract class ChartLogic<TOrgUnit> : IChartLogic
        where TOrgUnit : OrganizationUnit
    {
        /// <summary>
        /// The organization unit adapted by this chart logic.
        /// </summary>
        protected readonly TOrgUnit m_OrgUnit;

        /// <summary>
        /// Backing store for <see cref="ChartDeletedEvent"/> event.
        /// </summary>
        private TrackedEvent<EventArgs> m_ChartDeleted;

        /// <summary>
        /// Gets whether the chart can be opened or not in its current state.
        /// </summary>
        public abstract bool CanBeOpened(IWorkingContext uiContext,
            ValidationCallContext callContext);

        /// <summary>
        /// Retrieves the combo box catalog for selecting inserted elements:
        /// Block types, operands, assignments and jumps.
        /// </summary>
        public abstract ICatalogCollection GetCatalog();

        /// <summary>
        /// Called by the framework to indicate that an editor control has just been
        /// connected to this chart logic data adaptor.
        /// </summary>
        public abstract void OnEditorOpened(IViewFrame viewFrame);

        /// <summary>
        /// Called by the framework to indicate that an editor control has just been
        /// deleted from this chart logic data adaptor.
        /// </summary>
        public abstract void OnEditorClosed(IViewFrame viewFrame);

        /// <summary>
        /// Creates a chart logic for the given organization unit.
        /// </summary>
        protected ChartLogic(TOrgUnit orgUnit)
        {
            m_OrgUnit = orgUnit;
        }

        /// <summary>
        /// Compares two <see cref="ChartLogic{TOrgUnit}"/> instances with each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ChartLogic<TOrgUnit>;
            return (other != null) && (m_OrgUnit.Equals(other.m_OrgUnit));
        }

        /// <summary>
        /// Retrieves the hash code for the domain object. Overridden in sub-classes
        /// to ensure that equal objects have equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return m_OrgUnit.GetHashCode();
        }

        /// <summary>
        /// Retrieves a string describing this chart.
        /// </summary>
        public override string ToString()
        {
            return "ChartLogic " + m_OrgUnit.ToString();
        }

        /// <summary>
        /// Retrieves a service object for a given service interface.
        /// </summary>
        /// <param name="serviceType">The type of the service interface.</param>
        /// <returns>An instance of the service interface or <c>null</c>, if
        /// the service interface is not supported for TOrgUnit.</returns>
        public object GetService(Type serviceType)
        {
            return m_OrgUnit.GetService(serviceType);
        }

        /// <summary>
        /// Gets or sets the last opened content.
        /// </summary>
        public IServiceProvider LastOpenedContent { get; set; }

        /// <summary>
        /// Event to indicate that the chart has been deleted.
        /// </summary>
        public event EventHandler<EventArgs> ChartDeletedEvent
        {
            add
            {
                // The org unit subscription follows the results of AddListener and RemoveListener.
                // Adds and removes must stay paired, or the change handler stays attached to the
                // unit.
                if (m_ChartDeleted.AddListener(value))
                {
                    ((IDomainObject)m_OrgUnit).ObjectChangedEvent += DomainObject_ObjectChangedEvent;
                }
            }

            remove
            {
                if (m_ChartDeleted.RemoveListener(value))
                {
                    ((IDomainObject)m_OrgUnit).ObjectChangedEvent -= DomainObject_ObjectChangedEvent;
                }
            }
        }

        /// <summary>
        /// Event to indicate that the state of the function chart has been changed.
        /// </summary>
        public event EventHandler<EventArgs> StateChangedEvent
        {
            add
            {
                // Handlers are forwarded to the org unit untracked, so a removal has to pass the
                // same delegate instance.
                m_OrgUnit.EnvironmentChangedEvent += value;
            }

            remove
            {
                m_OrgUnit.EnvironmentChangedEvent -= value;
            }
        }

        /// <summary>
        /// Event to indicate that the online states of the chart changed.
        /// </summary>
        public event EventHandler<EventArgs> TargetOnlineStateChangedEvent
        {
            add
            {
                // The proxy is read on every add and remove. Without a proxy the handler is
                // silently dropped, and if the proxy changes in between, removal targets the new
                // one.
                OnlineTargetProxy proxy = m_OrgUnit.OnlineProxy;
                if (proxy != null)
                {
                    proxy.TargetOnlineStateChangedEvent += value;
                }
            }

            remove
            {
                OnlineTargetProxy proxy = m_OrgUnit.OnlineProxy;
                if (proxy != null)
                {
                    proxy.TargetOnlineStateChangedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Determines if the chart is unlocked.
        /// </summary>
        public bool IsUnlocked()
        {
            // A chart counts as unlocked exactly when its Algorithm access area is accessible.
            return m_OrgUnit.IsAccessible(AccessArea.Algorithm);
        }

        /// <summary>
        /// Retrieves the target meta information of the chart.
        /// </summary>
        public ITargetMeta GetTargetMeta()
        {
            return m_OrgUnit.GetTargetMeta();
        }

        /// <summary>
        /// Retrieves a block type collection.
        /// </summary>
        public ICatalogCollection GetUsedElements()
        {
            if (m_OrgUnit.IsDeleted)
            {
                // A deleted unit gives null here, not an empty catalog.
                return null;
            }

            // get available block types - ATTENTION: Always use a Resource object not a CpuModule object!
            var resource = m_OrgUnit.Parent.Find<IResource>(true);
            // The resource lookup is not null-checked. Block types are sorted by name with the
            // current culture, so the catalog order depends on the UI culture.
            var collection = resource.GetBlockTypes(new DomainCollectionParams(DomainCollectionKind.Result,
                null, new ObjectSortKey(DomainObjectIds.Common.Attributes.Name, ObjectSortOrder.Ascending, CultureInfo.CurrentCulture)));

            return new CatalogUnitCollection(collection);
        }

        /// <summary>
        /// Gets the connection state of the target system of the chart.
        /// </summary>
        public ConnectionState GetConnectionState()
        {
            var proxy = m_OrgUnit.OnlineProxy;
            // Without an online proxy the state is Unknown rather than an error.
            return (proxy != null)
                ? proxy.GetConnectionState()
                : ConnectionState.Unknown;
        }

        /// <summary>
        /// Gets the target online state of the chart.
        /// </summary>
        public ConnectionState GetTargetOnlineState()
        {
            var proxy = m_OrgUnit.OnlineProxy;
            // Same fallback as the connection state: no proxy means Unknown.
            return (proxy != null)
                ? proxy.GetTargetOnlineState()
                : ConnectionState.Unknown;
        }

        /// <summary>
        /// Handles the deletion of this <see cref="ChartLogic{TOrgUnit}"/> instance.
        /// </summary>
        /// <param name="sender">The <see cref="ChartLogic{TOrgUnit}"/> instance.</param>
        /// <param name="e">The <see cref="DomainObjectChangedEventArgs"/> instance containing the event data.</param>
        private void DomainObject_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
        {
            // Only deletion changes are relayed, and listeners receive this chart logic as sender
            // instead of the org unit. The null-conditional covers the case of no registered
            // listeners.
            if (e.IsDeleted)
            {
                m_ChartDeleted.GetListeners()?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
