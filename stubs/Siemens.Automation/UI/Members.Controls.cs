// Stand-in for the engineering platform's WinForms control library (Siemens.Automation.UI.Controls, outside host): the platform's
// subclasses of the WinForms controls with the extra members the parts set, message boxes, tool tips, context menus and error display.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.OnlineHelp;

namespace Siemens.Automation.UI.Controls
{
    public enum IconicButtonLayout { IconOnly, IconAndText, TextOnly }

    public enum ShowIcon { Normal, Always, Never }

    public partial class Button
    {
        private Image m_IconNormal;

        public Image IconNormal { get { return m_IconNormal; } set { m_IconNormal = value; Image = value; } }
        public Image IconOver { get; set; }
        public Image IconDown { get; set; }
        public Image IconDisabled { get; set; }
        public bool SwitchMode { get; set; }
        public bool SwitchState { get; set; }

        protected override void OnClick(EventArgs e)
        {
            if (SwitchMode)
            {
                SwitchState = !SwitchState;
            }
            base.OnClick(e);
        }
    }

    public partial class IconicButton
    {
        public IconicButtonLayout ButtonLayout { get; set; }
        public bool EnableAutoPreselect { get; set; }
        public Image IconDefault { get; set; }
        public ShowIcon ShowIcon { get; set; }

        public void Images(Image normal, Image over, Image down, Image disabled)
        {
            IconNormal = normal;
            IconOver = over;
            IconDown = down;
            IconDisabled = disabled;
        }
    }

    public partial class Label
    {
        private MultiLanguageString m_MultiLanguageText;

        public LabelLine LabelLines { get; set; }
        public SchemaType SchemaType { get; set; }
        public LabelStyle Style { get; set; }

        public MultiLanguageString MultiLanguageText
        {
            get { return m_MultiLanguageText; }
            set { m_MultiLanguageText = value; Text = value == null ? string.Empty : value.ToString(); }
        }
    }

    public partial class CheckBox
    {
        public Rectangle AreaRectangle { get; set; }
        public LabelLine LabelLines { get; set; }
        public bool ReadOnly { get { return !AutoCheck; } set { AutoCheck = !value; } }
    }

    public partial class RadioButton
    {
        private MultiLanguageString m_MultiLanguageText;

        public MultiLanguageString MultiLanguageText
        {
            get { return m_MultiLanguageText; }
            set { m_MultiLanguageText = value; Text = value == null ? string.Empty : value.ToString(); }
        }
    }

    public partial class ComboBox
    {
        private readonly Dictionary<int, int> m_ItemImages = new Dictionary<int, int>();
        private MultiLanguageString m_MultiLanguageText;

        public ImageList ImageList { get; set; }
        public bool DisplayIcons { get; set; }
        public ComboBoxDropDownListWidth ComoBoxDropDownListWidth { get; set; }
        public bool DisplayContextMenu { get; set; }
        public string PromptText { get; set; }
        public List<int> SeparatorsList { get; set; }
        public bool ShowPromptText { get; set; }
        public bool ShowUnitText { get; set; }
        public MultiLanguageString UnitText { get; set; }
        public bool ReadOnly { get { return !Enabled; } set { Enabled = !value; } }

        public MultiLanguageString MultiLanguageText
        {
            get { return m_MultiLanguageText; }
            set { m_MultiLanguageText = value; if (value != null) { Text = value.ToString(); } }
        }

        public void AddImageToItem(int imageIndex, int itemIndex)
        {
            m_ItemImages[itemIndex] = imageIndex;
        }

        public int GetItemImage(int itemIndex)
        {
            int imageIndex;
            return m_ItemImages.TryGetValue(itemIndex, out imageIndex) ? imageIndex : -1;
        }
    }

    public partial class ListBox
    {
        public Color BorderColor { get; set; }
        public bool DisplayContextMenu { get; set; }
    }

    public partial class TextBox : IAutoCompletionSessionInfoSupport
    {
        private AutoCompletionSessionInfo m_SessionInfo;

        public bool ShowUnitText { get; set; }
        public MultiLanguageString UnitText { get; set; }
        public bool ShouldValidateValue { get; set; }
        public TextBoxEditorStyle TypeEditorStyle { get; set; }
        public event EventHandler AutoCompletionControlOpening;
        public event EventHandler AutoCompletionControlClosing;
        public event TextBoxDropDownEventHandler DropDown;

        // The size of the auto-completion window: loaded from the caller's session, handed back when asked for.
        public void LoadSessionInfo(object sender, ref AutoCompletionSessionInfo sessionInfo)
        {
            m_SessionInfo = sessionInfo;
        }

        public void RetreiveSessionInfo(object sender, ref AutoCompletionSessionInfo sessionInfo)
        {
            sessionInfo = m_SessionInfo ?? (m_SessionInfo = new AutoCompletionSessionInfo());
        }

        public void OpenAutoCompletion()
        {
            AutoCompletionControlOpening?.Invoke(this, EventArgs.Empty);
        }

        public void CloseAutoCompletion()
        {
            AutoCompletionControlClosing?.Invoke(this, EventArgs.Empty);
        }

        // The drop-down button of the text box: the editors override it, the base tells the subscribers.
        protected virtual void OnDropDown()
        {
            DropDown?.Invoke(this, null);
        }

        public void PerformDropDown()
        {
            OnDropDown();
        }
    }

    public partial interface IAutoCompletionSessionInfoSupport
    {
        event EventHandler AutoCompletionControlOpening;
        event EventHandler AutoCompletionControlClosing;
        void LoadSessionInfo(object sender, ref AutoCompletionSessionInfo sessionInfo);
        void RetreiveSessionInfo(object sender, ref AutoCompletionSessionInfo sessionInfo);
    }

    public partial class SessionInfo
    {
        public SessionInfo() { }
        public SessionInfo(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }
        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public partial class AutoCompletionSessionInfo
    {
        public SessionInfo AutoCompletionInfo { get; set; }
        public List<SessionInfo> Columns { get; set; }
    }

    // A form with the platform's acknowledge area: OK and cancel buttons at the bottom.
    public partial class DialogWindow
    {
        private readonly FlowLayoutPanel m_AcknowledgeArea;
        private MultiLanguageString m_MultiLanguageText;

        public DialogWindow()
        {
            OkButton = new Button { Text = "OK" };
            RejectButton = new Button { Text = "Cancel" };
            m_AcknowledgeArea = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36, Visible = false };
            m_AcknowledgeArea.Controls.Add(RejectButton);
            m_AcknowledgeArea.Controls.Add(OkButton);
            Controls.Add(m_AcknowledgeArea);
            AcceptButton = OkButton;
            CancelButton = RejectButton;
        }

        public Button OkButton { get; private set; }
        public Button RejectButton { get; private set; }
        protected Siemens.Automation.UI.Theming.Theme Theme { get { return Siemens.Automation.UI.Theming.ThemeManager.Instance.GetTheme(); } }
        public bool ShowAcknowledgeArea { get { return m_AcknowledgeArea.Visible; } set { m_AcknowledgeArea.Visible = value; } }
        public bool ShowCloseButton { get { return ControlBox; } set { ControlBox = value; } }

        public MultiLanguageString MultiLanguageText
        {
            get { return m_MultiLanguageText; }
            set { m_MultiLanguageText = value; Text = value == null ? string.Empty : value.ToString(); }
        }
    }

    // The error of a control: kept per control, shown by the error provider registered for it.
    public partial class ErrorProvider
    {
        private static readonly ConditionalWeakTable<Control, ErrorProvider> s_Providers = new ConditionalWeakTable<Control, ErrorProvider>();
        private static readonly ConditionalWeakTable<Control, IErrorInfo> s_ErrorInfos = new ConditionalWeakTable<Control, IErrorInfo>();

        public static void RegisterErrorProvider(Control control, ErrorProvider errorProvider)
        {
            s_Providers.Remove(control);
            s_Providers.Add(control, errorProvider);
        }

        public static void UnRegisterErrorProvider(Control control)
        {
            if (control != null)
            {
                s_Providers.Remove(control);
            }
        }

        public static void SetErrorInfo(Control control, IErrorInfo errorInfo)
        {
            if (control == null)
            {
                return;
            }
            s_ErrorInfos.Remove(control);
            if (errorInfo != null)
            {
                s_ErrorInfos.Add(control, errorInfo);
            }
            ErrorProvider provider;
            if (s_Providers.TryGetValue(control, out provider))
            {
                provider.SetError(control, errorInfo == null ? string.Empty : errorInfo.ErrorDescription);
            }
        }

        public static IErrorInfo GetErrorInfo(Control control)
        {
            IErrorInfo errorInfo;
            return control != null && s_ErrorInfos.TryGetValue(control, out errorInfo) ? errorInfo : null;
        }
    }

    // An error or hint shown as a tip beside a control.
    public partial class RolloutInfo : IErrorInfo
    {
        private System.Windows.Forms.ToolTip m_ToolTip;
        private Control m_ShownOn;

        public RolloutInfo() { }

        public RolloutInfo(string errorDescription, ErrorState errorState)
        {
            ErrorDescription = errorDescription;
            ErrorState = errorState;
        }

        public string ErrorDescription { get; set; }
        public ErrorState ErrorState { get; set; }
        public bool AutoShow { get; set; }

        public void ShowRollOutTip(Control control)
        {
            HideRollOutTip();
            if (control == null)
            {
                return;
            }
            m_ToolTip = new System.Windows.Forms.ToolTip();
            m_ShownOn = control;
            m_ToolTip.Show(ErrorDescription ?? string.Empty, control, 0, control.Height);
        }

        public void HideRollOutTip()
        {
            if (m_ToolTip != null)
            {
                if (m_ShownOn != null && !m_ShownOn.IsDisposed)
                {
                    m_ToolTip.Hide(m_ShownOn);
                }
                m_ToolTip.Dispose();
                m_ToolTip = null;
                m_ShownOn = null;
            }
        }
    }

    public partial class ControlRollOutTipSupport
    {
        public RolloutInfo RolloutInfo { get; set; }
    }

    public partial interface IControlRollOutTipSupport
    {
        ControlRollOutTipSupport ControlRollOutTipSupport { get; set; }
    }

    public partial interface IToolTipNotifications<T>
    {
        event EventHandler<LinkClickedEventArgs> LinkClicked;
        event EventHandler<T> ToolTipInfoRequest;
    }

    public partial interface ILinkClick
    {
        event EventHandler<LinkClickedEventArgs> LinkClicked;
    }

    public partial class LinkClickedEventArgs
    {
        public LinkClickedEventArgs() { }
        public LinkClickedEventArgs(string link) { Link = link; }
        public string Link { get; set; }
    }

    public partial class ToolTipInfoEventArgs
    {
        public ToolTipInfoEventArgs() { }
        public ToolTipInfoEventArgs(ToolTipReason reason) { Reason = reason; }
        public ToolTipReason Reason { get; set; }
        public bool Cancel { get; set; }
        public string HelpID { get; set; }
        public MultiLanguageString ToolTipText { get; set; }
        public TipInfo FixedFormattedTipInfo { get; set; }
    }

    // The tool tip of a control: the text it shows, the cascaded tip behind it, and the requests it raises before showing.
    public partial class ToolTipInfo
    {
        private readonly System.Windows.Forms.ToolTip m_ToolTip = new System.Windows.Forms.ToolTip();
        private readonly List<Control> m_Connected = new List<Control>();

        public ToolTipInfo() { }
        public ToolTipInfo(MultiLanguageString toolTipStandardText) { ToolTipStandardText = toolTipStandardText; }
        public ToolTipInfo(MultiLanguageString toolTipStandardText, MultiLanguageString cascadedText)
        {
            ToolTipStandardText = toolTipStandardText;
            CascadedText = cascadedText;
        }

        public MultiLanguageString ToolTipStandardText { get; set; }
        public MultiLanguageString CascadedText { get; set; }
        public TipInfo CascadedTipInfo { get; set; }
        public string AccessibleName { get; set; }
        public bool ToolTipDisplayed { get; private set; }
        public event EventHandler<ToolTipInfoEventArgs> ToolTipInfoRequest;
        public event EventHandler<LinkClickedEventArgs> LinkClicked;

        public void AutoConnect(Control control)
        {
            if (control != null && !m_Connected.Contains(control))
            {
                m_Connected.Add(control);
                control.MouseHover += (sender, e) => ShowToolTip(control);
                control.MouseLeave += (sender, e) => HideToolTip(control);
            }
        }

        public void SetToolTip(Control control)
        {
            m_ToolTip.SetToolTip(control, ToolTipStandardText == null ? null : ToolTipStandardText.ToString());
        }

        public void ShowToolTip(Control control)
        {
            var e = new ToolTipInfoEventArgs(ToolTipReason.Initial) { ToolTipText = ToolTipStandardText };
            ToolTipInfoRequest?.Invoke(this, e);
            if (e.Cancel || control == null)
            {
                return;
            }
            m_ToolTip.Show(e.ToolTipText == null ? string.Empty : e.ToolTipText.ToString(), control);
            ToolTipDisplayed = true;
        }

        public void HideToolTip(Control control)
        {
            if (control != null)
            {
                m_ToolTip.Hide(control);
            }
            ToolTipDisplayed = false;
        }

        public void OnLinkClicked(LinkClickedEventArgs e)
        {
            LinkClicked?.Invoke(this, e);
        }
    }

    public partial class Palette
    {
        private Control m_ChildContainer;
        private bool m_Collapsed;
        private MultiLanguageString m_MultiLanguageCaption;

        public bool Collapsible { get; set; }
        public string Caption { get; set; }
        public int ContainerHeight { get; set; }
        public Control ExtraControl { get; set; }
        public Control FloatControl { get; set; }
        public bool HeaderHotSpot { get; set; }
        public bool Selectable { get; set; }
        public Image StatusIcon { get; set; }
        public string StatusText { get; set; }
        public Color HeaderBackColor { get; set; }
        public int HeaderHeight { get; set; }
        public Color HoverColor { get; set; }
        public RendererStyles RendererStyle { get; set; }
        public event PaletteOnCollapsedChangedEventHandler CollapsedChanged;

        public MultiLanguageString MultiLanguageCaption
        {
            get { return m_MultiLanguageCaption; }
            set { m_MultiLanguageCaption = value; Caption = value == null ? null : value.ToString(); }
        }

        public Control ChildContainer
        {
            get { return m_ChildContainer; }
            set
            {
                if (m_ChildContainer != null)
                {
                    Controls.Remove(m_ChildContainer);
                }
                m_ChildContainer = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Controls.Add(value);
                }
            }
        }

        public bool Collapsed
        {
            get { return m_Collapsed; }
            set
            {
                if (m_Collapsed != value)
                {
                    m_Collapsed = value;
                    if (m_ChildContainer != null)
                    {
                        m_ChildContainer.Visible = !value;
                    }
                    CollapsedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    public partial class ContextMenuEventArgs
    {
        public Point Location { get; set; }
        public Control PEControl { get; set; }
        public IContextMenu ContextMenu { get; set; }
    }

    public partial interface IContextMenu : IBarItemCollection
    {
        BarItemBuilder BarItemBuilder { get; }
        void Add(IBarItem barItem);
        void Clear();
    }

    // Makes the items of a context menu: a label for an action, a separator.
    public partial class BarItemBuilder
    {
        public IBarItem CreateLabel(IActionItem actionItem) { return new BarItem(actionItem); }
        public IBarItem CreateSeparator() { return new BarItem(null); }

        private sealed class BarItem : IBarItem
        {
            internal BarItem(IActionItem actionItem) { ActionItem = actionItem; }
            public IActionItem ActionItem { get; private set; }
        }
    }

    // The items of a context menu, in the order they were added.
    internal sealed class ContextMenuBar : IContextMenu
    {
        private readonly List<IBarItem> m_Items = new List<IBarItem>();
        private readonly BarItemBuilder m_Builder = new BarItemBuilder();

        public BarItemBuilder BarItemBuilder { get { return m_Builder; } }
        public int Count { get { return m_Items.Count; } }
        public IBarItem this[int index] { get { return m_Items[index]; } }
        public void Add(IBarItem barItem) { m_Items.Add(barItem); }
        public void Clear() { m_Items.Clear(); }
        public void RemoveAt(int index) { m_Items.RemoveAt(index); }
    }

    // Shows a context menu at the place the event names, with the items of the menu it carries; a click hands the
    // item's action on to its subscribers.
    public static partial class ContextMenuHelper
    {
        private static ContextMenuBar s_Bar;

        public static void InitializeContextMenu()
        {
            s_Bar = new ContextMenuBar();
        }

        public static IContextMenu GetContextMenuBar()
        {
            return s_Bar ?? (s_Bar = new ContextMenuBar());
        }

        public static void ShowContextMenu(ContextMenuEventArgs e)
        {
            IContextMenu menu = e == null ? null : e.ContextMenu;
            if (menu == null)
            {
                return;
            }
            var strip = new ContextMenuStrip();
            for (int i = 0; i < menu.Count; i++)
            {
                var action = menu[i].ActionItem as DefaultActionItem;
                if (action == null)
                {
                    strip.Items.Add(new ToolStripSeparator());
                    continue;
                }
                var item = new ToolStripMenuItem(action.Text == null ? string.Empty : action.Text.ToString()) { Enabled = action.Enabled, Checked = action.Checked };
                item.Click += (sender, args) => action.PerformClick(action, null);
                strip.Items.Add(item);
            }
            strip.Show(e.Location);
        }
    }

    public partial class MessageBoxArguments
    {
        public string MessageBoxCaption { get; set; }
        public string CoreText { get; set; }
        public string MessageText { get; set; }
        public MessageBoxButtons MessageBoxButtons { get; set; }
        public MessageBoxIcon MessageBoxIcon { get; set; }
        public MessageBoxDefaultButton DefaultButton { get; set; }
    }

    public partial class MessageResult
    {
        public MessageResult(MessageBoxDialogResult result) { MessageBoxDialogResult = result; }
        public MessageBoxDialogResult MessageBoxDialogResult { get; private set; }
    }

    // The platform's message box: core text over message text, shown with the WinForms message box.
    public static partial class MessageBox
    {
        public static MessageResult Show(string text)
        {
            return Show(new MessageBoxArguments { CoreText = text, MessageBoxButtons = MessageBoxButtons.OK, MessageBoxIcon = MessageBoxIcon.Information });
        }

        public static MessageResult Show(string coreText, string messageText, string caption)
        {
            return Show(coreText, messageText, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static MessageResult Show(string coreText, string messageText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(coreText, messageText, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static MessageResult Show(string coreText, string messageText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return Show(new MessageBoxArguments { CoreText = coreText, MessageText = messageText, MessageBoxCaption = caption, MessageBoxButtons = buttons, MessageBoxIcon = icon, DefaultButton = defaultButton });
        }

        public static MessageResult Show(MessageBoxArguments arguments)
        {
            string text = string.IsNullOrEmpty(arguments.MessageText) ? arguments.CoreText : arguments.CoreText + Environment.NewLine + Environment.NewLine + arguments.MessageText;
            System.Windows.Forms.MessageBoxButtons buttons =
                arguments.MessageBoxButtons == MessageBoxButtons.OKCancel ? System.Windows.Forms.MessageBoxButtons.OKCancel
                : arguments.MessageBoxButtons == MessageBoxButtons.YesNo ? System.Windows.Forms.MessageBoxButtons.YesNo
                : arguments.MessageBoxButtons == MessageBoxButtons.YesNoCancel ? System.Windows.Forms.MessageBoxButtons.YesNoCancel
                : System.Windows.Forms.MessageBoxButtons.OK;
            System.Windows.Forms.MessageBoxIcon icon =
                arguments.MessageBoxIcon == MessageBoxIcon.Warning ? System.Windows.Forms.MessageBoxIcon.Warning
                : arguments.MessageBoxIcon == MessageBoxIcon.Question ? System.Windows.Forms.MessageBoxIcon.Question
                : arguments.MessageBoxIcon == MessageBoxIcon.Error ? System.Windows.Forms.MessageBoxIcon.Error
                : System.Windows.Forms.MessageBoxIcon.Information;
            DialogResult result = System.Windows.Forms.MessageBox.Show(text, arguments.MessageBoxCaption ?? string.Empty, buttons, icon, arguments.DefaultButton);
            return new MessageResult(
                result == DialogResult.Yes ? MessageBoxDialogResult.Yes
                : result == DialogResult.No ? MessageBoxDialogResult.No
                : result == DialogResult.Cancel ? MessageBoxDialogResult.Cancel
                : MessageBoxDialogResult.OK);
        }
    }

    // Binds a combo box to a property adapter: the adapter's changes update the box, validating the box writes the adapter.
    public partial class ComboBoxFacade : IControlFacade, IDisposable
    {
        private IPropertyAdapter m_Adapter;

        public ComboBoxFacade(ComboBox comboBox)
        {
            Control = comboBox;
            if (comboBox != null)
            {
                comboBox.Validating += OnControlValidating;
            }
        }

        protected ComboBox Control { get; private set; }
        protected IErrorInfo ErrorInfo { get; set; }

        public IPropertyAdapter Adapter
        {
            get { return m_Adapter; }
            set
            {
                if (m_Adapter != null)
                {
                    m_Adapter.PropertyChanged -= UpdateControlStateAfterPropertyChange;
                }
                m_Adapter = value;
                if (m_Adapter != null)
                {
                    m_Adapter.PropertyChanged += UpdateControlStateAfterPropertyChange;
                    UpdateControlStateAfterPropertyChange(this, null);
                }
            }
        }

        protected virtual void UpdateControlStateAfterPropertyChange(object sender, PropertyAdapterUpdateEventArgs e)
        {
            if (Control != null && m_Adapter != null)
            {
                object value = m_Adapter.PropertyValue;
                Control.Text = value == null ? string.Empty : value.ToString();
                Control.Enabled = !m_Adapter.ReadOnly;
            }
        }

        protected virtual void OnControlValidating(object sender, CancelEventArgs e)
        {
            if (Control != null && m_Adapter != null && !m_Adapter.ReadOnly)
            {
                m_Adapter.PropertyValue = Control.Text;
            }
        }

        public void Dispose()
        {
            Adapter = null;
            if (Control != null)
            {
                Control.Validating -= OnControlValidating;
                Control = null;
            }
        }
    }

    public partial interface IControlFacade
    {
        IPropertyAdapter Adapter { get; set; }
    }

    // A tree node of the platform's tree view: its children are platform tree nodes too.
    public partial class TreeNode
    {
        private MultiLanguageString m_MultiLanguageText;

        public TreeNode() { }
        public TreeNode(string text) : base(text) { }
        public TreeNode(MultiLanguageString text, TreeViewNodeType nodeType) : base(text == null ? string.Empty : text.ToString())
        {
            m_MultiLanguageText = text;
            NodeType = nodeType;
        }

        public TreeViewNodeType NodeType { get; set; }
        public StyleInfo Style { get; set; }
        public new TreeNodeCollection Nodes { get { return new TreeNodeCollection(base.Nodes); } }

        public MultiLanguageString MultiLanguageText
        {
            get { return m_MultiLanguageText; }
            set { m_MultiLanguageText = value; Text = value == null ? string.Empty : value.ToString(); }
        }
    }

    // The children of a platform tree view or node, seen as platform tree nodes.
    public partial class TreeNodeCollection : IEnumerable
    {
        private readonly System.Windows.Forms.TreeNodeCollection m_Nodes;

        public TreeNodeCollection(System.Windows.Forms.TreeNodeCollection nodes) { m_Nodes = nodes; }

        public int Count { get { return m_Nodes.Count; } }
        public TreeNode this[int index] { get { return m_Nodes[index] as TreeNode; } }
        public int Add(TreeNode node) { return m_Nodes.Add(node); }
        public void Insert(int index, TreeNode node) { m_Nodes.Insert(index, node); }
        public void Remove(TreeNode node) { m_Nodes.Remove(node); }
        public void Clear() { m_Nodes.Clear(); }
        public IEnumerator GetEnumerator() { return m_Nodes.OfType<TreeNode>().GetEnumerator(); }
    }

    public partial class TreeView
    {
        public bool ShowFullText { get; set; }
        public bool ShowObjectIcons { get; set; }
        public bool AllowMultiSelect { get; set; }
        public Color DisabledBackColor { get; set; }
        public Color SeparatorLineColor { get; set; }
        public new TreeNodeCollection Nodes { get { return new TreeNodeCollection(base.Nodes); } }
        public new TreeNode SelectedNode { get { return base.SelectedNode as TreeNode; } set { base.SelectedNode = value; } }
        public event TreeViewBeginDragEventHandler BeginDrag;
        public event TreeViewFinishDragEventHandler FinishDrag;
        public event EventHandler<TreeViewToolTipInfoEventArgs> ToolTipInfoRequest;
        public event ContextMenuEventHandler ContextMenuItemsEdit;

        public new TreeNode GetNodeAt(Point point) { return base.GetNodeAt(point) as TreeNode; }
        public new TreeNode GetNodeAt(int x, int y) { return base.GetNodeAt(x, y) as TreeNode; }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            BeginDrag?.Invoke(this, new BeginDragEventArgs { MousePosition = PointToClient(MousePosition) });
            base.OnItemDrag(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuItemsEdit?.Invoke(this, new ContextMenuEventArgs { Location = PointToScreen(e.Location), PEControl = this });
            }
            base.OnMouseUp(e);
        }

        protected void OnFinishDrag(FinishDragEventArgs e)
        {
            FinishDrag?.Invoke(this, e);
        }

        protected void OnToolTipInfoRequest(TreeViewToolTipInfoEventArgs e)
        {
            ToolTipInfoRequest?.Invoke(this, e);
        }
    }

    public partial class ColorPickerTypeEditor : IDisposable
    {
        public void Dispose() { }
    }

    public partial class AutoFillOutEventArgs
    {
        public AutoFillOutEventArgs(int numberOfAutoFillRows) { NumberOfAutoFillRows = numberOfAutoFillRows; }
        public int NumberOfAutoFillRows { get; private set; }
    }
}

namespace Siemens.Automation.UI.Controls.ScrollBarSupport
{
    public partial class ScrollBarEventArgs
    {
        public ScrollBarEventArgs(ScrollBarType hitScrollBar) { HitScrollBar = hitScrollBar; }
        public ScrollBarType HitScrollBar { get; private set; }
    }
}

namespace Siemens.Automation.UI.Win32.FolderSelection
{
    // Lets the user pick a folder, with the WinForms folder browser.
    public partial class FolderSelectionDialog
    {
        private string m_Title;

        public string SelectedPath { get; set; }

        public void SetTitle(string title) { m_Title = title; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new FolderBrowserDialog { Description = m_Title, SelectedPath = SelectedPath ?? string.Empty })
            {
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    SelectedPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
