// Stand-in for the engineering platform's Siemens.Automation.Basics.DataBinding (outside host): members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.DataBinding
{
    public partial interface IPropertyAdapter : IServiceProvider
    {
        bool Browsable { get; }
        bool Enable { get; }
        bool ReadOnly { get; }
        string PropertyName { get; }
        object PropertyOwner { get; }
        Type PropertyType { get; }
        object PropertyValue { get; set; }
        TypeConverter TypeConverter { get; }
        object TypeEditor { get; }
        void SetValueWithoutCommand(object value);
        event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
    }

    public static partial class DataBindingExtensions
    {
        public static T GetService<T>(this IPropertyAdapter propertyAdapter) where T : class
        {
            return propertyAdapter == null ? null : propertyAdapter.GetService(typeof(T)) as T;
        }
    }

    public partial interface IPropertyContainer
    {
        event EventHandler ObjectChanged;
        IList<string> Properties { get; }
        IPropertyAdapter this[string name] { get; }
    }

    public partial interface IPropertyContainerExtender
    {
        event EventHandler ObjectChanged;
        IList<string> Properties { get; }
        IPropertyAdapter this[string name] { get; }
    }

    public partial interface IErrorInfo
    {
        string ErrorDescription { get; set; }
        ErrorState ErrorState { get; set; }
    }

    public partial interface IPropertyValidateValue
    {
        bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo);
    }

    public partial interface IPropertyLocalization
    {
        MultiLanguageString GetAttributeName(ITypeDescriptorContext context);
    }

    public partial interface IPETypeDescriptorContext : ITypeDescriptorContext
    {
        IPropertyAdapter PropertyAdapter { get; }
    }

    public partial class PETypeDescriptorContext : IPETypeDescriptorContext
    {
        public PETypeDescriptorContext(object instance = null, IPropertyAdapter PropertyAdapter = null)
        {
            Instance = instance;
            this.PropertyAdapter = PropertyAdapter;
        }
        public IPropertyAdapter PropertyAdapter { get; private set; }
        public object Instance { get; private set; }
        public IContainer Container { get { return null; } }
        public PropertyDescriptor PropertyDescriptor { get { return null; } }
        public void OnComponentChanged() { }
        public bool OnComponentChanging() { return true; }
        public object GetService(Type serviceType)
        {
            return PropertyAdapter == null ? null : PropertyAdapter.GetService(serviceType);
        }
    }

    public partial interface IOnlineServiceProvider
    {
        bool IsOnline(ITypeDescriptorContext typdeDescriptorContext);
    }

    public partial interface IPromptTextServiceProvider
    {
        object GetPromptText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo);
        bool IsPromptText(ITypeDescriptorContext typdeDescriptorContext);
    }

    public partial interface IReplaceCommandObject
    {
        object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments);
    }

    public partial interface IPropertyPageTab
    {
        void UpdatePropertyPage(Siemens.Automation.CommonServices.ISelectionProvider selectionProvider, IWorkingContext workingContext);
    }

    public partial interface IGenericPropertyAdapterProvider
    {
        IPropertyAdapter GetPropertyAdapter(string propertyName, object propertyOwner);
    }

    public partial interface IMasterCopyInitializer
    {
        void SetName(string name);
        void SetSubType(string subType);
        void SetBitmapImage(Bitmap image);
    }

    public partial interface IInterfaceConfirmInterfaceResultCommandHandler
    {
        void ConfirmResult();
        void GetDescription(out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText);
    }

    public enum BlockKind { Internal, External }

    public partial interface IIECPLObject
    {
        string Name { get; }
        bool AutoNumber { get; }
        bool IsReadOnly { get; }
        BlockKind Kind { get; }
        Siemens.Welrator.Lang.API.TypeSystem.BlockClass Blocktype { get; }
        object TypeLibraryInfo { get; }
        bool IsSupported(bool checkKnowHowProtection);
    }

    public partial interface IBarItemCollection
    {
        int Count { get; }
        IBarItem this[int index] { get; }
        void RemoveAt(int index);
    }

    public partial class PropertyAdapterUpdateEventArgs
    {
        public PropertyAdapterUpdateEventArgs() : this(PropertyChangedReason.Unspecified) { }
        public PropertyAdapterUpdateEventArgs(PropertyChangedReason reason) : this(null, reason, false, false) { }
        public PropertyAdapterUpdateEventArgs(bool updateValue, bool updateControlState) : this(null, PropertyChangedReason.Unspecified, updateValue, updateControlState) { }
        public PropertyAdapterUpdateEventArgs(PropertyChangedReason reason, bool updateValue, bool updateControlState) : this(null, reason, updateValue, updateControlState) { }
        public PropertyAdapterUpdateEventArgs(IErrorInfo errorInfo, PropertyChangedReason reason) : this(errorInfo, reason, false, false) { }
        public PropertyAdapterUpdateEventArgs(IErrorInfo errorInfo, PropertyChangedReason reason, bool updateValue, bool updateControlState)
        {
            ErrorInfo = errorInfo;
            PropertyChangedReason = reason;
            UpdateValue = updateValue;
            UpdateControlState = updateControlState;
        }
        public IErrorInfo ErrorInfo { get; set; }
        public PropertyChangedReason PropertyChangedReason { get; set; }
        public bool UpdateValue { get; set; }
        public bool UpdateControlState { get; set; }
    }

    public partial class PropertyContainer : IPropertyContainer
    {
        private readonly List<IPropertyAdapter> m_Adapters = new List<IPropertyAdapter>();
        public event EventHandler ObjectChanged;
        public IList<string> Properties { get { return m_Adapters.Select(a => a.PropertyName).ToList(); } }
        public IPropertyAdapter this[string name] { get { return m_Adapters.FirstOrDefault(a => a.PropertyName == name); } }
        public void Add(IPropertyAdapter adapter)
        {
            m_Adapters.Add(adapter);
            OnObjectChanged();
        }
        protected void OnObjectChanged() { ObjectChanged?.Invoke(this, EventArgs.Empty); }
    }

    public partial class GenericPropertyContainer : PropertyContainer
    {
        public GenericPropertyContainer(params IPropertyAdapter[] adapters)
        {
            foreach (var adapter in adapters)
            {
                Add(adapter);
            }
        }
        public void AddAdapter(IPropertyAdapter adapter) { Add(adapter); }
    }

    public partial class PropertyContainerComposition : IPropertyContainer
    {
        private readonly List<IPropertyContainer> m_Containers = new List<IPropertyContainer>();
        public event EventHandler ObjectChanged;
        public IList<string> Properties { get { return m_Containers.SelectMany(c => c.Properties).Distinct().ToList(); } }
        public IPropertyAdapter this[string name]
        {
            get { return m_Containers.Select(c => c.Properties.Contains(name) ? c[name] : null).FirstOrDefault(a => a != null); }
        }
        public void Add(IPropertyContainer container)
        {
            m_Containers.Add(container);
            container.ObjectChanged += (sender, e) => ObjectChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ReadOnlyPropertyAdapterWrapper : IPropertyAdapter
    {
        private readonly IPropertyAdapter m_Adapter;
        public ReadOnlyPropertyAdapterWrapper(IPropertyAdapter adapter) { m_Adapter = adapter; }
        public bool Browsable { get { return m_Adapter.Browsable; } }
        public bool Enable { get { return m_Adapter.Enable; } }
        public bool ReadOnly { get { return true; } }
        public string PropertyName { get { return m_Adapter.PropertyName; } }
        public object PropertyOwner { get { return m_Adapter.PropertyOwner; } }
        public Type PropertyType { get { return m_Adapter.PropertyType; } }
        public object PropertyValue
        {
            get { return m_Adapter.PropertyValue; }
            set { throw new ReadOnlyException(PropertyName); }
        }
        public TypeConverter TypeConverter { get { return m_Adapter.TypeConverter; } }
        public object TypeEditor { get { return null; } }
        public void SetValueWithoutCommand(object value) { throw new ReadOnlyException(PropertyName); }
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add { m_Adapter.PropertyChanged += value; }
            remove { m_Adapter.PropertyChanged -= value; }
        }
        public object GetService(Type serviceType) { return m_Adapter.GetService(serviceType); }
    }

    public partial class ReadOnlyPropertyContainerWrapper : IPropertyContainer
    {
        private readonly IPropertyContainer m_Container;
        public ReadOnlyPropertyContainerWrapper(IPropertyContainer container) { m_Container = container; }
        public event EventHandler ObjectChanged
        {
            add { m_Container.ObjectChanged += value; }
            remove { m_Container.ObjectChanged -= value; }
        }
        public IList<string> Properties { get { return m_Container.Properties; } }
        public IPropertyAdapter this[string name]
        {
            get
            {
                var adapter = m_Container[name];
                return adapter == null ? null : new ReadOnlyPropertyAdapterWrapper(adapter);
            }
        }
    }

    public partial class ReadOnlyException
    {
        public ReadOnlyException(string propertyName) : base("Property '" + propertyName + "' is read-only.") { }
    }

    public partial class TypeConversionException
    {
        public TypeConversionException(string message) : base(message) { }
        public TypeConversionException(MultiLanguageString message) : base(message == null ? null : message.ToString()) { }
    }

    public partial class PEPropertySetValueCmdArgsCollection : NameObjectCollection
    {
        public const string PropertyAdapterKey = "PropertyAdapter";
        public const string ValueKey = "Value";
        public PEPropertySetValueCmdArgsCollection(IPropertyAdapter propertyAdapter, object value) : this(propertyAdapter, value, null) { }
        public PEPropertySetValueCmdArgsCollection(IPropertyAdapter propertyAdapter, object value, NameObjectCollection additionalArguments) : base(2)
        {
            Add(PropertyAdapterKey, propertyAdapter);
            Add(ValueKey, value);
            if (additionalArguments != null)
            {
                foreach (string key in additionalArguments.AllKeys)
                {
                    this[key] = additionalArguments[key];
                }
            }
        }
    }

    public partial interface IAutoCompleteSolution
    {
        IPropertyContainer DisplayData { get; }
        bool IsIntermediate { get; }
        object Solution { get; }
    }

    public partial interface IAutoCompletionDisplayInfo
    {
        AutoCompleteSolutionColumn GetColumn(string virtualColumnName);
        string GetRealAttributeName(string virtualColumnName);
        StringCollection GetVirtualDisplayColumnNames();
    }

    public partial interface IAutoCompletionSelectedSolution
    {
        void SetSolution(object value);
    }

    public partial interface IAutoCompletionSolutionProvider
    {
        bool CanContainIntermediateSolution { get; }
        int Count { get; }
        IAutoCompleteSolution this[int index] { get; }
        void FreeResources();
        void SetFilter(AutoCompletionFilterInfo filterInfo);
        event EventHandler SolutionsAvailable;
    }

    public partial interface IPreselectAutoCompletionSolution
    {
        int Index { get; }
        event EventHandler IndexChanged;
    }

    public partial interface ISelectedSolutionListener
    {
        void OnSolutionSelected(SelectedSolutionInfo selectedSolutionInfo);
    }

    public partial interface IAutoCompletionSupport : IDisposable
    {
        void OpenIntellesense(AutoCompletionFilterInfo filterInfo, Point location);
    }

    public static partial class AutoCompletionSupportFactory
    {
        public static IAutoCompletionSupport CreateForUIElement(object uiElement, IAutoCompletionSolutionProvider solutionProvider, IAutoCompletionSelectedSolution selectedSolution)
        {
            return new AutoCompletionSupport(solutionProvider, selectedSolution);
        }

        private sealed class AutoCompletionSupport : IAutoCompletionSupport
        {
            private IAutoCompletionSolutionProvider m_Provider;
            private IAutoCompletionSelectedSolution m_Selected;
            public AutoCompletionSupport(IAutoCompletionSolutionProvider provider, IAutoCompletionSelectedSolution selected)
            {
                m_Provider = provider;
                m_Selected = selected;
            }
            public void OpenIntellesense(AutoCompletionFilterInfo filterInfo, Point location)
            {
                if (m_Provider != null)
                {
                    m_Provider.SetFilter(filterInfo);
                }
            }
            public void Dispose()
            {
                m_Provider = null;
                m_Selected = null;
            }
        }
    }

    public partial class AutoCompletionFilterInfo : IAutocompletionFilterInfo
    {
        public AutoCompletionFilterReason FilterReason { get; set; }
        public string FilterText { get; set; }
    }

    public partial interface IAutocompletionFilterInfo
    {
        AutoCompletionFilterReason FilterReason { get; set; }
        string FilterText { get; set; }
    }

    public partial class AutoCompleteSolutionColumn
    {
        public AutoCompleteSolutionColumn(string columnName, AutoCompleteSolutionColumnType columnType)
        {
            ColumnName = columnName;
            ColumnType = columnType;
        }
        public string ColumnName { get; set; }
        public AutoCompleteSolutionColumnType ColumnType { get; set; }
        public MultiLanguageString ColumnHeaderName { get; set; }
        public int ColumnWidth { get; set; }
    }

    public partial class SelectedSolutionInfo
    {
        public string NewText { get; set; }
        public int CursorPosition { get; set; }
    }

    public partial class CreateNewBrowsableParams
    {
        public IBrowsable ContextBrowsable { get; set; }
        public string EditedPropertyName { get; set; }
        public object EditedPropertyValue { get; set; }
    }

    public static partial class EditableEmptyRowBrowsableFactory
    {
        public static IBrowsable Create(IBrowsable contextBrowsable, IPropertyContainer propertyContainer, Func<CreateNewBrowsableParams, IBrowsable> creator, object owner)
        {
            return new EditableEmptyRow(contextBrowsable, propertyContainer, creator);
        }

        internal sealed class EditableEmptyRow : IBrowsable, IServiceProvider
        {
            private readonly IBrowsable m_Context;
            private readonly IPropertyContainer m_Properties;
            private readonly Func<CreateNewBrowsableParams, IBrowsable> m_Creator;
            public EditableEmptyRow(IBrowsable context, IPropertyContainer properties, Func<CreateNewBrowsableParams, IBrowsable> creator)
            {
                m_Context = context;
                m_Properties = properties;
                m_Creator = creator;
                // A value the user enters in one of the row's cells makes the new object (the grid's commit of the row).
                foreach (string name in properties.Properties)
                {
                    properties[name].PropertyChanged += (sender, e) => Created = Create(name, ((IPropertyAdapter)sender).PropertyValue);
                }
            }
            public IBrowsable Created { get; private set; }
            public IBrowsable Create(string propertyName, object value)
            {
                return m_Creator(new CreateNewBrowsableParams { ContextBrowsable = m_Context, EditedPropertyName = propertyName, EditedPropertyValue = value });
            }
            public IBrowsableTypeInfo GetBrowsableType() { return m_Context == null ? null : m_Context.GetBrowsableType(); }
            public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
            {
                return new BrowsableCollection(collectionBehavior);
            }
            public bool IsLink { get { return false; } }
            public bool IsDeleted { get { return false; } }
            public bool SupportsMultiRelationQuery { get { return false; } }
            public object GetService(Type serviceType)
            {
                return serviceType.IsInstanceOfType(m_Properties) ? m_Properties : serviceType.IsInstanceOfType(this) ? this : null;
            }
        }
    }

    public partial class LastEmptyRowInfo
    {
        public LastEmptyRowInfo(MultiLanguageString text, string propertyName)
        {
            Text = text;
            PropertyName = propertyName;
        }
        public MultiLanguageString Text { get; private set; }
        public string PropertyName { get; private set; }
    }

    public enum TableLayout { Optimal, Fixed }

    public partial class LeafColumnDescription
    {
        public string Title { get; set; }
        public int MinimumWidth { get; set; }
    }

    public partial class LeafRow
    {
        public List<Cell> Cells { get; set; } = new List<Cell>();
    }

    public partial class SimpleText
    {
        public string[] SimpleTextLines { get; set; }
    }

    public partial class SingleFragmentTable
    {
        private readonly List<LeafColumnDescription> m_Columns = new List<LeafColumnDescription>();
        private readonly List<LeafRow> m_Rows = new List<LeafRow>();
        public SingleFragmentTable(string title) { Title = title; }
        public string Title { get; private set; }
        public TableLayout IntendedLayout { get; set; }
        public IList<LeafColumnDescription> Columns { get { return m_Columns; } }
        public IList<LeafRow> Rows { get { return m_Rows; } }
        public void AddRootColumn(LeafColumnDescription column) { m_Columns.Add(column); }
        public void AddRow(LeafRow row) { m_Rows.Add(row); }
    }

    public static partial class LibraryResourceHelper
    {
        public static MultiLanguageString GetDisplayNameForMultpleCopy(string subType, int count)
        {
            return new MultiLanguageString("{0} ({1})", subType, count);
        }
        public static ImageResource GetIconBasedOnSubType(string subType) { return null; }
        public static ImageResource GetMultipleCopyIcon(string subType, IIconService iconService) { return null; }
    }

    public enum HelpReferenceType { Uri, HelpId }

    public partial class HelpTopicReference
    {
        public HelpTopicReference(HelpReferenceType referenceType, string reference)
        {
            ReferenceType = referenceType;
            Reference = reference;
        }
        public HelpReferenceType ReferenceType { get; private set; }
        public string Reference { get; private set; }
    }

    public enum ScrollBarType { None, Horizontal, Vertical, GrowBox }

    public static partial class SettingsServiceConstants
    {
        public static class General
        {
            public const string PageSize = "General.PageSize";
            public const string Rows = "General.Rows";
            public const string Columns = "General.Columns";
            public const string MarginMode = "General.MarginMode";
            public const string MarginSize = "General.MarginSize";
            public const string TwoLineMargin = "General.TwoLineMargin";
        }
    }

    public partial class SelectEventArgs
    {
        public SelectEventArgs(Selection selectedAreas) { SelectedAreas = selectedAreas ?? new Selection(); }
        public Selection SelectedAreas { get; private set; }
    }

    public partial class SelectionDescription
    {
        public SelectionDescription(string[] columnIdentifiers, object[] rowIdentifiers)
        {
            ColumnIdentifiers = columnIdentifiers;
            RowIdentifiers = rowIdentifiers;
        }
        public string[] ColumnIdentifiers { get; private set; }
        public object[] RowIdentifiers { get; private set; }
    }

    public partial class SubTreeStyle
    {
        public SubTreeStyle(string style) { Style = style; }
        public string Style { get; private set; }
    }

    public partial class TextBoxFacade : IDisposable
    {
        public TextBoxFacade(Control control) { Control = control; }
        public Control Control { get; private set; }
        public IPropertyAdapter Adapter { get; set; }
        public void Dispose()
        {
            Adapter = null;
            Control = null;
        }
    }

    public partial class UiMessageConsolidator
    {
        private readonly Action m_Message;
        public UiMessageConsolidator(Action message) { m_Message = message; }
        public void Signal()
        {
            if (m_Message != null)
            {
                m_Message();
            }
        }
    }

    public partial class PropertyView : Siemens.Automation.UI.Controls.IToolTipNotifications<Siemens.Automation.UI.Controls.ToolTipInfoEventArgs>
    {
        public event EventHandler<Siemens.Automation.UI.Controls.LinkClickedEventArgs> LinkClicked;
        public event EventHandler<Siemens.Automation.UI.Controls.ToolTipInfoEventArgs> ToolTipInfoRequest;
        protected virtual void OnLinkClicked(Siemens.Automation.UI.Controls.LinkClickedEventArgs e) { LinkClicked?.Invoke(this, e); }
        protected virtual void OnToolTipInfoRequest(Siemens.Automation.UI.Controls.ToolTipInfoEventArgs e) { ToolTipInfoRequest?.Invoke(this, e); }
        private readonly List<System.Xml.XmlNode> m_Xml = new List<System.Xml.XmlNode>();
        public PropertyView() { }
        public PropertyView(object owner) { Owner = owner; }
        public object Owner { get; private set; }
        public IPropertyContainer PropertyContainer { get; private set; }
        public bool ShowTree { get; set; }
        public Siemens.Automation.UI.Controls.TreeNode TreeSelectedNode { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        public void EndInit(string selectedNodeId) { }
        public void AddXml(System.Xml.XmlNode xml) { m_Xml.Add(xml); }
        public void AddXml(System.Xml.XmlNode xml, IDictionary<string, object> targetObjects) { m_Xml.Add(xml); }
        public void InitializePropertyContainer(IPropertyContainer propertyContainer) { PropertyContainer = propertyContainer; }
        public Siemens.Automation.UI.Controls.TreeNode GetTreeNode(string id) { return null; }
        public void Unload()
        {
            PropertyContainer = null;
            m_Xml.Clear();
        }
    }

    public partial class UITypeEditorBase
    {
        public virtual bool Enabled { get; set; } = true;
        protected virtual bool HasAcknowledgeArea { get { return false; } }
        protected virtual object Value { get { return null; } }
        protected virtual Control HostedControl(ITypeDescriptorContext context, IServiceProvider provider, object value) { return null; }
        protected virtual void PerformCleanUp() { }
        protected virtual bool ValidateValueAndVisualizeErrorState() { return true; }
        protected void CloseEditor(object sender, EventArgs e) { PerformCleanUp(); }
    }
}
