/*
 * Provides the shared base for diagram user controls: a bold title label and a menu strip docked
 * at the top, a help text shown as a tooltip, a list of data colors, and a font and background
 * that follow the parent control. SetTitle, OnFontChanged and CalculateSize all recompute the
 * reserved title height m_titleheight by one rule: the label height, zero when the title is empty,
 * plus the menu strip height while the toolbar is enabled. A context menu entry opens
 * DataColorSelectForm on a copy of the data colors. Only on OK does the copy replace the list, and
 * the abstract UpdateColors then lets the derived diagram apply it. A second constructor builds
 * only an error label and skips the title, toolbar and tooltip setup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Siemens.Automation.Edd.BaseUI.Controls.SubControls;
using Siemens.Automation.Edd.BaseUI.Controls.ConfigurationInterface;
using System.Diagnostics;
using System.Globalization;

#nullable disable
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// DiagramControl is an abstract UserControl implementing some methods 
    /// IConfiguration, that is needed by every DiagramShape
    /// </summary>
    public abstract class DiagramControl : UserControl
    {
        #region Events
        internal delegate void DiagramReadyEventHandler(object sender, DiagramReadyEventArgs e);
        internal class DiagramReadyEventArgs : System.EventArgs
        {
            internal DiagramReadyEventArgs() { }
        }
        #endregion

        #region Fields
        //titel in the head of the DiagramControl
        private string m_title;

        //titel width
        internal int _titlewidth;

        //titel height
        internal int m_titleheight;

        //default font
        internal Font m_default_font;

        //minimum font
        internal Font _minimum_font;

        //tooltip texts
        internal string m_help;

        //colors for object whose names start with Data
        internal List<Color> m_dataColors;

        //turns of menu bar in Diagram - only for Test purposes
        internal bool m_toolBarEnabled;

        /// <summary>
        /// Tooltip handler - being used for the Bus-Contact diagram control
        /// </summary>
        internal ExtendedToolTip m_toolTip;
        /// <summary>
        /// Docked at the top with the title label; its background follows the control's, and its
        /// height is added to m_titleheight while m_toolBarEnabled is true.
        /// </summary>
        internal MenuStrip m_toolBar;

        //tooltip shown when the mouse hovers over the diagram
        private ToolTip m_hoverToolTip;

        //label showing the title
        internal Label TitelLabel;
        
        #endregion Fields

        #region Properties

        /// <summary>
        /// Turns on menu bar - only intended for Test purposes
        /// </summary>
        public bool ToolBarEnabled
        {
            set { m_toolBarEnabled = value; }
            get { return m_toolBarEnabled; }
        }

        /// <summary>
        /// Title property
        /// </summary>
        public string Title
        {
            set
            {
                m_title = value;
                // Setting the property also resizes the title label and recomputes the title
                // height through SetTitle.
                SetTitle(m_title);
            }
            get
            {
                return m_title;
            }
        }
        #endregion Properties

        #region Get/Set

        /// <summary>
        /// Sets the titel of the Control
        /// </summary>
        /// <param name="title"></param>
        protected void SetTitle(string title)
        {
            m_title = title;
            TitelLabel.Text = m_title;
            TitelLabel.AutoSize = false;
            TitelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // SetTitle draws the title in a bold variant of the control's current font;
            // OnFontChanged later replaces it with the plain control font.
            TitelLabel.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            if (string.IsNullOrEmpty(m_title))
            {
                // An empty or null title collapses the label so it takes no space at the top.
                TitelLabel.Size = new Size(0, 0);
            }
            else
            {
                // The label spans the full control width and is the font height plus 5 pixels
                // tall, so a 13-pixel font gives an 18-pixel label.
                TitelLabel.Size = new Size(this.Size.Width, +Font.Height + 5);
            }

            _titlewidth = TitelLabel.Width;
            m_titleheight = TitelLabel.Height;

            if ((m_title == "") || (m_title == null))
            {
                m_titleheight = 0;
            }

            // This step reads m_toolBar, so the constructor must create the menu strip before
            // calling SetTitle. For example, an 18-pixel label with a 24-pixel menu strip reserves
            // 42 pixels, and an empty title reserves 24.
            if (m_toolBarEnabled)
            {
                m_titleheight += m_toolBar.Height;
            }
        }

        /// <summary>
        /// gets the title
        /// </summary>
        /// <returns></returns>
        public string GetTitle()
        {
            return m_title;
        }
        #endregion Get/Set

        #region Constructors

        internal bool m_dynamicLayout = true;

        /// <summary>
        /// Instantiates a new DiagramControl
        /// _titel will be shown in the header area
        /// _DataColors are needed for objects whose names start with "Data"
        /// _DefaultFont should better be set to Microsoft Sans MS, 8.5f
        /// </summary>
        /// <param name="titel">Diagram header title</param>
        /// <param name="l_dataColors">Colors used for objects whose names start with Data</param>
        /// <param name="l_default_font">Default font used for the current diagram</param>
        /// <param name="l_help">Help string: Tool tip</param>
        protected DiagramControl(string titel,
                                List<Color> l_dataColors,
                                Font l_default_font,
                                string l_help)
        {
            // Must run first because it creates TitelLabel, which the rest of the constructor and
            // SetTitle use.
            InitializeComponent();

            AccessibleRole = AccessibleRole.Window;
            AccessibleName = "DiagramControl";
            AccessibleDescription = "DiagramControl";

            // Drops cached culture data so later culture-dependent formatting reads the current
            // system settings.
            CultureInfo.CurrentCulture.ClearCachedData();

            m_toolBarEnabled = true;

            TitelLabel.Dock = DockStyle.Top;

            //Prepare Toolbar
            m_toolBar = new MenuStrip();
            m_toolBar.Dock = DockStyle.Top;
            m_toolBar.BackColor = BackColor;
            m_toolBar.GripStyle = ToolStripGripStyle.Hidden;
            m_toolBar.AccessibleRole = AccessibleRole.ToolBar;
            m_toolBar.AccessibleName = "DiagramControl.Toolbar";
            m_toolBar.AccessibleDescription = "Toolbar";
            //Prepare Toolbar End

            //Default Fonts
            try
            {
                if (l_default_font == null)
                {
                    m_default_font = this.Font;
                }
                else
                {
                    m_default_font = l_default_font;
                }
                // A 6-point font in the same family serves as the smallest size; it is created
                // here and released in Dispose.
                _minimum_font = new Font(m_default_font.FontFamily, 6.0f);

                // Assigning Font raises OnFontChanged, which relies on the menu strip and title
                // label created above.
                Font = m_default_font;
            }
            catch (ArgumentException)
            {
                // If the given font cannot be used, both fonts fall back to the control's own
                // font, and the catch block does not reassign Font.
                Trace.WriteLine("Siemens.Automation.Edd.BaseUI.Controls.DiagramControl: Font " + l_default_font.Name + " causes problems - standard font will be used");

                m_default_font = this.Font;
                _minimum_font = new Font(m_default_font.FontFamily, 6.0f);
            }
            //Default Fonts end

            m_help = l_help;
            SetTitle(titel);

            m_toolTip = new ExtendedToolTip();
            // The extended tooltip is attached to the title label and asks for its text through
            // ToolTipInfoRequest, which is answered with m_help.
            m_toolTip.SetToolTip(TitelLabel);
            m_toolTip.ToolTipInfoRequest += new ExtendedToolTip.ToolTipInfoRequestHandler(m_toolTip_ToolTipInfoRequest);

            Controls.Add(TitelLabel);
            Controls.Add(m_toolBar);

            m_dataColors = l_dataColors;

            ParentChanged += new EventHandler(DiagramControl_ParentChanged);
            MouseHover += new EventHandler(DiagramControl_MouseHover);
            // SizeChanged goes to a virtual handler that does nothing in this class, so derived
            // diagrams override it to react to resizing.
            SizeChanged += DiagramControl_SizeChanged;

            // The control paints itself with double buffering and is repainted on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
        }


        private void m_toolTip_ToolTipInfoRequest(object sender, ExtendedToolTip.ToolTipInfoEventArgs e)
        {
            this.m_toolTip.Text = this.m_help;

        }

        /// <summary>
        /// Instantiates a new DiagramControl with an error message inside
        /// </summary>
        /// <param name="l_fehlermeldung">the message</param>
        protected DiagramControl(string l_fehlermeldung)
        {
            // InitializeComponent is not called here, so TitelLabel and m_toolBar stay null; the
            // null checks in OnFontChanged cover this case.
            Label fehlermeldung = new Label();

            fehlermeldung.BorderStyle = BorderStyle.FixedSingle;
            fehlermeldung.Margin = new System.Windows.Forms.Padding(10);

            fehlermeldung.Text = l_fehlermeldung;
            Controls.Add(fehlermeldung);

            fehlermeldung.Dock = DockStyle.Fill;
            MinimumSize = new System.Drawing.Size(50, 50);

            AccessibleRole = AccessibleRole.Window;
            AccessibleName = "DiagramControl";
            AccessibleDescription = "Diagram contains Error";
        }
        #endregion Constructors
        #region Updates

        private void DiagramControl_MouseHover(object sender, EventArgs e)
        {
            // The hover tooltip is created on the first hover and then reused, and each hover
            // refreshes its text from m_help.
            if (m_hoverToolTip == null)
            {
                m_hoverToolTip = new ToolTip();
            }
            m_hoverToolTip.SetToolTip(this, m_help);
        }

        #endregion Updates

        #region Events

        //sets the Colors corresponding to the container control
        /// <summary>
        /// Updates color and font if its parent's font changes
        /// </summary>
        protected void DiagramControl_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                if (Parent.BackColor != BackColor)
                {
                    BackColor = Parent.BackColor;
                    m_toolBar.BackColor = BackColor;
                }

                // This compares references, so any different Font instance is assigned, even one
                // that describes the same font.
                if ((object)Parent.Font != (object)Font)
                {
                    Font = Parent.Font;
                }

                // These subscriptions make later color and font changes of the parent flow through
                // Parent_BackColorChanged and Parent_FontChanged.
                Parent.BackColorChanged += Parent_BackColorChanged;
                Parent.FontChanged += Parent_FontChanged;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // The menu strip does not exist if Font changes before the constructor creates it, and
            // never exists in the error constructor.
            if (m_toolBar != null)
            {
                m_toolBar.Font = Font;
            }

            if (TitelLabel == null)
            {
                return;
            }

            // Unlike SetTitle, this gives the label the plain control font, then recomputes the
            // title height by the same rule.
            TitelLabel.Font = Font;
            m_titleheight = TitelLabel.Height;
            _titlewidth = TitelLabel.Width;

            if (String.IsNullOrEmpty(m_title))
            {
                m_titleheight = 0;
            }

            if (m_toolBarEnabled)
            {
                m_titleheight += m_toolBar.Height;
            }
        }

        /// <summary>
        /// Updates size when Font changes
        /// </summary>
        protected void Parent_FontChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                // Setting Font runs OnFontChanged, which updates the toolbar font and the title
                // height before the repaint.
                Font = Parent.Font;
            }
            Invalidate();
        }

        protected void Parent_BackColorChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                BackColor = Parent.BackColor;
                m_toolBar.BackColor = BackColor;
            }
            Invalidate();
        }

        /// <summary>
        /// Handles size changes - may be overridden by derived diagrams
        /// </summary>
        protected virtual void DiagramControl_SizeChanged(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// adapts Diagramsize depending on the Textsize
        /// </summary>
        public virtual Size CalculateSize(Font font)
        {
            // Returns the title label width and the reserved title height. For example, a
            // 200-pixel-wide, 18-pixel-high label with a 24-pixel toolbar gives 200 × 42.
            m_titleheight = TitelLabel.Height;
            _titlewidth = TitelLabel.Width;

            if ((m_title == "") || (m_title == null))
            {
                m_titleheight = 0;
            }

            if (m_toolBarEnabled)
            {
                m_titleheight += m_toolBar.Height;
            }

            return new Size(_titlewidth, m_titleheight);
        }

        public virtual void GenerateContextMenu()
        {
            // Replaces any previous context menu; its Colors entry opens the data color dialog
            // through b_Click.
            ContextMenuStrip = new ContextMenuStrip();
            ToolStripButton b = new ToolStripButton();
            b.Text = ResourceStrings.STRING_COLORS;
            b.Click += new EventHandler(b_Click);
            ContextMenuStrip.Items.Add(b);
            
            ToolStripMenuItem m1 = new ToolStripMenuItem("Umschalten");
            ContextMenuStrip.Items.Add(m1);
            {
                // The three mode entries share changeMode_Click, which only moves the check mark
                // among them.
                ToolStripMenuItem m2 = new ToolStripMenuItem("Gauge", null, new EventHandler(changeMode_Click));
                m1.DropDownItems.Add(m2);
                ToolStripMenuItem m3 = new ToolStripMenuItem("Bar", null, new EventHandler(changeMode_Click));
                m1.DropDownItems.Add(m3);
                ToolStripMenuItem m4 = new ToolStripMenuItem("Curve", null, new EventHandler(changeMode_Click));
                m1.DropDownItems.Add(m4);
            }
            
        }

        protected void b_Click(object sender, EventArgs e)
        {
            DataColorDialog();
        }

        /// <summary>
        /// event handler for changed display modes - not yet implemented
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void changeMode_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // Walks from the clicked entry up to its drop-down and then to the parent menu item,
            // so every sibling can be unchecked and only the clicked entry stays checked. The
            // foreach cast holds because this submenu contains only ToolStripMenuItem entries.
            ToolStripMenuItem modeItem = (ToolStripMenuItem)((ToolStripDropDownMenu)item.Owner).OwnerItem;

            foreach (ToolStripMenuItem i in modeItem.DropDownItems)
            {
                i.Checked = false;
            }
            item.Checked = true;
        }


        private void DataColorDialog()
        {
            List<Color> t_colors = new List<Color>();
            // The form writes selections straight into the list it gets, so it receives a copy.
            // Because Color is a value type, editing the copy leaves m_dataColors untouched when
            // the user cancels.
            Color[] t_c = new Color[m_dataColors.Count];
            m_dataColors.CopyTo(t_c, 0);
            t_colors.AddRange(t_c);
            DataColorSelectForm t = new DataColorSelectForm(t_colors);

            if (t.ShowDialog() == DialogResult.OK)
            {
                // On OK the edited copy becomes the data color list, and the derived diagram
                // repaints with it through UpdateColors.
                m_dataColors = t_colors;
                UpdateColors();
            }
        }

        #endregion Events

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Child controls, including the title label and the menu strip, are disposed here; an
            // ArgumentException raised during this loop is only traced.
            if (disposing && (this.Controls.Count != 0))
            {
                try
                {
                    foreach (Control c in this.Controls)
                    {
                        c.Dispose();
                    }
                }
                catch (ArgumentException e)
                {
                    Trace.WriteLine(e.Message);
                }
            }
            // Only _minimum_font, which the constructor creates, is disposed here. m_default_font
            // may be the caller's font or the control's own and is left alone.
            if (_minimum_font != null)
            {
                _minimum_font.Dispose();
                _minimum_font = null;
            }
            if (disposing && m_hoverToolTip != null)
            {
                m_hoverToolTip.Dispose();
                m_hoverToolTip = null;
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        /// <summary>
        /// Called after the user confirms new data colors; implementations apply m_dataColors to
        /// what they draw.
        /// </summary>
        protected abstract void UpdateColors();

        #region Component Designer generated code

        /// <summary>
        /// Creates TitelLabel from the resources and gives the control a Thistle background, which
        /// DiagramControl_ParentChanged replaces with the parent's color once a parent is set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramControl));
            this.TitelLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // TitelLabel
            // 
            resources.ApplyResources(this.TitelLabel, "TitelLabel");
            this.TitelLabel.Name = "TitelLabel";
            this.TitelLabel.UseCompatibleTextRendering = true;
            // 
            // DiagramControl
            // 
            this.BackColor = System.Drawing.Color.Thistle;
            this.Name = "DiagramControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
