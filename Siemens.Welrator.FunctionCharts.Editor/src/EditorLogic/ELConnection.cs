using System;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.CommonServices.ClipboardService;




namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    #region ELConnection

    /// <summary>
    /// Connection/Wire in an editor context
    /// </summary>
    class ELConnection : ELBase, IELConnection
    {
        /// <summary>
        /// interal connection changed event
        /// </summary>
        private EventHandler<EventArgs> m_ConnectionChanged;
        /// <summary>
        /// cached source connector
        /// </summary>
        private ELConnector m_LeftConnector;
        /// <summary>
        /// cached sink connector
        /// </summary>
        private ELConnector m_RightConnector;
        /// <summary>
        /// public connection changed event
        /// </summary>
        event EventHandler<EventArgs> IELConnection.ConnectionChangedEvent
        {
            add
            {
                // The domain event is hooked only when the first handler arrives and unhooked when
                // the last one leaves. While nobody listens, the domain connection holds no
                // delegate to this wrapper.
                if (m_ConnectionChanged == null && value != null)
                {
                    m_LeftConnector = null;
                    m_RightConnector = null;
                    WiringEditorConnection.ConnectionChangedEvent += new EventHandler<EventArgs>(WiringEditorConnection_ConnectionChangedEvent);
                }

                m_ConnectionChanged += value;
            }
            remove
            {
                m_ConnectionChanged -= value;

                // Removing a handler that was never added leaves the list unchanged. The domain
                // handler is detached only once the list is empty.
                if (m_ConnectionChanged == null)
                {
                    // A new delegate for the same method and instance compares equal to the one
                    // added, so removing a freshly created delegate detaches the original.
                    WiringEditorConnection.ConnectionChangedEvent -= new EventHandler<EventArgs>(WiringEditorConnection_ConnectionChangedEvent);
                }
            }
        }

        /// <summary>
        /// Get domainos wrapped
        /// </summary>
        public IWiringEditorConnection WiringEditorConnection
        {
            get { return m_Object as IWiringEditorConnection; }
        }
        /// <summary>
        /// this connection does not provoide this variant
        /// </summary>
        public bool LeftNegation
        {
            // Only the right (sink) end can carry a negation; the left end always reports no
            // negation.
            get { return false; }
        }
        
        /// <summary>
        /// is the connection negated at its right side
        /// </summary>
        public bool RightNegation
        {
            get { return WiringEditorConnection.Negation; }
        }

        /// <summary>
        /// get the onlinevalue of this, if any
        /// </summary>
        public bool? OnlineValue
        {
            get { return WiringEditorConnection.OnlineValue; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="obj">the domain object</param>
        /// <param name="editor">and the editor it is attached to</param>
        internal ELConnection(IWiringEditorConnection obj, IELEditor editor)
            : base(obj, editor)
        {
        }

        /// <summary>
        /// forward to domain object and dispose it
        /// </summary>
        /// <returns>forwarded</returns>
        public override void Dispose()
        {
            // Detaches even if no handler was ever attached here.
            WiringEditorConnection.ConnectionChangedEvent -= new EventHandler<EventArgs>(WiringEditorConnection_ConnectionChangedEvent);
            base.Dispose();
        }

        /// <summary>
        /// create connector matching the needs
        /// </summary>
        /// <returns>a new connector</returns>
        public IELConnector GetLeftConnector()
        {
            // The connector is cached until the domain raises ConnectionChangedEvent. That handler
            // is attached only while this wrapper has subscribers, so without subscribers the
            // connector is looked up again on every call. A null result, meaning no wrapper or not
            // an ELConnector, is not cached and is looked up again on the next call.
            if (m_LeftConnector == null || m_ConnectionChanged == null)
            {
                m_LeftConnector = m_Editor.GetEditorObject(WiringEditorConnection.GetSourceConnector()) as ELConnector;
            }

            return m_LeftConnector;
        }

        /// <summary>
        /// create connector matching the needs
        /// </summary>
        /// <returns>a new connector</returns>
        public IELConnector GetRightConnector()
        {
            if (m_RightConnector == null || m_ConnectionChanged == null)
            {
                m_RightConnector = m_Editor.GetEditorObject(WiringEditorConnection.GetSinkConnector()) as ELConnector;
            }

            return m_RightConnector;
        }

        /// <summary>
        /// forward to connection
        /// </summary>
        /// <returns>forwarded</returns>
        public IELConnector GetLeftConnectorForMargin()
        {
            // Margin connectors are not cached; every call asks for a new object.
            return CreateSingleObject(WiringEditorConnection.GetSourceConnectorForMargin()) as ELConnector;
        }

        /// <summary>
        /// forward to connection
        /// </summary>
        /// <returns>forwarded</returns>
        public IELConnector GetRightConnectorForMargin()
        {
            return CreateSingleObject(WiringEditorConnection.GetSinkConnectorForMargin()) as ELConnector;
        }

        /// <summary>
        /// not supported
        /// </summary>
        /// <returns>nothing</returns>
        internal override IClipboardTarget GetClipboardTarget()
        {
            // Connections provide neither a clipboard nor a paste target.
            return null;
        }
        /// <summary>
        /// not supported
        /// </summary>
        /// <returns>nothing</returns>
        internal override object GetPasteTarget()
        {
            return null;
        }

        /// <summary>
        /// topic changed, reset connectors and propagate event
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">and the parameters</param>
        void WiringEditorConnection_ConnectionChangedEvent(object sender, EventArgs e)
        {
            // Cached ends are dropped before subscribers are notified, so handlers calling
            // GetLeftConnector or GetRightConnector see the new ends.
            m_LeftConnector = null;
            m_RightConnector = null;

            if (m_ConnectionChanged != null)
            {
                m_ConnectionChanged(sender, e);
            }
        }
    }

    #endregion

    #region ELConnector

    /// <summary>
    /// connector on interconnectiond at the top level and at the pin level
    /// </summary>
    class ELConnector : ELObject, IELConnector
    {
        /// <summary>
        /// Get Domainobjects wrapped
        /// </summary>
        internal IWiringEditorConnector WiringEditorConnector
        {
            get { return m_Object as IWiringEditorConnector; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="obj">the domain object</param>
        /// <param name="editor">and the editor it is attached to</param>
        internal ELConnector(IWiringEditorConnector obj, IELEditor editor)
            : base(obj, editor)
        {
        }

        /// <summary>
        /// forward to domain object
        /// </summary>
        /// <param name="target">connector to check against</param>
        /// <param name="connection">based on connection object</param>
        /// <param name="replace">check if a replace operation is valid</param>
        /// <returns>forwarded</returns>
        public bool CanConnect(IELConnector target, IELConnection connection, bool replace)
        {
            IWiringEditorConnection WEConnection = null;
            IWiringEditorConnector WEConnector = null;

            ELConnector target_lc = target as ELConnector;
            ELConnection connection_lc = connection as ELConnection;

            // A null argument, or one from another IELConnection or IELConnector implementation,
            // reaches the domain as null.
            if (connection_lc != null)
            {
                WEConnection = connection_lc.WiringEditorConnection;
            }

            if (target_lc != null)
            {
                WEConnector = target_lc.WiringEditorConnector;
            }

            return WiringEditorConnector.CanConnect(WEConnector, WEConnection, replace);
        }

        /// <summary>
        /// forward to object
        /// </summary>
        /// <param name="target">connector to connect to</param>
        /// <param name="connection">connection object</param>
        /// <param name="replace">replace operation</param>
        /// <returns>success</returns>
        public bool Connect(ELConnector target, ELConnection connection, bool replace)
        {
            // It's save to cast because in these context the types are known
            return WiringEditorConnector.Connect(target.WiringEditorConnector, connection.WiringEditorConnection, replace);
        }

        public CommonGlobals.SfcContactType GetSfcContactTypes()
        {
            return CommonGlobals.SfcContactType.None;
        }
        public IList<string> GetSfcContacts()
        {
            // Returns null rather than an empty list.
            return null;
        }
        /// <summary>
        /// forward to domain object
        /// </summary>
        /// <param name="remoteOnly">in case of online</param>
        /// <returns>forwarded</returns>
        public object GetTargetObject(bool remoteOnly)
        {
            return WiringEditorConnector.GetTargetObject(remoteOnly);
        }

        internal void ExecuteToggleTestMode()
        {
            WiringEditorConnector.ToggleTestMode();
        }

        /// <summary>
        /// collect all connections
        /// </summary>
        /// <param name="scanChildren">accumulate all connections starting at this instance</param>
        /// <returns>collected connections</returns>
        public override List<IELConnection> GetAllConnections(bool scanChildren)
        {
            IEnumerable<IWiringEditorConnection> connections = WiringEditorConnector.GetConnections();
            List<IELConnection> collection = new List<IELConnection>();
            foreach (IWiringEditorConnection connection in connections)
            {
                // An entry is null where the editor returns no ELConnection for a domain
                // connection. This connector's own connections come before those of its children.
                collection.Add(m_Editor.GetEditorObject(connection) as ELConnection);
            }

            if (scanChildren)
            {
                // Children are only scanned if they are already loaded; see
                // ELObject.GetAllConnections.
                collection.AddRange(base.GetAllConnections(scanChildren));
            }

            return collection;
        }
    }

    #endregion

    #region ELDiagram

    /// <summary>
    /// the editor diagram is part of each other object and contains attributes needed
    /// in editing model
    /// </summary>
    class ELDiagram : ELObject, IELDiagram
    {
        /// <summary>
        /// local copies of the settings are used
        /// </summary>
        private bool m_UseLocalSettings;
        /// <summary>
        /// locally changed attribute values
        /// </summary>
        private Dictionary<string, object> m_LocalValues;
        /// <summary>
        /// rows when local settings were started
        /// </summary>
        private int m_ActRows;
        /// <summary>
        /// columns when local settings were started
        /// </summary>
        private int m_ActColumns;

        /// <summary>
        /// Get Domainobjects wrapped
        /// </summary>
        private IWiringEditorDiagram WiringEditorDiagram
        {
            get { return m_Object as IWiringEditorDiagram; }
        }
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="obj">the domain object</param>
        /// <param name="editor">and the editor it is attached to</param>
        internal ELDiagram(IWiringEditorDiagram obj, IELEditor editor)
            : base(obj, editor)
        {
            // Before this line the flag is false and the dictionary is null. The && in
            // GetAttribute and the flag test in SetAttribute keep both overrides away from the
            // dictionary in that state.
            m_UseLocalSettings = false;
            m_LocalValues = new Dictionary<string, object>();
            SetPropertyAdapters(GetPropertyAdapters());
            VisibilityChanged(true);
        }

        /// <summary>
        /// forward to domain object and dispose it
        /// </summary>
        /// <returns>forwarded</returns>
        public override void Dispose()
        {
            base.Dispose();
        }
        
        /// <summary>
        /// retrieve controls based on kernel property adapters
        /// </summary>
        /// <returns>list of property controls</returns>
        private IDictionary<string, Siemens.Automation.Basics.DataBinding.IPropertyAdapter> GetPropertyAdapters()
        {
            Dictionary<string, Siemens.Automation.Basics.DataBinding.IPropertyAdapter> propertyAdapters =
                new Dictionary<string, Siemens.Automation.Basics.DataBinding.IPropertyAdapter>();

            // Dictionary.Add throws on a duplicate key, so each name may appear once. The
            // container's result is stored as it is, even if null.
            propertyAdapters.Add("FunctionCharts.MarginMode", PropertyContainer["FunctionCharts.MarginMode"]);
            propertyAdapters.Add("FunctionCharts.MarginSize", PropertyContainer["FunctionCharts.MarginSize"]);
            propertyAdapters.Add("FunctionCharts.PageSize", PropertyContainer["FunctionCharts.PageSize"]);
            propertyAdapters.Add("FunctionCharts.MarginTwoLine", PropertyContainer["FunctionCharts.MarginTwoLine"]);
            propertyAdapters.Add("FunctionCharts.Rows", PropertyContainer["FunctionCharts.Rows"]); 
            propertyAdapters.Add("FunctionCharts.Columns", PropertyContainer["FunctionCharts.Columns"]);

            return propertyAdapters;
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public int Rows
        {
            get
            {
                return GetAttribute<int>("FunctionCharts.Rows", false);
            }
            set 
            {
                SetAttribute("FunctionCharts.Rows", value);
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public int Columns
        {
            get
            {
                return GetAttribute<int>("FunctionCharts.Columns", false);
            }
            set 
            {
                SetAttribute("FunctionCharts.Columns", value);
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public Welrator.FunctionCharts.Logic.Interfaces.PageSize PageSize
        {
            get
            {
                return GetAttribute<Welrator.FunctionCharts.Logic.Interfaces.PageSize>("FunctionCharts.PageSize", false);
            }
            set
            {
                SetAttribute("FunctionCharts.PageSize", value);
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public int PageWidth
        {
            get
            {
                // Page width, height, size and maximum margin all follow PageSize through
                // GetAttribute. In local mode they therefore reflect a pending local page size.
                return EditorHelper.EditorPage.GetSize(PageSize).Width;
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public int PageHeight
        {
            get
            {
                return EditorHelper.EditorPage.GetSize(PageSize).Height;
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public bool TwoLineMargin
        {
            get
            {
                return GetAttribute<bool>("FunctionCharts.MarginTwoLine", false);
            }
            set
            {
                SetAttribute("FunctionCharts.MarginTwoLine", value);
            }
        }
        
        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public CfcGlobals.MarginMode MarginMode
        {
            get
            {
                // Any value other than FloatingMargins or WithoutMargins, including unknown ones, reads as WithMargins.
                switch (GetAttribute<Welrator.FunctionCharts.Logic.Interfaces.MarginMode>("FunctionCharts.MarginMode", false))
                {
                    case Welrator.FunctionCharts.Logic.Interfaces.MarginMode.FloatingMargins:
                        return CfcGlobals.MarginMode.FloatingMargins;
                    case Welrator.FunctionCharts.Logic.Interfaces.MarginMode.WithoutMargins:
                        return CfcGlobals.MarginMode.WithoutMargins;
                    default:
                        return CfcGlobals.MarginMode.WithMargins;
                }
            }
            set
            {
                // Values outside the three known modes are ignored and leave the attribute
                // unchanged.
                switch (value)
                {
                    case CfcGlobals.MarginMode.FloatingMargins:
                        SetAttribute("FunctionCharts.MarginMode", Welrator.FunctionCharts.Logic.Interfaces.MarginMode.FloatingMargins);
                        break;
                    case CfcGlobals.MarginMode.WithoutMargins:
                        SetAttribute("FunctionCharts.MarginMode", Welrator.FunctionCharts.Logic.Interfaces.MarginMode.WithoutMargins);
                        break;
                    case CfcGlobals.MarginMode.WithMargins:
                        SetAttribute("FunctionCharts.MarginMode", Welrator.FunctionCharts.Logic.Interfaces.MarginMode.WithMargins);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public int MarginSizeRight
        {
            get
            {
                return GetAttribute<int>("FunctionCharts.MarginSize", false);
            }
            set
            {
                SetAttribute("FunctionCharts.MarginSize", value);
            }
        }

        /// <summary>
        /// attribute accessor
        /// </summary>
        /// <remarks>
        /// no locking for cfc is implemeted
        /// </remarks>
        public int MarginSizeLeft
        {
            // MarginSizeLeft and MarginSizeRight read and write the same attribute, so setting one
            // side changes the other.
            get
            {
                return GetAttribute<int>("FunctionCharts.MarginSize", false);
            }
            set
            {
                SetAttribute("FunctionCharts.MarginSize", value);
            }
        }

        /// <summary>
        /// retrieve page size information
        /// </summary>
        /// <returns>page size</returns>
        public System.Drawing.Size GetPageSize()
        {
            return EditorHelper.EditorPage.GetSize(PageSize).Size;
        }

        /// <summary>
        /// property forwarder
        /// </summary>
        public int MaxMarginSize
        {
            get { return EditorHelper.EditorPage.GetMaxMarginSize(PageSize); }
        }
        /// <summary>
        /// property forwarder
        /// </summary>
        public int MinMarginSize
        {
            get { return EditorHelper.EditorPage.MinMarginSize; }
        }

        /// <summary>
        /// retrieve all connections
        /// </summary>
        /// <returns>wrapped connections</returns>
        public IELCollection GetConnections()
        {
            return new ELCollection(WiringEditorDiagram.GetConnections(), m_Editor);
        }

        /// <summary>
        /// retrieve the contextual menu name
        /// </summary>
        /// <param name="selection">selection object to derive menu from</param>
        /// <returns>menu name</returns>
        public string GetContextMenuName(object selection)
        {
            return WiringEditorDiagram.GetContextMenuName(selection);
        }

        /// <summary>
        /// forward information
        /// </summary>
        public void OnViewChanging()
        {
            WiringEditorDiagram.OnViewChanging();
        }

        /// <summary>
        /// forward information
        /// </summary>
        public void OnViewChanged()
        {
            WiringEditorDiagram.OnViewChanged();
        }

        /// <summary>
        /// forward to object
        /// </summary>
        /// <param name="objectsToArrange">arrange candidates</param>
        /// <param name="arrangeInfo">arrange infos</param>
        /// <returns>forwarded result</returns>
        public System.Boolean ArrangeObjects(IList<IWiringEditorArrangeObject> objectsToArrange, ref WiringEditorArrangeInformation arrangeInfo)
        {
            return WiringEditorDiagram.ArrangeObjects(objectsToArrange, ref arrangeInfo);
        }

        public bool CanAddObject(WiringEditorObjectType type)
        {
            return WiringEditorDiagram.CanAddObject(type);
        }

        public bool AddObject(WiringEditorObjectType type, System.Drawing.Point location, System.Drawing.Size size)
        {
            return WiringEditorDiagram.AddObject(type, location, size) != null;
        }

        /// <summary>
        /// forward to the diagram
        /// </summary>
        /// <returns>clipboard target of the diagram</returns>
        internal override IClipboardTarget GetClipboardTarget()
        {
            return this.WiringEditorDiagram.GetClipboardTarget();
        }

        /// <summary>
        /// retrieve the modifier readonly status
        /// </summary>
        /// <returns>readonly or not</returns>
        public bool CanModifyRows()
        {
            AttributeProperties attributeItem = GetAttributeProperties("FunctionCharts.Rows");
            // Rows can be modified unless the Readonly flag is set; other flags do not matter.
            return ((attributeItem & AttributeProperties.ReadOnly) == 0 ? true : false);
        }

        /// <summary>
        /// retrieve the modifier readonly status
        /// </summary>
        /// <returns>readonly or not</returns>
        public bool CanModifyColumns()
        {
            AttributeProperties attributeItem = GetAttributeProperties("FunctionCharts.Columns");
            return ((attributeItem & AttributeProperties.ReadOnly) == 0 ? true : false);
        }

        /// <summary>
        /// use a copy of most important settings for local manipulation
        /// </summary>
        public void UseLocalSettings()
        {
            // The snapshot is read before the flag is set and the dictionary cleared. If local
            // mode is already active, the snapshot takes the pending local rows and columns, which
            // are then dropped. SetAttribute uses this snapshot as the lower bound for rows and
            // columns.
            m_ActColumns = Columns;
            m_ActRows = Rows;
            m_UseLocalSettings = true;
            m_LocalValues.Clear();
        }

        /// <summary>
        /// apply copies as local settings are no longer needed
        /// </summary>
        /// <param name="save">store changed settings in base domain</param>
        public void UseBLSettings(bool save)
        {
            // collection of changed attribute names to be forwarded togeth
            IList<string> changedAttributes = new List<string>();

            // The flag is cleared first so that the reads and writes below reach the base domain
            // object. While it is still set, SetAttribute would remove and add entries in
            // m_LocalValues during the enumeration of its keys, and that throws
            // InvalidOperationException.
            m_UseLocalSettings = false;

            if (save)
            {
                foreach (string name in m_LocalValues.Keys)
                {
                    object local = m_LocalValues[name];
                    object original = GetAttribute<object>(name, false);

                    // Only values that differ from the stored ones are written and reported. A
                    // value set back to its original raises no change.
                    if (!local.Equals(original))
                    {
                        // store data in local settings object to BL domain object
                        SetAttribute(name, local);

                        // remember name for change message to the observers
                        changedAttributes.Add(name);
                    }
                }
            }
            else
            {
                // When discarding, every locally touched name is reported so that observers reread
                // the restored base values.
                foreach (string name in m_LocalValues.Keys)
                {
                    changedAttributes.Add(name);
                }
            }

            // emit object change event for all changed attributes
            if (changedAttributes.Count > 0)
            {
                // Observers get one notification covering all names, not one per attribute.
                OnObjectChanged(changedAttributes);
            }

            m_LocalValues.Clear();
        }

        /// <summary>
        /// implement setting of our own copy of important parameters
        /// </summary>
        /// <param name="name">atteribute to be set</param>
        /// <param name="value">value to be set</param>
        public override void SetAttribute(string name, object value)
        {
            if (m_UseLocalSettings)
            {
                int count;
                int otherCount;

                switch (name)
                {
                    // In local mode rows never fall below the snapshot from UseLocalSettings, and
                    // rows times columns stays at most EditorHelper.MaxNumberOfPages. The column
                    // count is the pending local value if one was set, else the snapshot. value
                    // must be a boxed int, or the cast throws.
                    case "FunctionCharts.Rows":
                        count = (int)value;
                        if (m_LocalValues.ContainsKey("FunctionCharts.Columns"))
                        {
                            otherCount = (int)m_LocalValues["FunctionCharts.Columns"];
                        }
                        else
                        {
                            otherCount = m_ActColumns;
                        }

                        // rows may not shrink and the number of pages is limited
                        if (m_ActRows > count)
                        {
                            value = m_ActRows;
                        }
                        else if (count * otherCount > EditorHelper.MaxNumberOfPages)
                        {
                            // Integer division rounds down so the product stays within the limit.
                            // For example, with a limit of 20 and 3 columns, asking for 8 rows
                            // gives 20 / 3 = 6, and 6 * 3 = 18. With 0 columns the product is 0,
                            // so this division is never reached with a zero divisor.
                            value = EditorHelper.MaxNumberOfPages / otherCount;
                        }
                        break;

                    // Same rule as for rows, with the roles of rows and columns swapped.
                    case "FunctionCharts.Columns":
                        count = (int)value;
                        if (m_LocalValues.ContainsKey("FunctionCharts.Rows"))
                        {
                            otherCount = (int)m_LocalValues["FunctionCharts.Rows"];
                        }
                        else
                        {
                            otherCount = m_ActRows;
                        }

                        // columns may not shrink and the number of pages is limited
                        if (m_ActColumns > count)
                        {
                            value = m_ActColumns;
                        }
                        else if (count * otherCount > EditorHelper.MaxNumberOfPages)
                        {
                            value = EditorHelper.MaxNumberOfPages / otherCount;
                        }
                        break;

                    default:
                        break;
                }

                // Replaces any earlier local value. Every attribute name is kept locally until
                // UseBLSettings, not only rows and columns, and names other than these two are
                // stored unchanged.
                if (m_LocalValues.ContainsKey(name))
                {
                    m_LocalValues.Remove(name);
                }

                m_LocalValues.Add(name, value);
            }
            else
            {
                base.SetAttribute(name, value);
            }
        }

        /// <summary>
        /// implement readout of our own copy of important parameters
        /// </summary>
        /// <typeparam name="T">type used</typeparam>
        /// <param name="name">name of the attribute</param>
        /// <param name="registerOnlyIfVisible">allow for access optimisation</param>
        /// <returns>value of the attribute</returns>
        public override T GetAttribute<T>(string name, bool registerOnlyIfVisible)
        {
            object val;

            // While local mode is on, a locally set value wins over the base value, and
            // registerOnlyIfVisible is not passed on for it.
            if (m_UseLocalSettings && m_LocalValues.TryGetValue(name, out val))
            {
                // A local value of another type yields default(T) instead of falling back to the
                // base value. Reading as object always returns the local value.
                if (val is T)
                    return (T)(val);
                else
                    return default(T);
            }
            else
                return base.GetAttribute<T>(name, registerOnlyIfVisible);
        }

    }

    #endregion

    #region ELObject

    /// <summary>
    /// the plain version of a editor object,
    /// dependencies in the editor model itself are implemented here
    /// </summary>
    class ELObject : ELBase, IELObject
    {
        /// <summary>
        /// nesting level below connectors
        /// </summary>
        private int m_Level;
        /// <summary>
        /// cached child objects
        /// </summary>
        private ELCollection m_Children;
        /// <summary>
        /// property container including the level adapters
        /// </summary>
        private WEControlPropertyContainer m_wePropertyContainer;
        
        /// <summary>
        /// Get Domainobjects wrapped
        /// </summary>
        public IWiringEditorObject WiringEditorObject
        {
            get { return m_Object as IWiringEditorObject; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="obj">the domain object</param>
        /// <param name="editor">and the editor it is attached to</param>
        internal ELObject(IWiringEditorObject obj, IELEditor editor)
            : base(obj, editor)
        {
            // obj must implement IWiringEditorBase, or the cast throws.
            IWiringEditorBase wiringObject = ((IWiringEditorBase)obj).GetParent();

            m_Children = null;
            m_Level = 0;
            // The wrapper is built around the current container before SetPropertyContainer
            // replaces it, so the existing properties stay reachable through it.
            m_wePropertyContainer = new WEControlPropertyContainer(PropertyContainer);

            // m_Level counts directly chained connector ancestors. For example, an object under a
            // connector, under another connector, under a diagram gets 2.
            while (wiringObject is IWiringEditorConnector)
            {
                m_Level++;
                wiringObject = wiringObject.GetParent();
            }

            // Level icons are added only for objects nested under at least one connector and
            // attached to an editor. The adapters receive m_Level + 1 because LevelPropertyAdapter
            // subtracts one.
            if (m_Level > 0 && m_Editor != null)
            {
                m_wePropertyContainer.AddAdapter(new LevelPropertyAdapterRight(m_Level + 1, m_Editor.GetResourceName()));
                m_wePropertyContainer.AddAdapter(new LevelPropertyAdapterLeft(m_Level + 1, m_Editor.GetResourceName()));
            }

            SetPropertyContainer(m_wePropertyContainer);
        }

        /// <summary>
        /// clear our local members
        /// </summary>
        public override void Dispose()
        {
            m_Children = null;
            m_wePropertyContainer = null;
            base.Dispose();
        }

        /// <summary>
        /// display location accessor
        /// </summary>
        public System.Drawing.Point DisplayLocation
        {
            get { return WiringEditorObject.DisplayLocation; }
            set { WiringEditorObject.DisplayLocation = value; }
        }
        /// <summary>
        /// display size accessor
        /// </summary>
        public System.Drawing.Size DisplaySize
        {
            get { return WiringEditorObject.DisplaySize; }
            set { WiringEditorObject.DisplaySize = value; }
        }
        /// <summary>
        /// add behavoiur
        /// </summary>
        public bool SelectAfterAdd
        {
            get { return WiringEditorObject.SelectAfterAdd; }
        }
        /// <summary>
        /// retrieve the child objects
        /// </summary>
        private ELCollection Children
        {
            get
            {
                // Children are loaded lazily and never for a deleted object. For a deleted object
                // null is returned, and GetChildren passes that null on.
                if (m_Children == null && !WiringEditorObject.IsDeleted)
                {
                    m_Children = new ELCollection(WiringEditorObject.GetChildren(WiringEditorObjectType.None), m_Editor);
                }
                return m_Children;
            }
        }

        /// <summary>
        /// get forcing attribute
        /// </summary>
        /// <param name="forcingEnabled">access to enable</param>
        /// <param name="forcingActive">and activity state</param>
        public void GetForcing(out bool forcingEnabled, out bool forcingActive)
        {
            // query for the attribute flags
            object flags = GetAttribute<object>("FunctionCharts.VariableFlags", true);
            // Absent flags mean forcing is neither enabled nor active. The attribute is read with
            // registerOnlyIfVisible set.
            if (flags != null)
            {
                Welrator.FunctionCharts.Logic.Interfaces.VariableFlags typedFlags = (Welrator.FunctionCharts.Logic.Interfaces.VariableFlags)flags;

                forcingEnabled = ((typedFlags & Welrator.FunctionCharts.Logic.Interfaces.VariableFlags.Forcing)
                    == Welrator.FunctionCharts.Logic.Interfaces.VariableFlags.Forcing);
                forcingActive = ((typedFlags & Welrator.FunctionCharts.Logic.Interfaces.VariableFlags.ForcingActive)
                    == Welrator.FunctionCharts.Logic.Interfaces.VariableFlags.ForcingActive);
            }
            else
            {
                forcingEnabled = false;
                forcingActive = false;
            }
        }

        /// <summary>
        /// collect all connections
        /// </summary>
        /// <param name="scanChildren">accumulate all connections starting at this instance</param>
        /// <returns>collected connections</returns>
        public virtual List<IELConnection> GetAllConnections(bool scanChildren)
        {
            List<IELConnection> connections = new List<IELConnection>();

            // Uses the field, not the Children property, so children that were never loaded are
            // skipped rather than loaded.
            if (scanChildren && m_Children != null)
            {
                foreach (IEL eObject in m_Children)
                {
                    ELObject lEObject = eObject as ELObject;
                    if (lEObject != null)
                    {
                        connections.AddRange(lEObject.GetAllConnections(true));
                    }
                }
            }

            return connections;
        }

        /// <summary>
        /// retrieve children
        /// </summary>
        /// <returns>child collection</returns>
        public IELCollection GetChildren()
        {
            return Children;
        }

        /// <summary>
        /// trigger reload
        /// </summary>
        public void ResetChildren()
        {
            // The next access to Children reloads them from the domain object.
            m_Children = null;
        }

        /// <summary>
        /// check if there exists children
        /// </summary>
        /// <remarks>
        /// estimated since it could obsolate if the first call was the retriceve the collection itself because
        /// a included child could add an item for an internal reason
        /// </remarks>
        /// <returns>more than one item</returns>
        public bool HasChildren()
        {
            // Reports false until the children have been loaded, and does not load them.
            return (m_Children != null && m_Children.EstimatedSize > 0);
        }

        public bool CanResize()
        {
            // Resizing requires both location and size to be writable.
            AttributeProperties attributeItem=GetAttributeProperties("FunctionCharts.Location");
            if ((attributeItem & AttributeProperties.ReadOnly) != 0)
            {
                return false;
            }
            attributeItem=GetAttributeProperties("FunctionCharts.Size");
            if ((attributeItem & AttributeProperties.ReadOnly) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// forward to the diagram of the object
        /// </summary>
        /// <returns>clipboard target of the diagram</returns>
        internal override IClipboardTarget GetClipboardTarget()
        {
            // Uses the clipboard target of the containing diagram, not one of the object itself.
            return this.WiringEditorObject.GetDiagram().GetClipboardTarget();
        }
        /// <summary>
        /// forward to the domain object
        /// </summary>
        /// <returns>selection object of the domain object</returns>
        internal override object GetPasteTarget()
        {
            return this.WiringEditorObject.GetSelectionObject();
        }

        /// <summary>
        /// implement compare operator
        /// </summary>
        /// <param name="obj">the other object</param>
        /// <returns>equal or not</returns>
        public override bool Equals(object obj)
        {
            // Wrappers are equal when they wrap equal domain objects, so separate wrappers of one
            // object count as equal. GetHashCode uses the same object, keeping hash-based
            // collections consistent.
            ELObject other = obj as ELObject;
            if (other == null)
            {
                return false;
            }

            return WiringEditorObject.Equals(other.WiringEditorObject);
        }
        /// <summary>
        /// for pair with equals
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return WiringEditorObject.GetHashCode();
        }        
    }

    #endregion

    #region LevelPropertyAdapter

    abstract class LevelPropertyAdapter : Siemens.Automation.Basics.DataBinding.IPropertyAdapter
    {
        protected int m_Level;
        private Siemens.Automation.Basics.ImageResource m_Resource;
        private string m_ResourceName;

        public LevelPropertyAdapter(int level, string resoureName)
        {
            // The stored level is one less than the given level and capped at 9. For example, 2
            // becomes 1 and 12 becomes 9. A stored level of 0 or less yields no icon.
            m_Level = level - 1;

            if (m_Level > 9)
            {
                m_Level = 9;
            }

            m_Resource = null;
            m_ResourceName = resoureName;
        }

        #region properties

        public bool Browsable
        {
            get { throw new NotImplementedException(); }
        }
        public bool Enable
        {
            get { throw new NotImplementedException(); }
        }
        public event EventHandler<Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            // The value only changes by lazy loading, so no change notification is raised.
            add { }
            remove { }
        }
        public string PropertyName
        {
            // The name differs per side, so both adapters of one object pass the duplicate check
            // in WEControlPropertyContainer.AddAdapter.
            get { return "FunctionCharts.Editor.Level." + Side; }
        }
        public object PropertyOwner
        {
            get { return this;}
        }
        public Type PropertyType
        {
            get { return typeof(Siemens.Automation.Basics.ImageResource); }
        }
        public object PropertyValue
        {
            get 
            {
                if (m_Resource == null && m_Level > 0 )
                {
                    // The resource name is "IconStructLevel" plus the stored level, for example
                    // "IconStructLevel3". Only level 9 adds the side, giving
                    // "IconStructLevel9Left" or "IconStructLevel9Right", so only the top level has
                    // separate left and right icons.
                    string letter = "IconStructLevel" + m_Level.ToString();
                    if (m_Level == 9)
                    {
                        letter = letter + Side;
                    }
                    // The image is created once and then reused; a null result is not stored, so
                    // the condition is checked again on each read.
                    m_Resource = new Siemens.Automation.Basics.ImageResource(System.Reflection.Assembly.GetExecutingAssembly(), m_ResourceName, letter);
                }
                
                return m_Resource; 
            }
            set { throw new NotImplementedException(); }
        }
        public bool ReadOnly
        {
            get { return true; }
        }

        #endregion

        #region methods

        public void SetValueWithoutCommand(object value)
        {
            throw new NotImplementedException();
        }
        public System.ComponentModel.TypeConverter TypeConverter
        {
            get { throw new NotImplementedException(); }
        }
        public object TypeEditor
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region service provider

        public object GetService(Type serviceType)
        {
            return null;
        }

        #endregion

        #region abstracts

        protected abstract string Side
        {
            get;
        }

        #endregion
    }

    class LevelPropertyAdapterLeft : LevelPropertyAdapter
    {
        public LevelPropertyAdapterLeft(int level, string resoureName):base(level, resoureName)
        {
        }

        protected override string Side
        {
            get { return "Left"; }
        }
    }

    class LevelPropertyAdapterRight: LevelPropertyAdapter
    {
        public LevelPropertyAdapterRight(int level, string resoureName):base(level, resoureName)
        {
        }

        protected override string Side
        {
            get { return "Right"; }
        }
    }

    #endregion

    #region WEControlPropertyContainer

    /// <summary>
    /// Combines a wrapped property container with extra adapters. The wrapped container takes
    /// precedence on lookup.
    /// </summary>
    class WEControlPropertyContainer : Siemens.Automation.Basics.DataBinding.IPropertyContainer
    {
        private Siemens.Automation.Basics.DataBinding.IPropertyContainer m_LogObjectContainer;
        private IList<Siemens.Automation.Basics.DataBinding.IPropertyAdapter> m_Adapters;

        /// <summary>
        /// logObjectContainer may be null; then only the added adapters are served.
        /// </summary>
        public WEControlPropertyContainer(Siemens.Automation.Basics.DataBinding.IPropertyContainer logObjectContainer)
        {
            m_LogObjectContainer = logObjectContainer;
            m_Adapters = new List<Siemens.Automation.Basics.DataBinding.IPropertyAdapter>();
        }

        public void AddAdapter(Siemens.Automation.Basics.DataBinding.IPropertyAdapter adapter)
        {
            bool alreadyPresent = false;

            // An adapter whose name is already known, either in the wrapped container or among
            // added adapters, is dropped without notice.
            foreach (string name in Properties)
            {
                if  (name == adapter.PropertyName)
                {
                    alreadyPresent = true;
                    break;
                }
            }
            if (! alreadyPresent)
            {
                m_Adapters.Add(adapter);
            }
        }

        public event EventHandler ObjectChanged
        {
            // Subscriptions are ignored, so this event is never raised.
            add { }
            remove { }
        }

        public IList<string> Properties
        {
            get
            {
                // A fresh list is built on each call, with the wrapped names first and then the
                // added adapter names.
                IList<string> properties = new List<string>();

                if (m_LogObjectContainer != null)
                {
                    foreach (string name in m_LogObjectContainer.Properties)
                    {
                        properties.Add(name);
                    }
                }
                
                foreach (Siemens.Automation.Basics.DataBinding.IPropertyAdapter adapter in m_Adapters)
                {
                    properties.Add(adapter.PropertyName);
                }

                return properties;
            }
        }

        public Siemens.Automation.Basics.DataBinding.IPropertyAdapter this[string name]
        {
            get
            {
                Siemens.Automation.Basics.DataBinding.IPropertyAdapter propertyAdapter = null;

                if (m_LogObjectContainer != null)
                {
                    propertyAdapter = m_LogObjectContainer[name];
                }

                // An added adapter is consulted only if the wrapped container returns null for the
                // name. The result is null when neither has it.
                if (propertyAdapter == null)
                {
                    foreach (Siemens.Automation.Basics.DataBinding.IPropertyAdapter adapter in m_Adapters)
                    {
                        if (adapter.PropertyName == name)
                        {
                            propertyAdapter = adapter;
                            break;
                        }
                    }
                }

                return propertyAdapter;
            }
        }


    }
    #endregion
}
