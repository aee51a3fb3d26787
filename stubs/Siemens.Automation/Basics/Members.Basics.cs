// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): members the parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.Basics
{
    public partial class AbstractToolTipSupport
    {
        protected virtual Siemens.Automation.UI.Controls.ToolTipInfo OnCreateBodyToolTipInfo(Siemens.Automation.UI.Controls.Grid.IGrid body, Siemens.Automation.UI.Controls.Grid.GridToolTipInfoEventArgs e) { return null; }
        protected virtual Siemens.Automation.UI.Controls.ToolTipInfo OnCreateColumnHeaderToolTipInfo(Siemens.Automation.UI.Controls.Grid.IGridColumnHeader columnHeader, Siemens.Automation.UI.Controls.Grid.GridToolTipInfoEventArgs e) { return null; }
        protected virtual Siemens.Automation.UI.Controls.ToolTipInfo OnCreateRowHeaderToolTipInfo(Siemens.Automation.UI.Controls.Grid.IGridRowHeader rowHeader, Siemens.Automation.UI.Controls.Grid.GridToolTipInfoEventArgs e) { return null; }
        protected virtual Siemens.Automation.FrameApplication.BrowsableGridSupport.GridParts OnSensitiveGridParts { get { return default(Siemens.Automation.FrameApplication.BrowsableGridSupport.GridParts); } }
    }

    public sealed partial class AccessPasswordArguments
    {
        public string Name { get; private set; }
        public PasswordReference Reference { get; private set; }
        public IPasswordValidator Validator { get; private set; }
        public static AccessPasswordArguments Create(string name, PasswordReference reference, IPasswordValidator validator)
        {
            return new AccessPasswordArguments { Name = name, Reference = reference, Validator = validator };
        }
    }

    public sealed partial class DefineProtectionArguments
    {
        public static DefineProtectionArguments Create() { return new DefineProtectionArguments(); }
    }

    public sealed partial class ModifyProtectionArguments
    {
        public PasswordReference Reference { get; private set; }
        public IPasswordValidator Validator { get; private set; }
        public static ModifyProtectionArguments Create(PasswordReference reference, IPasswordValidator validator)
        {
            return new ModifyProtectionArguments { Reference = reference, Validator = validator };
        }
    }

    public partial interface IPasswordValidator
    {
        Siemens.Automation.AdvancedProtection.Workflow.Validation.ValidationResult Validate(System.Security.SecureString password);
    }

    public partial class PasswordReference
    {
        private readonly Guid m_Id;
        public PasswordReference(Guid id) { m_Id = id; }
        public static bool TryParse(string text, out PasswordReference reference)
        {
            Guid id;
            bool parsed = Guid.TryParse(text, out id);
            reference = new PasswordReference(parsed ? id : Guid.NewGuid());
            return parsed;
        }
        public override string ToString() { return m_Id.ToString(); }
    }

    public partial class AutomationException
    {
        public AutomationException() { }
        public AutomationException(string message) : base(message) { }
        public AutomationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public partial class DataCorruptedException
    {
        public DataCorruptedException(string message) : base(message) { }
    }

    public partial class EnvironmentException
    {
        public EnvironmentException(string message) : base(message) { }
    }

    public partial class DlcManagerException
    {
        public DlcManagerException(string message) : base(message) { }
    }

    public partial class RecoverableException
    {
        public RecoverableException() { }
        public RecoverableException(string message) : base(message) { }
        public RecoverableException(string message, Exception innerException) : base(message, innerException) { }
        protected RecoverableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public virtual string ServiceId { get { return null; } }
        public virtual string MessageId { get { return null; } }
        public virtual IEnumerable<MultilingualText> MessageParameters { get { return Enumerable.Empty<MultilingualText>(); } }
    }

    public static partial class EngineeringExceptionFactory
    {
        public static Exception LicenseNotFoundException(string product)
        {
            return new RecoverableException("No license found for " + product + ".");
        }
    }

    public partial class BeginDragEventArgs
    {
        public IDataObject DataObject { get; set; }
        public DragDropEffects Effects { get; set; }
        public Point MousePosition { get; set; }
    }

    public partial class FinishDragEventArgs
    {
        public FinishDragEventArgs(DragDropEffects effects) { Effects = effects; }
        public DragDropEffects Effects { get; private set; }
    }

    public partial class CancelPathEventArgs
    {
        public string Path { get; set; }
    }

    public partial class CascadingToolTip
    {
        public void Add(Siemens.Automation.ObjectFrame.FormattedString entry) { Parts.Add(Convert.ToString(entry, CultureInfo.InvariantCulture)); }
    }

    public static partial class XmlSerializableExtensions
    {
        public static T CreateFromXml<T>(this string xml) where T : Siemens.Automation.Basics.FormattedText.Model.FormattedText, new()
        {
            var text = new T();
            text.ReadXml(xml);
            return text;
        }
    }

    public partial class Cell
    {
        public Siemens.Automation.UI.Controls.Grid.Column AssociatedColumn { get; set; }
        public Siemens.Automation.UI.Controls.Grid.Row AssociatedRow { get; set; }
        public Siemens.Automation.UI.Controls.Grid.CellData CellData { get; set; }
        public Siemens.Automation.UI.Controls.Grid.CellPainter Painter { get; set; }
        public Siemens.Automation.UI.Controls.Grid.CellEditor Editor { get; set; }
    }

    public partial class CellIdentifier
    {
        public string ColumnIdentifier { get; set; }
        public object RowIdentifier { get; set; }
    }

    public static partial class ConfirmationOption
    {
        public const Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult None = Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult.None;
    }

    public partial class DefaultActionItem : IActionItem
    {
        public DefaultActionItem(MultiLanguageString text) { Text = text; }
        public MultiLanguageString Text { get; set; }
        public object CommandID { get; set; }
        public Shortcut ShortcutKeys { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; } = true;
        public event Siemens.Automation.CommonServices.CommandEventHandler Click;
        public void PerformClick(object sender, Siemens.Automation.CommonServices.CommandEventArgs e)
        {
            Click?.Invoke(sender, e);
        }
    }

    public partial interface IActionItem
    {
        event Siemens.Automation.CommonServices.CommandEventHandler Click;
        object CommandID { get; set; }
        Shortcut ShortcutKeys { get; set; }
        bool Checked { get; set; }
        bool Enabled { get; set; }
    }

    public partial class DialogFrameButtonEventArgs
    {
        public DialogFrameButtonEventArgs(DialogFrameButton button) { DialogFrameButton = button; }
        public DialogFrameButton DialogFrameButton { get; private set; }
    }

    public partial class DialogFrameButton
    {
        public DialogFrameButton(string buttonType) { ButtonType = buttonType; }
        public string ButtonType { get; private set; }
    }

    public partial class DlcVersion
    {
        public DlcVersion() : this(-1) { }
        public DlcVersion(int version) { Version = version; }
        public int Version { get; private set; }
    }

    public partial struct FeedbackInfo
    {
        public FeedbackInfo(string serviceId, string messageId) : this(serviceId, messageId, (Siemens.Automation.CommonServices.MessageCellParameters)null) { }
        public FeedbackInfo(string serviceId, string messageId, Siemens.Automation.CommonServices.MessageCellParameters parameters)
        {
            ServiceId = serviceId;
            MessageId = messageId;
            Parameters = parameters;
            TextParameters = null;
        }
        public FeedbackInfo(string serviceId, string messageId, params string[] parameters) : this(serviceId, messageId, (Siemens.Automation.CommonServices.MessageCellParameters)null)
        {
            TextParameters = parameters;
        }
        public string ServiceId { get; private set; }
        public string MessageId { get; private set; }
        public Siemens.Automation.CommonServices.MessageCellParameters Parameters { get; private set; }
        public string[] TextParameters { get; private set; }
    }

    public partial class FeedbackLoggedEventArgs
    {
        public Siemens.Automation.CommonServices.IMessageCell Cell { get; set; }
        public Siemens.Automation.CommonServices.IFeedbackContext Context { get; set; }
    }

    public partial class GenericClipboardFormattable
    {
        public GenericClipboardFormattable(string type, string data)
        {
            Type = type;
            Data = data;
        }
        public string Type { get; private set; }
        public string Data { get; private set; }
        public string ObjectResolver => null;
    }

    public partial interface IActiveView
    {
        Siemens.Automation.FrameApplication.IView ActiveView { get; }
    }

    public partial interface IBarItem
    {
        IActionItem ActionItem { get; }
    }

    public partial interface IBulkService
    {
        bool BulkOperationStarted { get; }
    }

    public partial interface ICascadedProgress
    {
        IDisposable ExecutePhase(Siemens.Automation.CommonServices.ProgressService.ProgressPhase phase);
    }

    public partial interface IDocumentationContentExtractor
    {
        void GetContent(object contentProvidingObject, Siemens.Automation.CommonServices.Printing.Content.IClientContentDocument contentDocument, Siemens.Automation.CommonServices.Printing.Service.IDocumentationEventLogger eventLogger);
    }

    public partial interface IFeedbackView
    {
        void BeginInit();
        void EndInit();
        Siemens.Automation.CommonServices.IFeedbackContext FeedbackContext { get; set; }
        string GenericBrowserId { get; set; }
        MultiLanguageString SummaryText { get; set; }
        Siemens.Automation.FrameApplication.IViewFrame ViewFrame { get; }
    }

    public partial interface IHierarchyFrame
    {
        IEnumerable<T> GetChildFrames<T>() where T : class;
    }

    public partial interface IIconService
    {
        ImageResource Inactive(ImageResource image);
    }

    public partial interface IIconTrayManager
    {
        void AddIcon(string icon);
        void RemoveIcon(string icon);
    }

    public partial interface IIconTrayNotifications
    {
        void OnCreated(IIconTrayManager iconTrayManager);
    }

    public partial interface ILog
    {
        bool IsFull { get; }
    }

    public partial interface ILogCreator
    {
        IWriteableLog CreateLog(string name);
    }

    public partial interface IWriteableLog : ILog
    {
        ILogEntry Log(LogEntryData data);
    }

    public partial interface ILogEntry
    {
        Siemens.Automation.CommonServices.ILocationNavigator LocationNavigator { get; }
        ILogEntry ParentMessage { get; }
        MultilingualText Text { get; }
    }

    public partial class LogEntryData
    {
        public LogEntryData(Siemens.Automation.CommonServices.FeedbackService.NotificationType notificationType, MultilingualText coreText)
        {
            NotificationType = notificationType;
            CoreText = coreText;
        }
        public Siemens.Automation.CommonServices.FeedbackService.NotificationType NotificationType { get; private set; }
        public MultilingualText CoreText { get; private set; }
        public string HelpReference { get; set; }
        public Siemens.Automation.CommonServices.ILocationNavigator LocationNavigator { get; set; }
        public ILogEntry ParentEntry { get; set; }
    }

    public partial interface IPathNavigator
    {
        void Create(IBrowsable browsable);
        void Create(IBrowsable browsable, object entry);
    }

    public partial interface IPlatformServiceContainer
    {
        object GetService(string serviceId);
    }

    public partial interface IPostTransactionExecutor
    {
        void ExecuteAfterTransaction(Action action);
    }

    public partial interface IPrintParameters
    {
        IWorkingContext WorkingContext { get; }
        object PrintObject { get; }
        string LayoutFileName { get; }
    }

    public partial class PrintParameters : IPrintParameters
    {
        public PrintParameters(IWorkingContext workingContext, object printObject, string layoutFileName)
        {
            WorkingContext = workingContext;
            PrintObject = printObject;
            LayoutFileName = layoutFileName;
        }
        public IWorkingContext WorkingContext { get; private set; }
        public object PrintObject { get; private set; }
        public string LayoutFileName { get; private set; }
    }

    public partial interface IPrintSupporter
    {
        object ContextObject { get; }
        Siemens.Automation.DomainServices.DomainGrid.DomainGrid DomainGrid { get; }
        IDocumentationContentExtractor DomainGridPrintContentExtractor { get; }
    }

    public partial class PrintSupporter : IPrintSupporter
    {
        public PrintSupporter(IPrintParameters parameters)
        {
            Parameters = parameters;
        }
        public IPrintParameters Parameters { get; private set; }
        public object ContextObject { get { return Parameters == null ? null : Parameters.PrintObject; } }
        public Siemens.Automation.DomainServices.DomainGrid.DomainGrid DomainGrid { get; set; }
        public IDocumentationContentExtractor DomainGridPrintContentExtractor { get; set; }
    }

    public partial interface IWindowManager
    {
        IServiceProvider ApplicationFrame { get; }
        Form ApplicationFrameWindow { get; }
        void ShowProject();
    }

    public static partial class ImageFactory
    {
        public static Image FromControl(Control control, Rectangle bounds)
        {
            var bitmap = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }
    }

    public partial class ImageFragment
    {
        public int Number { get; set; }
        public int FragmentNumberTop { get; set; }
        public int FragmentNumberBottom { get; set; }
        public int FragmentNumberLeft { get; set; }
        public int FragmentNumberRight { get; set; }
    }

    public partial class ImageResource
    {
        private readonly Func<Image> m_Load;
        private Image m_Image;

        public ImageResource(Icon icon) { m_Load = () => icon == null ? null : icon.ToBitmap(); }
        public ImageResource(Image image) { m_Load = () => image; }
        public ImageResource(string fileName) { m_Load = () => System.IO.File.Exists(fileName) ? Image.FromFile(fileName) : null; }
        public ImageResource(Type resourceType, string id) : this(resourceType == null ? null : resourceType.Assembly, resourceType == null ? null : resourceType.FullName, id) { }
        public ImageResource(string assemblyName, string resourceName, string id) : this(FindAssembly(assemblyName), resourceName, id) { }
        public ImageResource(Assembly assembly, string resourceName, string id)
        {
            m_Load = () => LoadResource(assembly, resourceName, id);
        }

        public bool IsValid { get { return GetImage() != null; } }

        public Bitmap Bitmap()
        {
            var image = GetImage();
            return image == null ? null : new Bitmap(image);
        }

        public Bitmap Bitmap(Size size)
        {
            var image = GetImage();
            return image == null ? null : new Bitmap(image, size);
        }

        public Icon Icon()
        {
            var bitmap = Bitmap();
            return bitmap == null ? null : System.Drawing.Icon.FromHandle(bitmap.GetHicon());
        }

        public Icon Icon(Size size)
        {
            var bitmap = Bitmap(size);
            return bitmap == null ? null : System.Drawing.Icon.FromHandle(bitmap.GetHicon());
        }

        private Image GetImage()
        {
            if (m_Image == null && m_Load != null)
            {
                m_Image = m_Load();
            }
            return m_Image;
        }

        private static Assembly FindAssembly(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string simple = System.IO.Path.GetFileNameWithoutExtension(name);
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, simple, StringComparison.OrdinalIgnoreCase));
        }

        private static Image LoadResource(Assembly assembly, string resourceName, string id)
        {
            if (assembly == null || resourceName == null || id == null)
            {
                return null;
            }
            try
            {
                object value = new ResourceManager(resourceName, assembly).GetObject(id, CultureInfo.CurrentUICulture);
                if (value is Icon)
                {
                    return ((Icon)value).ToBitmap();
                }
                return value as Image;
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }

    public static partial class LocalSessionInformation
    {
        private static readonly Dictionary<string, string> s_Properties = new Dictionary<string, string>();
        public static bool TryGetSessionProperty(IWorkingContext workingContext, string name, out string value)
        {
            lock (s_Properties)
            {
                return s_Properties.TryGetValue(name, out value);
            }
        }
        public static void SetSessionProperty(string name, string value)
        {
            lock (s_Properties)
            {
                s_Properties[name] = value;
            }
        }
    }

    public static partial class ProjectStateInformation
    {
        public static bool IsLocalSessionPersistenceContext(IWorkingContext workingContext) { return false; }
        public static bool IsServerProjectPersistenceContext(IWorkingContext workingContext) { return false; }
    }

    public partial class NotificationUpdateParameters
    {
        public string AlternateMessageName { get; set; }
        public object[] CoreTextParams { get; set; }
    }

    public partial class ObjectScope
    {
        public ObjectScope(object scopeObject, string scopeType)
        {
            ScopeObject = scopeObject;
            ScopeType = scopeType;
        }
        public object ScopeObject { get; private set; }
        public string ScopeType { get; private set; }
        public static ObjectScope FromObject(IBrowsable browsable)
        {
            var type = browsable == null ? null : browsable.GetBrowsableType();
            return new ObjectScope(browsable, type == null ? null : type.TypeName);
        }
        public override string ToString() { return Convert.ToString(ScopeObject, CultureInfo.InvariantCulture); }
    }

    public partial class ObjectScopePath : List<ObjectScope>
    {
        public bool EndsWithScopeType(string scopeType)
        {
            return Count > 0 && this[Count - 1] != null && this[Count - 1].ScopeType == scopeType;
        }

        // The scopes the object lies in: an object of a project lies in the project.
        public static ObjectScopePath FromObject(IBrowsable browsable)
        {
            var path = new ObjectScopePath();
            path.Add(browsable is ObjectFrame.ICoreObject coreObject ? new ObjectScope(coreObject.Context, "Project") : ObjectScope.FromObject(browsable));
            return path;
        }
    }

    public static partial class PlatformEnvironment
    {
        public static string RootDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        public static string MetaDirectory { get; set; } = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Meta");
    }

    public static partial class ProjectFolderArchitecture
    {
        public const string AdditionalFolder = "AdditionalFiles";
    }

    public partial class PlatformOpenFileDialog
    {
        public string Title { get; set; }
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
        public DialogResult ShowDialog()
        {
            using (var dialog = new OpenFileDialog { Title = Title, Filter = Filter, InitialDirectory = InitialDirectory, FileName = FileName })
            {
                var result = dialog.ShowDialog();
                FileName = dialog.FileName;
                return result;
            }
        }
    }

    public partial class ProgressBox : IDisposable
    {
        public void Dispose() { Close(); }
        public string Caption { get; set; }
        public bool Interruptible { get; set; }
        public MultiLanguageString MultiLanguageProgressCoreText { get; set; }
        public MultiLanguageString MultiLanguageProgressText { get; set; }
        public bool ShowTime { get; set; }
        public ProgressBoxProgressType Type { get; set; }
        public bool Visible { get; private set; }
        public void Show() { Visible = true; }
        public void Update() { }
        public void Close() { Visible = false; }
    }

    public static partial class PropertyViewInfoFactory
    {
        public static ShowPropertyViewInfoParams CreateShowPropertyViewInfo(ShowPropertyViewInfoParams parameters) { return parameters; }
    }

    public partial class ShowPropertyViewInfoParams
    {
        public string NodeId { get; set; }
        public string ControlId { get; set; }
    }

    public partial class ShowAccessPasswordDialogParams
    {
        public IPropertyAdapter AccessPasswordPropertyAdapter { get; set; }
        public string DialogTitle { get; set; }
        public string InnerDialogText { get; set; }
        public string ToolTipHelpId { get; set; }
        public string ToolTipText { get; set; }
    }

    public partial class ShowDefinePasswordDialogParams
    {
        public IPropertyAdapter NewPasswordPropertyAdapter { get; set; }
        public IPropertyAdapter ConfirmPasswordPropertyAdapter { get; set; }
        public string DialogTitle { get; set; }
        public string InnerDialogText { get; set; }
        public string NewPasswordToolTipHelpId { get; set; }
        public string NewPasswordToolTipText { get; set; }
        public string ConfirmPasswordToolTipHelpId { get; set; }
        public string ConfirmPasswordToolTipText { get; set; }
    }

    public partial class ResourceElementDescription
    {
        public ResourceElementDescription(string resourceId, string resourceName, string assemblyName)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            AssemblyName = assemblyName;
        }
        public string ResourceId { get; private set; }
        public string ResourceName { get; private set; }
        public string AssemblyName { get; private set; }
    }

    public partial class Selection : List<SelectionDescription>
    {
        public System.Collections.ArrayList SelectionAreaList
        {
            get { return new System.Collections.ArrayList(this); }
            set
            {
                Clear();
                if (value != null)
                {
                    AddRange(value.OfType<SelectionDescription>());
                }
            }
        }

        public SelectionDescription FirstSelectedAreaConsideringDefaultSelection { get { return Count > 0 ? this[0] : null; } }
    }

    public partial interface ISupportCreator<T>
    {
        T Create();
    }

    public static partial class ServiceProviderHelper
    {
        public static object AccessService(object provider, Type serviceType)
        {
            var serviceProvider = provider as IServiceProvider;
            return serviceProvider == null ? null : serviceProvider.GetService(serviceType);
        }
        public static T AccessService<T>(object provider) where T : class
        {
            return AccessService(provider, typeof(T)) as T;
        }
    }

    public partial class StyleInfo
    {
        public Color BackColor { get; set; }
        public Color FontColor { get; set; }
        public Font Font { get; set; }
        public int ObjectIconIndex { get; set; }
        public int DisabledObjectIconIndex { get; set; }
        public int ExtraIconIndex { get; set; }
        public int DisabledExtraIconIndex { get; set; }
        public int FirstOverlayIconIndex { get; set; }
        public int DisabledFirstOverlayIconIndex { get; set; }
        public int SecondOverlayIconIndex { get; set; }
        public int DisabledSecondOverlayIconIndex { get; set; }
        public int FolderClosedIconIndex { get; set; }
        public int DisabledFolderClosedIconIndex { get; set; }
        public int FolderOpenedIconIndex { get; set; }
        public int DisabledFolderOpenedIconIndex { get; set; }
        public int StatusIconIndex { get; set; }
        public int DisabledStatusIconIndex { get; set; }
    }

    public partial class TreeViewToolTipInfoEventArgs
    {
        public bool Cancel { get; set; }
        public string ToolTipText { get; set; }
        public TreeNode TreeNode { get; set; }
        public object FixedFormattedTipInfo { get; set; }
    }

    public partial class ViewBlock
    {
        public ViewBlock(Siemens.Automation.FrameApplication.IViewFrame viewFrame) { ViewFrame = viewFrame; }
        public Siemens.Automation.FrameApplication.IViewFrame ViewFrame { get; private set; }
        public event EventHandler ToolbarUpdateRequested;
        public void UpdateToolbar() { ToolbarUpdateRequested?.Invoke(this, EventArgs.Empty); }
    }

    public partial class PlatformStream
    {
        private readonly System.IO.Stream m_Inner;
        public PlatformStream(System.IO.Stream inner) { m_Inner = inner; }
        public override bool CanRead { get { return m_Inner.CanRead; } }
        public override bool CanSeek { get { return m_Inner.CanSeek; } }
        public override bool CanWrite { get { return m_Inner.CanWrite; } }
        public override long Length { get { return m_Inner.Length; } }
        public override long Position { get { return m_Inner.Position; } set { m_Inner.Position = value; } }
        public override void Flush() { m_Inner.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return m_Inner.Read(buffer, offset, count); }
        public override long Seek(long offset, System.IO.SeekOrigin origin) { return m_Inner.Seek(offset, origin); }
        public override void SetLength(long value) { m_Inner.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { m_Inner.Write(buffer, offset, count); }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
