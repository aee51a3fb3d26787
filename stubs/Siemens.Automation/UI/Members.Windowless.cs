// Stand-in for the engineering platform's windowless framework (Siemens.Automation.UI.Controls.WindowlessFramework, outside host):
// the stand-in shows each element as a plain WinForms control, the host element being the scrolling one inside an ordinary control.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls.ScrollBarSupport;

namespace Siemens.Automation.UI.Controls.WindowlessFramework
{
    // An element of a windowless view: it holds child elements and finds the host element it is shown in by walking up its parents.
    public partial class UIElement : ScrollableControl
    {
        public UIElement()
        {
            ChildUIElements = new UIElementCollection(this);
        }

        public UIElementCollection ChildUIElements { get; private set; }
        public new UIElement Parent { get { return base.Parent as UIElement; } }

        public HostElement FindHostElement()
        {
            for (Control parent = this; parent != null; parent = parent.Parent)
            {
                var host = parent as HostElement;
                if (host != null)
                {
                    return host;
                }
            }
            return null;
        }

        public new virtual AccessibleObject AccessibilityObject { get { return base.AccessibilityObject; } }

        public new event EventHandler<Siemens.Automation.CommonServices.ClipboardService.MouseWheelEventArgs> MouseWheel;

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            MouseWheel?.Invoke(this, new Siemens.Automation.CommonServices.ClipboardService.MouseWheelEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }
    }

    public partial class UIElementToolTipInfoEventArgs
    {
        public UIElementToolTipInfoEventArgs(ToolTipReason reason) { Reason = reason; }
        public ToolTipReason Reason { get; private set; }
        public bool Cancel { get; set; }
        public string ToolTipText { get; set; }
        public string OriginalToolTipText { get; set; }
        public TipInfo FixedFormattedTipInfo { get; set; }
        public Point HelpRequestedToolTipLocation { get; set; }
    }

    // The child elements of an element: adding one puts it into the element's controls.
    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement m_Host;
        internal UIElementCollection(UIElement host) { m_Host = host; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            m_Host.Controls.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            m_Host.Controls.Remove(this[index]);
            base.RemoveItem(index);
        }
    }

    // The scrolling host of windowless elements inside an ordinary control.
    public partial class HostElement : UIElement, IAutoCompletionSessionInfoSupport, Siemens.Automation.Basics.DataBinding.IScrollBarCustomizerSupport
    {
        private AutoCompletionSessionInfo m_SessionInfo;
        private Point m_LastScrollPosition;

        public Control ParentContainer { get; private set; }
        public bool EnableAutoConnectToolTip { get; set; }
        public bool GrowBoxUserPaint { get; set; }
        public event PaintEventHandler PaintGrowBox;
        public event EventHandler<ScrollBarEventArgs> GrowBoxMouseDown;
        public event EventHandler<UIElementToolTipInfoEventArgs> ToolTipInfoRequest;
        public event EventHandler<AutoScrollEventArgs> AutoScrollPositionChanged;
        public event EventHandler AutoCompletionControlOpening;
        public event EventHandler AutoCompletionControlClosing;

        public void AddToContainer(Control container)
        {
            ParentContainer = container;
            if (container != null)
            {
                container.Controls.Add(this);
            }
        }

        public void SetGrowBoxCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        public void LoadSessionInfo(object sender, ref AutoCompletionSessionInfo sessionInfo)
        {
            m_SessionInfo = sessionInfo;
        }

        public void RetreiveSessionInfo(object sender, ref AutoCompletionSessionInfo sessionInfo)
        {
            sessionInfo = m_SessionInfo ?? (m_SessionInfo = new AutoCompletionSessionInfo());
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            if (AutoScrollPosition != m_LastScrollPosition)
            {
                m_LastScrollPosition = AutoScrollPosition;
                AutoScrollPositionChanged?.Invoke(this, new AutoScrollEventArgs());
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (EnableAutoConnectToolTip)
            {
                ToolTipInfoRequest?.Invoke(this, new UIElementToolTipInfoEventArgs(ToolTipReason.Initial));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (GrowBoxUserPaint)
            {
                PaintGrowBox?.Invoke(this, e);
            }
        }
    }
}
