using System;
using System.Drawing;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Wrapper for an <see cref="IOVariable"/> that can be used as a connector in a view.
    /// </summary>
    internal sealed class ChartIOConnector : IWiringEditorConnector, IPositionable, IAssignable,
        IBrowsable, IStrongCommonObjectIdSupport //required for receiving drop events by the sidebar layout UI
    {
        /// <summary>
        /// Every member, including Equals and GetHashCode, dereferences this variable without a
        /// null check, so a connector must wrap a non-null variable.
        /// </summary>
        private readonly IOVariable m_IOVariable;

        /// <summary>
        /// Indicates whether connector is a block output, a global variable output, or a text editor results connector.
        /// </summary>
        private readonly bool m_FreeConnector;

        #region Constructors

        /// <summary>
        /// Creates a <see cref="ChartIOConnector"/> for a block pin or a global value.
        /// </summary>
        /// <param name="obj">Associated block pin or global value.</param>
        /// <returns>Connector instance, unregistered.</returns>
        public static ChartIOConnector NewBlockConnector(IDomainObject obj)
        {
            // The cast throws InvalidCastException for any domain object that is not an
            // IOVariable. The method's signature also lets it serve as the child factory passed to
            // WiringEditorCollection.
            return new ChartIOConnector((IOVariable)obj, false);
        }

        /// <summary>
        /// Creates a <see cref="ChartIOConnector"/> for a text editor results entry.
        /// </summary>
        /// <param name="obj">Associated loupe results entry.</param>
        /// <returns>Connector instance, unregistered.</returns>
        public static ChartIOConnector NewFreeConnector(IDomainObject obj)
        {
            return new ChartIOConnector((IOVariable)obj, true);
        }

        public ChartIOConnector(IOVariable ioVariable, bool freeConnector)
        {
            m_IOVariable = ioVariable;
            m_FreeConnector = freeConnector;
        }

        /// <summary>
        /// Compares the object with another object (or <c>null</c>) for equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality needs both the same variable and the same free flag, so a block connector
            // and a free connector over one variable are different connectors.
            ChartIOConnector other = obj as ChartIOConnector;
            return (other != null) &&
                other.m_IOVariable.Equals(m_IOVariable) &&
                other.m_FreeConnector == m_FreeConnector;
        }

        /// <summary>
        /// Gets the hash code for the object.
        /// </summary>
        public override int GetHashCode()
        {
            // Only the variable feeds the hash, which stays consistent with Equals: the two
            // connector kinds over one variable share a hash code but still compare unequal.
            return m_IOVariable.GetHashCode();
        }

        /// <summary>
        /// Gets a string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1})", GetType().Name, m_IOVariable);
        }

        #endregion

        #region IServiceProvider

        /// <summary>
        /// Gets service interface instance for a given service type.
        /// </summary>
        /// <param name="serviceType">Service interface type.</param>
        /// <returns>Service interface instance if the underlying object supports the given service type; else <c>null</c>.</returns>
        public object GetService(Type serviceType)
        {
            // shute off default service interface instances
            if ((serviceType == typeof(IWiringEditorBase)) ||
                (serviceType == typeof(IWiringEditorObject)) ||
                (serviceType == typeof(IWiringEditorConnector)))
            {
                // These lookups are answered by the wrapper itself, so they never reach the
                // variable's own implementations.
                return this;
            }

            // let template positioning support only free connectors
            if (serviceType == typeof(IPositionable))
            {
                // Only free connectors take part in template positioning; block connectors return
                // null here. The object cast gives both branches of the conditional a common type.
                return m_FreeConnector ? (object)this : null;
            }

            if (serviceType == typeof(IBrowsable))
            {
                return this;
            }

            // The strong id support is what lets the sidebar layout UI receive drops of this
            // connector.
            if (serviceType == typeof(IStrongCommonObjectIdSupport))
            {
                return this;
            }

            // delegate other service interface lookups to underlying object
            return m_IOVariable.GetService(serviceType);
        }

        #endregion

        /// <summary>
        /// Indicates that the object is no more present, e.g., deleted.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return m_IOVariable.IsDeleted;
            }
        }

        /// <summary>
        /// Determines whether this element is a connector.
        /// </summary>
        public WiringEditorObjectType ObjectType
        {
            get
            {
                if (m_FreeConnector)
                {
                    return WiringEditorObjectType.FreeConnector;
                }
                // A free connector reports FreeConnector whatever its direction. A block variable
                // without a SectionType attribute is not a source, so it reports FreeSink.
                return ConnectorHelper.IsSource(m_IOVariable)
                    ? WiringEditorObjectType.FreeSource
                    : WiringEditorObjectType.FreeSink;
            }
        }

        /// <summary>
        /// Gets a name of this element for accessibility purposes.
        /// </summary>
        public string MsaaName
        {
            get
            {
                return m_IOVariable.Name;
            }
        }

        /// <summary>
        /// Returns the accessibility value.
        /// </summary>
        public string MsaaValue
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the parent for drag and drop.
        /// </summary>
        public IWiringEditorBase GetParent()
        {
            // returns the parent connector, the statement of a parent program
            // or the diagram of a parent loupe chart
            IOVariable ioVar = m_IOVariable.Parent as IOVariable;
            // A parent variable is wrapped with the same free flag, so members of a free connector
            // resolve to a free parent connector. That wrapper equals any other wrapper with the
            // same parent and flag.
            if (ioVar != null)
            {
                return new ChartIOConnector(ioVar, m_FreeConnector);
            }
            else
            {
                // The owner sits two levels up. If the variable has no parent, the
                // null-conditional yields null, neither cast matches, and the method returns null.
                DomainObject parent = m_IOVariable.Parent?.Parent;
                Program program = parent as Program;
                if (program != null)
                {
                    return program.GetStatement();
                }
                Loupe loupe = parent as Loupe;
                if (loupe != null)
                {
                    WiringChart loupeChart = loupe.Body as WiringChart;
                    // A loupe whose body is not a WiringChart yields no diagram.
                    return loupeChart?.GetWiringEditorDiagram(null);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the parent object. Used for relocation of the control.
        /// </summary>
        public IWiringEditorDiagram GetDiagram()
        {
            // Null whenever GetParent finds no parent.
            return GetParent()?.GetDiagram();
        }

        /// <summary>
        /// Gets informations of this object that a client could need to inform one of its users.
        /// </summary>
        /// <returns>Object that must fulfill the protocol demanded for a selection target in the core framework. See
        /// documentation of the &quot;Selection&quot; plug-in in the Framework API documentation.</returns>
        public object GetSelectionObject()
        {
            // The representative must exist; the code dereferences it directly.
            DomainObject representative = m_IOVariable.GetRepresentative();
            // A representative inside a Program uses that program as context. Otherwise the
            // representative itself is cast to IBrowsable, and that cast throws if it does not
            // implement the interface.
            return new DomainDeleteBlockingContext(this,
                (representative.Parent as Program) ?? (IBrowsable)representative,
                "DataFlow",  //$NON-NLS-1$
                null);
        }

        /// <summary>
        /// Retrieves a locations navigator for model objects - usually DomainObjects.
        /// </summary>
        public ILocationNavigator GetLocationNavigator()
        {
            // Uses the same "DataFlow" context name as the selection object.
            return m_IOVariable.Frame.GetLocationNavigator(m_IOVariable, null, "DataFlow"); //$NON-NLS-1$
        }

        /// <summary>
        /// Gets the layout of the connector.
        /// </summary>
        public IWiringEditorLayout GetLayout()
        {
            if (m_FreeConnector)
            {
                // Free connectors always use this fixed layout, without reading the variable's
                // flags.
                return new WiringEditorLayout("LoupeResult"); //$NON-NLS-1$
            }

            // Both attributes are unboxed directly, so block variables must carry Flags and
            // IsSource. A missing value throws NullReferenceException.
            VariableFlags flags = (VariableFlags)m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.VariableFlags);
            bool isSource = ConnectorHelper.IsSource(m_IOVariable);
            string layoutDefaultType = WiringEditorIOFilter.GetLayoutDefaultType(flags, isSource);
            return new WiringEditorLayout(layoutDefaultType);
        }

        /// <summary>
        /// Location of the control.
        /// </summary>
        public Point DisplayLocation
        {
            get
            {
                // Reads the buffered display data only; the setters below go through Store
                // instead.
                return m_IOVariable.Factory.DisplayDataBuffer.Retrieve(m_IOVariable, m_IOVariable.RawData).Location;
            }
            set
            {
                // Store returns the buffered display entry, and the assignment on the next line
                // changes that entry. Location and size are each stored by separate calls.
                DisplayDataBuffer.DisplayData var = m_IOVariable.Factory.DisplayDataBuffer.Store(m_IOVariable, m_IOVariable.RawData);
                var.Location = value;
            }
        }

        /// <summary>
        /// Size of the control.
        /// </summary>
        public Size DisplaySize
        {
            get
            {
                return m_IOVariable.Factory.DisplayDataBuffer.Retrieve(m_IOVariable, m_IOVariable.RawData).Size;
            }
            set
            {
                DisplayDataBuffer.DisplayData var = m_IOVariable.Factory.DisplayDataBuffer.Store(m_IOVariable, m_IOVariable.RawData);
                var.Size = value;
            }
        }

        /// <summary>
        /// Determines if created objects needs to be selected after they have been added to the section.
        /// </summary>
        public bool SelectAfterAdd
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets children of some type.
        /// </summary>
        /// <param name="filterType">Selects, which kind of child objects are requested.
        /// <c>WiringEditorObjectType.None</c> retrieves all children.</param>
        /// <returns>Child elements. Supports IEnumerator through legacy code.</returns>
        public IWiringEditorCollection GetChildren(WiringEditorObjectType filterType)
        {
            // Any specific filter returns null rather than an empty collection; only None yields
            // children.
            if (filterType != WiringEditorObjectType.None)
            {
                return null;
            }

            // get member variables passing the wiring editor filter
            var children = m_IOVariable.GetLinkedObjects(DomainObjectIds.IOVariable.Relations.Members,
                new DomainCollectionParams(DomainCollectionKind.Result, new WiringEditorIOFilter.Condition()));
            // Only member variables that pass the wiring editor condition are included, and each
            // one is wrapped as a block connector.
            return new WiringEditorCollection(children, NewBlockConnector);
        }

        /// <summary>
        /// Called to determine whether the UI may initiate a connection.
        /// Connections are initiated by test adapters when the mouse is dragged over a source element,
        /// or by constant adapters when their editor result is applied.
        /// </summary>
        public bool CanConnect(IWiringEditorConnector target, IWiringEditorConnection connection, bool replace)
        {
            return WiringEditorConnection.CanCreate(this, target, connection, replace);
        }

        /// <summary>
        /// Called to create a connection. Connections are initiated by test adapters when the mouse is
        /// dragged over a source element, or by constant adapters when their editor result is applied.
        /// </summary>
        public bool Connect(IWiringEditorConnector target, IWiringEditorConnection connection, bool replace)
        {
            return WiringEditorConnection.Create(this, target, connection, replace);
        }

        /// <summary>
        /// Called by a connector test adapter to synchronize its endpoint locations on startup.
        /// </summary>
        public IEnumerable<IWiringEditorConnection> GetConnections()
        {
            // The assignment side flips for free connectors. A source block connector gives true ^
            // false = true, a free connector over a source gives true ^ true = false, a sink block
            // connector gives false, and a free connector over a sink gives true.
            bool isAssignmentAtSource = ConnectorHelper.IsSource(m_IOVariable) ^ m_FreeConnector;
            return WiringEditorConnection.NewAdaptedConnections(m_IOVariable, isAssignmentAtSource);
        }

        /// <summary>
        /// Determines the opposite endpoint of a constant connection having a fixed location.
        /// Called by constant adapters that serve as the global variable endpoint of a data flow connection.
        /// </summary>
        public object GetTargetObject(bool remoteOnly)
        {
            // The connector is its own endpoint, so a request for a remote endpoint only gets
            // null.
            return remoteOnly ? null : (object)this;
        }

        /// <summary>
        /// Called via the context menu of a test enabled block connector to toggle the
        /// value of its ForTestFirstMember property.
        /// </summary>
        public void ToggleTestMode()
        {
            IPropertyAdapter adapter = m_IOVariable.PropertyContainer["FunctionCharts.ForTestFirstMember"]; //$NON-NLS-1$
            // A missing property or a non-boolean value leaves the toggle a no-op.
            if (adapter != null)
            {
                object value = adapter.PropertyValue;
                if (value is Boolean)
                {
                    adapter.PropertyValue = !(bool)value;
                }
            }
        }

        /// <summary>
        /// Determines whether text editor connections are supported or prohibited by the context of the connector source.
        /// </summary>
        public bool SupportsTextualConnections()
        {
            TargetMeta targetMeta = m_IOVariable.GetTargetMeta();
            // All three must hold: target meta exists, its feature set includes textual
            // connections, and the variable is not a source.
            return targetMeta != null &&
                ((targetMeta.Features & TargetFeatures.SymbolicReferences) != 0) &&
                !(ConnectorHelper.IsSource(m_IOVariable)); //only wiring targets use textual connections
        }

        #region IPositionable

        IDomainObject IPositionable.DomainObject
        {
            get
            {
                return m_IOVariable;
            }
        }

        int IPositionable.LocationAttribute => DomainObjectIds.IOVariable.Attributes.Location;

        int IPositionable.SizeAttribute => DomainObjectIds.IOVariable.Attributes.Size;

        int IPositionable.PartitionIdAttribute => 0;

        IDomainObject IPositionable.GetWiringChart()
        {
            // Only a Loupe representative yields a wiring chart; any other representative gives
            // null.
            Loupe loupe = m_IOVariable.GetRepresentative() as Loupe;
            return loupe?.Body;
        }

        IEsResult IPositionable.MoveToPartition(object partitionId)
        {
            // Partition moves are reported as successful without changing anything.
            return EsResult.OK;
        }

        IDomainObject IPositionable.GetSourceForCopying()
        {
            // The copy source is the first assignment that has this variable as its sink, or null
            // if there is none.
            return DomainObjectTools.GetFirstLinkedObject(m_IOVariable, DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSink);
        }

        IPositionable IPositionable.CreatePositionableOfCopy(IDomainObject copy)
        {
            IOAssignment assignment;
            // A copy is recognised only as an IOAssignment whose sink expression is an IOVariable;
            // anything else yields null.
            if ((assignment = copy as IOAssignment) != null)
            {
                IOVariable ioVariable;
                if ((ioVariable = assignment.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression) as IOVariable) != null)
                {
                    // A copied assignment is always represented by a free connector, whatever this
                    // connector's own kind is.
                    return new ChartIOConnector(ioVariable, true);
                }
            }
            return null;
        }

        #endregion

        #region IAssignable

        /// <summary>
        /// Gets the underlying expression.
        /// </summary>
        Expression IAssignable.UnderlyingExpression => m_IOVariable;

        /// <summary>
        /// Determines if the expression is referenced by a local context.
        /// </summary>
        bool IAssignable.IsLocalConnector => false;

        #endregion

        #region IStrongCommonObjectIdSupport

        /// <summary>
        /// Returns the service name of the domain factory used as resolver.
        /// </summary>
        string IStrongCommonObjectIdSupport.ResolverDlcId => "Siemens.Welrator.FunctionCharts.Logic.DomainFactory";

        /// <summary>
        /// Writes a component specific commonObject indentifier.
        /// </summary>
        object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
        {
            // The leading kind byte keeps the ids of a free connector and a block connector over
            // the same variable apart, just as Equals does.
            writer.WriteByte(m_FreeConnector ? IOVariable.CommonObjectId_FreeConnector
                : IOVariable.CommonObjectId_BlockConnector);
            return m_IOVariable.GetCommonObjectIdBase();
        }

        /// <summary>
        /// Writes a component specific relative commonObject indentifier (not supported).
        /// </summary>
        object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer,
            object baseObject)
        {
            // Relative ids are never produced for these connectors; callers get an exception
            // instead.
            throw new NotSupportedException();
        }

        #endregion

        #region IBrowsable

        bool IBrowsable.IsLink => false;

        bool IBrowsable.SupportsMultiRelationQuery => false;

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            // Browsing is delegated to the variable, which is cast to IBrowsable; the cast throws
            // if the variable does not implement it.
            return ((IBrowsable)m_IOVariable).GetBrowsableType();
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames,
            IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes,
            BrowsableCollectionBehavior collectionBehavior)
        {
            return ((IBrowsable)m_IOVariable).GetRelatedObjects(relationNames, filter, sorter, preloadAttributes,
                collectionBehavior);
        }

        #endregion
    }
}
