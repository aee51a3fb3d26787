/*
 * Three cooperating editor helpers. NavigationView is a borderless popup that shows a scaled
 * bitmap of an editor view, with a rectangle for the visible part; dragging with the left button
 * scrolls the editor, and any mouse-up closes it. ZoomControlTypeConverter supplies the zoom
 * choices for a zoom control. Its list depends on an editor type that SetType must set first, and
 * it turns predefined factors such as best fit or page width into a zoom clamped to 0.2–2.
 * InterfaceEditorView is a grid view bound to one context object, which SetPayload must set before
 * the caption is built or a new chart is created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Grid.Types;
using Siemens.Automation.Grid.Model;
using Siemens.Automation.Grid.Extensions.Columns;
using Siemens.Automation.Grid.Extensions.Sorting;
using Siemens.Automation.Grid.Styles;
using Siemens.Automation.Grid.Controls;
using Siemens.Automation.Grid.Columns;
using Siemens.Automation.CommonServices.Resource.Formatting;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid.Export;
using Siemens.Automation.UI.Controls.Grid.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.FrameApplication.WindowManager.ZoomControl;
using Siemens.Automation.CommonServices.Printing;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// A bird eye view on the currently opened editor view.
    /// Users can move the scroll position by clicking on the view and dragging the mouse.
    /// </summary>
    class NavigationView : Siemens.Automation.UI.Controls.Form
    {

        #region Implementation

        /// <summary>
        /// Overridden. Cleans up all used resources
        /// </summary>
        /// <param name="disposing">The mode in which the control is disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the bird's-eye bitmap taken from the editor in the constructor; it is null
            // only when no editor was given.
            if (m_Image != null)
            {
                m_Image.Dispose();
            }

            // Undoes the mouse capture and hidden cursor set by the constructor, so the cursor
            // reappears once the view closes.
            this.Capture = false;
            this.Cursor = Cursors.Arrow;
            Cursor.Show();

            // Unsubscribes the handlers added at the end of the constructor.
            Paint -= new PaintEventHandler(this.NavViewPaint);
            MouseUp -= new MouseEventHandler(this.NavViewMouseUp);
            MouseMove -= new MouseEventHandler(this.NavViewMouseMove);

            base.Dispose(disposing);
        }
        #endregion Implementation

        #region Methods
        #region Static Methods
        #endregion Static Methods

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationView"/> class.
        /// </summary>
        /// <param name="editor">The editor view from that the image will be created.</param>
        internal NavigationView(EsEditorView editor)
        {
            // Stays 0x0 when no editor is given, so the form then has no visible area.
            Size size = new Size(0, 0);

            m_Editor = editor;
            // Scale factor means editor pixels per navigation pixel, and it stays 0 without an
            // editor.
            m_ScaleFactor = 0;

            // The view never grows past 300x300; the editor's aspect ratio picks which side
            // reaches 300.
            Size maxSize = new Size(300, 300);

            // Double-buffered user painting keeps the redraw on every drag step from flickering.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            // Hidden until Dispose calls Cursor.Show; SetLocation later moves the hidden cursor
            // onto the viewport centre.
            Cursor.Hide();

            if (m_Editor != null)
            {
                // scale
                float scale = (float)maxSize.Width / (float)m_Editor.Size.Width;
                // The smaller of the two ratios decides so the whole editor fits. Editor 1200x600
                // gives ratios 0.25 and 0.5, so the factor is 1200/300 = 4 and the view is
                // 300x150.
                if (((float)maxSize.Height / (float)m_Editor.Size.Height) > scale)
                {
                    m_ScaleFactor = (float)m_Editor.Size.Width / (float)maxSize.Width;
                    size.Height = (int)((float)m_Editor.Size.Height / m_ScaleFactor);
                    size.Width = maxSize.Width;
                }
                else
                {
                    // Here the height limits. Editor 600x1200 gives ratios 0.5 and 0.25, so the
                    // factor is 1200/300 = 4 and the view is 150x300.
                    m_ScaleFactor = (float)m_Editor.Size.Height / (float)maxSize.Height;
                    size.Width = (int)((float)m_Editor.Size.Width / m_ScaleFactor);
                    size.Height = maxSize.Height;
                }

                // The bitmap is requested at exactly the view size, so Paint can draw it at the
                // origin without scaling.
                m_Image = m_Editor.GetBirdEyeBitmap(size);
            }

            Size = size;

            BackColor = WEColorSettings.ControlBackColor;

            // only to catch mouse events
            Capture = true;

            // These handlers must stay in step with the removals in Dispose.
            Paint += new PaintEventHandler(this.NavViewPaint);
            MouseUp += new MouseEventHandler(this.NavViewMouseUp);
            MouseMove += new MouseEventHandler(this.NavViewMouseMove);
        }
        #endregion Constructors

        #region Internal Methods
        /// <summary>
        /// Places the view centered at the mouse position within the working area
        /// and moves the cursor to the currently visible part of the editor.
        /// </summary>
        public void SetLocation()
        {
            // Must run after construction, because it uses the final Size and m_ScaleFactor.
            Point mousePos = Control.MousePosition;

            // Centres the form on the mouse.
            mousePos.X = (mousePos.X - (Size.Width / 2));
            mousePos.Y = (mousePos.Y - (Size.Height / 2));

            // make sure that the navigation view does not exeed the workingarea
            Screen screen = Screen.FromPoint(Control.MousePosition);
            Rectangle workingArea = screen.WorkingArea;

            // Only the right and bottom edges are checked; the form is shifted left or up when it
            // would pass the working area of the mouse's screen.
            if (mousePos.X + Size.Width > workingArea.Right)
            {
                mousePos.X = workingArea.Right - Size.Width;
            }
            if (mousePos.Y + Size.Height > workingArea.Bottom)
            {
                mousePos.Y = workingArea.Bottom - Size.Height;
            }
            Location = mousePos;

            // AutoScrollPosition is negative while scrolled, so negating it gives the content
            // offset of the visible area.
            Point point = m_Editor.ParentHost.AutoScrollPosition;
            point.X = -point.X;
            point.Y = -point.Y;

            // Adding half the editor's size turns the top-left offset into the centre of the
            // visible area in content coordinates.
            point.Offset(((Control)m_Editor.ParentEditor).Size.Width / 2, ((Control)m_Editor.ParentEditor).Size.Height / 2);

            // Scroll (-400,-200), editor 800x600 and factor 4 give (400+400, 200+300) / 4 =
            // (200,125).
            point = new Point((int)(point.X / m_ScaleFactor), (int)(point.Y / m_ScaleFactor));

            // The cursor lands on the centre of the viewport rectangle Paint draws, so a drag
            // starts from the current view.
            Cursor.Position = PointToScreen(point);

        }
        #endregion Internal Methods

        #region Private Methods
        /// <summary>
        /// Sets the scroll position.
        /// </summary>
        /// <param name="pt">The pt.</param>
        private void MoveScrollPosition(Point pt)
        {
            // This inverts SetLocation: the navigation point is scaled back up to content
            // coordinates and then shifted by half the editor size, so the clicked point becomes
            // the centre of the visible area. Point (200,125) with factor 4 and editor 800x600
            // gives (800,500) - (400,300) = (400,200).
            Point point = new Point((int)(pt.X * m_ScaleFactor), (int)(pt.Y * m_ScaleFactor));

            point.Offset(-((Control)m_Editor.ParentEditor).Size.Width / 2, -((Control)m_Editor.ParentEditor).Size.Height / 2);

            m_Editor.SetScrollPosition(point);

            // Repaints right away so the viewport rectangle follows the new scroll position while
            // dragging.
            Refresh();
        }
        #endregion Private Methods
        #endregion Methods

        #region Event Handling
        /// <summary>
        /// Handles the MouseUp event of the NavViewMouseUp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void NavViewMouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release applies the final position, but a release of any button
            // closes the view.
            if (e.Button == MouseButtons.Left)
            {
                MoveScrollPosition(e.Location);
            }

            // Closing goes through Dispose, which restores the cursor and capture.
            Dispose();
        }

        /// <summary>
        /// Handles the MouseMove event of the NavViewMouseMove control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void NavViewMouseMove(object sender, MouseEventArgs e)
        {
            // Scrolling happens only while the left button is held; moves without a button do
            // nothing.
            if (e.Button == MouseButtons.Left)
            {
                MoveScrollPosition(e.Location);
            }
        }

        /// <summary>
        /// Handles the Paint event of the NavViewPaint control.
        /// </summary>
        /// <param name="sender">Parameter not used.</param>
        /// <param name="e">Paint Event arguments.</param>
        private void NavViewPaint(object sender, PaintEventArgs e)
        {
            // The bitmap is drawn unscaled because it was created at the form's size.
            e.Graphics.DrawImage(m_Image, 0, 0);

            Pen pen = new Pen(Color.Black);

            // Dividing the negative scroll position by the negated factor gives positive
            // navigation coordinates; subtracting 1 from the size keeps the right and bottom edges
            // inside the rectangle.
            e.Graphics.DrawRectangle(pen,
                m_Editor.ParentHost.AutoScrollPosition.X / (float)(-m_ScaleFactor),
                m_Editor.ParentHost.AutoScrollPosition.Y / (float)(-m_ScaleFactor),
                ((Control)m_Editor.ParentEditor).Size.Width / (float)m_ScaleFactor - 1,
                ((Control)m_Editor.ParentEditor).Size.Height / (float)m_ScaleFactor - 1);
            pen.Dispose();

            // A 2-pixel frame around the borderless form.
            pen = new Pen(Color.Black, 2);
            e.Graphics.DrawRectangle(pen, 0, 0, Size.Width - 1, Size.Height - 1);
            pen.Dispose();
        }
        #endregion Event Handling

        #region Fields
        #region Private Fields
        /// <summary>
        /// Source of the bitmap, the scroll position and the visible size used in every conversion.
        /// </summary>
        private EsEditorView m_Editor;
        /// <summary>
        /// Multiply by it to go from navigation pixels to editor pixels, divide by it to go back.
        /// </summary>
        private float m_ScaleFactor;
        /// <summary>
        /// Owned by this form and disposed in Dispose.
        /// </summary>
        private Image m_Image;
        #endregion Private Fields
        #endregion Fields
    }

    /// <summary>
    /// Converts the Const Zoom Values to the ZoomControl.
    /// </summary>
    internal sealed class ZoomControlTypeConverter : AbstractZoomControlTypeConverter
    {

        #region Methods

        #region Inherited Methods
        /// <summary>
        /// Creates a new instance of <see cref="T:StandardValuesCollection"/> representing the standard values with the pre defined zoom factors.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="T:StandardValuesCollection"/> representing the standard values with the pre defined zoom factors.</returns>
        public override TypeConverter.StandardValuesCollection CreateStandardValues()
        {
            // The list depends on m_EditorType, so SetType must have run first; otherwise the list
            // is empty.
            float[] values;
            switch (m_EditorType)
            {
                // 19 factors from 0.2 to 2 in steps of 0.1.
                case 10:
                    values = new float[]{0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 
                                         0.7f, 0.8f, 0.9f, 1f, 1.1f, 
                                         1.2f, 1.3f, 1.4f, 1.5f, 1.6f,
                                         1.7f, 1.8f, 1.9f, 2f };
                    break;

                // 20 factors from 0.2 to 4 in steps of 0.2.
                case 11:
                    values = new float[]{0.2f, 0.4f, 0.6f, 0.8f, 1f, 
                                         1.2f, 1.4f, 1.6f, 1.8f, 2f,
                                         2.2f, 2.4f, 2.6f, 2.8f, 3f,
                                         3.2f, 3.4f, 3.6f, 3.8f, 4f };
                    break;

                // Covers the -1 set by the constructor, giving an empty list of standard values.
                default:
                    values = new float[]{};
                    break;
            }
            return new TypeConverter.StandardValuesCollection(values);
        }

        /// <summary>
        /// Convert the pre defined zoom factors to a float value.
        /// </summary>
        /// <param name="predefinedValue">The pre defined value.</param>
        /// <returns>Returns the float value of a pre defined zoom factor.</returns>
        public override float OnConvertFromPredefinedZoomFactorToFloat(PredefinedZoomFactor predefinedValue)
        {
            // Percent scale; a predefined value not matched below keeps 100, which becomes a zoom
            // of 1.
            float value = 100;
            switch (predefinedValue)
            {
                case PredefinedZoomFactor.BestFit:
                case PredefinedZoomFactor.WholePage:
                    {
                        // Ratio of view size to editor size at the current zoom; dividing the zoom
                        // by it gives the zoom at which the view would match the editor.
                        float xscale = (float)m_Editor.View.Width / (float)this.m_Editor.Width;
                        float yscale = (float)m_Editor.View.Height / (float)this.m_Editor.Height;

                        // The larger view-to-editor ratio decides, so both dimensions fit.
                        // Example: zoom 1, view 2000x1000 and editor 1000x800 give ratios 2 and
                        // 1.25, so 50, which becomes 0.5.
                        if (xscale > yscale)
                        {
                            value = 100 * (m_Editor.View.GetZoom()) / (xscale);
                        }
                        else
                        {
                            value = 100 * (m_Editor.View.GetZoom()) / (yscale);
                        }
                    }
                    break;
                // evaluate the zoom value
                case PredefinedZoomFactor.PageWidth:
                    // Only the width counts. With zoom 1, editor width 1000 and view width 2000
                    // this gives 50, which becomes 0.5.
                    value = 100 * m_Editor.View.GetZoom() * m_Editor.Width / m_Editor.View.Width;
                    break;
                // evalute the zoom value
                case PredefinedZoomFactor.PageHeight:
                    // Same as page width but along the height.
                    value = 100 * m_Editor.View.GetZoom() * m_Editor.Height / m_Editor.View.Height;
                    break;
            }

            // Percent becomes a factor, so 50 becomes 0.5.
            value = value / 100;

            // The result is clamped to 0.2–2 whatever the editor type, so best fit never goes
            // beyond these bounds.
            if (value < 0.2f)
            {
                value = 0.2f;
            }
            if (value > 2f)
            {
                value = 2f;
            }

            return value;
        }
        #endregion Inherited Methods
        #endregion Methods

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomControlTypeConverter"/> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public ZoomControlTypeConverter(EsEditor editor)
        {
            this.m_Editor = editor;
            // -1 matches no case, so the converter offers no standard values until SetType is
            // called.
            m_EditorType = -1;
        }

        /// <summary>
        /// Selects which list CreateStandardValues builds.
        /// </summary>
        internal void SetType(int editorType)
        {
            m_EditorType = editorType;
        }

        #endregion Constructors

        #region Fields

        #region Private Fields
        /// <summary>
        /// The editor
        /// </summary>
        private EsEditor m_Editor;
        private int m_EditorType;

        #endregion Private Fields

        #endregion Fields
    }

    /// <summary>
    /// A grid editor whose layout comes from an XML resource and whose caption names the context
    /// object. It accepts the create-new command, which it turns into an add-chart command, and the
    /// delete commands for a single selected object of type id 6.
    /// </summary>
    internal sealed class InterfaceEditorView : GridViewBase
    {
        /// <summary>
        /// Set only in SetPayload; the caption and the create-new command both need it.
        /// </summary>
        private IDomainObject m_ContextObject = null;
        /// <summary>
        /// The grid tree starts expanded.
        /// </summary>
        protected override bool ExpandTreeStartValue
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Built on each read, so a change to the name or task is shown the next time the caption
        /// is requested.
        /// </summary>
        protected override MultiLanguageString EditorCaption
        {
            get
            {
                return new MultiLanguageString(GetPrintCaption());
            }
        }

        protected override MultiLanguageString PaletteCaption
        {
            get
            {
                return new MultiLanguageString("InterfaceCaption", typeof(InterfaceEditorView));
            }
        }

        /// <summary>
        /// Resource name of the grid layout loaded by the base view.
        /// </summary>
        protected override string GridXmlFile
        {
            get
            {
                return "Welrator-FunctionCharts-Interface-Grid.xml";
            }
        }

        private InterfaceEditorView() : base(true)
        {
        }

        /// <summary>
        /// The context representative is stored before the base call, so it is already set while
        /// the base processes the payload.
        /// </summary>
        public override void SetPayload(object payload)
        {
            m_ContextObject = Tools.GetContextRepresentative(payload);
            base.SetPayload(payload);
        }

        /// <summary>
        /// Create-new is always accepted. Delete is accepted only when exactly one selected item
        /// maps to a domain object of type id 6; everything else falls through to the base.
        /// </summary>
        protected override bool IsResponsible(Siemens.Automation.CommonServices.ICommand command)
        {
            switch (command.CommandID)
            {
                case "Application.CreateNewObject":
                    return true;
                case "Common.Delete":
                case "Application.Delete":
                    if (SelectionProvider.Count == 1)
                    {
                        object o = SelectionProvider[0];
                        IDomainObject domobj = Tools.MapToDomainObject(o);
                        if (domobj != null && domobj.GetObjectType().Id == 6)
                        {
                            return true;
                        }
                    }
                    break;
            }

            return base.IsResponsible(command);
        }

        /// <summary>
        /// Create-new is always enabled here; every other command goes to the base.
        /// </summary>
        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            switch (command.CommandID)
            {
                case "Application.CreateNewObject":
                    updateUI.Enabled = true;
                    return true;
            }

            return base.UpdateCommandUI(command, updateUI);
        }
        /// <summary>
        /// Create-new is passed on as "FunctionCharts.AddNewChart" with the context object as its
        /// only argument, and that command's result is returned. Any other command gets an Unknown
        /// result, and the base Execute is not called.
        /// </summary>
        protected override CommandResult Execute(ICommand command)
        {
            switch (command.CommandID)
            {
                case "Application.CreateNewObject":
                    {
                        ICommandProcessor processor = Tools.LoadCommandProcessor(WorkingContext);
                        ICommand newCmd = processor.CreateCommand("FunctionCharts.AddNewChart", new object[] { m_ContextObject });
                        return processor.Execute(newCmd).CommandResult;
                    }
            }

            return new CommandResult(CommandReturnCodes.Unknown);
        }

        protected override string GetHelpInfo()
        {
            return "oh-hlp:CfcFCP/5000";
        }

        /// <summary>
        /// Fills the localized template with the object's name and appends a task suffix when the
        /// object exposes a "ControlFlow.Task" property. The context object must already be set,
        /// because a null reference fails at the GetService call.
        /// </summary>
        private String GetPrintCaption()
        {
            MultiLanguageString printTemplate = new MultiLanguageString("InterfaceEditorPrinting", typeof(InterfaceEditorView));
            string copySuffix = "";
            Siemens.Automation.Basics.DataBinding.IPropertyContainer container = ((IServiceProvider)m_ContextObject).GetService(typeof(Siemens.Automation.Basics.DataBinding.IPropertyContainer)) as Siemens.Automation.Basics.DataBinding.IPropertyContainer;
            if (container!= null)
            {
                // Without a property container or this property, the suffix stays empty.
                Siemens.Automation.Basics.DataBinding.IPropertyAdapter propTask = container["ControlFlow.Task"];
                if (propTask != null)
                {
                    // The suffix is the localized prefix followed directly by the task property's
                    // value.
                    MultiLanguageString suffixTemplate = new MultiLanguageString("CaptionAppendTask", typeof(EsEditor));
                    copySuffix = suffixTemplate.ToString();
                    copySuffix += propTask.PropertyValue.ToString();
                }
            }
            // The template receives the object's name as its only format argument.
            return string.Format(printTemplate.ToString(), m_ContextObject.Name) + copySuffix;
        }
    }
}
