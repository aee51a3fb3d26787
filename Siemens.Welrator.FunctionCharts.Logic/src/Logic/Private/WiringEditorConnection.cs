/*
 * Wraps one IO assignment as a wiring-editor connection seen from either its source side or its
 * sink side, so one assignment can appear as two separate editor objects. Static factories build
 * these wrappers, and the static CanCreate and Create methods check or perform a new assignment
 * between an assignable and a partner connector. Create runs inside a write context that commits
 * or aborts and reports failures to the user. Most editor queries (diagram, layout, selection,
 * browsing, services) are passed to the assignment, with m_Source choosing the side. Subscribing
 * to ConnectionChangedEvent hooks the assignment's change event and registers for live online
 * values of boolean expressions. Any assignment change rebuilds that registration and raises the
 * event, and so does a changed online value.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.CommonObjectIdService;
    using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
    using Siemens.Automation.Diagnostics;
    using Siemens.Welrator.ES.ErrorHandling;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using System;
    using System.Collections.Generic;

    internal sealed class WiringEditorConnection : IWiringEditorConnection, IStrongCommonObjectIdSupport, IOnlineValueListener, IBrowsable {
        private readonly IOAssignment m_Assignment;
        /// <summary>
        /// True when this wrapper shows the source side. It is part of equality, so the source and
        /// sink wrappers of the same assignment are never equal.
        /// </summary>
        private readonly bool m_Source;

        /// <summary>
        /// Handlers of ConnectionChangedEvent. The online and change-event hooks are installed only
        /// when AddListener reports true, and removed only when RemoveListener reports true.
        /// </summary>
        private TrackedEvent<EventArgs> m_ConnectionChanged;
        /// <summary>
        /// These online fields are set only by EnableOnlineValueListener while registered and
        /// cleared by DisableOnlineValueListener. m_OnlineValue is null when no value is known:
        /// offline, a failed read or a non-bool result.
        /// </summary>
        private OnlineTargetProxy m_OnlineProxy;
        private IDomainObject m_OnlineValueProvider;
        private bool m_NegateOnlineValue;
        private bool? m_OnlineValue;

        public WiringEditorConnection(IOAssignment assignment, bool source) {
            m_Assignment = assignment;
            m_Source = source;
        }

        public static IWiringEditorBase NewSourceConnection(IDomainObject obj) {
            return new WiringEditorConnection((IOAssignment)obj, true);
        }

        public static IWiringEditorBase NewSinkConnection(IDomainObject obj) {
            return new WiringEditorConnection((IOAssignment)obj, false);
        }

        /// <summary>
        /// Yields lazily, so the assignment collection is disposed only when enumeration ends or
        /// the enumerator is disposed. An assignment with no partition id on the requested side is
        /// flipped to the other side, because GetDiagram returns null without a partition id.
        /// </summary>
        public static IEnumerable<IWiringEditorConnection> NewAdaptedConnections(IDomainObject expression, bool asSource) {
            using (IDomainObjectCollection assignments = ConnectorHelper.GetIOAssignments(expression, asSource)) {
                foreach (IOAssignment assignment in assignments) {
                    bool source = asSource;
                    if (assignment.GetPartitionId(source) == null) {
                        source = !source;
                    }
                    yield return new WiringEditorConnection(assignment, source);
                }
            }
        }

        public override bool Equals(object obj) {
            WiringEditorConnection other = obj as WiringEditorConnection;
            // Identity is the pair of assignment and side, and GetHashCode combines the same two
            // values so equal wrappers hash alike.
            return other != null && m_Source == other.m_Source && m_Assignment.Equals(other.m_Assignment);
        }

        public override int GetHashCode() {
            return m_Assignment.GetHashCode() ^ m_Source.GetHashCode();
        }

        /// <summary>
        /// Mirrors Create, but passes true instead of false as the first argument of
        /// IOAssignment.Create and opens no write context; only IsOK is returned. If oldConnection
        /// is null or not this type, oldAssignment is null. Without replace, the new assignment
        /// takes over the old negation attribute and no old assignment is passed on.
        /// </summary>
        public static bool CanCreate(IAssignable assignable, IWiringEditorConnector partner, IWiringEditorConnection oldConnection, bool replace) {
            IOAssignment oldAssignment = (oldConnection as WiringEditorConnection)?.m_Assignment;
            IOAssignmentParams createParams = new IOAssignmentParams();
            if (!replace) {
                createParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.Negation, oldAssignment);
                oldAssignment = null;
            }
            IEsResult result = IOAssignment.Create(true, HookCallContext.Client, assignable, partner, oldAssignment, createParams);
            return result.IsOK;
        }

        public static bool Create(IAssignable assignable, IWiringEditorConnector partner, IWiringEditorConnection oldConnection, bool replace) {
            Expression chart = assignable.UnderlyingExpression;
            // Every write happens inside this context. CommitOrAbort decides on the result before
            // any feedback is shown, and the using block disposes the context on every path.
            using (OperationMonitor.WriteContext context = chart.Monitor.EnterWriteContext(OperationConstraints.None, args: (assignable, partner, oldConnection, replace))) {
                IOAssignment oldAssignment = (oldConnection as WiringEditorConnection)?.m_Assignment;
                IOAssignmentParams createParams = new IOAssignmentParams();
                if (!replace) {
                    createParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.Negation, oldAssignment);
                    oldAssignment = null;
                }
                IEsResult result = IOAssignment.Create(false, HookCallContext.Client, assignable, partner, oldAssignment, createParams);
                context.CommitOrAbort(result);
                if (!result.IsOK) {
                    EsResultHelper.ShowFeedbackMessage(result, chart.WorkingContext);
                }
                return result.IsOK;
            }
        }

        #region IServiceProvider members

        public object GetService(Type serviceType) {
            if (serviceType == typeof(IWiringEditorBase) || serviceType == typeof(IWiringEditorConnection)) {
                return this;
            }
            if (serviceType == typeof(IStrongCommonObjectIdSupport)) {
                return this;
            }
            if (serviceType == typeof(IEsVariableTooltipItem)) {
                // The tooltip reads the expression from the side chosen by UseValueFromSource,
                // while the chart comes from this wrapper's own side. Any other service type falls
                // through to the assignment.
                DomainObject expression = m_Assignment.GetExpression(UseValueFromSource());
                return EsVariableTooltipItem.Create(expression, m_Assignment.GetWiringChart(m_Source)?.GetRepresentative(), false);
            }
            return m_Assignment.GetService(serviceType);
        }
        #endregion

        #region IWiringEditorBase Members

        public bool IsDeleted {
            get {
                return m_Assignment.IsDeleted;
            }
        }

        public WiringEditorObjectType ObjectType {
            get {
                return WiringEditorObjectType.Connection;
            }
        }

        public string MsaaName {
            get {
                // Built from the assignment's micro object id, so the source and sink wrappers of
                // one assignment report the same name.
                return m_Assignment.MicroObject.Id.ToString();
            }
        }

        public string MsaaValue {
            get {
                return string.Empty;
            }
        }

        public IWiringEditorBase GetParent() {
            return GetDiagram();
        }

        public IWiringEditorDiagram GetDiagram() {
            // Without a partition id on this wrapper's side there is no diagram. A source wrapper
            // prefers the SourceCfc link; a sink wrapper, or a source wrapper without that link,
            // uses SinkCfc. A linked object that is not a WiringChart gives null.
            object partitionId = m_Assignment.GetPartitionId(m_Source);
            if (partitionId == null) {
                return null;
            }
            DomainObject part = null;
            if (m_Source) {
                part = m_Assignment.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceCfc);
            }
            if (part == null) {
                part = m_Assignment.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkCfc);
            }
            return (part as WiringChart)?.GetWiringEditorDiagram(partitionId);
        }

        public object GetSelectionObject() {
            return new DomainContext(m_Assignment, m_Assignment.GetWiringChart(m_Source)?.GetRepresentative(), "DataFlow", null);
        }

        public ILocationNavigator GetLocationNavigator() {
            return m_Assignment.Frame.GetLocationNavigator(this, null, "DataFlow");
        }

        public IWiringEditorLayout GetLayout() {
            // Maps the IEC type of the expression to a layout name. For example, DINT gives
            // "IntConnection". An expression without IIecTypeInfo reports _Undefined, and that
            // case, like STRUCT or any unlisted type, falls to "Connection".
            DomainObject expression = m_Assignment.GetExpression(UseValueFromSource());
            IecDataType datatype = GetDataType(expression);
            switch (datatype) {
            case IecDataType.BOOL:
                return new WiringEditorLayout("BoolConnection");
            case IecDataType.BYTE:
                return new WiringEditorLayout("ByteConnection");
            case IecDataType.WORD:
            case IecDataType.DWORD:
            case IecDataType.S5TIME:
                return new WiringEditorLayout("WordConnection");
            case IecDataType.INT:
            case IecDataType.DINT:
            case IecDataType.SINT:
            case IecDataType.USINT:
            case IecDataType.UINT:
            case IecDataType.UDINT:
            case IecDataType.LINT:
            case IecDataType.ULINT:
                return new WiringEditorLayout("IntConnection");
            case IecDataType.REAL:
            case IecDataType.LREAL:
                return new WiringEditorLayout("RealConnection");
            case IecDataType.TIME:
            case IecDataType.TOD:
            case IecDataType.DATE:
            case IecDataType.DTL:
            case IecDataType.DT:
            case IecDataType.LTOD:
            case IecDataType.LDT:
            case IecDataType.LTIME:
            case IecDataType.LDATE:
            case IecDataType.LDATE_AND_TIME:
                return new WiringEditorLayout("TimeConnection");
            default:
                return new WiringEditorLayout("Connection");
            }
        }
        #endregion

        #region IWiringEditorConnection Members

        public bool Negation {
            get {
                return m_Assignment.Negation;
            }
        }

        public bool? OnlineValue {
            get {
                return m_OnlineValue;
            }
        }

        public event EventHandler<EventArgs> ConnectionChangedEvent {
            add {
                if (m_ConnectionChanged.AddListener(value)) {
                    ((IDomainObject)m_Assignment).ObjectChangedEvent += Assignment_ObjectChangedEvent;
                    EnableOnlineValueListener();
                }
            }
            remove {
                if (m_ConnectionChanged.RemoveListener(value)) {
                    // Teardown runs in the reverse order of the add path. ObjectDisposedException
                    // is swallowed, so removing a handler after the assignment has been disposed
                    // does not throw.
                    try {
                        DisableOnlineValueListener();
                        ((IDomainObject)m_Assignment).ObjectChangedEvent -= Assignment_ObjectChangedEvent;
                    } catch (ObjectDisposedException) {
                    }
                }
            }
        }

        public IWiringEditorConnector GetSourceConnector() {
            return GetConnectorOrExpression(true);
        }

        public IWiringEditorConnector GetSinkConnector() {
            return GetConnectorOrExpression(false);
        }

        public IWiringEditorConnector GetSourceConnectorForMargin() {
            // Margin connectors are always floating connectors on the asked side, whichever side
            // this wrapper shows.
            return new FloatingConnector(m_Assignment, true);
        }

        public IWiringEditorConnector GetSinkConnectorForMargin() {
            return new FloatingConnector(m_Assignment, false);
        }
        #endregion

        #region IBrowsable Members

        IBrowsableTypeInfo IBrowsable.GetBrowsableType() {
            return ((IBrowsable)m_Assignment).GetBrowsableType();
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior) {
            return ((IBrowsable)m_Assignment).GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }

        bool IBrowsable.IsLink {
            get {
                return false;
            }
        }

        bool IBrowsable.SupportsMultiRelationQuery {
            get {
                return false;
            }
        }
        #endregion

        #region IStrongCommonObjectIdSupport Members

        string IStrongCommonObjectIdSupport.ResolverDlcId {
            get {
                return "Siemens.Welrator.FunctionCharts.Logic.DomainFactory";
            }
        }

        object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer) {
            // One byte, differing between source and sink, is written before the assignment's id
            // base is returned. Both wrappers share a base and are told apart only by this byte.
            writer.WriteByte(m_Source ? (byte)3 : (byte)4);
            return m_Assignment.GetCommonObjectIdBase();
        }

        object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject) {
            // Relative ids are not supported for connections; any call throws.
            throw new NotSupportedException();
        }
        #endregion

        #region IOnlineValueListener Members

        OnlineValueIdentifier IOnlineValueListener.OnlineValueIdentifier {
            get {
                // Built from the current provider, which is null while no online registration
                // exists.
                return new OnlineValueIdentifier(m_OnlineValueProvider);
            }
        }

        void IOnlineValueListener.GoneOnline() {
            // nothing to do
        }

        void IOnlineValueListener.GoneOffline() {
            // Clears the value without raising ConnectionChangedEvent.
            m_OnlineValue = null;
        }

        void IOnlineValueListener.OnOnlineValuesUpdated(IList<IOnlineValueResult> results) {
            // Only the last result counts, and an empty list leaves the state unchanged. A failed
            // result or a parse that is not a bool gives null. Negation is then applied; for
            // example, a raw TRUE on a negated sink gives false. The event fires only when the
            // stored value actually changes.
            if (results.Count > 0) {
                IOnlineValueResult last = results[results.Count - 1];
                bool? value = null;
                if (last.IsOK) {
                    TypeDef typeDef = TypeDef.Lookup(IecDataType.BOOL);
                    object result;
                    typeDef.ParseValue(last.IecValue, null, null, false, out result);
                    if (result is bool) {
                        value = m_NegateOnlineValue ? !(bool)result : (bool)result;
                    }
                }
                if (value != m_OnlineValue) {
                    m_OnlineValue = value;
                    OnConnectionChanged();
                }
            }
        }
        #endregion

        #region Helpers

        private static IecDataType GetDataType(IDomainObject expression) {
            IIecTypeInfo typeInfo = expression.GetService<IIecTypeInfo>();
            if (typeInfo == null) {
                return IecDataType._Undefined;
            }
            return typeInfo.DataType;
        }

        private bool UseValueFromSource() {
            // True unless the assignment's parent is an Environment and this is the sink wrapper;
            // only that case reads the sink-side expression.
            return !(m_Assignment.Parent is Environment) || m_Source;
        }

        private IWiringEditorConnector GetConnectorOrExpression(bool source) {
            // For the opposite side, when a connector exists there, a floating connector is
            // returned. For this wrapper's own side, or when none exists, the expression's own
            // connector service is used.
            if (m_Source != source && m_Assignment.HasConnector(source)) {
                return new FloatingConnector(m_Assignment, source);
            }
            return ((IDomainObject)m_Assignment.GetExpression(source)).GetService<IWiringEditorConnector>();
        }

        private void EnableOnlineValueListener() {
            bool source = UseValueFromSource();
            IDomainObject expression = m_Assignment.GetExpression(source);
            IecDataType datatype = GetDataType(expression);
            // For a STRUCT expression with object type id 27 or 23, the main member and its type
            // are used in its place; other STRUCTs stay STRUCT and are not registered.
            if (datatype == IecDataType.STRUCT) {
                int typeId = expression.GetObjectType().Id;
                if (typeId == 27 || typeId == 23) {
                    expression = ConnectorHelper.GetMainMember(expression, out datatype);
                }
            }
            if (datatype == IecDataType.BOOL) {
                // Only boolean expressions are watched. If the broker returns no proxy, nothing is
                // registered and the fields keep their cleared values.
                m_OnlineProxy = m_Assignment.Factory.TargetBroker.GetOnlineTargetProxy(expression);
                if (m_OnlineProxy != null) {
                    m_OnlineValueProvider = expression;
                    // Negation applies only when the value comes from the sink side. Equals(true,
                    // ...) treats a missing or non-bool attribute as false.
                    m_NegateOnlineValue = !source && Equals(true, m_Assignment.GetAttribute(DomainObjectIds.IOAssignment.Attributes.Negation));
                    m_OnlineProxy.AddListener(OnlineCycleType.OperateMode, this);
                }
            }
        }

        private void DisableOnlineValueListener() {
            // Safe to call repeatedly; without a proxy it does nothing. It leaves m_OnlineValue as
            // it is.
            if (m_OnlineProxy != null) {
                m_OnlineProxy.RemoveListener(OnlineCycleType.OperateMode, this);
                m_OnlineProxy = null;
                m_OnlineValueProvider = null;
            }
        }

        private void OnConnectionChanged() {
            // Takes the listener set once; it is null when there are no handlers, and then nothing
            // is raised.
            EventHandler<EventArgs> h = m_ConnectionChanged.GetListeners();
            if (h != null) {
                h(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Event handlers

        private void Assignment_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e) {
            // The assignment change may alter the expression, its type or its negation, so the
            // registration is rebuilt from scratch before listeners are notified.
            DisableOnlineValueListener();
            EnableOnlineValueListener();
            OnConnectionChanged();
        }
        #endregion
    }
}
