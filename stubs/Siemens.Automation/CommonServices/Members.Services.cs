// Stand-in for the engineering platform's common services (outside host): selection providers, the generic browser,
// settings, progress, undo, common object ids, printing content, mass-data workbooks and library support base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.CommonServices
{
    public partial interface ISelectionProvider
    {
        object PrimarySelection { get; }
        object WorkedOnObject { get; }
        int SelectionCount { get; }
        ISelectionProvider DomainSelection { get; }
        event EventHandler SelectionChanged;
        ICollection GetSelectedComponents();
        void SetSelection(object primarySelection, object workedOnObject, IEnumerable selectedComponents = null);
    }

    public partial interface ILocalSelectionProvider : ISelectionProvider
    {
    }

    /// <summary>The selection of one view: the selected components, the primary one and the object worked on.</summary>
    public partial class LocalSelectionProvider : ILocalSelectionProvider, IDisposable
    {
        private readonly List<object> m_Selection = new List<object>();
        private object m_PrimarySelection;

        public event EventHandler SelectionChanged;
        public event EventHandler DelayedSelectionChanged;

        public object PrimarySelection
        {
            get { return m_PrimarySelection ?? m_Selection.FirstOrDefault(); }
            set
            {
                m_PrimarySelection = value;
                if (value != null && !m_Selection.Contains(value))
                {
                    m_Selection.Insert(0, value);
                }
                OnSelectionChanged();
            }
        }

        public object WorkedOnObject { get; private set; }
        public int Count { get { return m_Selection.Count; } }
        public object this[int index] { get { return m_Selection[index]; } }
        public int SelectionCount { get { return m_Selection.Count; } }
        public ISelectionProvider DomainSelection { get { return this; } }

        public ICollection GetSelectedComponents() { return m_Selection.ToArray(); }

        public void SetSelection(object primarySelection, object workedOnObject, IEnumerable selectedComponents = null)
        {
            m_Selection.Clear();
            if (selectedComponents != null)
            {
                m_Selection.AddRange(selectedComponents.Cast<object>());
            }
            if (primarySelection != null && !m_Selection.Contains(primarySelection))
            {
                m_Selection.Insert(0, primarySelection);
            }
            m_PrimarySelection = primarySelection;
            WorkedOnObject = workedOnObject;
            OnSelectionChanged();
        }

        public void SetSelectedComponents(IEnumerable selectedComponents)
        {
            SetSelection(null, WorkedOnObject, selectedComponents);
        }

        public void SetWorkedOnObject(object workedOnObject) { WorkedOnObject = workedOnObject; }

        public void Add(object component)
        {
            m_Selection.Add(component);
            OnSelectionChanged();
        }

        public void Clear()
        {
            m_Selection.Clear();
            m_PrimarySelection = null;
            OnSelectionChanged();
        }

        public void Dispose()
        {
            SelectionChanged = null;
            DelayedSelectionChanged = null;
        }

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            DelayedSelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial interface IGenericBrowser
    {
        void InitBrowser(string browserId);
        void DefineViewScope(params string[] scopes);
        void ResetViewScope();
        IBrowsableCollection GetChildren(IBrowsable parent);
        IBrowsableCollection GetChildren(IBrowsable parent, BrowsableCollectionBehavior childCollectionBehavior);
        IBrowsableCollection GetChildren(IBrowsable parent, IBrowsingFilter filter, IBrowsingSorter sorter = null, BrowsableCollectionBehavior childCollectionBehavior = BrowsableCollectionBehavior.Default);
        IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior childCollectionBehavior);
        IBrowsable GetParent(IBrowsable child);
        bool IsLeaf(IBrowsable parent);
        string GetRealAttributeName(IBrowsable browsable, string propertyName);
        IList<string> GetRelationNames(IBrowsable browsable);
        IReadOnlyList<SubTreeStyle> GetSubTreeVisualStyles(IBrowsable browsable);
    }

    public partial interface IGenericBrowserBrowsingExtension
    {
        bool SupportsMultiRelationQuery { get; }
        IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior);
        IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection);
    }

    /// <summary>
    /// The generic browser: children are the objects related through the relations of the view scope (without one, the
    /// relation declared for the browser's id and the parent's type; in a declared browser's scope, the relation declared
    /// for that scope and type, else the scope's name); a type's declaration holds for its subtypes. A child's parent
    /// is the object it was browsed from, else the one its browser's declared parent relation gives (a core object not
    /// browsed yet: its parent); a node's sub-tree style is the one declared for its type.
    /// </summary>
    public partial class StandardGenericBrowser : IGenericBrowser
    {
        private readonly Dictionary<IBrowsable, IBrowsable> m_Parents = new Dictionary<IBrowsable, IBrowsable>();
        private string[] m_ViewScope = new string[0];

        // The relation(s) a browser (by id) follows from a parent of a browsable type (by type name; in a view scope by
        // "<scope>:<type name>"), as an add-in's registration declares them.
        public static readonly Dictionary<string, IDictionary<string, string>> BrowserRelations = new Dictionary<string, IDictionary<string, string>>();
        // The relation through which a browser (by id) finds a child's parent, as the registration declares it.
        public static readonly Dictionary<string, string> BrowserParents = new Dictionary<string, string>();
        // The sub-tree style of a browser's (by id) nodes of a browsable type (by type name), as the registration declares it.
        public static readonly Dictionary<string, IDictionary<string, string>> BrowserStyles = new Dictionary<string, IDictionary<string, string>>();

        public string BrowserId { get; private set; }

        public void InitBrowser(string browserId) { BrowserId = browserId; }

        public void DefineViewScope(params string[] scopes) { m_ViewScope = scopes ?? new string[0]; }

        public void ResetViewScope() { m_ViewScope = new string[0]; }

        public IBrowsableCollection GetChildren(IBrowsable parent) { return GetChildren(parent, null, null, null, BrowsableCollectionBehavior.Default); }

        public IBrowsableCollection GetChildren(IBrowsable parent, BrowsableCollectionBehavior childCollectionBehavior)
        {
            return GetChildren(parent, null, null, null, childCollectionBehavior);
        }

        public IBrowsableCollection GetChildren(IBrowsable parent, IBrowsingFilter filter, IBrowsingSorter sorter = null, BrowsableCollectionBehavior childCollectionBehavior = BrowsableCollectionBehavior.Default)
        {
            return GetChildren(parent, null, filter, sorter, childCollectionBehavior);
        }

        public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior childCollectionBehavior)
        {
            IDictionary<string, string> relations;
            string relation = null;
            if (relationNames == null && BrowserId != null && BrowserRelations.TryGetValue(BrowserId, out relations))
            {
                relation = m_ViewScope.Length == 0 ? Declared(relations, "", parent.GetBrowsableType())
                    : string.Join(" ", m_ViewScope.Select(scope => Declared(relations, scope + ":", parent.GetBrowsableType()) ?? scope));
            }
            if (relation != null && relation.Contains(' '))
            {
                // several relations declared for the type (space separated): their children one after the other
                return new BrowsableCollection(relation.Split(' ').SelectMany(name => GetChildren(parent, new[] { name }, filter, sorter, childCollectionBehavior)?.Cast<IBrowsable>() ?? new IBrowsable[0]).ToList(), childCollectionBehavior);
            }
            // a declared relation from a core object that browsing extensions serve gives what they make of the objects below it, not those storage objects
            bool served = relation != null && ObjectFrame.CoreObject.BrowsingExtensions.Any(e => e.Key == parent.GetBrowsableType().TypeName);
            var children = served ? ((ObjectFrame.CoreObject)parent).AddExtensionChildren(new BrowsableCollection(childCollectionBehavior), new[] { relation }, filter, sorter)
                : parent.GetRelatedObjects(relationNames ?? (relation == null ? m_ViewScope : new[] { relation }), filter, sorter, null, childCollectionBehavior);
            if (children != null)
            {
                foreach (IBrowsable child in children)
                {
                    m_Parents[child] = parent;
                }
            }
            return children;
        }

        public IBrowsable GetParent(IBrowsable child)
        {
            IBrowsable parent = null;
            string relation;
            if (child != null && !m_Parents.TryGetValue(child, out parent) && BrowserId != null && BrowserParents.TryGetValue(BrowserId, out relation))
            {
                parent = child.GetRelatedObjects(new[] { relation })?.Cast<IBrowsable>().FirstOrDefault();
            }
            return child == null ? null : parent ?? (child as ObjectFrame.ICoreObject)?.GetParent() as IBrowsable;
        }

        // What is declared for a browsable type (by the key's prefix and its name), else for the nearest of its base types.
        private static string Declared(IDictionary<string, string> declarations, string prefix, IBrowsableTypeInfo type)
        {
            string declared;
            return type == null ? null : declarations.TryGetValue(prefix + type.TypeName, out declared) ? declared
                : (type.GetBaseTypes() ?? new IBrowsableTypeInfo[0]).Select(baseType => Declared(declarations, prefix, baseType)).FirstOrDefault(d => d != null);
        }

        public bool IsLeaf(IBrowsable parent)
        {
            var children = GetChildren(parent);
            return children == null || children.Count == 0;
        }

        public string GetRealAttributeName(IBrowsable browsable, string propertyName) { return propertyName; }

        public IList<string> GetRelationNames(IBrowsable browsable) { return m_ViewScope.ToList(); }

        public IReadOnlyList<SubTreeStyle> GetSubTreeVisualStyles(IBrowsable browsable)
        {
            IDictionary<string, string> styles;
            string style = BrowserId != null && BrowserStyles.TryGetValue(BrowserId, out styles) ? Declared(styles, "", browsable.GetBrowsableType()) : null;
            return style == null ? new SubTreeStyle[0] : new[] { new SubTreeStyle(style) };
        }
    }

    public static partial class BrowsablePathExtensions
    {
        // The names along a path, root first, joined by '\\', as one read-only property.
        public static IPropertyAdapter GetExtendedNamePropertyAdapter(this IBrowsable[] path)
        {
            var names = (path ?? new IBrowsable[0]).Select(browsable =>
                browsable.GetService<IPropertyContainer>()?[browsable.GetBrowsableType()?.GetNameOfNameAttribute() ?? "Name"]?.PropertyValue);
            return new ExtendedNamePropertyAdapter(string.Join("\\", names));
        }

        private sealed class ExtendedNamePropertyAdapter : IPropertyAdapter
        {
            private readonly string m_Name;
            public ExtendedNamePropertyAdapter(string name) { m_Name = name; }
            public bool Browsable { get { return true; } }
            public bool Enable { get { return true; } }
            public bool ReadOnly { get { return true; } }
            public string PropertyName { get { return "ExtendedName"; } }
            public object PropertyOwner { get { return null; } }
            public Type PropertyType { get { return typeof(string); } }
            public object PropertyValue { get { return m_Name; } set { throw new NotSupportedException(); } }
            public System.ComponentModel.TypeConverter TypeConverter { get { return null; } }
            public object TypeEditor { get { return null; } }
            public void SetValueWithoutCommand(object value) { throw new NotSupportedException(); }
            public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged { add { } remove { } }
            public object GetService(Type serviceType) { return null; }
        }
    }

    public static partial class GenericBrowserCacheFactoryExtensions
    {
        public static IStaticCachedReverseBrowser CreateStaticCachedReverseBrowser(this IGenericBrowser browser, int cacheSize)
        {
            return new StaticCachedReverseBrowser(browser, cacheSize);
        }
    }

    /// <summary>Paths from the root to an object through the browser's GetParent, the last ones cached.</summary>
    public partial class StaticCachedReverseBrowser : IStaticCachedReverseBrowser
    {
        private readonly IGenericBrowser m_Browser;
        private readonly int m_CacheSize;
        private readonly Dictionary<IBrowsable, IBrowsable[]> m_Paths = new Dictionary<IBrowsable, IBrowsable[]>();

        public StaticCachedReverseBrowser(IGenericBrowser browser, int cacheSize)
        {
            m_Browser = browser;
            m_CacheSize = cacheSize;
        }

        public IBrowsable[] GetPath(IBrowsable browsable)
        {
            IBrowsable[] path;
            if (browsable == null)
            {
                return new IBrowsable[0];
            }
            if (m_Paths.TryGetValue(browsable, out path))
            {
                return path;
            }
            var list = new List<IBrowsable>();
            for (var node = browsable; node != null && !list.Contains(node); node = m_Browser.GetParent(node))
            {
                list.Insert(0, node);
            }
            path = list.ToArray();
            if (m_Paths.Count >= m_CacheSize)
            {
                m_Paths.Clear();
            }
            m_Paths[browsable] = path;
            return path;
        }
    }

    public partial interface IEnvironmentChangeProvider
    {
        void OnEnvironmentChanged();
    }

    public partial interface IWorkbook
    {
        IList<string> SheetNames { get; }
        IWorksheet this[string sheetName] { get; }
        IWorksheet CreateWorksheet(string name);
        IRow CreateRow();
        ICell CreateCell();
        void AddSheet(IWorksheet worksheet);
        void Load(string fileName);
        void Save(string fileName);
    }

    public partial interface IWorksheet : IEnumerable<IRow>
    {
        string Name { get; }
        void AddRow(IRow row);
    }

    public partial interface IRow : IEnumerable<ICell>
    {
        void AddCell(ICell cell);
    }

    public partial interface ICell
    {
        string Text { get; set; }
    }

    /// <summary>A mass-data workbook: sheets of rows of text cells, saved as and loaded from SpreadsheetML (XML 2003).</summary>
    public partial class Workbook : IWorkbook
    {
        private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        private readonly List<Worksheet> m_Sheets = new List<Worksheet>();

        public IList<string> SheetNames { get { return m_Sheets.Select(s => s.Name).ToList(); } }

        public IWorksheet this[string sheetName] { get { return m_Sheets.FirstOrDefault(s => s.Name == sheetName); } }

        public IWorksheet CreateWorksheet(string name) { return new Worksheet(name); }
        public IRow CreateRow() { return new Row(); }
        public ICell CreateCell() { return new Cell(); }
        public void AddSheet(IWorksheet worksheet) { m_Sheets.Add((Worksheet)worksheet); }

        public void Save(string fileName)
        {
            System.Xml.Linq.XNamespace ss = Ss;
            var document = new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement(ss + "Workbook",
                new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Xmlns + "ss", Ss),
                m_Sheets.Select(sheet => new System.Xml.Linq.XElement(ss + "Worksheet", new System.Xml.Linq.XAttribute(ss + "Name", sheet.Name),
                    new System.Xml.Linq.XElement(ss + "Table", sheet.Select(row => new System.Xml.Linq.XElement(ss + "Row",
                        row.Select(cell => new System.Xml.Linq.XElement(ss + "Cell",
                            new System.Xml.Linq.XElement(ss + "Data", new System.Xml.Linq.XAttribute(ss + "Type", "String"), cell.Text ?? string.Empty))))))))));
            document.Save(fileName);
        }

        public void Load(string fileName)
        {
            System.Xml.Linq.XNamespace ss = Ss;
            m_Sheets.Clear();
            foreach (var sheetElement in System.Xml.Linq.XDocument.Load(fileName).Root.Elements(ss + "Worksheet"))
            {
                var sheet = new Worksheet((string)sheetElement.Attribute(ss + "Name"));
                foreach (var rowElement in sheetElement.Elements(ss + "Table").SelectMany(t => t.Elements(ss + "Row")))
                {
                    var row = new Row();
                    foreach (var cellElement in rowElement.Elements(ss + "Cell"))
                    {
                        row.AddCell(new Cell { Text = (string)cellElement.Element(ss + "Data") ?? string.Empty });
                    }
                    sheet.AddRow(row);
                }
                m_Sheets.Add(sheet);
            }
        }

        private sealed class Worksheet : List<IRow>, IWorksheet
        {
            public Worksheet(string name) { Name = name; }
            public string Name { get; private set; }
            public void AddRow(IRow row) { Add(row); }
        }

        private sealed class Row : List<ICell>, IRow
        {
            public void AddCell(ICell cell) { Add(cell); }
        }

        private sealed class Cell : ICell
        {
            public string Text { get; set; }
        }
    }

    /// <summary>Runs a command by id on objects through the command processor of a working context.</summary>
    public partial class CommandHelper
    {
        public const string CommandProcessorDlcId = "Siemens.Automation.CommonServices.CommandProcessor";

        public static CommandResult Invoke(IWorkingContext workingContext, string commandId, params object[] commandObjects)
        {
            var processor = workingContext.DlcManager.Load(CommandProcessorDlcId) as ICommandProcessor;
            if (processor == null)
            {
                return new CommandResult(CommandReturnCodes.NotHandled);
            }
            var command = processor.CreateCommand(commandId, new ArrayList(commandObjects));
            command.WorkingContext = workingContext;
            return processor.Execute(command).CommandResult;
        }
    }
}

namespace Siemens.Automation.CommonServices.SettingsService
{
    public partial interface ISettingsService
    {
        bool SettingExists(string settingId);
        void CreateSetting(string settingId, string templateId);
        T GetValue<T>(string settingId);
        T GetDefaultValue<T>(string settingId);
        void SetValue<T>(string settingId, T value);
        void ResetSettings(string settingIdPrefix);
        void AddSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
        void RemoveSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler);
    }

    /// <summary>The value of a setting before or after a change.</summary>
    public partial class SettingState
    {
        public SettingState(object value) { Value = value; }

        public object Value { get; private set; }

        public T GetValue<T>() { return StandardSettingsService.Convert<T>(Value, null); }
    }

    public partial class SettingChangedEventArgs
    {
        public SettingChangedEventArgs(string settingId, SettingState oldState, SettingState newState)
        {
            SettingId = settingId;
            OldState = oldState;
            NewState = newState;
        }

        public string SettingId { get; private set; }
        public SettingState OldState { get; private set; }
        public SettingState NewState { get; private set; }
    }

    public partial class SettingsServiceException
    {
        public SettingsServiceException(string message) : base(message) { }
        public SettingsServiceException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Settings by id with their defaults (the platform reads them from the add-ins' setting definitions).</summary>
    public partial class StandardSettingsService : ISettingsService
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        private readonly Dictionary<string, object> m_Defaults = new Dictionary<string, object>();
        private readonly Dictionary<string, EventHandler<SettingChangedEventArgs>> m_Handlers = new Dictionary<string, EventHandler<SettingChangedEventArgs>>();

        /// <summary>Defines a setting (or a template for CreateSetting) with its default value.</summary>
        public void DefineSetting(string settingId, object defaultValue)
        {
            m_Defaults[settingId] = defaultValue;
            m_Values[settingId] = defaultValue;
        }

        public bool SettingExists(string settingId) { return settingId != null && m_Values.ContainsKey(settingId); }

        public void CreateSetting(string settingId, string templateId)
        {
            object defaultValue;
            if (!SettingExists(settingId) && templateId != null && m_Defaults.TryGetValue(templateId, out defaultValue))
            {
                DefineSetting(settingId, defaultValue);
            }
        }

        public T GetValue<T>(string settingId)
        {
            object value;
            if (settingId == null || !m_Values.TryGetValue(settingId, out value))
            {
                throw new SettingsServiceException("Setting '" + settingId + "' does not exist.");
            }
            return Convert<T>(value, settingId);
        }

        public T GetDefaultValue<T>(string settingId)
        {
            object value;
            if (settingId == null || !m_Defaults.TryGetValue(settingId, out value))
            {
                throw new SettingsServiceException("Setting '" + settingId + "' has no default.");
            }
            return Convert<T>(value, settingId);
        }

        public void SetValue<T>(string settingId, T value)
        {
            object old;
            m_Values.TryGetValue(settingId, out old);
            m_Values[settingId] = value;
            if (!Equals(old, value))
            {
                OnChanged(settingId, old, value);
            }
        }

        public void ResetSettings(string settingIdPrefix)
        {
            foreach (var pair in m_Defaults.Where(d => d.Key.StartsWith(settingIdPrefix ?? string.Empty, StringComparison.Ordinal)).ToList())
            {
                SetValue(pair.Key, pair.Value);
            }
        }

        public void AddSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            EventHandler<SettingChangedEventArgs> handlers;
            m_Handlers.TryGetValue(settingId, out handlers);
            m_Handlers[settingId] = handlers + handler;
        }

        public void RemoveSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            EventHandler<SettingChangedEventArgs> handlers;
            if (m_Handlers.TryGetValue(settingId, out handlers))
            {
                m_Handlers[settingId] = handlers - handler;
            }
        }

        internal static T Convert<T>(object value, string settingId)
        {
            if (value == null || value is T)
            {
                return (T)value;
            }
            try
            {
                if (typeof(T).IsEnum)
                {
                    return (T)Enum.Parse(typeof(T), value.ToString());
                }
                return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                throw new SettingsServiceException("Setting '" + settingId + "' is no " + typeof(T).Name + ".", e);
            }
        }

        private void OnChanged(string settingId, object oldValue, object newValue)
        {
            EventHandler<SettingChangedEventArgs> handlers;
            if (m_Handlers.TryGetValue(settingId, out handlers) && handlers != null)
            {
                handlers(this, new SettingChangedEventArgs(settingId, new SettingState(oldValue), new SettingState(newValue)));
            }
        }
    }
}

namespace Siemens.Automation.CommonServices.ProgressService
{
    public partial interface IProgressService
    {
        IProgress BeginProgress(BeginProgressParameters parameters);
        ICascadedProgress BeginCascadedProgress(BeginCascadedProgressParameters parameters);
    }

    public partial interface IProgress
    {
        bool IsCancelRequested { get; }
        void Update(UpdateParameters parameters);
    }

    public partial interface IBatchProgress : IDisposable
    {
        bool IsCancelRequested { get; }
        void Update(UpdateParameters parameters);
    }

    public partial class BeginProgressParameters
    {
        public MultilingualText Caption { get; set; }
        public MultilingualText Text { get; set; }
        public MultilingualText DetailedText { get; set; }
        public int Steps { get; set; }
        public bool Cancelable { get; set; }
        public ProgressType ProgressType { get; set; }
    }

    public partial class BeginCascadedProgressParameters
    {
        public MultilingualText Caption { get; set; }
    }

    public partial class UpdateParameters
    {
        public int Step { get; set; }
        public MultilingualText Text { get; set; }
        public MultilingualText DetailedText { get; set; }
    }

    public partial class ProgressPhase
    {
        public int Percent { get; set; }
        public MultilingualText Text { get; set; }
        public MultilingualText DetailedText { get; set; }
    }

    /// <summary>A running progress: the parameters it began with and the last update; Cancel asks the worker to stop.</summary>
    public partial class Progress : IProgress
    {
        public Progress(BeginProgressParameters parameters) { Parameters = parameters; }

        public BeginProgressParameters Parameters { get; private set; }
        public UpdateParameters LastUpdate { get; private set; }
        public bool IsCancelRequested { get; private set; }
        public bool IsFinished { get; private set; }

        public void Update(UpdateParameters parameters) { LastUpdate = parameters; }

        public void Cancel()
        {
            if (Parameters == null || Parameters.Cancelable)
            {
                IsCancelRequested = true;
            }
        }

        public void Dispose() { IsFinished = true; }
    }

    /// <summary>A progress made of phases; each phase runs until its handle is disposed.</summary>
    public partial class CascadedProgress : ICascadedProgress
    {
        private readonly List<ProgressPhase> m_Phases = new List<ProgressPhase>();

        public CascadedProgress(BeginCascadedProgressParameters parameters) { Parameters = parameters; }

        public BeginCascadedProgressParameters Parameters { get; private set; }
        public IList<ProgressPhase> Phases { get { return m_Phases; } }

        public IDisposable ExecutePhase(ProgressPhase phase)
        {
            m_Phases.Add(phase);
            return new Phase();
        }

        public void Dispose() { }

        private sealed class Phase : IDisposable
        {
            public void Dispose() { }
        }
    }

    public partial class StandardProgressService : IProgressService
    {
        public IProgress BeginProgress(BeginProgressParameters parameters) { return Current = new Progress(parameters); }

        public ICascadedProgress BeginCascadedProgress(BeginCascadedProgressParameters parameters) { return new CascadedProgress(parameters); }

        /// <summary>The progress begun last.</summary>
        public Progress Current { get; private set; }
    }

    public static partial class ProgressServiceAccess
    {
        public static IProgressService GetFromWorkingContext(IWorkingContext workingContext)
        {
            IProgressService service;
            return workingContext != null && workingContext.DlcResolver != null && workingContext.DlcResolver.TryGet(out service) ? service : null;
        }
    }
}

namespace Siemens.Automation.CommonServices.Undo
{
    public partial interface IUndoUnit
    {
        int LocalSize { get; }
        int ServerSize { get; }
        bool Do(IUndoManager undoManager);
    }

    public partial interface IAbortableUndoUnit
    {
        bool Abort();
    }

    public partial interface IUndoManager
    {
        bool ModelChangesAllowed { get; }
        event EventHandler<UndoEventArgs> DataChangesExecuted;
        void Add(IUndoUnit undoUnit);
    }

    public partial interface IUndoManagerUIBinding
    {
        IEnumerable<IUndoUnit> UndoUnits();
        IEnumerable<IUndoUnit> RedoUnits();
    }

    public partial class UndoEventArgs
    {
        public UndoEventArgs(bool isRedo) { IsRedo = isRedo; }

        public bool IsRedo { get; private set; }
    }

    /// <summary>
    /// Undo and redo stacks: a unit done by Undo adds its inverse, which goes to the redo stack (and back). The units
    /// added while a group is open (a command runs, Undo or Redo does a unit) are one unit.
    /// </summary>
    public partial class UndoManager : IUndoManager, IUndoManagerUIBinding
    {
        private readonly Stack<IUndoUnit> m_Undo = new Stack<IUndoUnit>();
        private readonly Stack<IUndoUnit> m_Redo = new Stack<IUndoUnit>();
        private Stack<IUndoUnit> m_Target;

        public bool ModelChangesAllowed { get { return m_Target == null; } }

        public event EventHandler<UndoEventArgs> DataChangesExecuted;

        public void Add(IUndoUnit undoUnit)
        {
            if (OpenGroup != null)
            {
                OpenGroup.Add(undoUnit);
                return;
            }
            m_Undo.Push(undoUnit);
            m_Redo.Clear();
        }

        public IEnumerable<IUndoUnit> UndoUnits() { return m_Undo.ToArray(); }

        public IEnumerable<IUndoUnit> RedoUnits() { return m_Redo.ToArray(); }

        public bool Undo() { return Run(m_Undo, m_Redo, false); }

        public bool Redo() { return Run(m_Redo, m_Undo, true); }

        private bool Run(Stack<IUndoUnit> from, Stack<IUndoUnit> to, bool isRedo)
        {
            if (from.Count == 0)
            {
                return false;
            }
            var unit = from.Pop();
            var outer = OpenGroup;
            m_Target = to;
            OpenGroup = new UnitGroup();
            bool done;
            try
            {
                done = unit.Do(this);
            }
            finally
            {
                if (OpenGroup.Count > 0)
                {
                    to.Push(OpenGroup);
                }
                OpenGroup = outer;
                m_Target = null;
            }
            DataChangesExecuted?.Invoke(this, new UndoEventArgs(isRedo));
            return done;
        }
    }
}

namespace Siemens.Automation.CommonServices.Printing.Content
{
    public partial interface IClientContentDocument
    {
        Service.IDocumentationAttributes DocumentationAttributes { get; }
        System.Xml.XmlWriter CreateClientContentItem(string name);
        void AddClientContentItem(object contentItem);
    }

    public partial class ClientSubsection
    {
        private readonly List<object> m_Items = new List<object>();

        public ClientSubsection(string title) { Title = title; }

        public string Title { get; private set; }
        public IList<object> Items { get { return m_Items; } }
    }

    /// <summary>The content a print job collects: items in order and the documentation attributes.</summary>
    public partial class ClientContentDocument : IClientContentDocument
    {
        private readonly List<object> m_Items = new List<object>();
        private readonly Dictionary<System.Xml.XmlWriter, KeyValuePair<string, StringBuilder>> m_Open = new Dictionary<System.Xml.XmlWriter, KeyValuePair<string, StringBuilder>>();

        public ClientContentDocument() { DocumentationAttributes = new Service.DocumentationAttributes(); }

        public Service.IDocumentationAttributes DocumentationAttributes { get; private set; }
        public IList<object> Items { get { return m_Items; } }

        public System.Xml.XmlWriter CreateClientContentItem(string name)
        {
            var text = new StringBuilder();
            var writer = System.Xml.XmlWriter.Create(text, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = System.Xml.ConformanceLevel.Fragment });
            m_Open[writer] = new KeyValuePair<string, StringBuilder>(name, text);
            return writer;
        }

        public void AddClientContentItem(object contentItem)
        {
            var writer = contentItem as System.Xml.XmlWriter;
            KeyValuePair<string, StringBuilder> open;
            if (writer != null && m_Open.TryGetValue(writer, out open))
            {
                writer.Flush();
                m_Open.Remove(writer);
                m_Items.Add(new KeyValuePair<string, string>(open.Key, open.Value.ToString()));
                return;
            }
            m_Items.Add(contentItem);
        }
    }
}

namespace Siemens.Automation.CommonServices.Printing.Service
{
    [Flags]
    public enum DocumentationOption { None = 0, PageNumbers = 1 << 0, HeaderAndFooter = 1 << 1, All = PageNumbers | HeaderAndFooter }

    public partial interface IDocumentationAttribute
    {
        string Name { get; }
        object Value { get; }
    }

    public partial interface IDocumentationAttributes
    {
        IDocumentationAttribute this[string name] { get; }
        void Add(string name, object value);
        bool Exists(string name);
    }

    public partial class DocumentationAttributes : IDocumentationAttributes
    {
        private readonly Dictionary<string, IDocumentationAttribute> m_Attributes = new Dictionary<string, IDocumentationAttribute>();

        public IDocumentationAttribute this[string name]
        {
            get
            {
                IDocumentationAttribute attribute;
                return m_Attributes.TryGetValue(name, out attribute) ? attribute : null;
            }
        }

        public void Add(string name, object value) { m_Attributes[name] = new Attribute(name, value); }

        public bool Exists(string name) { return m_Attributes.ContainsKey(name); }

        private sealed class Attribute : IDocumentationAttribute
        {
            public Attribute(string name, object value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; private set; }
            public object Value { get; private set; }
        }
    }

    public partial class DocumentationObjectParameter
    {
        public object DocumentationObject { get; set; }
        public string DocumentationObjectName { get; set; }
        public object DocumentationServiceProvider { get; set; }
        public DocumentationOption SupportedDocumentationOptions { get; set; }
    }
}

namespace Siemens.Automation.CommonServices.AccessControl
{
    public enum AccessRight { None, Modify }

    /// <summary>The access a user has to an object (the platform's access control puts it into command arguments).</summary>
    public partial class AccessControlResult
    {
        public AccessControlResult(AccessRight access) { Access = access; }

        public AccessRight Access { get; private set; }
    }
}
