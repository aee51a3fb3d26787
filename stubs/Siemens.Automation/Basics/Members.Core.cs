// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): working contexts, DLC lookup by id,
// multilingual texts and argument collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;

namespace Siemens.Automation.Basics
{
    public partial interface IWorkingContext
    {
        IDlcManager DlcManager { get; }
        IResolver DlcResolver { get; }
        WorkingContextEnvironment WorkingContextEnvironment { get; }
        bool IsViewContext { get; }
        bool IsDetached { get; }
        IWorkingContext ParentWorkingContext { get; }
        IWorkingContext SiblingInBusinessLogicContext { get; }
        object GetService(string serviceId);
        event EventHandler WorkingContextClosingEvent;
    }

    public partial interface IWorkingContextProvider
    {
        IWorkingContext WorkingContext { get; }
    }

    public partial interface IDlc
    {
        IWorkingContext WorkingContext { get; }
        string ClassName { get; }
        PreDetachResults CanUnload { get; }
        bool Attach(IWorkingContext workingContext);
        void PostAttach();
        void PreDetach();
        void Detach();
        IDlc Clone(IWorkingContext workingContext);
    }

    public partial interface IDlcManager
    {
        IDlc Load(string dlcId);
        IDlc Load(string dlcId, bool useUniqueInstance);
        IDlc Load(string dlcId, DlcVersion version);
        IDlc Load(int temporaryId, bool useUniqueInstance);
        int LookupDlcTemporaryId(string dlcId);
        void Unload(IDlc dlc);
    }

    public partial interface IResolver
    {
        T Get<T>() where T : class;
        T Get<T>(string dlcId) where T : class;
        bool TryGet<T>(out T service) where T : class;
        IEnumerable<T> GetAll<T>() where T : class;
    }

    /// <summary>The DLC table: DLC ids registered with their classes; each working context keeps its own loaded instances.</summary>
    public partial class DlcManager : IDlcManager
    {
        private static readonly List<KeyValuePair<string, Type>> s_Registered = new List<KeyValuePair<string, Type>>();
        private readonly Dictionary<string, IDlc> m_Loaded = new Dictionary<string, IDlc>();
        private readonly Dictionary<string, object> m_Services = new Dictionary<string, object>();
        private readonly IWorkingContext m_WorkingContext;

        public DlcManager(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        public static void Register(string dlcId, Type dlcType)
        {
            // A class that is no DLC is a service the resolver hands out (one instance per working context).
            if (dlcId == null || dlcType == null || !dlcType.IsClass)
            {
                throw new DlcManagerException("DLC '" + dlcId + "' needs a class.");
            }
            lock (s_Registered)
            {
                // A registered id keeps its place: its temporary id (the index) stays valid for the process.
                int index = s_Registered.FindIndex(e => e.Key == dlcId);
                var entry = new KeyValuePair<string, Type>(dlcId, dlcType);
                if (index < 0) s_Registered.Add(entry); else s_Registered[index] = entry;
            }
        }

        public IDlc Load(string dlcId) { return Load(dlcId, false); }

        public IDlc Load(string dlcId, DlcVersion version) { return Load(dlcId, false); }

        public IDlc Load(string dlcId, bool useUniqueInstance)
        {
            Type type = Lookup(dlcId);
            if (type == null || !typeof(IDlc).IsAssignableFrom(type))
            {
                return null;
            }
            IDlc dlc;
            if (m_Loaded.TryGetValue(dlcId, out dlc))
            {
                return dlc;
            }
            // A view context sees the DLCs its business-logic context has loaded.
            if ((m_WorkingContext.ParentWorkingContext?.DlcManager as DlcManager)?.m_Loaded.TryGetValue(dlcId, out dlc) == true)
            {
                return dlc;
            }
            dlc = (IDlc)Activator.CreateInstance(type, true);
            if (!dlc.Attach(m_WorkingContext))
            {
                throw new DlcManagerException("DLC '" + dlcId + "' refused to attach.");
            }
            // Loaded once attached, so DLCs that load each other in PostAttach get this instance.
            m_Loaded[dlcId] = dlc;
            dlc.PostAttach();
            return dlc;
        }

        public IDlc Load(int temporaryId, bool useUniqueInstance)
        {
            string dlcId;
            lock (s_Registered)
            {
                dlcId = temporaryId >= 0 && temporaryId < s_Registered.Count ? s_Registered[temporaryId].Key : null;
            }
            return dlcId == null ? null : Load(dlcId, useUniqueInstance);
        }

        public int LookupDlcTemporaryId(string dlcId)
        {
            lock (s_Registered)
            {
                return s_Registered.FindIndex(e => e.Key == dlcId);
            }
        }

        public void Unload(IDlc dlc)
        {
            if (dlc == null)
            {
                return;
            }
            dlc.PreDetach();
            dlc.Detach();
            foreach (var key in m_Loaded.Where(e => ReferenceEquals(e.Value, dlc)).Select(e => e.Key).ToList())
            {
                m_Loaded.Remove(key);
            }
        }

        internal object LoadService(string id)
        {
            Type type = Lookup(id);
            object service;
            if (type == null || typeof(IDlc).IsAssignableFrom(type))
            {
                return Load(id);
            }
            if (!m_Services.TryGetValue(id, out service))
            {
                m_Services[id] = service = Activator.CreateInstance(type, true);
            }
            return service;
        }

        internal IEnumerable<string> RegisteredIds(Type serviceType)
        {
            lock (s_Registered)
            {
                return s_Registered.Where(e => serviceType.IsAssignableFrom(e.Value)).Select(e => e.Key).ToList();
            }
        }

        private static Type Lookup(string dlcId)
        {
            lock (s_Registered)
            {
                return s_Registered.Where(e => e.Key == dlcId).Select(e => e.Value).FirstOrDefault();
            }
        }
    }

    public partial class WorkingContext : IWorkingContext
    {
        private static IWorkingContext s_ApplicationWorkingContextInBusinessLogic;
        private readonly DlcManager m_DlcManager;

        public WorkingContext(WorkingContextEnvironment environment) : this(environment, null, null) { }

        public WorkingContext(WorkingContextEnvironment environment, IWorkingContext parentWorkingContext, IWorkingContext siblingInBusinessLogicContext)
        {
            WorkingContextEnvironment = environment;
            ParentWorkingContext = parentWorkingContext;
            // A business-logic context is its own sibling in the business-logic context.
            SiblingInBusinessLogicContext = siblingInBusinessLogicContext ?? (environment == WorkingContextEnvironment.BusinessLogicContext ? this : null);
            m_DlcManager = new DlcManager(this);
            DlcResolver = new Resolver(m_DlcManager);
        }

        public static IWorkingContext ApplicationWorkingContextInBusinessLogic
        {
            get { return s_ApplicationWorkingContextInBusinessLogic ?? (s_ApplicationWorkingContextInBusinessLogic = new WorkingContext(WorkingContextEnvironment.BusinessLogicContext)); }
            set { s_ApplicationWorkingContextInBusinessLogic = value; }
        }

        public IDlcManager DlcManager { get { return m_DlcManager; } }
        public IResolver DlcResolver { get; private set; }
        public WorkingContextEnvironment WorkingContextEnvironment { get; private set; }
        public bool IsViewContext { get { return WorkingContextEnvironment == WorkingContextEnvironment.Client; } }
        public bool IsDetached { get; private set; }
        public IWorkingContext ParentWorkingContext { get; private set; }
        public IWorkingContext SiblingInBusinessLogicContext { get; private set; }
        public event EventHandler WorkingContextClosingEvent;

        public object GetService(string serviceId) { return m_DlcManager.Load(serviceId); }

        public void Close()
        {
            WorkingContextClosingEvent?.Invoke(this, EventArgs.Empty);
            IsDetached = true;
        }

        public static IWorkingContext FindWorkingContextForGivenObjects(IEnumerable objects)
        {
            if (objects == null)
            {
                return null;
            }
            foreach (object obj in objects)
            {
                var provider = obj as IWorkingContextProvider;
                if (provider != null && provider.WorkingContext != null)
                {
                    return provider.WorkingContext;
                }
                var dlc = obj as IDlc;
                if (dlc != null && dlc.WorkingContext != null)
                {
                    return dlc.WorkingContext;
                }
            }
            return null;
        }

        private sealed class Resolver : IResolver
        {
            private readonly DlcManager m_Manager;
            public Resolver(DlcManager manager) { m_Manager = manager; }
            public T Get<T>() where T : class
            {
                T service;
                if (!TryGet(out service))
                {
                    throw new EnvironmentException("No DLC is registered for " + typeof(T).FullName + ".");
                }
                return service;
            }
            public T Get<T>(string dlcId) where T : class
            {
                var service = m_Manager.Load(dlcId) as T;
                if (service == null)
                {
                    throw new EnvironmentException("DLC '" + dlcId + "' does not implement " + typeof(T).FullName + ".");
                }
                return service;
            }
            public bool TryGet<T>(out T service) where T : class
            {
                service = GetAll<T>().FirstOrDefault();
                return service != null;
            }
            public IEnumerable<T> GetAll<T>() where T : class
            {
                return m_Manager.RegisteredIds(typeof(T)).Select(id => m_Manager.LoadService(id) as T).Where(s => s != null).ToList();
            }
        }
    }

    public partial class NameObjectCollection
    {
        public NameObjectCollection() { }
        public NameObjectCollection(int capacity) : base(capacity) { }
        public void Add(string name, object value) { BaseAdd(name, value); }
        public void Remove(string name) { BaseRemove(name); }
        public object this[string name]
        {
            get { return BaseGet(name); }
            set { BaseSet(name, value); }
        }
        public object this[int index] { get { return BaseGet(index); } }
        public IList<string> AllKeys { get { return BaseGetAllKeys(); } }
        public object[] AllValues { get { return BaseGetAllValues(); } }
        public bool HasKeys { get { return BaseHasKeys(); } }
    }

    public partial class MultiLanguageString
    {
        private readonly TextSource m_Text;
        private readonly List<MultiLanguageString> m_Appended = new List<MultiLanguageString>();

        public MultiLanguageString(string text) { m_Text = new TextSource(text); }
        public MultiLanguageString(string format, params object[] parameters) { m_Text = new TextSource(format, parameters); }
        public MultiLanguageString(string resourceId, Type resourceType, params object[] parameters) { m_Text = new TextSource(resourceId, resourceType, parameters); }
        public MultiLanguageString(string resourceId, Type resourceType, bool dynamicParameters, object[] parameters) { m_Text = new TextSource(resourceId, resourceType, parameters); }
        public MultiLanguageString(string resourceId, string assemblyName, string resourceName, params object[] parameters) { m_Text = new TextSource(resourceId, assemblyName, resourceName, parameters); }
        internal MultiLanguageString(TextSource text) { m_Text = text; }

        public string ResourceId { get { return m_Text.ResourceId; } }
        public Type ResourceType { get { return m_Text.ResourceType; } }
        public string ResourceAssembly { get { return m_Text.AssemblyName; } }
        public string ResourceName { get { return m_Text.ResourceName; } }
        public object[] Parameters { get { return m_Text.Parameters; } }
        public bool IsValid { get { return m_Text.IsValid; } }

        public bool ForceValidation() { return IsValid; }

        public void Append(MultiLanguageString text)
        {
            if (text != null)
            {
                m_Appended.Add(text);
            }
        }

        public string ToString(CultureInfo culture)
        {
            return m_Text.Resolve(culture) + string.Concat(m_Appended.Select(a => a.ToString(culture)));
        }

        public string ToString(string cultureName) { return ToString(CultureInfo.GetCultureInfo(cultureName)); }

        public override string ToString() { return ToString(CultureInfo.CurrentUICulture); }

        public static implicit operator MultiLanguageString(string text) { return text == null ? null : new MultiLanguageString(text); }

        public static explicit operator MultiLanguageString(MultilingualText text) { return text == null ? null : new MultiLanguageString(text.Content); }
    }

    public partial class MultilingualText
    {
        internal MultilingualText(TextSource text) { Content = text; }
        public MultilingualText(string text) { Content = new TextSource(text); }
        internal TextSource Content { get; private set; }
        public string ResourceId { get { return Content.ResourceId; } }
        public string ToString(CultureInfo culture) { return Content.Resolve(culture); }
        public override string ToString() { return ToString(CultureInfo.CurrentUICulture); }
        public static implicit operator MultilingualText(string text) { return text == null ? null : new MultilingualText(text); }
        public static MultilingualText operator +(MultilingualText left, MultilingualText right)
        {
            return new MultilingualText(new TextSource("{0}{1}", new object[] { left, right }));
        }
    }

    public static partial class MultilingualTextFactory
    {
        public static MultilingualText CreateText(string text) { return new MultilingualText(text); }
        public static MultilingualText CreateStringBased(string text) { return new MultilingualText(text); }
        public static MultilingualText CreateResourceBased(string resourceId, Type resourceType, params object[] parameters)
        {
            return new MultilingualText(new TextSource(resourceId, resourceType, parameters));
        }
        public static MultilingualText CreateResourceBased(string resourceId, string assemblyName, string resourceName, params object[] parameters)
        {
            return new MultilingualText(new TextSource(resourceId, assemblyName, resourceName, parameters));
        }
    }

    /// <summary>A text given as is, as a format with parameters, or as a resource id looked up per culture.</summary>
    internal sealed class TextSource
    {
        private readonly string m_Value;

        public TextSource(string value) : this(value, null) { }
        public TextSource(string format, object[] parameters)
        {
            m_Value = format;
            Parameters = parameters ?? new object[0];
        }
        public TextSource(string resourceId, Type resourceType, object[] parameters) : this(resourceId, parameters)
        {
            ResourceId = resourceId;
            ResourceType = resourceType;
        }
        public TextSource(string resourceId, string assemblyName, string resourceName, object[] parameters) : this(resourceId, parameters)
        {
            ResourceId = resourceId;
            AssemblyName = assemblyName;
            ResourceName = resourceName;
        }

        public string ResourceId { get; private set; }
        public Type ResourceType { get; private set; }
        public string AssemblyName { get; private set; }
        public string ResourceName { get; private set; }
        public object[] Parameters { get; private set; }

        public bool IsValid { get { return ResourceId == null ? m_Value != null : Lookup(CultureInfo.InvariantCulture) != null; } }

        public string Resolve(CultureInfo culture)
        {
            string text = (ResourceId == null ? m_Value : Lookup(culture) ?? ResourceId) ?? string.Empty;
            if (Parameters.Length == 0)
            {
                return text;
            }
            object[] values = Parameters.Select(p => Localize(p, culture)).ToArray();
            try
            {
                return string.Format(culture, text, values);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        private static object Localize(object value, CultureInfo culture)
        {
            if (value is MultiLanguageString)
            {
                return ((MultiLanguageString)value).ToString(culture);
            }
            if (value is MultilingualText)
            {
                return ((MultilingualText)value).ToString(culture);
            }
            return value;
        }

        private string Lookup(CultureInfo culture)
        {
            try
            {
                ResourceManager manager = ResourceType != null ? new ResourceManager(ResourceType) : ResourceName != null ? FindResourceManager() : null;
                return manager == null ? null : manager.GetString(ResourceId, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        private ResourceManager FindResourceManager()
        {
            string module = AssemblyName ?? string.Empty;
            string simple = module.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || module.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)
                ? module.Substring(0, module.Length - 4) : module;
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a =>
                string.Equals(a.GetName().Name, simple, StringComparison.OrdinalIgnoreCase) || string.Equals(a.ManifestModule.Name, module, StringComparison.OrdinalIgnoreCase));
            return assembly == null ? null : new ResourceManager(ResourceName, assembly);
        }
    }
}
