// Stand-in for the engineering platform's smaller Siemens.Automation.FrameApplication.* namespaces (outside host): command routing of controls,
// dynamic menus, object picker and selector, protection dialogs, session memory, user help, wait cursor, frame info area, zoom.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.FrameApplication.ControlCommandRouting
{
    // Ties a command target to a control: the commands of the control's working context are handed on to the target.
    public partial class ControlCommandMediator : ICommandTarget, IDisposable
    {
        public ControlCommandMediator(Control control, IWorkingContext workingContext, ICommandTarget commandTarget)
        {
            Control = control;
            WorkingContext = workingContext;
            CommandTarget = commandTarget ?? control?.Controls.OfType<ICommandTarget>().FirstOrDefault();
        }

        public Control Control { get; private set; }
        public IWorkingContext WorkingContext { get; private set; }
        public ICommandTarget CommandTarget { get; private set; }

        public bool IsResponsible(ICommand command)
        {
            return CommandTarget != null && Control != null && !Control.IsDisposed && CommandTarget.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return IsResponsible(command) && CommandTarget.UpdateCommandUI(command, updateUi);
        }

        public CommandResult Execute(ICommand command)
        {
            return IsResponsible(command) ? CommandTarget.Execute(command) : null;
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return CommandTarget == null ? default(TargetUndoBehavior) : CommandTarget.GetUndoBehavior(command);
        }

        public string CreateMacro(ICommand command)
        {
            return CommandTarget == null ? null : CommandTarget.CreateMacro(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
            if (CommandTarget != null)
            {
                CommandTarget.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
            }
        }

        public void Dispose()
        {
            Control = null;
            CommandTarget = null;
        }
    }
}

namespace Siemens.Automation.FrameApplication.Menu
{
    public partial class DynamicCommandMenuItemParams
    {
        public DynamicCommandMenuItemParams(string commandId, MultiLanguageString text)
        {
            CommandId = commandId;
            Text = text;
        }

        public DynamicCommandMenuItemParams(string commandId, ResourceElementDescription textResource)
        {
            CommandId = commandId;
            TextResource = textResource;
        }

        public string CommandId { get; private set; }
        public MultiLanguageString Text { get; private set; }
        public ResourceElementDescription TextResource { get; private set; }
        public NameObjectCollection CommandArgs { get; set; }
        public int Position { get; set; }
    }

    public partial class DynamicPopUpGroupMenuItemParams
    {
        public DynamicPopUpGroupMenuItemParams(MultiLanguageString text) { Text = text; }
        public DynamicPopUpGroupMenuItemParams(ResourceElementDescription textResource) { TextResource = textResource; }
        public MultiLanguageString Text { get; private set; }
        public ResourceElementDescription TextResource { get; private set; }
    }

    public partial interface IDynamicGroupMenuItemStructure
    {
        IList CommandObjects { get; }
        void AddDynamicCommandMenuItem(DynamicCommandMenuItemParams itemParams);
        IDynamicGroupMenuItemStructure AddDynamicPopUpGroupMenuItem(DynamicPopUpGroupMenuItemParams itemParams);
    }

    public partial interface IDynamicMenuExtension
    {
        void InitializeDynamicMenus(IDynamicGroupMenuItemStructure parentMenuStructure);
    }
}

namespace Siemens.Automation.FrameApplication.ObjectPicker
{
    public partial interface IObjectPickerContext : IServiceProvider
    {
    }

    public partial interface IObjectPickerState
    {
        Size ContainerSize { get; set; }
        IBrowsable LastSelection { get; set; }
        int TreeWidth { get; set; }
    }

    // What an object picker browses: the root objects, the browsing context of its tree and the filters of tree and list.
    public partial class ObjectPickerContext : IObjectPickerContext
    {
        private string[] m_ListViewScopes = new string[0];

        public BrowsingContext TreeBrowsingContext { get; set; }
        public IBrowsableCollection RootObjectCollection { get; set; }
        public IBrowsingFilter Filter { get; set; }
        public IBrowsingFilter ListFilter { get; set; }
        public IObjectPickerState ObjectPickerState { get; set; }
        public string[] ListViewScopes { get { return m_ListViewScopes; } }

        protected void SetGenericBrowserListViewScopes(string[] scopes)
        {
            m_ListViewScopes = scopes ?? new string[0];
        }

        public virtual object GetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }
    }

    // The value of a picker field, with the context the picker browses.
    public partial class ObjectPickerPropertyAdapter : IPropertyAdapter
    {
        private object m_Value;

        public ObjectPickerPropertyAdapter(string propertyName, IObjectPickerContext objectPickerContext, object propertyOwner)
        {
            PropertyName = propertyName;
            ObjectPickerContext = objectPickerContext;
            PropertyOwner = propertyOwner;
        }

        public IObjectPickerContext ObjectPickerContext { get; private set; }
        public IAutoCompletionSolutionProvider IntellisenseSolutionProvider { get; set; }
        public bool Browsable { get { return true; } }
        public bool Enable { get { return true; } }
        public bool ReadOnly { get { return false; } }
        public string PropertyName { get; private set; }
        public object PropertyOwner { get; private set; }
        public Type PropertyType { get { return typeof(IBrowsable); } }
        public TypeConverter TypeConverter { get { return null; } }
        public object TypeEditor { get { return null; } }
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public object PropertyValue
        {
            get { return m_Value; }
            set
            {
                if (Equals(m_Value, value))
                    return;
                m_Value = value;
                PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs());
            }
        }

        public void SetValueWithoutCommand(object value)
        {
            PropertyValue = value;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IObjectPickerContext))
            {
                return ObjectPickerContext;
            }
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }
    }

    // The picker's drop-down window: the objects of the context's root collection in a list; OK takes the selected one.
    public partial class ObjectPickerDialog : Form
    {
        private readonly ListBox m_List = new ListBox { Dock = DockStyle.Fill };

        public ObjectPickerDialog(IObjectPickerContext objectPickerContext, IBrowsable selection, IWorkingContext workingContext)
        {
            ObjectPickerContext = objectPickerContext;
            WorkingContext = workingContext;
            Selection = selection;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            var context = objectPickerContext as ObjectPickerContext;
            var roots = context == null ? null : context.RootObjectCollection as IEnumerable;
            foreach (object root in roots ?? new object[0])
            {
                m_List.Items.Add(root);
            }
            m_List.SelectedItem = selection;
            m_List.DoubleClick += (sender, e) => { DialogResult = DialogResult.OK; Close(); };
            Controls.Add(m_List);
        }

        public IObjectPickerContext ObjectPickerContext { get; private set; }
        public IWorkingContext WorkingContext { get; private set; }
        public IBrowsable Selection { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Selection = m_List.SelectedItem as IBrowsable;
            }
            base.OnFormClosing(e);
        }
    }
}

namespace Siemens.Automation.FrameApplication.ObjectSelector
{
    public partial interface IObjectSelectorSessionState
    {
        Size ControlSize { get; set; }
        int MinimumHeight { get; }
    }

    public partial interface IObjectSelectorControl
    {
        IObjectSelectorSessionState ControlSessionState { get; set; }
        event EventHandler<CheckedStateChangedEventArgs> CheckedStateChanged;
        void ExpandNodeAtAllRootLevels();
    }

    public static partial class ObjectSelectorControlFactory
    {
        public static Control CreateControlWithBehaviorFullySelectedBrowsables(object browsingContextData, IBrowsableCollection selectedBrowsables)
        {
            return new ObjectSelectorControl(browsingContextData, selectedBrowsables);
        }
    }

    // A tree of check boxes over the browsed objects (the roots and their related objects in the view); the selected
    // collection is what is checked, a node's children follow it. Checking a node adds it in place of what is selected
    // below it; unchecking removes it and what is selected below it.
    internal sealed class ObjectSelectorControl : UserControl, IObjectSelectorControl
    {
        private readonly System.Windows.Forms.TreeView m_Tree = new System.Windows.Forms.TreeView { CheckBoxes = true, Dock = DockStyle.Fill };
        private IObjectSelectorSessionState m_SessionState;
        private bool m_Following;

        internal ObjectSelectorControl(object browsingContextData, IBrowsableCollection selectedBrowsables)
        {
            BrowsingContextData = browsingContextData;
            SelectedBrowsables = selectedBrowsables;
            Controls.Add(m_Tree);
            var data = browsingContextData as BrowsingContextData;
            Fill(m_Tree.Nodes, data?.RootObjects, data?.ViewNames, false);
            m_Tree.AfterCheck += (sender, e) =>
            {
                if (m_Following) return;
                var below = Below(e.Node).ToList();
                m_Following = true;
                below.ForEach(node => node.Checked = e.Node.Checked);
                m_Following = false;
                var node = new[] { (IBrowsable)e.Node.Tag };
                var selectedBelow = below.Select(n => (IBrowsable)n.Tag).Where(b => SelectedBrowsables.Cast<object>().Contains(b)).ToList();
                CheckedStateChanged?.Invoke(this, e.Node.Checked ? new CheckedStateChangedEventArgs(CheckedStateChangedReason.Add, node, selectedBelow)
                    : new CheckedStateChangedEventArgs(CheckedStateChangedReason.Remove, null, node.Concat(selectedBelow)));
            };
        }

        private void Fill(System.Windows.Forms.TreeNodeCollection nodes, IEnumerable browsables, string[] viewNames, bool isChecked)
        {
            foreach (IBrowsable browsable in browsables ?? new IBrowsable[0])
            {
                var node = nodes.Add(browsable.GetService<IPropertyContainer>()?[browsable.GetBrowsableType().GetNameOfNameAttribute()]?.PropertyValue as string);
                node.Tag = browsable;
                node.Checked = isChecked || SelectedBrowsables.Cast<object>().Contains(browsable);
                Fill(node.Nodes, browsable.GetRelatedObjects(viewNames), viewNames, node.Checked);
            }
        }

        private static IEnumerable<System.Windows.Forms.TreeNode> Below(System.Windows.Forms.TreeNode node)
            => node.Nodes.Cast<System.Windows.Forms.TreeNode>().SelectMany(child => new[] { child }.Concat(Below(child)));

        public object BrowsingContextData { get; private set; }
        public IBrowsableCollection SelectedBrowsables { get; private set; }
        public event EventHandler<CheckedStateChangedEventArgs> CheckedStateChanged;

        public IObjectSelectorSessionState ControlSessionState
        {
            get { return m_SessionState; }
            set
            {
                m_SessionState = value;
                if (value != null && !value.ControlSize.IsEmpty)
                {
                    Size = value.ControlSize;
                }
            }
        }

        public void ExpandNodeAtAllRootLevels()
        {
            foreach (System.Windows.Forms.TreeNode node in m_Tree.Nodes)
            {
                node.Expand();
            }
        }

        internal void OnCheckedStateChanged(CheckedStateChangedEventArgs e)
        {
            CheckedStateChanged?.Invoke(this, e);
        }
    }
}

namespace Siemens.Automation.FrameApplication.Portal
{
    public partial interface IPortalViewCaller
    {
        event EventHandler<Siemens.Automation.ObjectFrame.PortalViewNotificationEventArgs> Notify;
    }
}

namespace Siemens.Automation.FrameApplication.Protection
{
    public static partial class ProtectionDialogButtons
    {
        public const int OK = 1;
        public const int Cancel = 2;
    }

    public partial interface IProtectionDialogs
    {
        int ShowAccessPasswordDialog(ShowAccessPasswordDialogParams dialogParams);
        int ShowDefinePasswordDialog(ShowDefinePasswordDialogParams dialogParams);
    }

    public static partial class ProtectionDialogsFactory
    {
        public static IProtectionDialogs CreateProtectionDialogs(IWorkingContext workingContext)
        {
            return new ProtectionDialogs();
        }

        // No password dialogs run in the stand-in host: every dialog ends as cancelled.
        private sealed class ProtectionDialogs : IProtectionDialogs
        {
            public int ShowAccessPasswordDialog(ShowAccessPasswordDialogParams dialogParams) { return ProtectionDialogButtons.Cancel; }
            public int ShowDefinePasswordDialog(ShowDefinePasswordDialogParams dialogParams) { return ProtectionDialogButtons.Cancel; }
        }
    }
}

namespace Siemens.Automation.FrameApplication.SessionMemory
{
    // Remembers the layout of a grid (its column widths) or of any other control (its size) for a later session.
    public static partial class SessionMemoryHelper
    {
        public static object CreateLayoutSessionState(object control)
        {
            var grid = control as Siemens.Automation.UI.Controls.Grid.Grid;
            if (grid != null)
            {
                return grid.Columns.Cast<Siemens.Automation.UI.Controls.Grid.Column>().ToDictionary(c => c.Identifier, c => c.Width);
            }
            var plain = control as Control;
            return plain == null ? null : (object)plain.Size;
        }

        public static bool ApplyLayoutSessionState(object sessionState, object control)
        {
            var grid = control as Siemens.Automation.UI.Controls.Grid.Grid;
            var widths = sessionState as IDictionary<string, int>;
            if (grid != null && widths != null)
            {
                foreach (Siemens.Automation.UI.Controls.Grid.Column column in grid.Columns)
                {
                    int width;
                    if (widths.TryGetValue(column.Identifier, out width))
                    {
                        column.Width = width;
                    }
                }
                return true;
            }
            var plain = control as Control;
            if (plain != null && sessionState is Size)
            {
                plain.Size = (Size)sessionState;
                return true;
            }
            return false;
        }
    }
}

namespace Siemens.Automation.FrameApplication.UserHelp
{
    // Shows the user help of an object; the stand-in host has no help viewer, so the request is only kept.
    public partial class UserHelpPresenter
    {
        public object LastRequested { get; private set; }

        public void ShowUserHelp(object helpContext)
        {
            LastRequested = helpContext;
        }
    }
}

namespace Siemens.Automation.FrameApplication.WaitCursorService
{
    public partial interface IWaitCursorService
    {
        void ExecuteAction(Action action);
        void ExecutePossiblyLongRunningAction(Action action);
    }

    public static partial class WaitCursorServiceAccess
    {
        public static IWaitCursorService LoadFromWorkingContext(IWorkingContext workingContext)
        {
            return new WaitCursorService();
        }

        // Runs the action under the wait cursor and puts the cursor back afterwards.
        private sealed class WaitCursorService : IWaitCursorService
        {
            public void ExecuteAction(Action action)
            {
                Cursor previous = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    action();
                }
                finally
                {
                    Cursor.Current = previous;
                }
            }

            public void ExecutePossiblyLongRunningAction(Action action)
            {
                ExecuteAction(action);
            }
        }
    }
}

namespace Siemens.Automation.FrameApplication.WindowManager.FrameInfoArea
{
    public enum BannerType { Info, Warning, Error }

    public partial class FrameInfoAreaSupportParams
    {
        public FrameInfoAreaSupportParams(object tipInfo, BannerType bannerType, int height)
        {
            TipInfo = tipInfo;
            BannerType = bannerType;
            Height = height;
            LocationNavigators = new Dictionary<string, ILocationNavigator>();
        }

        public object TipInfo { get; private set; }
        public BannerType BannerType { get; private set; }
        public int Height { get; private set; }
        public IDictionary<string, ILocationNavigator> LocationNavigators { get; set; }
    }

    public partial class FrameInfoAreaSupport
    {
        public FrameInfoAreaSupport(FrameInfoAreaSupportParams supportParams) { Params = supportParams; }
        public FrameInfoAreaSupportParams Params { get; private set; }
    }

    public partial interface IFrameInfoAreaSupportFactory
    {
        FrameInfoAreaSupport Create();
    }

    public partial interface IFrameInfoArea
    {
        void SetInfo(string category, IFrameInfoAreaSupportFactory supportFactory);
        void RemoveInfo(string category);
    }
}

namespace Siemens.Automation.FrameApplication.WindowManager.ZoomControl
{
    // Converts between zoom factors and the values a zoom box offers; the editors give the standard values.
    public abstract partial class AbstractZoomControlTypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return CreateStandardValues(); }
        public virtual StandardValuesCollection CreateStandardValues() { return new StandardValuesCollection(new float[0]); }
        public virtual float OnConvertFromPredefinedZoomFactorToFloat(PredefinedZoomFactor predefinedValue) { return 1f; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(PredefinedZoomFactor) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return value is PredefinedZoomFactor ? OnConvertFromPredefinedZoomFactorToFloat((PredefinedZoomFactor)value) : base.ConvertFrom(context, culture, value);
        }
    }

    // The zoom factor of an editor as a property value; setting it to another value tells the subscribers.
    public partial class ZoomControlAdapter : IPropertyAdapter
    {
        private object m_Value = 1f;

        public ZoomControlAdapter(AbstractZoomControlTypeConverter typeConverter) { ZoomTypeConverter = typeConverter; }

        public AbstractZoomControlTypeConverter ZoomTypeConverter { get; private set; }
        public bool Browsable { get { return true; } }
        public bool Enable { get { return true; } }
        public bool ReadOnly { get { return false; } }
        public string PropertyName { get { return "Zoom"; } }
        public object PropertyOwner { get { return null; } }
        public Type PropertyType { get { return typeof(float); } }
        public TypeConverter TypeConverter { get { return ZoomTypeConverter; } }
        public object TypeEditor { get { return null; } }
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public object PropertyValue
        {
            get { return m_Value; }
            set
            {
                if (Equals(m_Value, value))
                    return;
                m_Value = value;
                PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs());
            }
        }

        public void SetValueWithoutCommand(object value) { PropertyValue = value; }

        public object GetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }
    }
}
