/*
 * Shows one watched variable as a small, draggable, topmost popup with a name column and a value
 * column, and repaints it when the item reports a new value. The constructor lays the popup out
 * with CalculateSize, hooks the item's value-changed callback and subscribes to a timer shared by
 * every instance; Dispose undoes both and disposes the item. Mouse moves go through HitTest, which
 * drives the highlight and an error rollout tip anchored on a transparent child control over the
 * value line. When a user environment variable allows it, clicking the value opens an inline text
 * box whose Enter key writes the text back through SetValue, while Escape or Delete on the popup
 * disposes it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.CommonServices.Preferences;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;   // For ErrorState
using Siemens.Automation.UI.Controls;
using Siemens.Automation.Win32;
using Siemens.Automation.UI.Theming;

using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using TextBox = Siemens.Automation.UI.Controls.TextBox;

#endregion

namespace Siemens.Welrator.FunctionCharts.Editor {
    #region EsVariableWatch

    /// <summary>
    /// A top-level popup control. The layout fields are computed together by CalculateSize and read
    /// by both painting and hit testing, so changing one geometry field needs matching changes in
    /// the others.
    /// </summary>
    sealed internal class EsVariableWatch : Control {
        #region DummyControl

        /// <summary>
        /// Invisible child placed over a value line to serve as the anchor that a RolloutInfo
        /// attaches its tip to; it stores the ControlRollOutTipSupport the interface asks for in a
        /// plain field.
        /// </summary>
        class DummyControl : Control, IControlRollOutTipSupport {
            private const int WM_NCHITTEST = 0x0084;
            private const int HTTRANSPARENT = -1;

            ControlRollOutTipSupport m_rolloutTipSupport;

            /// <summary>
            /// Created as a child of the watch at a rectangle in the parent's client coordinates,
            /// with a transparent background so the value painted by the parent stays visible
            /// beneath it.
            /// </summary>
            public DummyControl(Control parent, Rectangle bounds) 
                : base(parent, string.Empty, bounds.Left, bounds.Top, bounds.Width, bounds.Height) {
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
            }

            /// <summary>
            /// Answering every non-client hit-test message with HTTRANSPARENT lets the mouse fall
            /// through to the watch window below, so hovering and clicking the value still reach
            /// EsVariableWatch while the anchor covers it.
            /// </summary>
            protected override void WndProc(ref Message m) {
                if (m.Msg==WM_NCHITTEST) {
                    m.Result = (IntPtr)HTTRANSPARENT;
                    return;
                }

                base.WndProc (ref m);
            }

            #region IControlRollOutTipSupport Members
            ControlRollOutTipSupport IControlRollOutTipSupport.ControlRollOutTipSupport {
                get { return this.m_rolloutTipSupport; }
                set { this.m_rolloutTipSupport = value; }
            }
            #endregion
        }

        #endregion

        #region EnumHitTestLocations

        /// <summary>
        /// Each member is a separate bit, but HitTest returns exactly one per result and callers
        /// compare with ==, so no combined values occur here.
        /// </summary>
        [Flags]
        private enum HitTestLocations {
            None = 0x0000,
            Image = 0x0001,  //! This bit is actually not used any more. It was used when an image was displayed for every line in the tooltip
            Name = 0x0002,
            Value = 0x0004,
            PlusMinus = 0x0008,
            TopScrollBar = 0x0010,
            BottomScrollBar = 0x0020,
            OutsideClientArea = 0x0040,
            OutOfBounds = 0x0080,
            RolloutTip = 0x0100
        }

        #endregion

        #region HittestInfo

        /// <summary>
        /// Immutable result of HitTest: the region that was hit and, when the point lies on a line,
        /// the item and zero-based line number used to compute that line's rectangle.
        /// </summary>
        private class HittestInfo {
            private IEsVariableTooltipItem m_hitItem;
            private HitTestLocations m_location;
            private int m_lineNumber;

            public IEsVariableTooltipItem Item {
                get{ return this.m_hitItem;}
            }

            public HitTestLocations Location {
                get{ return this.m_location;}
            }

            public int LineNumber {
                get{ return this.m_lineNumber;}
            }


            /// <summary>
            /// Used for results with no line: Item stays null and LineNumber keeps its default 0,
            /// so callers must check Location before using either.
            /// </summary>
            public HittestInfo(HitTestLocations location ) {
                this.m_location = location;
                this.m_hitItem = null;
            }

            public HittestInfo(HitTestLocations location, IEsVariableTooltipItem hitItem, int lineNumber) {
                this.m_location = location;
                this.m_hitItem = hitItem;
                this.m_lineNumber = lineNumber;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// location is a screen position, since the control is made top level below.
        /// </summary>
        internal EsVariableWatch(EsVariableTooltipFactory factory, IEsVariableTooltipItem item, Point location) {
            this.m_factory = factory;

            this.Location = location;
            this.m_item = item;

            this.m_childTooltip = null;
            // Offset from cursor to window origin: a window at (100,200) with the cursor at
            // (130,210) gives (-30,-10), which OnMouseMove adds to the cursor while dragging.
            this.m_distanceFromCursor = location - new Size(Control.MousePosition);

            this.SetTopLevel(true);
            UpdateStyles();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            DoubleBuffered = true;  // Enable double buffering

            // Needs m_factory and m_item, assigned above, to measure the text and set Size.
            CalculateSize();

            // The item calls OnValueChanged on each new value; Dispose clears this callback before
            // disposing the item.
            item.SetValueChangedHandler(this.OnValueChanged);

            // m_showTransparent is still false at this point, so the window starts fully opaque;
            // reading Handle inside ShowTransparent creates the native window if it does not exist
            // yet.
            this.ShowTransparent(this.m_showTransparent);

            // The timer is static: the first instance creates it and starts it with a 100 ms
            // interval, it is never recreated, and every instance adds its own tick handler.
            if (s_FadeValueTimer == null) {
                s_FadeValueTimer = new Timer();
                s_FadeValueTimer.Interval = 100;
                s_FadeValueTimer.Start();
            }
            s_FadeValueTimer.Tick += FadeValueTimerHandler;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases everything this control holds: its handler on the shared timer, the watched
        /// item, the rollout anchor and any open text box.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Without this the static timer would keep calling into a disposed control on
                // every tick.
                s_FadeValueTimer.Tick -= FadeValueTimerHandler;

                if (this.m_item != null) {
                    // The callback is detached before disposal, so no value change can arrive at
                    // this control halfway through teardown.
                    this.m_item.SetValueChangedHandler(null);
                    ((IDisposable)this.m_item).Dispose();
                    this.m_item = null;
                }

                DeleteRolloutTip();

                if (this.m_textBox != null) {
                    this.m_textBox.Dispose();
                    this.m_textBox = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the area inside the frame border computed by CalculateSize instead of the base
        /// client rectangle; OnPaint and HitTest use it for line positions.
        /// </summary>
        public override Rectangle DisplayRectangle {
            get { return m_displayRectangle; }
        }

        #endregion

        #region Methods

        public override string ToString() {
            return "EsVariableTooltip " + ((this.m_item != null) ? this.m_item.Name : "");
        }

        /// <summary>
        /// The base style is replaced, not combined: WS_POPUP gives a caption-less top-level
        /// window, WS_EX_TOOLWINDOW keeps it off the taskbar, WS_EX_TOPMOST keeps it above normal
        /// windows and WS_EX_LAYERED is required for the alpha set in ShowTransparent.
        /// </summary>
        protected override CreateParams CreateParams{
            get{
                CreateParams createParams = base.CreateParams;
                createParams.Style = unchecked((int)WS_POPUP);
                createParams.ExStyle = WS_EX_TOOLWINDOW | WS_EX_TOPMOST | WS_EX_LAYERED;
                return createParams;
            }
        }


        /// <summary>
        /// Dragging with the left button moves the window so that it keeps the offset captured at
        /// mouse-down; hit testing and highlighting then run on every move, dragged or not.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (e.Button==MouseButtons.Left) {
                Point newPosition = PointToScreen(e.Location);
                newPosition.Offset(this.m_distanceFromCursor);
                this.Location = newPosition;
            }

            base.OnMouseMove (e);

            DoMouseMove(e.Location);
        }

        /// <summary>
        /// Captures the window-to-cursor offset at the start of each press so that a drag continues
        /// from where the window currently is.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            this.m_distanceFromCursor = this.Location - new Size(Control.MousePosition);

            base.OnMouseDown (e);
        }

        /// <summary>
        /// Clears the highlight; Invalidate(true) also repaints child controls such as the text
        /// box.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) {
            this.m_highlightedItem = null;
            this.Invalidate(true);

            base.OnMouseLeave (e);
        }

        /// <summary>
        /// Inline editing is off unless the user-level environment variable CFC_VariableWatch holds
        /// exactly the value compared here; otherwise the click returns early and base.OnMouseClick
        /// is not called.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e) {
            string str = Environment.GetEnvironmentVariable("CFC_VariableWatch", EnvironmentVariableTarget.User);

            if ((str == null) || (str != "42")) {
                return;
            }

            // When clicking edits value of watched variable
            HittestInfo hit = HitTest(e.Location);

            // A click outside the value area while editing discards the edit; resetting
            // m_maxValueLength to 0 lets CalculateSize shrink the value column back to the item's
            // own text.
            if ((this.m_textBox != null) && (hit.Location != HitTestLocations.Value)) {
                DeleteTextBox();
                this.m_maxValueLength = 0;
                CalculateSize();
                this.Invalidate(true);
            } else if ((this.m_textBox == null) && (hit.Location == HitTestLocations.Value)) {
                int y = m_displayRectangle.Y + hit.LineNumber * (this.m_lineHeight + this.m_factory.GridLineWidth);
                Rectangle itemValueArea = new Rectangle(this.m_valueArea.Left, y, this.m_valueArea.Width, this.m_lineHeight);
                CreateTextBox(hit.Item, itemValueArea);
            }

            base.OnMouseClick (e);
        }

        /// <summary>
        /// Builds a borderless text box over the given value line. It is seeded with the item's
        /// current value and colored for its error state, and it takes focus with all text
        /// selected, so typing replaces the value.
        /// </summary>
        private void CreateTextBox(IEsVariableTooltipItem iEsVariableTooltipItem, Rectangle itemValueArea) {
            // Remove rollout first. For rollup new textbox will be created.
            DeleteRolloutTip();

            this.m_textBox = new TextBox();
            this.m_textBox.Parent = this;
            this.m_textBox.Multiline = false;
            this.m_textBox.Font = m_factory.Font;
            this.m_textBox.Bounds = itemValueArea;
            //! On Windows 8.1 x64 a white border of 2 pixels was visible on the left side of the text box
            //! when setting a transparent border color. It could only be removed by positioning the text box
            //! 2 pixels inside the grid control and making it 2 pixels smaller and also setting the border color.
            this.m_textBox.ClientSize = new Size(this.m_textBox.ClientSize.Width - textBoxOffset, this.m_textBox.ClientSize.Height);
            this.m_textBox.Location = new Point(this.m_textBox.Location.X + textBoxOffset, this.m_textBox.Location.Y);
            this.m_textBox.BorderStyle = BorderStyle.None;
            this.m_textBox.BackColor = m_factory.GetBackgroundColor(iEsVariableTooltipItem.ErrorInfo);
            this.m_textBox.Text = iEsVariableTooltipItem.Value;
            this.m_textBox.ContextMenu = new ContextMenu();        // Remove the context menu to prevent the user from cutt and pasting.
            this.m_textBox.KeyPress += new KeyPressEventHandler(this.m_textBox_KeyPress);

            this.m_textBox.Show();
            this.m_textBox.Focus();
            this.m_textBox.SelectAll();

            // A fresh no-error info makes OnPaint draw the value background normally until Enter
            // reports an error.
            this.m_textBoxErrorInfo = new FunctionCharts.Logic.Common.ErrorInfo(String.Empty, ErrorState.None);
        }

        /// <summary>
        /// Disposes m_textBox without a null check, so callers must ensure it exists; the stored
        /// error text and state are cleared, but callers still reset m_maxValueLength and call
        /// CalculateSize themselves.
        /// </summary>
        private void DeleteTextBox() {
            this.m_textBox.Dispose();
            this.m_textBox = null;
            this.m_textBoxErrorInfo.ErrorDescription = String.Empty;
            this.m_textBoxErrorInfo.ErrorState = ErrorState.None;
            DeleteRolloutTip();
        }

        /// <summary>
        /// Keys typed in the editor: Escape drops the edit, Enter commits it, and any other key may
        /// widen the box and the popup.
        /// </summary>
        void m_textBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == (char)27) { // User pressed ESC. Delte textbox and restore previous value.
                DeleteTextBox();
                this.m_maxValueLength = 0;
                CalculateSize();
                this.Invalidate();
                return;
            }

            if (e.KeyChar == (char)13) { // User pressed the return key which means that he confirms the value.
                // SetValue returns the outcome; the layout is recomputed before the error
                // handling, so the popup fits the committed value.
                IErrorInfo info = this.m_item.SetValue(this.m_textBox.Text);
                this.m_maxValueLength = 0;
                CalculateSize();
                this.Invalidate(true);

                // On failure the text box stays open for correction: its background takes the
                // error color, OnPaint shows this error info, and a rollout tip built from the
                // item's ErrorInfo appears on the line.
                if (info.ErrorState != ErrorState.None) {
                    this.m_textBox.BackColor = this.m_factory.GetBackgroundColor(info);
                    this.m_textBoxErrorInfo = info;
                    // Uses the display top directly, since the popup shows a single line.
                    int y = m_displayRectangle.Y;
                    Rectangle itemValueArea = new Rectangle(this.m_valueArea.Left, y, this.m_valueArea.Width, this.m_lineHeight);
                    CreateRolloutTip(this.m_item, itemValueArea);
                }
                else {
                    DeleteTextBox();
                }

                return;
            }   

            // Resize text box to fit text
            Size preferredSize = this.m_textBox.GetPreferredSize(new Size(10,10));
            // Only grows: when the preferred width exceeds the client width, the box is resized
            // and CalculateSize widens the value column to the text box's text plus textBoxOffset.
            if (preferredSize.Width > this.m_textBox.ClientSize.Width) {
                this.m_textBox.ClientSize = preferredSize;
                CalculateSize();
                this.Invalidate(true);
            }
        }


        /// <summary>
        /// Escape or Delete while the popup itself has focus disposes it, and with it the watched
        /// item.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) {
            if ((e.KeyCode == Keys.Escape) || (e.KeyCode == Keys.Delete)) {
                this.Dispose();
            }

            base.OnKeyDown (e);
        }

        /// <summary>
        /// Paints the frame, then the single line: highlight, name, value on its error-dependent
        /// background, then the vertical split bar and, for the Siemens schemes, the horizontal
        /// grid lines.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {

            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid,
                                                                 m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid,
                                                                 m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid,
                                                                 m_factory.FrameBorderColor, m_factory.FrameBorderWidth, ButtonBorderStyle.Solid);
                                            
            Theme theme = ThemeManager.Instance.GetTheme();
            Brush brush = theme.Brush.White;
            e.Graphics.FillRectangle(brush, this.m_plusMinusArea);   // Fill plus/minus button
            e.Graphics.FillRectangle(this.m_factory.BackgroundBrush, this.m_nameArea);   // Fill name area

            
            int y = this.m_displayRectangle.Top;
            // The line is highlighted while DoMouseMove has stored the hovered item, because
            // HitTest returns m_item for any hit on the line.
            if (this.m_highlightedItem == this.m_item) {    // Render highlight
                // The Siemens schemes fill only the name cell; other schemes fill the whole row,
                // inset by one pixel. A non-null m_childTooltip switches to the inactive brush.
                if ( (this.m_factory.Scheme == EsVariableTooltip.Scheme.Siemens) ||
                     (this.m_factory.Scheme == EsVariableTooltip.Scheme.SiemensOnline) ) {
                    if (this.m_childTooltip!= null){
                        e.Graphics.FillRectangle(
                            this.m_factory.InactiveHighlightBrush, 
                            this.m_nameArea.X, y, this.m_nameArea.Width, this.m_lineHeight
                            );
                    }
                    else {
                        e.Graphics.FillRectangle(
                            this.m_factory.HighlightBrush, 
                            this.m_nameArea.X, y, this.m_nameArea.Width, this.m_lineHeight
                            );
                    }
                }
                else {
                    if (this.m_childTooltip!= null){
                        // The width spans the name area, grid line and value area, minus 1 for the
                        // left inset; the height loses 2 for the top and bottom insets.
                        e.Graphics.FillRectangle(
                            this.m_factory.InactiveHighlightBrush, 
                            this.m_nameArea.X + 1, y + 1, this.m_nameArea.Width+this.m_factory.GridLineWidth+this.m_valueArea.Width-1,
                            this.m_lineHeight - 2
                            );
                    }
                    else {
                        e.Graphics.FillRectangle(
                            this.m_factory.HighlightBrush, 
                            this.m_nameArea.X + 1, y + 1, this.m_nameArea.Width+this.m_factory.GridLineWidth+this.m_valueArea.Width-1,
                            this.m_lineHeight - 2
                            );
                    }
                }
            }


            // Paint Name
            if (this.m_highlightedItem == this.m_item) {
                // Highlighted names in the Siemens schemes use HighlightText against the highlight
                // fill; every other case uses ControlText.
                if( (this.m_factory.Scheme == EsVariableTooltip.Scheme.Siemens) ||
                     (this.m_factory.Scheme == EsVariableTooltip.Scheme.SiemensOnline)) {
                    e.Graphics.DrawString(this.m_item.Name, this.m_factory.Font, SystemBrushes.HighlightText, this.m_nameArea.X, y);
                }
                else{
                    e.Graphics.DrawString(this.m_item.Name, this.m_factory.Font, SystemBrushes.ControlText, this.m_nameArea.X, y);
                }
            }
            else{
                e.Graphics.DrawString(this.m_item.Name, this.m_factory.Font, SystemBrushes.ControlText, this.m_nameArea.X, y);
            }
            

            IErrorInfo errorInfoForValue = this.m_item.ErrorInfo;
            string stringForValue = this.m_item.Value;
            // The unit follows after a space only when it is non-empty, so value 12.5 with unit V
            // shows as "12.5 V".
            if (this.m_item.Unit != String.Empty) {
                stringForValue = stringForValue + " " +this.m_item.Unit;
            }

            // Also switches to m_textBoxErrorInfo, so while editing the background reflects the
            // last failed commit, not the item's state.
            if (this.m_textBox != null) {
                stringForValue = this.m_textBox.Text;    // TextBox running -> display text from TextBox
                errorInfoForValue = this.m_textBoxErrorInfo;
            }
                
            // Paint value
            e.Graphics.FillRectangle(this.m_factory.GetBackgroundBrush(errorInfoForValue), this.m_valueArea.X, y, this.m_valueArea.Width, this.m_lineHeight);
            e.Graphics.DrawString(stringForValue, this.m_factory.Font, SystemBrushes.ControlText, this.m_valueArea.X, y);


            // Advances y to the next line; the Siemens branch below resets it to the first line
            // boundary before drawing grid lines.
            y += this.m_lineHeight + this.m_factory.GridLineWidth;
            using (Pen gridPen = new Pen(Color.White, m_factory.SplitBarWidth)) {
                // The split bar is white while no child tooltip exists and uses the factory's
                // inactive grid color otherwise; both use SplitBarWidth.
                if (this.m_childTooltip == null) {
                    e.Graphics.DrawLine(gridPen, 
                        new Point(this.m_splitbarPos.X, this.DisplayRectangle.Top + 1), 
                        new Point(this.m_splitbarPos.X, this.DisplayRectangle.Bottom - 2));
                }
                else {
                    using (Pen vGridPen = new Pen(m_factory.InactiveVerticalGridColor, m_factory.SplitBarWidth)) {
                        e.Graphics.DrawLine(vGridPen,
                            new Point(this.m_splitbarPos.X, this.DisplayRectangle.Top + 1),
                            new Point(this.m_splitbarPos.X, this.DisplayRectangle.Bottom - 2));
                    }
                }

                if (       (this.m_factory.Scheme == EsVariableTooltip.Scheme.Siemens) ||
                           (this.m_factory.Scheme == EsVariableTooltip.Scheme.SiemensOnline)) {
                    y = this.m_displayRectangle.Top + this.m_lineHeight;
                    // Draws one line between each pair of rows, so with m_numberVisibleItems set
                    // to 1 by CalculateSize the loop draws nothing.
                    for (int lineCnt=1; lineCnt<this.m_numberVisibleItems; lineCnt++) {
                        e.Graphics.DrawLine(gridPen, 
                            new Point(this.DisplayRectangle.Left, y), 
                            new Point(this.DisplayRectangle.Right - 1, y));
                        y += this.m_lineHeight + this.m_factory.GridLineWidth;
                    }
                }   
            }
        }


        protected override void WndProc(ref Message m) {
            base.WndProc (ref m);
        }


        private void OnValueChanged(IEsVariableTooltipItem item) {
            if (this.m_textBox != null) {

                // User is changing the value in the text box. Discard new value from source.
                return;
            }

            // Only the bare value, without the unit, is measured here, and the layout is
            // recomputed only when it is wider than the current column, so this path grows the
            // popup but never shrinks it.
            int width = TextRenderer.MeasureText(item.Value, this.m_factory.Font).Width; 
            if (width > this.m_maxValueLength) {
                CalculateSize();
            }

            // Restarting the shared timer moves its next tick to 100 ms after the latest change,
            // when FadeValueTimerHandler clears the flag and repaints once more; because the timer
            // is shared, this also delays ticks for every other instance.
            this.newValueUpdate = true;
            this.Invalidate();
            if (s_FadeValueTimer != null) {
                s_FadeValueTimer.Stop();
                s_FadeValueTimer.Start();
            }
        }

        /// <summary>
        /// Runs on every tick of the shared timer, but only an instance with a pending update
        /// repaints, and only once per update.
        /// </summary>
        private void FadeValueTimerHandler(object sender, EventArgs e) {
            if (newValueUpdate) {
                newValueUpdate = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Derives the whole layout from text sizes. With FrameBorderWidth 1, GridLineWidth 1,
        /// SplitBarWidth 1, name text 40x16 and a value column of 60, this gives line height 17,
        /// name area (1,1,40,17), split bar x 41, value area (42,1,60,17), size 103x19 and display
        /// rectangle (1,1,101,17).
        /// </summary>
        private void CalculateSize() {
            int maxNameLength = 0;
            int nameLength = 0;
            int valueLength = 0;

            this.m_numberVisibleItems = 1;

            // Measured against an unbounded size so the name is not wrapped; the line height is
            // the text height plus one.
            Size size = TextRenderer.MeasureText(this.m_item.Name, this.m_factory.Font, new Size(Int32.MaxValue, Int32.MaxValue));
            this.m_lineHeight = size.Height + 1;
            nameLength = size.Width;

            if (nameLength > maxNameLength) {
                maxNameLength = nameLength;
            }

            // Measures the value, a space and the unit, or the text box text while editing.
            string text = this.m_item.Value + " " + this.m_item.Unit;
            if (this.m_textBox != null) {
                text = this.m_textBox.Text;    // textbox active -> Use text of textbox for width calculation.
            }
            valueLength = TextRenderer.MeasureText(text, this.m_factory.Font).Width;
            // m_maxValueLength only grows here, and callers reset it to 0 to let the column
            // shrink; textBoxOffset is added only when the width grows while editing.
            if (valueLength > this.m_maxValueLength) {
                this.m_maxValueLength = valueLength;
                if (this.m_textBox != null) {
                    this.m_maxValueLength += textBoxOffset;     // Make space for the cursor so that it does not overlap the textbox rim.
                    valueLength += textBoxOffset;
                }
            }
            
            // The rows times (line height + grid width), minus the grid line after the last row.
            int totalLineHeight =  (this.m_lineHeight + this.m_factory.GridLineWidth) * this.m_numberVisibleItems - this.m_factory.GridLineWidth;
            this.m_nameArea = new Rectangle(this.m_factory.FrameBorderWidth, this.m_factory.FrameBorderWidth, maxNameLength, totalLineHeight);

            this.m_splitbarPos.X = this.m_nameArea.Right;

            this.m_valueArea = new Rectangle(this.m_splitbarPos.X + this.m_factory.SplitBarWidth, this.m_nameArea.Top, this.m_maxValueLength, totalLineHeight);

            this.Size = new Size(
                this.m_factory.FrameBorderWidth + this.m_nameArea.Width + this.m_factory.SplitBarWidth + this.m_valueArea.Width + this.m_factory.FrameBorderWidth,
                this.m_factory.FrameBorderWidth + totalLineHeight + m_factory.FrameBorderWidth
            );

            this.m_displayRectangle = new Rectangle(
                this.m_factory.FrameBorderWidth, this.m_factory.FrameBorderWidth,
                this.Width - 2*this.m_factory.FrameBorderWidth, this.m_nameArea.Height
                );
        }

        /// <summary>
        /// Handles hovering: when the pointer is out of bounds it removes the rollout and leaves.
        /// Otherwise it updates the highlight and shows or removes the error rollout for the value
        /// line.
        /// </summary>
        private void DoMouseMove(Point location) {
            HittestInfo hit = HitTest(location);
            if ((hit.Location == HitTestLocations.OutOfBounds) && (hit.Location != HitTestLocations.RolloutTip)) {
                DeleteRolloutTip();
                return;
            }

            IEsVariableTooltipItem item = hit.Item;

            if (this.m_highlightedItem != item) {
                this.m_highlightedItem = item;

                this.Invalidate(true);
            }

            // An existing rollout is kept while the pointer is on the tip window or inside the
            // anchor's bounds plus the margin below; leaving both removes it.
            if ((this.m_dummyControlForRollout != null) && (hit.Location != HitTestLocations.RolloutTip)) {
                Rectangle bounds = this.m_dummyControlForRollout.Bounds; 
                bounds.Height += 5;     // The rollout window has a margin below the text. Add this margin so that the cursor can enter this space.
                if (!bounds.Contains(location)) {
                    DeleteRolloutTip();
                }
            }

            // A rollout is created only on the value cell, only when none is shown, and only for
            // an error state other than None; item is non-null here because Value hits always
            // carry it.
            if ((hit.Location == HitTestLocations.Value) && (this.m_dummyControlForRollout == null) && (item.ErrorInfo != null) && (item.ErrorInfo.ErrorState != ErrorState.None)) {
                int y = m_displayRectangle.Y + hit.LineNumber * (m_lineHeight + m_factory.GridLineWidth);
                Rectangle itemValueArea = new Rectangle(this.m_valueArea.Left, y, this.m_valueArea.Width, this.m_lineHeight);
                CreateRolloutTip(item, itemValueArea);
            }
        }

        /// <summary>
        /// The anchor is a child of this control covering the value line, and the RolloutInfo shows
        /// the item's current error description and state on it.
        /// </summary>
        private void CreateRolloutTip(IEsVariableTooltipItem item, Rectangle itemValueArea) {
            this.m_dummyControlForRollout = new DummyControl(this, itemValueArea);
            this.m_rolloutInfo = new RolloutInfo(item.ErrorInfo.ErrorDescription, item.ErrorInfo.ErrorState);
            this.m_rolloutInfo.ShowRollOutTip(this.m_dummyControlForRollout);
        }

        /// <summary>
        /// Safe to call at any time: when no anchor exists, it only clears m_rolloutInfo.
        /// </summary>
        private void DeleteRolloutTip() {
            this.m_rolloutInfo = null;  // No dispose needed
            if (this.m_dummyControlForRollout != null) {
                this.m_dummyControlForRollout.Dispose();
                this.m_dummyControlForRollout = null;
            }
        }

        /// <summary>
        /// Classifies a client point. The window under the cursor is checked first for the rollout
        /// tip by its type name, then the point is tested for being out of bounds, then the line
        /// and cell are found.
        /// </summary>
        private HittestInfo HitTest(Point point) {
            Point screenPoint = PointToScreen(point);

            if (this.m_dummyControlForRollout != null) {
                IntPtr windowFromPointPtr = UnsafeNativeMethods.WindowFromPoint(screenPoint);
                Control control = Control.FromHandle(windowFromPointPtr);
                if (control != null) {
                    if(control.GetType().FullName == "Siemens.Automation.UI.Controls.RollOutTipWindow") {
                        return new HittestInfo(HitTestLocations.RolloutTip);
                    }
                }
             }



            // A point outside the popup counts as out of bounds only if it also misses a region
            // that starts at m_ownerItemRect's left and top and reaches the popup's screen right
            // and bottom, widened by MouseCaptureOffset to the left, right and bottom.
            if (!this.Bounds.Contains(screenPoint)) {
                int left = this.m_ownerItemRect.X - this.m_factory.MouseCaptureOffset;
                Rectangle rect = new Rectangle(left, 
                    this.m_ownerItemRect.Y, 
                    Right + this.m_factory.MouseCaptureOffset - left, 
                    Bottom + this.m_factory.MouseCaptureOffset - this.m_ownerItemRect.Y);
                if (!rect.Contains(screenPoint)) {
                    return new HittestInfo(HitTestLocations.OutOfBounds);
                }
            }

            int lineNumber = point.Y / (m_lineHeight + m_factory.GridLineWidth);
            bool isImtheSeparatorLine = ((point.Y % (m_lineHeight + +m_factory.GridLineWidth)) > this.m_lineHeight);

            // Points on the frame border still report the item, as OutsideClientArea, when they
            // are below the top edge and map to an existing line; any other such point is None.
            if (!this.m_displayRectangle.Contains(point)) {
                if ((point.Y > 0)  &&  (lineNumber >= 0)  &&  (lineNumber < this.m_numberVisibleItems) )  {
                    IEsVariableTooltipItem item = this.m_item;

                    return new HittestInfo(HitTestLocations.OutsideClientArea, item, lineNumber);
                }
                return new HittestInfo(HitTestLocations.None);
            }
            else {
                // Below the last row or on a separator nothing is hit; otherwise the cell is
                // chosen in the order plus/minus, name, value.
                if (lineNumber >= this.m_numberVisibleItems) {
                    return new HittestInfo(HitTestLocations.None);
                }

                if (isImtheSeparatorLine) {
                    return new HittestInfo(HitTestLocations.None);
                }

                IEsVariableTooltipItem hitItem = this.m_item;
                int y = lineNumber * (this.m_lineHeight + this.m_factory.GridLineWidth);

                if (this.m_plusMinusArea.Contains(point)) {
                    return new HittestInfo(HitTestLocations.PlusMinus, hitItem, lineNumber);
                }
                else if (this.m_nameArea.Contains(point)) {
                    return new HittestInfo(HitTestLocations.Name, hitItem, lineNumber);
                }
                else if (this.m_valueArea.Contains(point)) {
                    return new HittestInfo(HitTestLocations.Value, hitItem, lineNumber);
                }
                else {
                    return new HittestInfo(HitTestLocations.None, hitItem, lineNumber);
                }
            }
        }

        /// <summary>
        /// Sets the layered window's alpha with LWA_ALPHA: 50 of 255 when transparent, 255 for
        /// fully opaque. This depends on WS_EX_LAYERED from CreateParams, and the mode is stored
        /// afterwards.
        /// </summary>
        private void ShowTransparent(bool showTransparent) {
            if (showTransparent) {
                UnsafeNativeMethods.SetLayeredWindowAttributes(this.Handle, 0, 50, LWA_ALPHA);
            } else {
                UnsafeNativeMethods.SetLayeredWindowAttributes(this.Handle, 0, 255, LWA_ALPHA);
            }

            m_showTransparent = showTransparent;
        }
        #endregion

        #region Data Members

        /// <summary>
        /// Shared by all instances; created by the first constructor and kept afterwards, with each
        /// instance adding and removing its own handler.
        /// </summary>
        private static Timer s_FadeValueTimer;

        /// <summary>
        /// Pixels by which the text box is shifted right and narrowed, also added to the value
        /// column while editing.
        /// </summary>
        private const int textBoxOffset = 2;

        private EsVariableTooltipFactory   m_factory;
        /// <summary>
        /// Owned by this control: Dispose detaches it, disposes it and sets it to null.
        /// </summary>
        private IEsVariableTooltipItem     m_item;
        /// <summary>
        /// When non-null, painting switches the highlight and the split bar to inactive colors.
        /// </summary>
        private EsVariableTooltip          m_childTooltip;

        private IEsVariableTooltipItem     m_highlightedItem;       // Current highlighted item member.
        private RolloutInfo m_rolloutInfo;
        /// <summary>
        /// Non-null exactly while a rollout tip is shown; HitTest and DoMouseMove use it as that
        /// signal.
        /// </summary>
        private DummyControl m_dummyControlForRollout;

        /// <summary>
        /// Non-null while inline editing is active; painting, layout and value updates all behave
        /// differently then.
        /// </summary>
        private TextBox m_textBox;
        /// <summary>
        /// Error shown for the text being edited; replaced after a failed Enter and cleared when
        /// editing ends.
        /// </summary>
        IErrorInfo m_textBoxErrorInfo;

        private Rectangle   m_displayRectangle;      // Client area
        /// <summary>
        /// Screen-coordinate corner from which HitTest widens the area that still counts as inside.
        /// </summary>
        private Rectangle   m_ownerItemRect;

        private Rectangle   m_plusMinusArea;
        private Rectangle   m_nameArea; 
        private Rectangle   m_valueArea;

        private Point       m_splitbarPos;

        private int         m_lineHeight;            // Height of a tooltip item
        /// <summary>
        /// Width of the value column; it only grows, and callers reset it to 0 when it should be
        /// recomputed.
        /// </summary>
        private int         m_maxValueLength;

        /// <summary>
        /// Row count used by layout, painting and hit testing; CalculateSize sets it to 1.
        /// </summary>
        private int         m_numberVisibleItems;

        /// <summary>
        /// Last mode passed to ShowTransparent.
        /// </summary>
        private bool        m_showTransparent;

        /// <summary>
        /// Window location minus cursor position, in screen coordinates.
        /// </summary>
        private Point       m_distanceFromCursor;

        /// <summary>
        /// Set by OnValueChanged and cleared by the next timer tick, which then repaints.
        /// </summary>
        private bool        newValueUpdate;

        private const int   VK_CONTROL = 17;

        /// <summary>
        /// Win32 window style, extended style and layered-window flag values used by CreateParams
        /// and ShowTransparent.
        /// </summary>
        private const uint  WS_POPUP = 0x80000000;
        private const int   WS_EX_TOPMOST = 0x00000008;
        private const int   WS_EX_TOOLWINDOW = 0x00000080;
        private const int   WS_EX_LAYERED = 0x00080000;
        private const uint  LWA_ALPHA = 0x00000002;

        #endregion
    }

    #endregion
}
