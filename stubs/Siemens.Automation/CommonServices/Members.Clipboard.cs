// Stand-in for the engineering platform's clipboard service (outside host): an in-process clipboard that holds the
// last data object set, formatter caches over a data object (the independent formatter keeps the copied objects, the
// text-grid formatter reads tab-separated text) and the source/destination site utilities of copy and paste.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    public partial interface IClipboardService
    {
        IDataObject GetClipboardData();
        void SetClipboardData(IDataObject dataObject);
        void ClearClipboard();
        bool IsRemoteDataObject(IDataObject dataObject);
        IFormatterCache CreateFormatterCache();
        IFormatterCache CreateFormatterCache(Operation operation);
        IFormatterCache CreateFormatterCache(IDataObject dataObject);
        object GetReadOnlyFormatter(Type formatterType, IDataObject dataObject);
    }

    public partial interface IFormatterCache
    {
        IClipboardService ClipboardService { get; }
        IDataObject SharedDataObject { get; }
        object GetReadOnlyFormatter(Type formatterType);
        object GetWritableFormatter(Type formatterType);
        IDataObject Detach();
        void Close();
    }

    public partial interface IClipboardFormattable
    {
        string ObjectResolver { get; }
    }

    public partial interface IIndependentFormatter
    {
        IList<IClipboardTypeDescriptor> ClipboardTypeDescriptors { get; }
        ObjectScopePath SourceScopePath { get; set; }
        void Add(IClipboardFormattable formattable, ClipboardObjectRoles roles = ClipboardObjectRoles.None, object relatedObject = null);
        ITargetClipboardObjectList GetClipboardObjects(ClipboardObjectRoleFilter filter = ClipboardObjectRoleFilter.MatchAll);
        ITargetClipboardObjectList GetClipboardObjects(ClipboardTypeDescriptorFilterCallback filter);
    }

    public partial interface ITextGridFormatter
    {
        int RowCount { get; }
        int ColumnCount { get; }
    }

    public partial interface IClipboardTypeDescriptor
    {
        string Type { get; }
        ClipboardTypeDescriptorDisposition DescriptorUse { get; }
    }

    public partial interface ITargetClipboardObject
    {
        object RealObject { get; }
        ClipboardObjectRoles Roles { get; }
        IClipboardTypeDescriptor TypeDescriptor { get; }
    }

    public partial interface ITargetClipboardObjectList
    {
        int Count { get; }
    }

    public partial interface IClipboardUtility
    {
        IClipboardService ClipboardService { get; }
        IFormatterCache FormatterCache { get; }
        IIndependentFormatter Formatter { get; }
        IDataObject DataObject { get; }
        Operation TargetOperation { get; }
        T GetService<T>() where T : class;
    }

    public partial interface IClipboardSource
    {
        bool CanCopy { get; }
        bool CanCut { get; }
        DragDropEffects DoBeginDrag(IFormatterCache formatterCache);
        void ProvideCopyData(IFormatterCache formatterCache, bool byRef);
        void ProvideCutData(IFormatterCache formatterCache, bool byRef);
    }

    public partial interface IClipboardTarget
    {
        void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription);
        void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription);
        CommandResult DoPasteExecute(ICommand command);
        void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi);
    }

    public partial interface IObjectResolver
    {
        object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType);
        object ResolveObject(IWorkingContext workingContext, System.Xml.XmlReader objectDescription, IClipboardTypeDescriptor clipboardType);
    }

    public partial interface IViewDescription
    {
        string ViewId { get; }
    }

    [Flags]
    public enum ClipboardTypeDescriptorDisposition { None = 0, ClipboardData = 1 << 0, ObjectType = 1 << 1 }

    public partial class ViewDescription : IViewDescription
    {
        public ViewDescription(string viewId) { ViewId = viewId; }

        public string ViewId { get; set; }
    }

    public partial class MouseWheelEventArgs
    {
        public MouseWheelEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }

        public bool Handled { get; set; }
    }

    public partial class TextCell
    {
        public Basics.DataBinding.SimpleText Text { get; set; }
    }

    public partial class ClipboardTypeDescriptor : IClipboardTypeDescriptor
    {
        public ClipboardTypeDescriptor(string type, ClipboardTypeDescriptorDisposition descriptorUse)
        {
            Type = type;
            DescriptorUse = descriptorUse;
        }

        public string Type { get; private set; }
        public ClipboardTypeDescriptorDisposition DescriptorUse { get; private set; }
    }

    public partial class TargetClipboardObject : ITargetClipboardObject
    {
        public TargetClipboardObject(object realObject, ClipboardObjectRoles roles, IClipboardTypeDescriptor typeDescriptor)
        {
            RealObject = realObject;
            Roles = roles;
            TypeDescriptor = typeDescriptor;
        }

        public object RealObject { get; private set; }
        public ClipboardObjectRoles Roles { get; private set; }
        public IClipboardTypeDescriptor TypeDescriptor { get; private set; }
    }

    public partial class TargetClipboardObjectList : List<ITargetClipboardObject>, ITargetClipboardObjectList
    {
        public TargetClipboardObjectList(IEnumerable<ITargetClipboardObject> objects) : base(objects) { }
    }

    /// <summary>Keeps the copied objects with their roles and type descriptors.</summary>
    public partial class IndependentFormatter : IIndependentFormatter
    {
        private readonly List<TargetClipboardObject> m_Objects = new List<TargetClipboardObject>();
        private readonly List<IClipboardTypeDescriptor> m_Descriptors = new List<IClipboardTypeDescriptor>();

        public IList<IClipboardTypeDescriptor> ClipboardTypeDescriptors { get { return m_Descriptors; } }
        public ObjectScopePath SourceScopePath { get; set; }

        public void Add(IClipboardFormattable formattable, ClipboardObjectRoles roles = ClipboardObjectRoles.None, object relatedObject = null)
        {
            // a core object's clipboard type is its object type (with its subtype, as the tree names it)
            string type = formattable is ObjectFrame.ICoreObject core ? ((Basics.Browsing.IBrowsable)core).GetBrowsableType().TypeName : formattable.GetType().FullName;
            var descriptor = m_Descriptors.FirstOrDefault(d => d.Type == type);
            if (descriptor == null)
            {
                m_Descriptors.Add(descriptor = new ClipboardTypeDescriptor(type, ClipboardTypeDescriptorDisposition.ClipboardData | ClipboardTypeDescriptorDisposition.ObjectType));
            }
            m_Objects.Add(new TargetClipboardObject(Resolve(formattable, descriptor) ?? formattable, roles, descriptor));
        }

        internal IWorkingContext WorkingContext { get; set; }

        // The object a formattable stands for is the one its object resolver (a DLC) gives; where it gives none, the formattable.
        private object Resolve(IClipboardFormattable formattable, IClipboardTypeDescriptor descriptor)
            => formattable.ObjectResolver != null && WorkingContext?.DlcManager.Load(formattable.ObjectResolver) is IObjectResolver resolver ? resolver.ResolveObject(WorkingContext, formattable, descriptor) : null;

        public ITargetClipboardObjectList GetClipboardObjects(ClipboardObjectRoleFilter filter = ClipboardObjectRoleFilter.MatchAll)
        {
            // Relative and content objects only travel along with the objects the user selected.
            return new TargetClipboardObjectList(filter == ClipboardObjectRoleFilter.MatchAll
                ? m_Objects
                : m_Objects.Where(o => o.Roles != ClipboardObjectRoles.Relative && o.Roles != ClipboardObjectRoles.Content));
        }

        public ITargetClipboardObjectList GetClipboardObjects(ClipboardTypeDescriptorFilterCallback filter)
        {
            return new TargetClipboardObjectList(m_Objects.Where(o => filter == null || filter(o.TypeDescriptor)));
        }
    }

    /// <summary>Rows and columns of tab-separated text on the clipboard.</summary>
    public partial class TextGridFormatter : ITextGridFormatter
    {
        public TextGridFormatter(string text)
        {
            Rows = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Select(l => l.Split('\t')).ToList();
            if (Rows.Count > 1 && Rows[Rows.Count - 1].Length == 1 && Rows[Rows.Count - 1][0].Length == 0)
            {
                Rows.RemoveAt(Rows.Count - 1);
            }
        }

        public IList<string[]> Rows { get; private set; }
        public int RowCount { get { return Rows.Count; } }
        public int ColumnCount { get { return Rows.Count == 0 ? 0 : Rows.Max(r => r.Length); } }
    }

    /// <summary>Formatters over one data object; the independent formatter travels inside the data object.</summary>
    public partial class FormatterCache : IFormatterCache
    {
        internal const string IndependentFormat = "Siemens.Automation.CommonServices.ClipboardService.IndependentFormatter";
        internal const string OperationFormat = "Siemens.Automation.CommonServices.ClipboardService.Operation";

        public FormatterCache(IClipboardService clipboardService, IDataObject dataObject, Operation operation)
        {
            ClipboardService = clipboardService;
            SharedDataObject = dataObject ?? new DataObject();
            if (!SharedDataObject.GetDataPresent(OperationFormat))
            {
                SharedDataObject.SetData(OperationFormat, operation);
            }
        }

        public IClipboardService ClipboardService { get; private set; }
        public IDataObject SharedDataObject { get; private set; }
        public bool IsClosed { get; private set; }

        public Operation Operation
        {
            get { return SharedDataObject.GetData(OperationFormat) is Operation operation ? operation : Operation.Copy; }
        }

        public object GetReadOnlyFormatter(Type formatterType)
        {
            if (formatterType == typeof(IIndependentFormatter))
            {
                return SharedDataObject.GetData(IndependentFormat) as IIndependentFormatter;
            }
            if (formatterType == typeof(ITextGridFormatter))
            {
                string text = SharedDataObject.GetData(DataFormats.UnicodeText) as string ?? SharedDataObject.GetData(DataFormats.Text) as string;
                return text == null ? null : new TextGridFormatter(text);
            }
            return null;
        }

        public object GetWritableFormatter(Type formatterType)
        {
            if (formatterType != typeof(IIndependentFormatter))
            {
                return null;
            }
            var formatter = SharedDataObject.GetData(IndependentFormat) as IIndependentFormatter;
            if (formatter == null)
            {
                SharedDataObject.SetData(IndependentFormat, formatter = new IndependentFormatter { WorkingContext = (ClipboardService as IDlc)?.WorkingContext });
            }
            return formatter;
        }

        public IDataObject Detach()
        {
            var data = SharedDataObject;
            SharedDataObject = new DataObject();
            return data;
        }

        public void Close() { IsClosed = true; }
    }

    /// <summary>The clipboard of this process: the data object set last.</summary>
    public partial class StandardClipboardService : IClipboardService
    {
        private IDataObject m_Data;

        public IDataObject GetClipboardData() { return m_Data; }

        public void SetClipboardData(IDataObject dataObject) { m_Data = dataObject; }

        public void ClearClipboard() { m_Data = null; }

        public bool IsRemoteDataObject(IDataObject dataObject) { return false; }

        public IFormatterCache CreateFormatterCache() { return CreateFormatterCache(Operation.Copy); }

        public IFormatterCache CreateFormatterCache(Operation operation) { return new FormatterCache(this, new DataObject(), operation); }

        public IFormatterCache CreateFormatterCache(IDataObject dataObject) { return new FormatterCache(this, dataObject, Operation.Copy); }

        public object GetReadOnlyFormatter(Type formatterType, IDataObject dataObject)
        {
            return dataObject == null ? null : new FormatterCache(this, dataObject, Operation.Copy).GetReadOnlyFormatter(formatterType);
        }
    }

    /// <summary>A copy (source site) or paste (destination site) over a formatter cache.</summary>
    public partial class ClipboardSiteUtility : IClipboardUtility
    {
        private readonly bool m_IsSource;
        private readonly string m_SourceOperation;

        public ClipboardSiteUtility(IWorkingContext workingContext, IFormatterCache formatterCache, bool isSource, string sourceOperation = null)
        {
            WorkingContext = workingContext;
            FormatterCache = formatterCache;
            m_IsSource = isSource;
            m_SourceOperation = sourceOperation;
        }

        public IWorkingContext WorkingContext { get; private set; }
        public IFormatterCache FormatterCache { get; private set; }
        public IClipboardService ClipboardService { get { return FormatterCache?.ClipboardService; } }
        public IDataObject DataObject { get { return FormatterCache?.SharedDataObject; } }

        public IIndependentFormatter Formatter
        {
            get
            {
                if (FormatterCache == null)
                {
                    return null;
                }
                return (IIndependentFormatter)(m_IsSource
                    ? FormatterCache.GetWritableFormatter(typeof(IIndependentFormatter))
                    : FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)));
            }
        }

        // A drop's operation is the one its paste command names (SourceOperation, from the drop's effect); else the data's.
        public Operation TargetOperation
        {
            get { return Enum.TryParse(m_SourceOperation, out Operation dropped) ? dropped : FormatterCache?.SharedDataObject?.GetData(global::Siemens.Automation.CommonServices.ClipboardService.FormatterCache.OperationFormat) is Operation operation ? operation : Operation.Copy; }
        }

        public T GetService<T>() where T : class
        {
            T service;
            return WorkingContext != null && WorkingContext.DlcResolver != null && WorkingContext.DlcResolver.TryGet(out service) ? service : null;
        }

        public void Dispose()
        {
            FormatterCache?.Close();
        }
    }

    public static partial class ClipboardUtility
    {
        public const string ClipboardDlcId = "Siemens.Automation.CommonServices.ClipboardService.Clipboard";

        public static IClipboardUtility CreateSourceSiteUtility(IWorkingContext workingContext, Operation operation = Operation.Copy)
        {
            var service = GetClipboardService(workingContext);
            return new ClipboardSiteUtility(workingContext, service?.CreateFormatterCache(operation), true);
        }

        public static IClipboardUtility CreateDestinationSiteUtility(IWorkingContext workingContext)
        {
            var service = GetClipboardService(workingContext);
            return new ClipboardSiteUtility(workingContext, service == null ? null : service.CreateFormatterCache(service.GetClipboardData()), false);
        }

        public static IClipboardUtility CreateDestinationSiteUtility(IWorkingContext workingContext, IDataObject dataObject)
        {
            var service = GetClipboardService(workingContext);
            return new ClipboardSiteUtility(workingContext, service?.CreateFormatterCache(dataObject), false);
        }

        public static IClipboardUtility CreateDestinationSiteUtility(IFormatterCache formatterCache)
        {
            return new ClipboardSiteUtility(null, formatterCache, false);
        }

        public static IClipboardUtility CreateDestinationSiteUtility(ICommand command)
        {
            var formatterCache = command.Arguments == null ? null : command.Arguments["FormatterCache"] as IFormatterCache;
            return formatterCache != null
                ? new ClipboardSiteUtility(command.WorkingContext, formatterCache, false, command.Arguments["SourceOperation"] as string)
                : CreateDestinationSiteUtility(command.WorkingContext);
        }

        private static IClipboardService GetClipboardService(IWorkingContext workingContext)
        {
            return workingContext?.DlcManager?.Load(ClipboardDlcId) as IClipboardService;
        }
    }
}
