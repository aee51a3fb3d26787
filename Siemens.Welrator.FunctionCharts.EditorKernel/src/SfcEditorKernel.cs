namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
    using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

    using IMAGE_OBJECT = System.Drawing.Image;

    /// <summary>
    /// SfcEditor uses the editor template and adds "hand" functionality
    /// as well as define some variables...
    /// </summary>
    class SfcEditorKernel : BaseEditor, ISfcEditorKernel
    {
        /// <summary>current insert-mode of the editor.</summary>
        private SfcInsertModes m_InsertMode;

        /// <summary>
        /// The open in-place edit control, if any. EditControlClosed clears it, so Dispose closes
        /// only one that is still open.
        /// </summary>
        private IEditControl m_EditControl;

        /// <summary>
        /// Root graphical sequence; it stays null until CreateControls first runs.
        /// </summary>
        private Sequence m_Sequence;

        /// <summary>For internal dragging: the start point of the loop decsription line.</summary>
        private Point m_DragLoopStart;

        /// <summary>For internal dragging: the end point of the loop decsription line.</summary>
        private Point m_DragLoopEnd;

        /// <summary>
        /// Number of times an insert is repeated at one position. The default is 1, which is not
        /// drawn.
        /// </summary>
        private int m_InsertRepeat;

        /// <summary>
        /// event to notify about a change of the insert mode.
        /// </summary>
        public event EventHandler InsertModeChanged;

        /// <summary>
        /// The logical object which is the base of this editor.
        /// (The same as m_LogObject but already casted to a sequencer instance)
        /// </summary>
        public IELSequencer LogObject
        {
            get
            {
                // Null when m_LogObject is not an IELSequencer, including while it is still unset.
                return m_LogObject as IELSequencer;
            }
        }

        /// <summary>
        /// The sfc editor adapter of the controller.
        /// </summary>
        public ISfcEditorAdapter App
        {
            get
            {
                // Null when the base adapter is not an ISfcEditorAdapter.
                return m_BaseApp as ISfcEditorAdapter;
            }
        }

        /// <summary>
        /// get/set the current insert mode for this diagram...
        /// </summary>
        public SfcInsertModes InsertMode
        {
            get
            {
                return m_InsertMode;
            }

            set
            {
                // The setter always notifies, even when the value is unchanged. Code that writes
                // m_InsertMode directly changes the mode without a cursor update or event.
                m_InsertMode = value;
                OnInsertModeChanged();
            }
        }

        /// <summary>
        /// constructor.
        /// <para>
        /// initialize default values...
        /// also sets the logical sequencer instance to the given value.
        /// </para>
        /// </summary>
        /// <param name="sequencer">the logical object to represent by this instance.</param>
        /// <param name="app">the controlling instance for this editor.</param>
        /// <param name="hidden">true when the editor is hidden.</param>
        public SfcEditorKernel(ISfcEditorAdapter app, IELSequencer sequencer, bool hidden)
            : base(app, hidden)
        {
            BackColor = SfcGlobals.OverviewBackColor;
            // initialize some variables...
            m_InsertMode = SfcInsertModes.None;
            // A value of 1 means a single insert; DrawFinally shows the count only for other
            // values.
            m_InsertRepeat = 1;

            // With a null sequencer, no handlers are attached; SetSequencer can supply one later.
            if (sequencer != null)
            {
                m_LogObject = sequencer;
                // add event handler
                LogObject.ObjectChanged += new EventHandler<ELModificationsEventArgs>(EL_ObjectChanged);
                LogObject.Sequence.CollectionChangedEvent += new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
                // Text block changes use the same handler, so they also rebuild all controls.
                LogObject.TextBlockChangedEvent += new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
            }

            m_EditControl = null;
            m_Sequence = null;
            // (-1, -1) means no loop or jump line is being dragged.
            m_DragLoopStart = new Point(-1, -1);
            m_DragLoopEnd = new Point(-1, -1);
        }

        /// <summary>
        /// void Init()
        /// </summary>
        public override void Init()
        {
            // set base properties
            base.Init();

            // initialize editor members...
            m_InsertMode = SfcInsertModes.None;

            // set display cursor
            SetCursor(EsCursors.Arrow);
            // This is kept in step with the displayed cursor, since SetCursor(bool) shows
            // m_ActCursor when inserting is allowed.
            m_ActCursor = EsCursors.Arrow;

            // create controls
            CreateControls();
            VisibilityRectChanged(false);
            Invalidate();
        }

        /// <summary>
        /// dispose the instance to free memory...
        /// </summary>
        public override void Dispose()
        {
            if (LogObject != null)
            {
                LogObject.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(EL_ObjectChanged);
                LogObject.Sequence.CollectionChangedEvent -= new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
                LogObject.TextBlockChangedEvent -= new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
            }

            // An edit control that is still open is closed together with the editor.
            if (m_EditControl != null)
            {
                m_EditControl.Close(true, false);
            }

            base.Dispose();
        }

        /// <summary>
        /// Method to set the sequencer AFTER creaing the Editor
        /// </summary>
        /// <param name="sequence">The logical side of the sequence.</param>
        public void SetSequencer(IELSequencer sequence)
        {
            // Handlers of the current sequencer are detached whenever one is set.
            if (LogObject != null)
            {
                LogObject.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(EL_ObjectChanged);
                LogObject.Sequence.CollectionChangedEvent -= new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
                LogObject.TextBlockChangedEvent -= new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
            }


            // A null argument leaves the current sequencer in place. Controls are not rebuilt
            // here.
            if (sequence != null)
            {
                m_LogObject = sequence;
                // add event handler
                LogObject.ObjectChanged += new EventHandler<ELModificationsEventArgs>(EL_ObjectChanged);
                LogObject.Sequence.CollectionChangedEvent += new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
                LogObject.TextBlockChangedEvent += new EventHandler<CollectionChangedEventArgs>(CollectionChangedEvent);
            }
        }

        /// <summary>
        /// update the editor on notification from logical side
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EL_ObjectChanged(object sender, ELModificationsEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// creation of editor when collection of logical side changed event is send
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CollectionChangedEvent(object sender, CollectionChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// SetCursor and then create new editor
        /// </summary>
        internal void Update()
        {
            SetCursor(EsCursors.Arrow);
            // Both collections are cleared before rebuilding. Otherwise the text blocks and the
            // sequence would be added a second time.
            ForegroundControls.Clear();
            BackgroundControls.Clear();
            CreateControls();
            Invalidate();
        }

        /// <summary>
        /// create the controls (graphical) representing the logical objects...
        /// </summary>
        internal void CreateControls()
        {
            // creat the texts
            foreach (IELTextBlock txtBox in LogObject.TextBlocks)
            {
                TextBlock ctrl = TextBlock.CreateTextBlock(txtBox, this);
                ForegroundControls.AddElement(ctrl, false);
            }

            // create the sequence
            m_Sequence = Sequence.CreateSequence(LogObject.Sequence, null, Sequence.SequenceType.Main, this);
            ForegroundControls.AddElement(m_Sequence, true);
            // This needs m_Sequence set, since it places the sequence at the margins and sizes the
            // editor around it.
            ParentSizeChanged();
            VisibilityRectChanged(false);
        }

        /// <summary>
        /// Is called to return a selectable object, corresponding to the logical object.
        /// </summary>
        /// <param name="obj">The logical object, corresponding to the searched selectable object.</param>
        /// <returns>The selectable GUI object, corresponding to the logical object.</returns>
        public override ISelectableObject FindSelectableObject(IEL obj)
        {
            // Every control in both collections must be an SfcElement, or the foreach cast throws.
            // Foreground controls are searched first, so they win when both hold the same logical
            // object. Null is returned when nothing matches.
            foreach (SfcElement selObj in m_ForegroundControls)
            {
                if (selObj.BLObject.Equals(obj))
                {
                    return selObj;
                }
            }

            foreach (SfcElement selObj in m_BackgroundControls)
            {
                if (selObj.BLObject.Equals(obj))
                {
                    return selObj;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines which color is to draw the rubber-band and returns the pen according to
        /// the editor and the current selected insert mode.
        /// </summary>
        /// <param name="graphics">graphic object as pen-factory</param>
        ///
        /// <returns>The rubber-band pen used while drawing the rectancle.</returns>
        protected override IPen GetLassoPen(IGraphics graphics)
        {
            switch (m_InsertMode)
            {
                case SfcInsertModes.None:
                    return graphics.GetPen(Color.Blue, 3.0F);

                case SfcInsertModes.TextBlock:
                    return graphics.GetPen(CfcGlobals.CreateLassoColor, 1.0F, DashStyle.Dash);

                // Other insert modes cannot start a lasso (see CanStartLasso), so their pen is
                // invisible.
                default:
                    return graphics.GetPen(Color.Transparent, 1.0F);
            }
        }

        /// <summary>
        /// Is called when the insert mode is changed by the editor pane or the user.
        /// <para>Both the editor and pane are to be notified...</para>
        /// </summary>
        private void OnInsertModeChanged()
        {
            // set cursor and member info string...
            m_ActCursor = EsCursors.Arrow;

            // None, and any mode not listed, keeps the arrow cursor set above.
            switch (m_InsertMode)
            {
                case SfcInsertModes.Sequence:
                    m_ActCursor = EsCursors.SfcSequence;
                    break;

                case SfcInsertModes.Alternative:
                    m_ActCursor = EsCursors.AlternativeBranch;
                    break;

                case SfcInsertModes.Simultaneous:
                    m_ActCursor = EsCursors.SimultaneousBranch;
                    break;

                case SfcInsertModes.Jump:
                    m_ActCursor = EsCursors.Jump;
                    break;

                case SfcInsertModes.Loop:
                    m_ActCursor = EsCursors.Loop;
                    break;

                case SfcInsertModes.TextBlock:
                    m_ActCursor = EsCursors.InsertText;
                    break;

                case SfcInsertModes.None:
                    break;
            }

            SetCursor(m_ActCursor);

            // fire event...
            if (InsertModeChanged != null)
            {
                // This is raised on every assignment of InsertMode, including repeated ones.
                InsertModeChanged(this, new EventArgs());
            }

            Refresh();
        }

        /// <summary>
        /// Reset Size of editor to fit all objects in window
        /// </summary>
        private void AdjustSize()
        {
            int maxWidth = 0;
            int maxHeight = 0;

            // Every foreground control must be an SfcControl, or the foreach cast throws.
            foreach (SfcControl control in ForegroundControls)
            {
                if ((control.X + control.Width) > maxWidth)
                {
                    maxWidth = control.X + control.Width;
                }

                if ((control.Y + control.Height) > maxHeight)
                {
                    maxHeight = control.Y + control.Height;
                }
            }

            // Only one margin is added, on the right and bottom. Controls reaching x = 300 and y =
            // 200 give 300 + marginX by 200 + marginY; with no controls the size is the margins
            // alone.
            SizeF newSize = new SizeF(maxWidth + SfcGlobals.OverviewEditorMarginX, maxHeight + SfcGlobals.OverviewEditorMarginY);
            m_Size = Size.Ceiling(newSize);
            VisibilityRectChanged(false);

            SetAppSize();
        }

        /// <summary>
        /// sets the cursor the class own for a sfc shape...
        /// </summary>
        /// <param name="canInsert">insert is allowed?</param>
        ///
        internal void SetCursor(bool canInsert)
        {
            if (canInsert)
            {
                // m_ActCursor reflects the current insert mode. When inserting is not allowed, the
                // No cursor is shown instead.
                m_BaseApp.SetCursor(m_ActCursor);
            }
            else
            {
                m_BaseApp.SetCursor(EsCursors.No);
            }
        }

        /// <summary>
        /// method to set an inputcontrol
        /// </summary>
        /// <param name="property">name of property to set</param>
        /// <param name="location">position of input box (left/top)</param>
        /// <param name="size">size of input box (width/height)</param>
        /// <param name="font">font style of input box</param>
        internal void SetInputControl(IELElement elem, string property, Point location, Size size, CommonGlobals.FontInformation font)
        {
            EsInputControlStyle ctrlStyle = new EsInputControlStyle();
            // The edit box covers the given location and size and edits the named property of this
            // single element.
            base.SetInputControl(ControlType.EditBox, property, new Rectangle(location, size), new IELElement[] { elem }, ctrlStyle, "");
        }

        /// <summary>
        /// Is called when the editor is closed by the user?!
        /// </summary>
        public void EditControlClosed()
        {
            m_EditControl = null;
        }

        public void ParentSizeChanged()
        {
            // Without controls, the editor keeps its current size.
            if (ForegroundControls.Count == 0)
            {
                return;
            }
            else
            {
                int width = m_Sequence.Width;
                int height = m_Sequence.Height;
                SizeF size = SizeF.Empty;

                int marginX = SfcGlobals.OverviewEditorMarginX;
                int marginY = SfcGlobals.OverviewEditorMarginY;

                if (marginX < SfcGlobals.OverviewEditorMarginX)
                {
                    marginX = SfcGlobals.OverviewEditorMarginX;
                }

                if (marginY < SfcGlobals.OverviewEditorMarginY)
                {
                    marginY = SfcGlobals.OverviewEditorMarginY;
                }

                m_Sequence.Location = new Point(marginX, marginY);

                // Reset Size of editor to fit all objects in window
                size = new SizeF((2 * marginX) + m_Sequence.Width, (2 * marginY) + m_Sequence.Height);
                m_Size = Size.Ceiling(size);
                SetAppSize();
            }
        }

        /// <summary>
        /// opens a loupe and fixes it at the selected position
        /// </summary>
        /// <param name="element">the sfc control to open a loupe for</param>
        /// <param name="y">the y-position of the selected left loupe part</param>
        internal void OpenLoupe(IELElement element, int y)
        {
            App.OpenLoupe(element);
        }

        #region overrides of BaseEditor

        protected override bool CanDraw()
        {
            return true;
        }

        /// <summary>
        /// test if we are allowed to start lasso by checking the insert mode
        /// </summary>
        /// <returns></returns>
        protected override bool CanStartLasso()
        {
            // In None mode the lasso selects objects; in TextBlock mode it outlines a new text
            // block.
            return (m_InsertMode == SfcInsertModes.None) ||
                    (m_InsertMode == SfcInsertModes.TextBlock);
        }

        /// <summary>
        /// Selecting everything is not supported by this editor.
        /// </summary>
        public override bool CanSelectAll()
        {
            return false;
        }

        /// <summary>
        /// selects everything to be selectable within this editor right now...
        /// </summary>
        /// <returns></returns>
        public override bool SelectAll()
        {
            return false;
        }

        /// <summary>
        /// method to select following objects
        /// </summary>
        /// <param name="action">mouse action</param>
        /// <param name="add">bool flag to disable/enable adding object to currently selected objects</param>
        /// <param name="button">id of button which was pressed</param>
        /// <param name="id">id of repesenting control of hit object (name/id of reprensenting object</param>
        public override void SetSelection(string id, MouseButtons button, MouseAction action, bool add)
        {
        }

        /// <summary>
        /// Paints the editor, using the available DC, without
        /// copying the values from another DC.
        /// <para>This Method is calling by EditControl.Paint and contain the real editor-drawing-algorithm.</para>
        /// </summary>
        /// <param name="graphics">The graphics to draw on.</param>
        /// <param name="dragCopy">true while a drag copy is drawn.</param>
        internal override void OnPaint(IGraphics graphics, bool dragCopy)
        {
            // draw the editor
            base.OnPaint(graphics, dragCopy);
        }

        /// <summary>
        /// method to draw things directly to the drawing area.
        /// </summary>
        protected override void DrawFinally(IGraphics graphics)
        {
            // do basic drawing stuff
            base.DrawFinally(graphics);

            // (-1, -1) means no loop or jump line is being dragged. The line is drawn only for a
            // positive start X.
            if (m_DragLoopStart.X > 0)
            {
                // we're about to insert something...
                // draw loop line
                IPen linePen = graphics.GetPen(Color.Green, 2.0F);
                // The drag line is drawn as an elbow: vertical from the start down to the end's
                // height, then horizontal. Start (100, 50) and end (300, 400) give the corner
                // (100, 400).
                Point middlePoint = new Point(m_DragLoopStart.X, m_DragLoopEnd.Y);
                graphics.DrawLine(linePen, m_DragLoopStart, middlePoint);
                graphics.DrawLine(linePen, middlePoint, m_DragLoopEnd);
                // Pens, fonts and brushes are created on every paint and disposed right after use.
                linePen.Dispose();
            }

            // The repetition count is drawn as text at the mouse position whenever it differs from
            // 1.
            if (m_InsertRepeat != 1)
            {
                IFont font = graphics.GetFont(SfcGlobals.GetInsertRepetitionFont(), GetZoom());
                IBrush brush = graphics.GetBrush(Color.Black);
                RectangleF rectangle = new RectangleF((PointF)m_BaseApp.GetMousePosition(), SfcGlobals.GetInsertRepetitionTextSize());
                graphics.DrawString(m_InsertRepeat.ToString(), font, brush, rectangle);
                font.Dispose();
                brush.Dispose();
            }
        }

        protected override void DrawBackground(IGraphics graphics, IImageObject image, System.Drawing.Imaging.ImageAttributes imageAttr)
        {
        }

        protected override bool LassoReleased()
        {
            if (m_InsertMode == SfcInsertModes.TextBlock)
            {
                // get the new rectangle from editor
                if (Lasso != null)
                {
                    // Size.IsEmpty is true only when both width and height are zero. A flat drag
                    // therefore passes here and is rejected below.
                    if (!Lasso.Rectangle.Size.IsEmpty)
                    {
                        Rectangle rect = Lasso.Rectangle;

                        // A drag with zero width or height inserts nothing, but it still ends text
                        // block mode.
                        if (rect.Size.Width > 0 && rect.Size.Height > 0)
                        {
                            App.InsertText(rect);
                        }

                        // This writes the field, not the property, so InsertModeChanged is not
                        // raised here. ResetCursor restores the cursor instead.
                        m_InsertMode = SfcInsertModes.None;
                        ResetCursor();
                    }
                }
            }
            else
            {
                // In selection mode, true is returned only when at least one object was added to
                // the selection.
                List<ISelectableObject> hitObjects = new List<ISelectableObject>();
                GetObjectsInRecangle(Lasso.Rectangle, ForegroundControls, BackgroundControls, ref hitObjects);

                if (hitObjects.Count > 0)
                {
                    SelectionHandler.AddRange(hitObjects);
                    return true;
                }
            }

            return false;
        }

        private void GetObjectsInRecangle(Rectangle rectangle, BaseControlCollection foreground, BaseControlCollection background, ref List<ISelectableObject> hitObjects)
        {
            BaseControl control;

            for (int i = 0; i < foreground.Count; i++)
            {
                // Get the object from the collection.
                control = foreground[i];

                // In the foreground a branch is never selected as a whole. Like a non-selectable
                // control, it is searched for selectable children instead.
                if (control is ISelectableObject && !(control is Branch))
                {
                    if (control.IntersectsWith(rectangle, true))
                    {
                        hitObjects.Add(control as ISelectableObject);
                    }
                }
                else
                {
                    // Child controls are positioned relative to their parent, so the lasso is
                    // shifted into the child's coordinates before recursing. A lasso at (120, 80)
                    // over a branch at (100, 50) is searched as (20, 30) inside it.
                    Rectangle modRect = new Rectangle(rectangle.X - control.X, rectangle.Y - control.Y, rectangle.Width, rectangle.Height);
                    // #23236 we have to subtract the position of the control to get the correct mod rect
                    // since GetObjectsInRectangle does not calculate with the position of the parent
                    GetObjectsInRecangle(modRect, control.ForegroundControls, control.BackgroundControls, ref hitObjects);
                }
            }

            for (int i = 0; i < background.Count; i++)
            {
                // Get the object from the collection.
                control = background[i];

                if (control is ISelectableObject)
                {
                    if (control.IntersectsWith(rectangle, true))
                    {
                        hitObjects.Add(control as ISelectableObject);
                    }
                }
                else
                {
                    // The lasso is shifted into the child's coordinates, as for the foreground.
                    // Here, though, a branch itself can be hit.
                    Rectangle modRect = new Rectangle(rectangle.X - control.X, rectangle.Y - control.Y, rectangle.Width, rectangle.Height);
                    GetObjectsInRecangle(modRect, control.ForegroundControls, control.BackgroundControls, ref hitObjects);
                }
            }
        }

        #endregion overrides of BaseEditor

        #region ISfcEditorKernel Members

        /// <summary>
        /// displays this object, e.g. forces the editor to scroll to that position
        /// </summary>
        /// <param name="obj"></param>
        public override void DisplayObject(IEL obj)
        {
        }

        /// <summary>
        /// set the number of repetitions to insert elements at one positions
        /// </summary>
        /// <param name="repeat">value to be repetetions of insert</param>
        internal void SetInsertRepeat(int repeat)
        {
            // Repaint only on a change, since the count is drawn in DrawFinally.
            if (repeat != m_InsertRepeat)
            {
                m_InsertRepeat = repeat;
                Refresh();
            }
        }

        #endregion ISfcEditorKernel Members

        #region Dragging methods

        protected override void OnDragDrop(ExtendedDragEventArgs e)
        {
            // Base handling runs first; the drop is then pasted into this editor's sequencer.
            base.OnDragDrop(e);
            Paste(LogObject, e);
        }

        /// <summary>
        /// updates drag move effects and cursors
        /// </summary>
        /// <param name="e">current event data</param>
        protected override void OnDragOver(ExtendedDragEventArgs e)
        {
            base.OnDragOver(e);

            // test if data allows pasting directly into this object
            IELSequencer objSeq = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELSequencer;
            string line = e.Data.GetData(CommonGlobals.ClipboardLinePoints) as string;
            Point[] points = null;

            if (line != null)
            {
                if (LogObject.Equals(objSeq))
                {
                    string[] arrPoints = line.Split(';');

                    if (arrPoints != null && arrPoints.Length > 1)
                    {
                        points = new Point[Convert.ToInt32(arrPoints[0])];

                        for (int index = 0, arrIndex = 1; index < points.Length; index++, arrIndex += 2)
                        {
                            points[index] = new Point(Convert.ToInt32(arrPoints[arrIndex]), Convert.ToInt32(arrPoints[arrIndex + 1]));
                        }
                    }
                }

                if (points == null)
                {
                    points = new Point[1];
                    points[0] = new Point(0, 0);
                }

                e.Effect = DragDropEffects.None;
            }

            // reset the drag cursor setting:
            // drag behaviour may be dependent from the dropping position of the
            // mouse cursor: in this case re-get drag effects...
            e.Effect = GetPasteEffects(LogObject, e);

            // When the app allows a move or copy, the Control key picks between them. Without it
            // the effect is Move, with it Copy, each only if the drag source allows it; otherwise
            // the app's effect stays.
            if (e.Effect == DragDropEffects.Move || e.Effect == DragDropEffects.Copy)
            {
                // No access to the drop positions: apply CONTROL key checks
                if ((e.Keys & Keys.Control) == 0)
                {
                    if ((e.AllowedEffect & DragDropEffects.Move) != 0)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    if ((e.AllowedEffect & DragDropEffects.Copy) != 0)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                }
            }

            int width;
            int height;

            if (e.Data.GetDataPresent(CommonGlobals.ClipboardFormatSize))
            {
                string size = e.Data.GetData(CommonGlobals.ClipboardFormatSize) as string;

                if (size != null)
                {
                    string[] arrPoints = size.Split(';');

                    if (arrPoints.Length == 2)
                    {
                        width = Convert.ToInt32(arrPoints[0]);
                        height = Convert.ToInt32(arrPoints[1]);
                    }
                }
            }
        }

        internal DragDropEffects GetPasteEffects(IEL obj, ExtendedDragEventArgs e)
        {
            Point point = e.Location;
            // The drop location arrives in zoomed pixels and is divided back to chart coordinates.
            // At zoom 2.0, (301, 150) becomes (150, 75), because the cast truncates toward zero.
            point.X = (int)(point.X / m_ZoomFactor);
            point.Y = (int)(point.Y / m_ZoomFactor);
            // A new event object is built, so the caller's location stays unscaled.
            ExtendedDragEventArgs newE = new ExtendedDragEventArgs(point.X, point.Y, e.AllowedEffect, e.Data, e.Effect, e.KeyState, e.Keys);
            return App.GetPasteEffects(obj, newE);
        }

        internal void Paste(IELSequencer obj, ExtendedDragEventArgs e)
        {
            // Unlike GetPasteEffects, this passes the location on without dividing by the zoom
            // factor.
            App.Paste(obj, new ExtendedDragEventArgs(e.Location.X, e.Location.Y, e.AllowedEffect, e.Data, e.Effect, e.KeyState, e.Keys));
        }

        internal void StartDragLoopTarget(Loop loop)
        {
            // The drag starts only when the base editor has flagged an internal drag.
            if (m_InternalDragStart)
            {
                IDataObject data = new DataObject();
                data.SetData(CommonGlobals.ClipboardFormatLoopObject, loop);
                App.DoDragDrop(data, DragDropEffects.Link);
                App.SetDragOperation(CommonGlobals.DragOperation.LoopTarget);
                // Clears the drag line so DrawFinally no longer draws it.
                m_DragLoopStart = new Point(-1, -1);
                m_DragLoopEnd = new Point(-1, -1);
            }
        }

        internal void StartDragJumpTarget(Jump jump, int index)
        {
            if (m_InternalDragStart)
            {
                IDataObject data = new DataObject();
                data.SetData(CommonGlobals.ClipboardFormatJumpObject, jump);
                // The jump's index travels with the jump object in the drag data.
                data.SetData(CommonGlobals.ClipboardFormatIndex, index);
                App.DoDragDrop(data, DragDropEffects.Link);
                App.SetDragOperation(CommonGlobals.DragOperation.JumpTarget);
                m_DragLoopStart = new Point(-1, -1);
                m_DragLoopEnd = new Point(-1, -1);
            }
        }

        internal void DragJump(Point start, Point end)
        {
            // Loop and jump drags share the same line fields and drawing. A start X of 0 or less
            // hides the line.
            m_DragLoopStart = start;
            m_DragLoopEnd = end;
            Refresh();
        }

        internal void DragLoop(Point start, Point end)
        {
            m_DragLoopStart = start;
            m_DragLoopEnd = end;
            Refresh();
        }

        #endregion Dragging methods

        #region Microsoft Active-Accessibility

        /// <summary>
        /// Returns the editor name.
        /// </summary>
        /// <returns>Editor name, like "FbdEditor", "StlEditor", ...</returns>
        public override String GetTestEditorName()
        {
            // Test tools identify the editor by this fixed name.
            return "SfcEditor";
        }

        public override ITestObject GetAccessibilityObject()
        {
            // A new test wrapper is created on every call.
            return new TestSfcEditor(this);
        }

        #endregion Microsoft Active-Accessibility

        protected override void DrawPageNumbers(IGraphics graphics, bool drawBirdEye)
        {
        }

        protected override object DrawableCustomsObject
        {
            get
            {
                // This reads the sequencer's graphics attributes, so LogObject must be set.
                return LogObject.GetGraphicsAttributes(null);
            }
        }
    }
}
