/*
 * Shows a list of variable items, each a name and a value with unit, as a borderless, topmost,
 * layered popup, and can open nested popups for items that have children. The opened popups form a
 * chain from the first tooltip down to the deepest open child. CalculateSize lays out the scroll
 * areas, plus/minus column, name and value columns and the window size, and both OnPaint and
 * HitTest read those rectangles. The first tooltip created registers itself as the one application
 * message filter, which forwards mouse moves and wheel turns to the deepest child, toggles
 * transparency on middle button or Ctrl, and closes the chain on other keys or outside clicks.
 * Disposing a tooltip disposes its child, and the child's Disposed handler clears the parent's
 * reference. Scroll areas auto-repeat through a shared static timer, and hovering an erroneous
 * value shows a rollout tip anchored to a transparent dummy control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Win32;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.Win32;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Theming;


namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Tooltip for the ES Variable Adapter (both Basic and Online)
    /// </summary>
    internal sealed class EsVariableTooltip : Control, IMessageFilter
    {

        /// <summary>
        /// HitTest returns exactly one of these per call; although declared as bit flags, no code
        /// here combines them, and callers compare with ==.
        /// </summary>
        [Flags]
        private enum HitTestLocations
        {
            None = 0,
            Image = 0x1,
            Name = 0x2,
            Value = 0x4,
            PlusMinus = 0x8,
            TopScrollBar = 0x10,
            BottomScrollBar = 0x20,
            OutsideClientArea = 0x40,
            OutOfBounds = 0x80,
            RolloutTip = 0x100,
        }

        /// <summary>
        /// Predefined color schemes for the Tooltip.
        /// </summary>
        public enum Scheme
        {
            Windows,            // no scrollbars, mouse can go out of the opened item without losing the tooltip, root item can be displaced
            WindowsOnline,      // same as Windows but with a diferent grid color
            Siemens,            // scrollbars, mouse gets captured in do owners rectangle, root item cannot be displaced
            SiemensOnline       // same as Siemens but with a diferent grid color
        }
        
        /// <summary>
        /// Directions in which the tooltip is scrolled.
        /// </summary>
        private enum ScrollDirection
        {
            Up,
            Down
        }

        /// <summary>
        /// Structure for Tooltip area hittest information.
        /// </summary>
        private class HittestInfo
        {
            private IEsVariableTooltipItem m_hitItem;
            private HitTestLocations m_location;
            private int m_lineNumber;   // line is not invalid only if the mouse is in the tooltip's area

            /// <summary>
            /// Gets the Item record when the hittest was done.
            /// </summary>
            public IEsVariableTooltipItem Item
            {
                get { return m_hitItem; }
            }

            /// <summary>
            /// Gets the location where the hittest was performed.
            /// </summary>
            public HitTestLocations Location
            {
                get { return m_location; }
            }

            /// <summary>
            /// Gets the line number where the hittest was performed.
            /// </summary>
            public int LineNumber
            {
                get { return m_lineNumber; }
            }


            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="location">Location where the hittest was performed.</param>
            public HittestInfo(HitTestLocations location)
            {
                // This form leaves the item null and LineNumber at its default of 0; DoMouseMove
                // still uses LineNumber to compute a row top, which for these hits is the first
                // row's top.
                m_location = location;
                m_hitItem = null;
            }

            /// <summary>
            /// Consructor.
            /// </summary>
            /// <param name="location">Location where the hittest was performed.</param>
            /// <param name="hitItem">The record hit by the mouse pointer.</param>
            /// <param name="lineNumber">Line number where the hittest was performed.</param>
            public HittestInfo(HitTestLocations location, IEsVariableTooltipItem hitItem, int lineNumber)
            {
                m_location = location;
                m_hitItem = hitItem;
                m_lineNumber = lineNumber;
            }
        }

        #region members

        /// <summary>
        /// Static so that one application message filter serves the whole chain of nested tooltips;
        /// only the tooltip constructed while it is null registers itself, and only that tooltip
        /// removes it in Dispose.
        /// </summary>
        private static IMessageFilter s_msgFilter;
        /// <summary>
        /// Shared by every tooltip instance: CreateScrollTimer assigns a new timer, KillScrollTimer
        /// disposes and nulls it, and s_scrollDirection tells the tick handler which way to step.
        /// </summary>
        private static Timer s_scrollTimer;
        private static ScrollDirection s_scrollDirection;

        /// <summary>
        /// Either the control the root tooltip was opened for or, for a nested tooltip, the parent
        /// EsVariableTooltip; the constructor and OnMouseLeave tell the two apart by type.
        /// </summary>
        private Control m_owner;
        private EsVariableTooltipFactory m_factory;
        /// <summary>
        /// Rows shown by this tooltip; CalculateSize, OnPaint and HitTest index into it, and
        /// Dispose disposes every item and sets the list to null.
        /// </summary>
        private IList<IEsVariableTooltipItem> m_items;

        /// <summary>
        /// The single nested tooltip opened from a plus/minus click, or null;
        /// m_childTooltip_Disposed clears it when the child goes away.
        /// </summary>
        private EsVariableTooltip m_childTooltip;
        /// <summary>
        /// The item whose children are shown in m_childTooltip; OnPaint draws the expanded icon for
        /// it and OnMouseDown uses it to toggle the child closed.
        /// </summary>
        private IEsVariableTooltipItem m_poppedUpItem;
        /// <summary>
        /// Item under the mouse, set by DoMouseMove and SetHighlightedItem and compared by
        /// reference in OnPaint.
        /// </summary>
        private IEsVariableTooltipItem m_highlightedItem;

        private RolloutInfo m_rolloutInfo;               // rolloutinfo for rollout display of tooltip
        private DummyControl m_dummyControlForRollout;   // control needed for displayng rollout (because no control is within the tooltip)

        /// <summary>
        /// Created in the constructor; CreateRolloutTip registers the current RolloutInfo with it
        /// and DeleteRolloutTip unregisters it.
        /// </summary>
        private ITipInfoProvider m_HelpProvider;

        // regions
        private Rectangle m_displayRectangle;   // display rectangle not including frame or scrollbars
        /// <summary>
        /// Screen coordinates of the row or area this tooltip was opened from; HitTest builds the
        /// mouse capture region from it so the cursor can travel from that row into this tooltip.
        /// </summary>
        private Rectangle m_ownerItemRect;      // owner item's rectangle
        private Rectangle m_upperScrollbarArea;
        private Rectangle m_lowerScrollbarArea;
        private Rectangle m_plusMinusArea;
        private Rectangle m_nameArea;
        private Rectangle m_valueArea;
        /// <summary>
        /// Only X is set and read: the left edge of the splitter drawn between the name and value
        /// columns.
        /// </summary>
        private Point m_splitbarPos;

        /// <summary>
        /// Row height in pixels, one more than the measured text height; rows are separated by
        /// m_factory.GridLineWidth, so row i starts at m_displayRectangle.Y + i * (m_lineHeight +
        /// GridLineWidth).
        /// </summary>
        private int m_lineHeight;
        /// <summary>
        /// Widest measured value-plus-unit text; CalculateSize only raises it, so the value column
        /// keeps its widest width across recalculations.
        /// </summary>
        private int m_maxValueLength;
        private bool m_showPlusMinusArea;
        /// <summary>
        /// Index in m_items of the top visible row; scrolling moves it by one and keeps it within 0
        /// to Count - m_numberVisibleItems.
        /// </summary>
        private int m_firstVisibleItemIndex;
        /// <summary>
        /// Rows shown at once: the item count capped at m_factory.MaxNumberVisibleItems, set by
        /// CalculateSize.
        /// </summary>
        private int m_numberVisibleItems;

        private Rectangle m_dragBoxFromMouseDown;                   // define a box in this area where to captured the mouse movement as a do drag

        #endregion

        const int VK_CONTROL = 0x11;  // Ctrl key

        /// <summary>
        /// Builds one tooltip level: the factory supplies colors, fonts, icons and limits, owner is
        /// the opener, objectRectangleScreen is the opener's row in screen coordinates, and
        /// location is the screen position of the top-left corner.
        /// </summary>
        internal EsVariableTooltip(
            EsVariableTooltipFactory factory, 
            Control owner,
            Rectangle objectRectangleScreen,
            Point location, 
            IList<IEsVariableTooltipItem> items)
        {
            m_factory = factory;
            m_owner = owner;
            m_ownerItemRect = objectRectangleScreen;

            Location = location;
            m_items = items;

            // A top-level window lets the popup float with its own screen location; UpdateStyles
            // applies the styles from CreateParams.
            SetTopLevel(true);
            UpdateStyles();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            DoubleBuffered = true;

            // Lost Focus handler
            if (!(m_owner is EsVariableTooltip))
            {
                // Only the root watches its owner losing focus; nested tooltips are closed through
                // their parent's Dispose instead.
                m_owner.LostFocus += new EventHandler(TopOwnerLostFocus);
            }

            // Calculate Size must be called after opening the last tooltip, because the 3 directions need to be known
            CalculateSize();

            // New tooltips take the transparency state already stored on the factory, so a child
            // opened while Ctrl is held appears transparent like its ancestors.
            ShowTransparent(m_factory.ShownTransparent);

            // Activate mouse message filter. One is needed for the whole tooltip walk
            if (s_msgFilter == null)
            {
                // The first tooltip of a chain becomes the filter, so PreFilterMessage always runs
                // on the root and reaches deeper tooltips by walking m_childTooltip.
                s_msgFilter = this;
                Application.AddMessageFilter(s_msgFilter);
            }

            m_HelpProvider = TipInfoProviderFactory.Create();

            // Subscribes value-change callbacks only for the rows currently in view.
            this.UpdateItemsVisibility();
        }

        /// <summary>
        /// Tears down this level and everything below it: items lose their callbacks and are
        /// disposed, the filter is removed if this tooltip owns it, the rollout tip and help
        /// provider are released, and the child is disposed, which raises its Disposed event and
        /// clears this tooltip's child reference.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_items != null)
                {
                    foreach (IEsVariableTooltipItem item in m_items)
                    {
                        // Detach the callback first so the item stops calling back into this
                        // tooltip.
                        item.SetValueChangedHandler(null);
                        item.Dispose();
                    }
                    m_items = null;
                }
                if (s_msgFilter == this)
                {
                    Application.RemoveMessageFilter(s_msgFilter);
                    s_msgFilter = null;
                }

                DeleteRolloutTip();
                if (m_HelpProvider != null)
                {
                    m_HelpProvider.Dispose();
                    m_HelpProvider = null;
                }

                if (m_childTooltip != null)
                {
                    m_childTooltip.Dispose(true);
                }

                // The timer is static, so disposing any tooltip stops auto-scrolling for the whole
                // chain.
                KillScrollTimer();

                if (m_owner != null)
                {
                    // Removing a handler that was never added, as for nested tooltips, has no
                    // effect on a .NET event.
                    m_owner.LostFocus -= new EventHandler(TopOwnerLostFocus);
                }
            }

            base.Dispose(disposing);
        }

        #region IMessageFilter Members

        /// <summary>
        /// Filters out a message before it is dispatched.
        /// </summary>
        /// <param name="m">A Message reference. m is a message object corresponding to the message being dispatched.</param>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // Runs for every message the application's loop dispatches while the chain is open;
            // returning true swallows the message, returning false lets it continue to its target
            // window.
            try
            {
                Int64 wParam = m.WParam.ToInt64();

                switch ((WindowsMessages)m.Msg)
                {
                    case WindowsMessages.WM_MBUTTONDOWN:// Middle button pressed
                        // Middle button and Ctrl both switch the whole chain to transparent while
                        // held; the factory flag keeps the state for tooltips opened later.
                        if (!m_factory.ShownTransparent)
                        {
                            this.ShowTransparent(true);
                            m_factory.ShownTransparent = true;
                        }
                        // Middle-button messages are swallowed so the window under the cursor does
                        // not receive them.
                        return true;

                    case WindowsMessages.WM_MBUTTONUP:// Middle button released
                        if (m_factory.ShownTransparent)
                        {
                            this.ShowTransparent(false);
                            m_factory.ShownTransparent = false;
                        }
                        return true;

                    case WindowsMessages.WM_KEYDOWN:
                        if (wParam == VK_CONTROL)
                        {
                            if (!m_factory.ShownTransparent)
                            {
                                this.ShowTransparent(true);
                                m_factory.ShownTransparent = true;
                            }
                        }
                        else
                        {
                            // close the tooltip
                            Dispose();
                        }
                        // Any key other than Ctrl closes the chain, yet the key message still
                        // reaches its target because false is returned.
                        return false;

                    case WindowsMessages.WM_KEYUP:
                        if (wParam == VK_CONTROL)
                        {
                            if (m_factory.ShownTransparent)
                            {
                                this.ShowTransparent(false);
                                m_factory.ShownTransparent = false;
                            }
                        }
                        return false;

                    case WindowsMessages.WM_MOUSEMOVE:  // Mouse moved in Client Area

                        // Every mouse move anywhere in the application is forwarded to the deepest
                        // open tooltip in its own client coordinates, so DoMouseMove notices when
                        // the cursor leaves the capture region even while it is over another
                        // window.
                        Point no = Cursor.Position;

                        EsVariableTooltip fTooltip = this;
                        while (fTooltip.m_childTooltip != null)
                        {
                            fTooltip = fTooltip.m_childTooltip;
                        }

                        Point no1 = fTooltip.PointToClient(no);
                        fTooltip.OnMouseMove(
                            new MouseEventArgs(MouseButtons.None,
                            0, no1.X, no1.Y, 0));
                        return false;

#region Mouse Wheel
                    case WindowsMessages.WM_MOUSEWHEEL: // The wheel button has been rotated
                        EsVariableTooltip topmostTooltip = this;
                        while (topmostTooltip.m_childTooltip != null)
                        {
                            topmostTooltip = topmostTooltip.m_childTooltip;
                        }

                        // The wheel delta is in the high word of wParam; a negative value steps to
                        // later items through HandleScrollUp, any other value to earlier ones
                        // through HandleScrollDown.
                        Int64 param = wParam >> 16;
                        bool bHandleScroll = false;
                        if (param < 0)
                        {
                            bHandleScroll = topmostTooltip.HandleScrollUp();
                        }
                        else
                        {
                            bHandleScroll = topmostTooltip.HandleScrollDown();
                        }

                        // If the cursor is over neither a row nor the matching scroll area, the
                        // wheel closes the chain and the message is passed on; when scrolling
                        // happened the message is swallowed.
                        if (!bHandleScroll)
                        {
                            Dispose();
                        }
                        return bHandleScroll;
 #endregion

                    case WindowsMessages.WM_LBUTTONDOWN:    // Click in Client Area

                        Point p = Cursor.Position;
                        // A left click inside any tooltip of the chain, or on the rollout tip, is
                        // left alone; anywhere else closes the root and with it every child, while
                        // the click still reaches its target.
                        for (EsVariableTooltip tooltip = this; tooltip != null; tooltip = tooltip.m_childTooltip)
                        {
                            HittestInfo hit = tooltip.HitTest(tooltip.PointToClient(p));
                            if (hit.Location == HitTestLocations.RolloutTip)
                            {
                                return false;
                            }
                            if (tooltip.Bounds.Contains(p))
                            {
                                return false;
                            }
                        }
                        Dispose();
                        return false;

                    default:
                        return false;
                }
            }
            catch (ObjectDisposedException)
            {
                // Calls such as PointToClient on a tooltip that has already been disposed throw
                // ObjectDisposedException; such messages are passed on untouched.
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Gets tooltip's display area
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return m_displayRectangle; }
        }

        /// <summary>
        /// Parameter string for debugging purposes.
        /// </summary>
        public override string ToString()
        {
            return "EsVariableTooltip " + (m_items != null ? m_items[0].Name : "");
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Assigning the style replaces all default styles, leaving only WS_POPUP, so the
                // window has no caption or border of its own and the frame is drawn in OnPaint.
                cp.Style = unchecked((int)0x80000000);      // make it a popup window WS_POPUP
                // The layered style is what SetLayeredWindowAttributes in ShowTransparent needs in
                // order to change the opacity.
                cp.ExStyle = 0x80 | 8 | 0x80000; // ToolWindow, Topmost, Layered
                return cp;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Mouse moves also reach DoMouseMove through the message filter, so the same logic
            // runs whether or not the cursor is over this window.
            DoMouseMove(e.Location);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                HittestInfo hit = HitTest(e.Location);
                IEsVariableTooltipItem item = hit.Item;

                if (hit.Location == HitTestLocations.PlusMinus)
                {
                    // Clicking the box of the item whose children are already shown only closes
                    // that child, toggling it.
                    bool poppedToThisItem = ReferenceEquals(m_poppedUpItem, item);
                    // if there is a tooltip opened, we must dispose it
                    if (m_childTooltip != null)
                    {
                        // Disposing raises the child's Disposed event, whose handler sets
                        // m_childTooltip to null, so the null check below sees the closed state.
                        m_childTooltip.Dispose();
                    }

                    if (!poppedToThisItem && item.GetChildren() != null)
                    {
                        m_poppedUpItem = item;

                        if (m_childTooltip == null)
                        {
                            int lineNo = hit.LineNumber;
                            int top = m_displayRectangle.Y + lineNo * (m_lineHeight + m_factory.GridLineWidth);

                            Point location = new Point(m_plusMinusArea.Right, top + m_lineHeight - 1);
                            Rectangle childOwnerItemRect = new Rectangle(m_displayRectangle.X , top, 
                                m_displayRectangle.Width, m_lineHeight);
                            // The child receives this row in screen coordinates as its owner
                            // rectangle, which its HitTest uses to keep the path from the row into
                            // the child inside the capture region.
                            Rectangle childOwnerItemRectangleToScreen = RectangleToScreen(childOwnerItemRect);

                            m_childTooltip = new EsVariableTooltip(
                                m_factory,
                                this,
                                childOwnerItemRectangleToScreen,
                                PointToScreen(location),
                                item.GetChildren());
                            m_childTooltip.Text = item.Name;

                            // subscribe to the disposed of the child
                            m_childTooltip.Disposed += new EventHandler(m_childTooltip_Disposed);
                        }
                    }
                    // Repaint to swap the expanded/collapsed icon and the active/inactive
                    // highlight.
                    Invalidate();
                }
                else if (hit.Location == HitTestLocations.BottomScrollBar)  // scroll up
                {
                    // The lower area advances to later items: one step now, then the timer repeats
                    // after 500 ms and every 100 ms after that, until mouse up, the last item, or
                    // the cursor leaving both scroll areas.
                    this.DoScrollUp(false);
                    this.CreateScrollTimer(ScrollDirection.Up);
                }
                else if (hit.Location == HitTestLocations.TopScrollBar)     // scroll down
                {
                    // The upper area steps back toward the first item with the same timer
                    // behaviour.
                    this.DoScrollDown(false);
                    this.CreateScrollTimer(ScrollDirection.Down);
                }
                else if (hit.Item != null)
                {
                    // start a drag drop watch box
                    Size dragSize = SystemInformation.DragSize;
                    // A drag-size box centred on the press point; DoMouseMove starts a variable
                    // watch once the mouse leaves it, until mouse up clears it.
                    m_dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
                }
                else
                {
                    // indicates that no drag box has been established
                    m_dragBoxFromMouseDown = Rectangle.Empty;	
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the left button ends auto-scrolling from a held scroll area.
                this.KillScrollTimer();
            }
            m_dragBoxFromMouseDown = Rectangle.Empty;
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // The cursor may sit up to 10 pixels outside this tooltip without closing it, and a
            // tooltip with an open child never closes here.
            Point p = Cursor.Position;
            Rectangle r = this.Bounds;
            r.Inflate(10, 10);

            if (this.m_childTooltip == null)
            {
                if (r.Contains(p))
                {
                    return;
                }
                else if (m_owner.GetType() == typeof(EsVariableTooltip))
                {
                    // For a nested tooltip, staying near the parent also keeps it open, so the
                    // cursor can move back up the chain.
                    r = m_owner.Bounds;
                    r.Inflate(10, 10);
                    if (r.Contains(p))
                    {
                        return;
                    }
                    else
                    {
                        Dispose();
                    }
                }
                else
                {
                    // A root tooltip closes as soon as the cursor leaves its inflated bounds.
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Paints the frame, scroll areas and plus/minus column, then each visible row, and finally
        /// the splitter and grid lines, all from rectangles computed by CalculateSize; row tops
        /// advance by m_lineHeight + GridLineWidth exactly as HitTest counts them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draw frame
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle,
                m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid, // left
                m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid, // top
                m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid, // right
                m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid); // bottom

            // Draw Scrollbars
            if (m_upperScrollbarArea.Height > 0)
            {
                // Upper ScrollBar (display name part)
                e.Graphics.FillRectangle(m_factory.ScrollBackgroundBrush, m_upperScrollbarArea);
                if (m_firstVisibleItemIndex > 0)            // still not at the beginning (so scroll up is enabled)
                {
                    e.Graphics.DrawIcon(m_factory.IconArrowUp, m_upperScrollbarArea.X + m_upperScrollbarArea.Width / 2 - m_factory.IconArrowUp.Width / 2,
                        m_upperScrollbarArea.Y + m_upperScrollbarArea.Height / 2 - m_factory.IconArrowUp.Height / 2);
                }
                else
                {
                    e.Graphics.DrawIcon(m_factory.IconArrowUpDisabled, m_upperScrollbarArea.X + m_upperScrollbarArea.Width / 2 - m_factory.IconArrowUp.Width / 2,
                        m_upperScrollbarArea.Y + m_upperScrollbarArea.Height / 2 - m_factory.IconArrowUp.Height / 2);
                }
                
                if (m_factory.Scheme == Scheme.Windows)
                {
                    // upper dark and lower lighter frame for 3D look at top
                    e.Graphics.DrawLine(SystemPens.ActiveBorder, m_upperScrollbarArea.X, m_upperScrollbarArea.Bottom-2, m_upperScrollbarArea.Right - 1, m_upperScrollbarArea.Bottom-2);
                    e.Graphics.DrawLine(Pens.White, m_upperScrollbarArea.X, m_upperScrollbarArea.Bottom-1, m_upperScrollbarArea.Right - 1, m_upperScrollbarArea.Bottom - 1);
                }

                // Lower ScrollBar (display value part)
                e.Graphics.FillRectangle(m_factory.ScrollBackgroundBrush, m_lowerScrollbarArea);
                if (m_firstVisibleItemIndex + m_numberVisibleItems < m_items.Count)  // still not at the end (so scroll down is enabled)
                {
                    e.Graphics.DrawIcon(m_factory.IconArrowDown, m_lowerScrollbarArea.X + m_lowerScrollbarArea.Width / 2 - m_factory.IconArrowDown.Width / 2,
                        m_lowerScrollbarArea.Y + m_lowerScrollbarArea.Height / 2 - m_factory.IconArrowDown.Height / 2);
                }
                else
                {
                    e.Graphics.DrawIcon(m_factory.IconArrowDownDisabled, m_lowerScrollbarArea.X + m_lowerScrollbarArea.Width / 2 - m_factory.IconArrowDown.Width / 2,
                        m_lowerScrollbarArea.Y + m_lowerScrollbarArea.Height / 2 - m_factory.IconArrowDown.Height / 2);
                }

                if (m_factory.Scheme == Scheme.Windows)
                {
                    // upper dark and lower lighter frame for 3D look at top
                    e.Graphics.DrawLine(SystemPens.ActiveBorder, m_lowerScrollbarArea.X, m_lowerScrollbarArea.Top, m_lowerScrollbarArea.Right - 1, m_lowerScrollbarArea.Top);
                    e.Graphics.DrawLine(Pens.White, m_lowerScrollbarArea.X, m_lowerScrollbarArea.Top+1, m_lowerScrollbarArea.Right - 1, m_lowerScrollbarArea.Top+1);
                }

            }

            // Draw Plus Minus Area
            if (m_showPlusMinusArea)
            {
                // The plus/minus column is filled from the current theme instead of the factory's
                // brushes.
                Theme t = ThemeManager.Instance.GetTheme();
                e.Graphics.FillRectangle(t.Brush.White, m_plusMinusArea);
            }

            // Draw content
            e.Graphics.FillRectangle(m_factory.BackgroundBrush, m_nameArea);

            // draw lines
            int top = this.m_displayRectangle.Top;
            // Only the rows starting at m_firstVisibleItemIndex are drawn; scrolling just moves
            // that index.
            for (int i = this.m_firstVisibleItemIndex; i < this.m_firstVisibleItemIndex + this.m_numberVisibleItems; i++)
            {
                IEsVariableTooltipItem item = this.m_items[i];
                if (ReferenceEquals(m_highlightedItem, item))
                {
                    // In the non-Windows schemes only the name cell is highlighted and its text is
                    // drawn in HighlightText; in the Windows schemes the highlight spans name,
                    // grid line and value, inset by one pixel, and the text keeps ControlText.
                    // While a child tooltip is open the inactive brush is used instead.
                    if (m_factory.Scheme == EsVariableTooltip.Scheme.Siemens || m_factory.Scheme == EsVariableTooltip.Scheme.SiemensOnline)
                    {
                        if (m_childTooltip != null)
                        {
                            e.Graphics.FillRectangle(m_factory.InactiveHighlightBrush, new Rectangle(m_nameArea.X, top, m_nameArea.Width, m_lineHeight));
                        }
                        else
                        {
                            e.Graphics.FillRectangle(m_factory.HighlightBrush, new Rectangle(m_nameArea.X, top, m_nameArea.Width, m_lineHeight));
                        }
                    }
                    else
                    {
                        if (m_childTooltip != null)
                        {
                            e.Graphics.FillRectangle(m_factory.InactiveHighlightBrush,
                                new Rectangle(
                                m_nameArea.X + 1,
                                top + 1,
                                m_nameArea.Width + m_factory.GridLineWidth + m_valueArea.Width - 1,
                                m_lineHeight - 2));
                        }
                        else
                        {
                            e.Graphics.FillRectangle(m_factory.HighlightBrush,
                                new Rectangle(
                                m_nameArea.X + 1,
                                top + 1,
                                m_nameArea.Width + m_factory.GridLineWidth + m_valueArea.Width - 1,
                                m_lineHeight - 2));
                        }
                    }
                }

                // Draw Icons
                IErrorInfo errorInfo = item.ErrorInfo;
                string value = item.Value;

                // Expand/collapse icons sit at the frame's inner left edge, in the plus/minus
                // column.
                if (item.HasChildren)
                {
                    if (ReferenceEquals(this.m_poppedUpItem, item))
                    {
                        e.Graphics.DrawIcon(this.m_factory.IconExpanded, this.m_factory.FrameBorderWidth, top);
                    }
                    else
                    {
                        e.Graphics.DrawIcon(this.m_factory.IconCollapsed, this.m_factory.FrameBorderWidth, top);
                    }
                }

                // Draw Text
                if (item.Unit != string.Empty)
                {
                    // An empty unit adds nothing; otherwise the unit follows the value after a
                    // space.
                    value += " " + item.Unit;
                }

                if (ReferenceEquals(m_highlightedItem, item))
                {
                    if (m_factory.Scheme == EsVariableTooltip.Scheme.Siemens || m_factory.Scheme == EsVariableTooltip.Scheme.SiemensOnline)
                    {
                        e.Graphics.DrawString(item.Name, m_factory.Font, SystemBrushes.HighlightText, m_nameArea.X, top);
                    }
                    else
                    {
                        e.Graphics.DrawString(item.Name, m_factory.Font, SystemBrushes.ControlText, m_nameArea.X, top);
                    }
                }
                else
                {
                    e.Graphics.DrawString(item.Name, m_factory.Font, SystemBrushes.ControlText, m_nameArea.X, top);
                }
                // draw value
                e.Graphics.FillRectangle(m_factory.GetBackgroundBrush(errorInfo), m_valueArea.X, top, m_valueArea.Width, m_lineHeight);
                // The value cell fill is drawn after the highlight, so it covers the highlight in
                // the value column and its colour depends only on the item's error info.
                e.Graphics.DrawString(value, m_factory.Font, SystemBrushes.ControlText, m_valueArea.X, top);

                top = top + m_lineHeight + m_factory.GridLineWidth;
            }

            // Draw Splitbar
            using (Pen p = new Pen(Color.White, m_factory.SplitBarWidth))
            {
                // The splitter is white while this is the active level and uses the inactive grid
                // colour once a child is open.
                if (m_childTooltip == null)
                {
                    e.Graphics.DrawLine(p, new Point(m_splitbarPos.X, DisplayRectangle.Top + 1), new Point(m_splitbarPos.X, DisplayRectangle.Bottom - 2));
                }
                else
                {
                    using (Pen p2 = new Pen(m_factory.InactiveVerticalGridColor, m_factory.SplitBarWidth))
                    {
                        e.Graphics.DrawLine(p2, new Point(m_splitbarPos.X, DisplayRectangle.Top + 1), new Point(m_splitbarPos.X, DisplayRectangle.Bottom - 2));
                    }
                }

                // Draw horizontal lines
                if (m_factory.Scheme == Scheme.Siemens || m_factory.Scheme == Scheme.SiemensOnline)
                {
                    // Non-Windows schemes draw white separators in the grid gap below each row
                    // except the last, so n visible rows give n - 1 lines.
                    top = this.m_displayRectangle.Top + m_lineHeight;
                    for (int i = 1; i < this.m_numberVisibleItems; i++)
                    {
                        e.Graphics.DrawLine(p, new Point(this.DisplayRectangle.Left, top), new Point(this.DisplayRectangle.Right-1, top));
                        top = top + m_lineHeight + m_factory.GridLineWidth;
                    }
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Without this, a click could activate the popup and take focus from the owner, whose
            // LostFocus handler closes the root.
            if (m.Msg == 0x21)
            {
                // WM_MOUSEACTIVATE: do not activate the window on click (MA_NOACTIVATE)
                m.Result = (IntPtr)3;
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Attaches OnValueChanged to the items inside the visible window and detaches it from all
        /// others, so only rows on screen trigger recalculation; does nothing while the control is
        /// not visible, and relies on m_numberVisibleItems already being set by CalculateSize.
        /// </summary>
        private void UpdateItemsVisibility()
        {
            if (!Visible)
            {
                return;
            }

            int index = 0;
            // Note : visible item count is set before the call.                
            int lastVisibleItemIndex = m_firstVisibleItemIndex + this.m_numberVisibleItems - 1; ;
            // With first index 3 and 10 visible rows, items 3 through 12 get the callback and
            // every other item gets null.
            foreach (IEsVariableTooltipItem item in this.m_items)
            {
                if (index >= m_firstVisibleItemIndex && index <= lastVisibleItemIndex)
                {
                    item.SetValueChangedHandler(new ValueChangedCallback(this.OnValueChanged));
                }
                else
                {
                    item.SetValueChangedHandler(null);
                }
                index++;
            }
        }

        /// <summary>
        /// A changed value can change the widest value text, so the size is recomputed before
        /// repainting.
        /// </summary>
        private void OnValueChanged(IEsVariableTooltipItem item)
        {
            this.CalculateSize();
            this.Invalidate();
            // Note : We need not implement the rollout info update because we should not display
            //        the rollout info when backgound changed.
        }

        #region Size calculation

        /// <summary>
        /// Derives every layout rectangle and the window size from the items' measured text; all
        /// coordinates are client coordinates inside the frame.
        /// </summary>
        private void CalculateSize()
        {
            int nameAreaWidth = 0;
            int nameWidth = 0;
            int valueWidth = 0;

            bool bHasChildren = false;

            // Note : Set the max visible items count.
            this.m_numberVisibleItems = this.m_items.Count;

            bool showScrollBar = false;
            // Above the factory's maximum only that many rows are shown and the scroll areas are
            // laid out; 25 items with a maximum of 10 show 10 rows and let the first index run
            // from 0 to 15.
            if (this.m_numberVisibleItems > m_factory.MaxNumberVisibleItems)
            {
                this.m_numberVisibleItems = m_factory.MaxNumberVisibleItems;
                showScrollBar = true;
            }

            foreach (IEsVariableTooltipItem item in this.m_items)
            {
                Size s = TextRenderer.MeasureText(item.Name, m_factory.Font, new Size(int.MaxValue, int.MaxValue));
                // Every item overwrites the line height, so the value measured for the last item
                // is used for all rows.
                this.m_lineHeight = s.Height + 1;
                nameWidth = s.Width;

                if (nameWidth > nameAreaWidth)
                {
                    nameAreaWidth = nameWidth;
                }

                if (item.HasChildren)
                {
                    bHasChildren = true;
                }

                // When measuring, the unit is always appended after a space, even if it is empty.
                string value = item.Value + " " + item.Unit;
                valueWidth = TextRenderer.MeasureText(value, m_factory.Font).Width;

                if (valueWidth > m_maxValueLength)
                {
                    m_maxValueLength = valueWidth;
                }
            }

            // Rows are stacked with a grid gap between them, so with lineHeight 17, grid width 1
            // and 3 rows the row block is 18 * 3 - 1 = 53 pixels high.
            int allLinesHeight = (m_lineHeight + m_factory.GridLineWidth) * this.m_numberVisibleItems - m_factory.GridLineWidth;
            // top scroll item
            //   scroll up
            m_upperScrollbarArea = new Rectangle(m_factory.FrameBorderWidth, m_factory.FrameBorderWidth, 0, 0);
            if (showScrollBar)
            {
                // The upper area takes its fixed height only when scrolling is needed; otherwise
                // it stays zero-height at the frame corner and the rows start directly below the
                // frame.
                m_upperScrollbarArea.Height = m_factory.ScrollBarHeight;

                //   scroll down
                m_lowerScrollbarArea = new Rectangle(m_factory.FrameBorderWidth, m_upperScrollbarArea.Bottom + allLinesHeight, 0, m_factory.ScrollBarHeight);
            }

            // plus minus box      
            m_plusMinusArea = new Rectangle(m_factory.FrameBorderWidth, m_upperScrollbarArea.Bottom, 0, 0);
            if (bHasChildren)
            {
                // The plus/minus column gets the collapsed icon's width only when at least one
                // item has children; otherwise its zero width lets the name column start at the
                // frame.
                m_plusMinusArea.Width = m_factory.IconCollapsed.Width;
                m_plusMinusArea.Height = allLinesHeight;
                m_showPlusMinusArea = true;
            }

            // set the name display area
            m_nameArea = new Rectangle(m_plusMinusArea.Right, m_plusMinusArea.Top, nameAreaWidth, allLinesHeight);

            // splitbar location            
            m_splitbarPos.X = m_nameArea.Right;

            // value area
            m_valueArea = new Rectangle(m_splitbarPos.X + m_factory.SplitBarWidth, m_nameArea.Top, m_maxValueLength, allLinesHeight);

            // set the tooltip size
            this.Size = new Size(m_factory.FrameBorderWidth + m_plusMinusArea.Width + m_nameArea.Width + m_factory.SplitBarWidth + m_valueArea.Width + m_factory.FrameBorderWidth,
                m_factory.FrameBorderWidth + m_upperScrollbarArea.Height + allLinesHeight + m_lowerScrollbarArea.Height + m_factory.FrameBorderWidth);

            // Spans the full inner width, including the plus/minus column, and only the row block
            // vertically; HitTest uses it to tell rows from the frame. With frame 1, column 16,
            // names 80, splitter 2 and values 60 the window is 160 wide and this rectangle 158.
            m_displayRectangle = new Rectangle(m_factory.FrameBorderWidth, m_upperScrollbarArea.Bottom, Width - 2 * m_factory.FrameBorderWidth, m_nameArea.Height);

            // The scroll areas get their width only now because Width depends on the column widths
            // computed above.
            m_upperScrollbarArea.Width = m_displayRectangle.Width;
            m_lowerScrollbarArea.Width = m_displayRectangle.Width;
        }

        #endregion

        #region Event handler
        /// <summary>
        /// Losing focus on the root's owner closes the whole chain through Dispose.
        /// </summary>
        private void TopOwnerLostFocus(object sender, EventArgs e)
        {
            Dispose();
        }

        private void DoMouseMove(Point location)
        {
            // Driven both by this control's own mouse moves and by the filter's forwarding;
            // handles auto-scroll, closing, highlight, the rollout tip and drag-to-watch in that
            // order.
            HittestInfo hit = this.HitTest(location);

            if (hit.Location != HitTestLocations.BottomScrollBar && hit.Location != HitTestLocations.TopScrollBar)
            {
                // Moving off both scroll areas stops any held auto-scroll.
                this.KillScrollTimer();
            }

            if (hit.Location == HitTestLocations.OutOfBounds && hit.Location != HitTestLocations.RolloutTip)
            {
                // Leaving the capture region closes this tooltip; for a child this also clears the
                // parent's child reference, so the next forwarded move reaches the parent.
                this.Dispose();
                return;
            }
            IEsVariableTooltipItem item = hit.Item;

            if (!ReferenceEquals(m_highlightedItem, item))
            {
                m_highlightedItem = item;
                Invalidate();
            }

            // Client-coordinate top of the hovered row, used for the rollout tip and the watch
            // placement; for hits without a line it is the first row's top.
            int top = this.m_displayRectangle.Y + hit.LineNumber * (this.m_lineHeight + m_factory.GridLineWidth);

            // The rollout area is grown by 5 pixels in height before testing, so small movements
            // at its lower edge do not close the tip.
            if (m_dummyControlForRollout != null && hit.Location != HitTestLocations.RolloutTip)
            {
                // Enlarge the rollout area a little before testing whether the mouse left it.
                Rectangle hight = m_dummyControlForRollout.Bounds;
                hight.Height = hight.Height + 5;
                if (!hight.Contains(location))
                {
                    DeleteRolloutTip();
                }
            }

            // A rollout tip is opened only over a value cell whose item carries error info, and
            // only when none is shown yet.
            if (hit.Location == HitTestLocations.Value && m_dummyControlForRollout == null && item.ErrorInfo != null)
            {
                Rectangle r = new Rectangle(m_valueArea.Left, top, m_valueArea.Width, m_lineHeight);
                CreateRolloutTip(item, r);
            }

            if (hit.Item == null)
            {
                m_dragBoxFromMouseDown = Rectangle.Empty;
            }

            // Leaving the drag box after a left press on a row starts a variable watch for that
            // row's item, placed in screen coordinates right of the plus/minus column at the row's
            // top; the box is then cleared so one press creates one watch.
            if (this.m_dragBoxFromMouseDown != Rectangle.Empty &&
                !this.m_dragBoxFromMouseDown.Contains(location.X, location.Y))
            {
                Point rightTooltipLocation = new Point(m_plusMinusArea.Right, top);
                m_factory.CreateVariableWatch(hit.Item.GetWatchItem(), PointToScreen(rightTooltipLocation));

                m_dragBoxFromMouseDown = Rectangle.Empty;
            }
        }

        private void CreateRolloutTip(IEsVariableTooltipItem item, Rectangle itemValueArea)
        {
            m_dummyControlForRollout = new DummyControl(this, itemValueArea);

            // Any previously registered RolloutInfo is unregistered before a new one, built from
            // the item's error description and state, replaces it.
            if (m_rolloutInfo != null)
            {
                m_HelpProvider.Unregister(m_rolloutInfo);
            }

            m_rolloutInfo = new Siemens.Automation.UI.Controls.RolloutInfo(item.ErrorInfo.ErrorDescription, item.ErrorInfo.ErrorState);
            m_rolloutInfo.ShowRollOutTip(m_dummyControlForRollout);

            m_HelpProvider.Register(m_rolloutInfo);
        }

        /// <summary>
        /// Skips whatever is already null, so it can be called repeatedly, as scrolling and Dispose
        /// do.
        /// </summary>
        private void DeleteRolloutTip()
        {
            if (m_rolloutInfo != null)
            {
                m_HelpProvider.Unregister(m_rolloutInfo);
                m_rolloutInfo = null;
            }

            if (m_dummyControlForRollout != null)
            {
                m_dummyControlForRollout.Dispose();
                m_dummyControlForRollout = null;
            }
        }

#region Scroll Functions
        /// <summary>
        /// Starts auto-repeat in the given direction with a 500 ms first delay; the first repeated
        /// step in DoScrollUp or DoScrollDown shortens the interval to 100 ms.
        /// </summary>
        private void CreateScrollTimer(ScrollDirection scrollDirection)
        {
            s_scrollDirection = scrollDirection;

            s_scrollTimer = new Timer();
            s_scrollTimer.Interval = 500;
            s_scrollTimer.Tick += new EventHandler(this.ScrollTimerHandler);
            s_scrollTimer.Start();
        }

        /// <summary>
        /// Disposing the Timer stops it; the field is nulled so later scroll steps no longer change
        /// its interval.
        /// </summary>
        private void KillScrollTimer()
        {
            if (s_scrollTimer != null)
            {
                s_scrollTimer.Dispose();
                s_scrollTimer = null;
            }
        }

        private void ScrollTimerHandler(object sender, EventArgs e)
        {
            if (s_scrollDirection == ScrollDirection.Up)
            {
                this.DoScrollUp(false);
            }
            else
            {
                this.DoScrollDown(false);
            }
        }

        /// <summary>
        /// Moves the view one row toward the first item; at index 0 it stops any auto-scroll and
        /// still returns true, so the wheel handler does not close the tooltip.
        /// </summary>
        private bool DoScrollDown(bool setHighlightItem)
        {
            if (m_firstVisibleItemIndex == 0)
            {
                KillScrollTimer();
                return true;    // prevent ending Tooltip when scroll up beyond last item, then scroll down                
            }

            if (s_scrollTimer != null)
            {
                s_scrollTimer.Interval = 100;
            }

            // The visible range changes, so callbacks move to the new rows and any rollout tip
            // placed on the old row position is removed.
            m_firstVisibleItemIndex--;
            this.UpdateItemsVisibility();
            if (setHighlightItem)
            {
                // After a wheel step the row under the cursor holds a different item, so the
                // highlight is recomputed.
                this.SetHighlightedItem();
            }

            this.DeleteRolloutTip();
            this.Invalidate();
            return true;
        }

        private void DoScrollUp(bool setHighlightItem)
        {
            // Moves the view one row toward the last item and stops when the first index plus the
            // visible count equals the item count, e.g. 15 + 10 = 25 for 25 items, also killing
            // the timer.
            int lastVisibleItemIndex = m_firstVisibleItemIndex + m_numberVisibleItems;
            if (lastVisibleItemIndex == m_items.Count)
            {
                KillScrollTimer();
                return;
            }

            if (s_scrollTimer != null)
            {
                s_scrollTimer.Interval = 100;
            }

            m_firstVisibleItemIndex++;
            this.UpdateItemsVisibility();
            if (setHighlightItem)
            {
                this.SetHighlightedItem();
            }

            this.DeleteRolloutTip();
            this.Invalidate();
        }

        /// <summary>
        /// Recomputes the highlighted item from the current cursor position; callers repaint
        /// afterwards.
        /// </summary>
        private void SetHighlightedItem()
        {
            Point p = this.PointToClient(Cursor.Position);
            HittestInfo hit = this.HitTest(p);
            m_highlightedItem = hit.Item;
        }

        private bool HandleScrollUp()
        {
            Point p = this.PointToClient(Cursor.Position);
            HittestInfo hit = this.HitTest(p);

            // The wheel counts only over a row or over the lower scroll area; a false result makes
            // the filter close the chain, while reaching the last item still returns true.
            if (hit.Item == null && hit.Location != HitTestLocations.BottomScrollBar)
            {
                return false;
            }
 
            this.DoScrollUp(true);
            return true;
        }

        private bool HandleScrollDown()
        {
            Point p = this.PointToClient(Cursor.Position);
            HittestInfo hit = this.HitTest(p);

            // Same rule for earlier items, accepting the upper scroll area instead.
            if (hit.Item == null && hit.Location != HitTestLocations.TopScrollBar)
            {
                return false;
            }
 
            this.DoScrollDown(true);
            return true;
        }
#endregion
        /// <summary>
        /// Runs when the child is disposed by any route; clears the open-child state and repaints
        /// to restore the collapsed icon and the active highlight.
        /// </summary>
        private void m_childTooltip_Disposed(object sender, EventArgs e)
        {
            m_childTooltip = null;
            m_poppedUpItem = null;
            Invalidate();

        }
        #endregion

        /// <summary>
        /// Classifies a client point in a fixed order: rollout tip window, outside the capture
        /// region, scroll areas, row index, then column; only the row-based results carry an item
        /// and a line number.
        /// </summary>
        private HittestInfo HitTest(Point point)
        {
            HittestInfo hit;
            IEsVariableTooltipItem hitItem;

            // pClient holds the point in screen coordinates, which Bounds, m_ownerItemRect and
            // WindowFromPoint all use.
            Point pClient = this.PointToScreen(point);

            // hittest in rollout tip window
            if (m_dummyControlForRollout != null)
            {
                IntPtr hwnd = UnsafeNativeMethods.WindowFromPoint(pClient);
                Control ctrl = Control.FromHandle(hwnd);
                if (ctrl != null)
                {
                    // The native window under the point is matched by its .NET type name, so a
                    // point over the rollout tip counts as inside even though it lies outside this
                    // window.
                    if (ctrl.GetType().FullName == "Siemens.Automation.UI.Controls.RollOutTipWindow")
                    {
                        return new HittestInfo(HitTestLocations.RolloutTip);
                    }
                }
            }

            // hittest tooltips
            if (!this.Bounds.Contains(pClient))
            {
                // Outside this window, a point still counts as in range inside a region from
                // MouseCaptureOffset left of the owner row to MouseCaptureOffset beyond this
                // tooltip's right and bottom edges, starting at the owner row's top, which covers
                // the path from a parent row into a child.
                int x = m_ownerItemRect.X - m_factory.MouseCaptureOffset;   // the max right pos of mouse x
                int width = (this.Right + m_factory.MouseCaptureOffset) - x;
                int height = (this.Bottom + m_factory.MouseCaptureOffset) - m_ownerItemRect.Y;

                Rectangle r = new Rectangle(x, m_ownerItemRect.Y, width, height);
                // For the first tooltip the region is only the owner row's height, from its left
                // edge to this tooltip's right edge plus the offset.
                if (this == this.m_factory.FirstTooltip)
                {
                    r = new Rectangle(m_ownerItemRect.X, m_ownerItemRect.Y, (this.Right + m_factory.MouseCaptureOffset) - m_ownerItemRect.X, m_ownerItemRect.Height);
                }
                if (!r.Contains(pClient))
                {
                    hit = new HittestInfo(HitTestLocations.OutOfBounds);
                    return hit;
                }
            }

            //Scroll UP
            if (this.m_upperScrollbarArea.Contains(point))
            {
                hit = new HittestInfo(HitTestLocations.TopScrollBar);
                return hit;
            }

            //Scroll DOWN
            if (this.m_lowerScrollbarArea.Contains(point))
            {
                hit = new HittestInfo(HitTestLocations.BottomScrollBar);
                return hit;
            }

            // Row index from the distance below the upper scroll area: with lineHeight 17 and grid
            // 1, a point 40 pixels down gives 40 / 18 = 2, the third visible row; the remainder
            // decides whether the point falls in the grid gap.
            int pos = (point.Y - this.m_upperScrollbarArea.Bottom) / (m_lineHeight + m_factory.GridLineWidth);
            bool bLine = ((point.Y - this.m_upperScrollbarArea.Bottom) % (m_lineHeight + m_factory.GridLineWidth)) > m_lineHeight;           

            if (!this.m_displayRectangle.Contains(point))
            {
                // Points outside the display rectangle but level with a visible row, such as on
                // the left or right frame, still report that row's item as OutsideClientArea.
                if (point.Y > 0 && pos >= 0 && pos < this.m_numberVisibleItems)
                {
                    hitItem = this.m_items[pos + m_firstVisibleItemIndex];
                    hit = new HittestInfo(HitTestLocations.OutsideClientArea, hitItem, pos);
                    return hit;
                }
                else
                {
                    hit = new HittestInfo(HitTestLocations.None);
                    return hit;
                }
            }

            // Inside the display rectangle but below the last visible row, nothing is hit.
            if (pos >= this.m_numberVisibleItems)
            {
                hit = new HittestInfo(HitTestLocations.None);
                return hit;
            }

            // if the hittest is between lines
            if (bLine)
            {
                hit = new HittestInfo(HitTestLocations.None);                
                return hit;
            }

            // pos counts from the top of the view, so the first visible index is added to reach
            // the item.
            hitItem = this.m_items[pos + m_firstVisibleItemIndex];

            if (this.m_plusMinusArea.Contains(point))
            {
                hit = new HittestInfo(HitTestLocations.PlusMinus, hitItem, pos);
                return hit;
            }
            else if (this.m_nameArea.Contains(point))
            {
                hit = new HittestInfo(HitTestLocations.Name, hitItem, pos);
                return hit;
            }
            else if (this.m_valueArea.Contains(point))
            {
                hit = new HittestInfo(HitTestLocations.Value, hitItem, pos);
                return hit;
            }
            else
            {
                // A point in the row but in no column, such as on the splitter, returns None yet
                // keeps the item, so DoMouseMove still highlights the row.
                hit = new HittestInfo(HitTestLocations.None, hitItem, pos);
                return hit;
            }
        }

        /// <summary>
        /// Implement the show transparent engine.
        /// </summary>
        /// <param name="showTransparent">A value indicating if we should show transparent.</param>
        private void ShowTransparent(bool showTransparent)
        {
            if (showTransparent)
            {
                // With the Win32 LWA_ALPHA flag (2) the whole window is drawn at alpha 50 of 255
                // when transparent and fully opaque otherwise.
                UnsafeNativeMethods.SetLayeredWindowAttributes(this.Handle, 0, 50, 2);
            }
            else
            {
                UnsafeNativeMethods.SetLayeredWindowAttributes(this.Handle, 0, 255, 2);
            }

            // Applied down the chain so every nested tooltip matches.
            if (this.m_childTooltip != null)
            {
                this.m_childTooltip.ShowTransparent(showTransparent);
            }
        }

        #region RolloutInfo DummyControl
        /// <summary>
        /// Dummycontrolclass for use with the RolloutInfo feature in the variables Dropdown of the TIA ES Adapter.
        /// </summary>
        private class DummyControl : Control, IControlRollOutTipSupport
        {
            /// <summary>
            /// Holds the rollout support object that the rollout code assigns through
            /// IControlRollOutTipSupport.
            /// </summary>
            private ControlRollOutTipSupport m_rolloutTipSupport;

            /// <summary>
            /// Created as a child of the tooltip at the value cell's client bounds, with empty
            /// text.
            /// </summary>
            public DummyControl(Control parent, Rectangle bounds)
                : base(parent, string.Empty, // text
                bounds.Left, bounds.Top, bounds.Width, bounds.Height)
            {
                // A transparent background lets the value cell painted by the tooltip show
                // through.
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                BackColor = Color.Transparent;
            }

            /// <summary>
            /// Answering HTTRANSPARENT (-1) passes mouse hit-testing through to the tooltip
            /// beneath, so the tooltip's own mouse handling keeps working over the value cell.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                // WM_NCHITTEST (use by ToolTip to detect whether the Mouse is over the ToolTip control
                if (m.Msg == 0x0084)
                {
                    // make the control transparent for mouse pointer handling
                    m.Result = new IntPtr(-1);
                    return;
                }
                base.WndProc(ref m);
            }

            #region IControlRollOutTipSupport Members

            ControlRollOutTipSupport IControlRollOutTipSupport.ControlRollOutTipSupport
            {
                get{ return m_rolloutTipSupport; }
                set{ m_rolloutTipSupport = value; }
            }

            #endregion
        }
        #endregion
    }
}
