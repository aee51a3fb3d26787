/*
 * A chart element that shows a block of text with optional background, frame and wallpaper image,
 * and lets the user select, move, resize and edit it. All its display values are read from the
 * attributes of an IELTextBlock logic object by Init, which runs once in the constructor and again
 * on every ObjectChanged event of that object. OnPaint draws the block and records in m_CutText
 * and m_ToolTipText whether the text did not fit. Resize writes new bounds only back into the
 * logic object's attributes, while the control's own Location and Size are taken from those
 * attributes whenever Init runs.
 */
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CommonGlobals;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// This class represents the logic behind a TextBlock
    /// </summary>
    class TextBlock : SfcControl, ISelectableObject
    {
        #region ISelectableObject Members

        /// <summary>
        /// Indicates, wether this component can recieve a selection
        /// </summary>
        public override bool Selectable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates, wether this component can be connected to another component
        /// </summary>
        public bool Connectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Ontains the String to Display.
        /// </summary>
        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        /// <summary>
        /// Identifies, wether this component can be deleted
        /// </summary>
        public bool Deletable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Flag used when this element is combined with others in a multi-selection
        /// </summary>
        public long MultiSelectionCombination
        {
            get
            {
                return 0x8;
            }
        }

        //-------------------
        // Properties
        //-------------------

        /// <summary>
        /// Location of logic object in SFC
        /// </summary>
        public System.Drawing.Point LogObjectLocation
        {
            get { return m_LogObject.GetAttribute<System.Drawing.Point>("FunctionCharts.Location", false); }
            set { m_LogObject.SetAttribute("FunctionCharts.Location", value); }
        }

        /// <summary>
        /// Size of logic object in SFC
        /// </summary>
        public Size LogObjectSize
        {
            get { return m_LogObject.GetAttribute<Size>("FunctionCharts.Size", false); }
            set { m_LogObject.SetAttribute("FunctionCharts.Size", value); }
        }

        /// <summary>
        /// The rectangle is built from Location and Size, so it lies in the parent editor's
        /// coordinates rather than the control's own.
        /// </summary>
        public override Rectangle SelectionRectangle
        {
            get { return new Rectangle(Location, Size); }
        }

        public override bool Movable
        {
            get
            {
                return true;
            }
        }

        public bool CanDrag
        {
            get
            {
                return false;
            }
        }

        public IEL BLObject
        {
            get
            {
                return m_LogObject;
            }
        }

        public string Type
        {
            get
            {
                return "SfcTextlock";
            }
        }

        public void RefreshObject()
        {
            // Invalidates the control's Bounds on the parent editor, so the area is repainted in
            // editor coordinates.
            ParentEditor.Invalidate(Bounds);
        }

        public HelpItem GetHelpInfo()
        {
            return HelpItem.Text;
        }

        SelectionHandler.DragAction ISelectableObject.GetDragAction(System.Drawing.Point point, Keys keys)
        {
            return SelectionHandler.DragAction.None;
        }

        #endregion

        /// <summary>
        /// Field holds logic object in SFC
        /// </summary>
        private IELTextBlock m_LogObject;

        private FontInformation m_Font;
        protected StringFormat m_StringFormat;
        private string m_Text;
        protected System.Drawing.Color m_TextColor;

        protected Image m_Image;
        protected float m_Gamma;
        protected bool m_HasFrame;
        protected System.Drawing.Color m_FrameColor;
        protected int m_FrameWidth;

        /// <summary>
        /// Factory method for TextBlock
        /// </summary>
        /// <param name="text">logic object of element</param>
        /// <param name="editor">editor, the element belongs to</param>
        /// <returns>a new TextBlock element</returns>
        public static TextBlock CreateTextBlock(IELTextBlock text, SfcEditorKernel editor)
        {
            TextBlock textblock = new TextBlock(text, editor);
            textblock.PostCreate();
            return textblock;
        }

        /// <summary>
        /// TextBlock constructor
        /// </summary>
        /// <param name="text">logic object of element</param>
        /// <param name="editor">editor, the element belongs to</param>
        protected TextBlock(IELTextBlock text, SfcEditorKernel editor)
            : base(editor)
        {
            // The logic object must be stored before Init, because Init reads every display value
            // from its attributes.
            m_LogObject = text;

            m_ResizeableFlags = ResizeableFlags.All;

            Init();
            // Subscribes only after the first Init; Dispose removes this handler again.
            m_LogObject.ObjectChanged += ObjectChanged;

            m_LogObject.VisibilityChanged(Visible);
        }

        public override void Dispose()
        {
            // Unsubscribing stops the logic object from calling ObjectChanged, and with it Init
            // and Invalidate, on a disposed control.
            m_LogObject.ObjectChanged -= ObjectChanged;

            base.Dispose();
        }

        /// <summary>
        /// Both are written by OnPaint: m_CutText is true when the text did not fit the drawing
        /// rectangle, and m_ToolTipText then holds the full text on one line.
        /// </summary>
        private bool m_CutText;
        private string m_ToolTipText;

        private void Init()
        {
            // The control's own bounds are copied from the logic object, so any Resize takes
            // visible effect only once Init runs again.
            Location = LogObjectLocation;
            Size = LogObjectSize;

            m_Font = m_LogObject.GetAttribute<FontInformation>("FunctionCharts.Font", true);

            // A fresh StringFormat is created on every Init, which discards the Trimming value
            // that OnPaint sets on the previous one.
            m_StringFormat = new StringFormat();
            m_StringFormat.Alignment = m_LogObject.GetAttribute<System.Drawing.StringAlignment>("FunctionCharts.Alignment", true);
            m_Text = m_LogObject.GetAttribute<string>("FunctionCharts.Comment", true);
            BackColor = m_LogObject.GetAttribute<System.Drawing.Color>("FunctionCharts.BackColor", true);
            m_TextColor = m_LogObject.GetAttribute<System.Drawing.Color>("FunctionCharts.TextColor", true);

            //Wallpaper, gamma, frame
            m_Image = m_LogObject.GetAttribute<Image>("Icon", true);
            // The gamma attribute is a percentage stored as an integer; for example 80 becomes
            // 0.8f.
            m_Gamma = m_LogObject.GetAttribute<int>("FunctionCharts.WallpaperGamma", true) / 100f;

            int frameWidth = m_LogObject.GetAttribute<int>("FunctionCharts.LineWidth", true);
            m_HasFrame = false;
            m_FrameWidth = 0;

            if (frameWidth > 0)
            {
                m_FrameWidth = frameWidth;
                m_FrameColor = m_LogObject.GetAttribute<System.Drawing.Color>("FunctionCharts.LineColor", true);

                // A frame counts only when the line color's Name differs from that of
                // Color.Transparent, so a zero line width or a transparent line color both leave
                // m_HasFrame false.
                if (m_FrameWidth > 0 && m_FrameColor.Name != Color.Transparent.Name)
                {
                    m_HasFrame = true;
                }
            }
        }

        protected override void OnPaint(IGraphics graphics)
        {
            IFont font = null;

            base.OnPaint(graphics);
            // A text color with exactly the ARGB value of Color.Transparent skips all drawing
            // after the base paint, including background, frame, text and the selection frame.
            if (m_TextColor.ToArgb() == Color.Transparent.ToArgb())
                return;

            // For frame widths above 2 the text and background rectangle is inset by half the
            // width on each side; for example a 100x40 block with width 6 gives (3,3,94,34).
            // Widths 1 and 2 leave it unchanged.
            Rectangle r = new Rectangle(new Point(0, 0), Size);
            if (m_FrameWidth > 2)
            {
                r.X += m_FrameWidth / 2;
                r.Width -= m_FrameWidth;
                r.Y += m_FrameWidth / 2;
                r.Height -= m_FrameWidth;
            }

            //If wallpaper is present, only the text is displayed and no background
            if (m_Image == null)
            {
                if (BackColor.ToArgb() != Color.Transparent.ToArgb())
                {
                    // The background fills the inset rectangle r, not the full control area.
                    IBrush backColor = graphics.GetBrush(BackColor);
                    graphics.FillRectangle(backColor, r);
                    backColor.Dispose();
                }
            }

            if (m_HasFrame)
            {
                // Width and height are reduced by one pixel so the right and bottom edges of the
                // frame fall inside the control.
                Rectangle rc = new Rectangle(new Point(0, 0), Size);
                rc.Width--;
                rc.Height--;

                IPen pen = graphics.GetPen(m_FrameColor, m_FrameWidth);
                graphics.DrawRectangle(pen, rc);
                pen.Dispose();
            }

            // The font is requested at the editor's current zoom; if none is returned, the else
            // branch marks the text as cut without drawing it.
            font = graphics.GetFont(m_Font, ParentEditor.GetZoom());
            if (font != null)
            {
                string s;

                StringFormat format = m_StringFormat;
                IBrush brush = graphics.GetBrush(m_TextColor);
                m_CutText = false;

                s = m_Text;
                {
                    // spaceNeededVertically starts at the size of r, while spaceNeededHorizontally
                    // is the size of the text measured without a layout limit.
                    SizeF spaceNeededVertically = new SizeF(r.Size);
                    SizeF spaceNeededHorizontally = graphics.MeasureString(s, font);

                    // With wrapping on, the text is measured within r's width and a height one
                    // line taller than r. It counts as cut when the wrapped height differs from
                    // the unwrapped one and exceeds r; for example r height 30, line height 15 and
                    // wrapped height 45.
                    if ((m_StringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0)
                    {
                        spaceNeededVertically.Height += spaceNeededHorizontally.Height;
                        SizeF sizeF = graphics.MeasureString(s, font, spaceNeededVertically, format);

                        if (sizeF.Height != spaceNeededHorizontally.Height && sizeF.Height > r.Height)
                        {
                            m_CutText = true;
                        }
                    }
                    else if ((spaceNeededHorizontally.Width > spaceNeededVertically.Width) || (spaceNeededHorizontally.Height > spaceNeededVertically.Height))
                    {
                        m_CutText = true;
                    }

                    if (m_CutText)
                    {
                        // If even "..." followed by the first character is wider than r, the
                        // string is replaced by an empty one so nothing is drawn.
                        string checkString = "..." + s[0];
                        spaceNeededHorizontally = graphics.MeasureString(checkString, font);
                        if (spaceNeededHorizontally.Width > r.Width)
                        {
                            s = "";
                        }

                        m_ToolTipText = FormatTooltip();
                        // An empty string replaces a null tooltip so later readers of
                        // m_ToolTipText get a non-null value in this path.
                        if (m_ToolTipText == null)
                        {
                            m_ToolTipText = "";
                        }
                    }
                }

                //This attribute cause a automatically cutting of small text parts
                format.Trimming = StringTrimming.EllipsisCharacter;

                // Drawing is skipped when the frame inset leaves no positive width.
                if (r.Width > 0)
                {
                    graphics.DrawString(s, font, brush, r, format);
                }

                // Brush and font are obtained anew on each paint and disposed at its end.
                brush.Dispose();
                font.Dispose();
            }
            else
            {
                m_CutText = true;

                m_ToolTipText = FormatTooltip();
            }

            if (Selected)
            {
                Rectangle rcFrame = new Rectangle(new Point(0, 0), Size);
                // The selection rectangle is enlarged by half the frame width plus one on each
                // side; with frame width 6 that is 4 pixels, keeping it outside the drawn frame.
                int i = m_FrameWidth / 2 + 1;

                rcFrame.Inflate(i, i);

                IPen pen = graphics.GetPen(SfcGlobals.SelectionFrameColor, SfcGlobals.SelectionFrameWidth);
                graphics.DrawRectangle(pen, rcFrame);
                pen.Dispose();
            }
        }

        protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {
            // A click on an already selected block opens an edit box over its bounds, bound to the
            // "FunctionCharts.Comment" attribute, using the block's current font, colors and
            // string format.
            if (Selected)
            {
                EsInputControlStyle style = new EsInputControlStyle();
                style.Font = m_Font;
                style.BackColor = BackColor;
                style.TextColor = m_TextColor;
                style.Format = m_StringFormat;
                ParentEditor.SetInputControl(ControlType.EditBox, "FunctionCharts.Comment", new Rectangle(Location, Size), new IELTextBlock[] { m_LogObject }, style, "");
            }

            base.OnMouseDown(e);
        }

        public override void VisibilityChanged(bool updateState)
        {
            // The logic object is told the new visibility before the base class updates its own
            // state and the control is repainted.
            m_LogObject.VisibilityChanged(Visible);
            base.VisibilityChanged(updateState);
            Invalidate(false);
        }

        public override bool CanResize()
        {
            return true;
        }

        protected override void Resize(Rectangle rect)
        {
            // Only the logic object's attributes change here, not the control's own Location and
            // Size.
            IELTextBlock baseElement = m_LogObject;

            baseElement.SetAttribute("FunctionCharts.Location", rect.Location);
            baseElement.SetAttribute("FunctionCharts.Size", rect.Size);
        }

        //The method in the baseclass only is called, if the selection of this control was changed.
        public override void Select(bool selected, System.Drawing.Point mouseDown, Keys keys)
        {
            base.Select(selected, mouseDown, keys);

            //When the control is selected now, the resize Controls of the Editor can be used.
            if (Selected)
            {
                // After selection, the block is registered with the editor so its resize handles
                // operate on it.
                ParentEditor.SetResizeControls(this);
            }
        }

        private string FormatTooltip()
        {
            // Only "\r\n" pairs become spaces; a lone "\n" or "\r" stays in the tooltip.
            return m_Text.Replace("\r\n", " ");
        }

        private void ObjectChanged(object sender, ELModificationsEventArgs e)
        {
            // Any change to the logic object re-reads all attributes and repaints, which is how
            // attribute writes such as those from Resize reach the display.
            Init();
            Invalidate(true);
        }

        public override IEL GetBlObject()
        {
            return m_LogObject;
        }

        protected override object DrawableCustomsObject
        {
            // The drawable custom object is whatever GetGraphicsAttributes returns for a null
            // argument.
            get { return m_LogObject.GetGraphicsAttributes(null); }
        }
    }
}
