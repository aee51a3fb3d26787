#region | Using Directives |

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Common base class of all elements. Provides interface for
    /// select chain.
    /// </summary>
    internal abstract class SfcElement : SfcControl, ISelectableObject
    {
        #region | Fields |

        //The associated BL object ( EL La yer)
        protected IELElement m_LogObject;

        //Predecessor element
        protected SfcElement m_Prev;

        //Successor element
        protected SfcElement m_Next;

        //Mouse position when mouse down occurred
        //in repeat mode the mouse down position 
        //in client coordinates cannot be taken 
        //from mouse events itself
        private Point m_MouseDown;

        #endregion

        #region | Properties |

        //rectangle that defines the visible size of the control
        protected abstract Rectangle ControlSelectionRectangle { get; }

        /// <summary>
        /// Property IL_Layer/Previous
        /// </summary>
        public SfcElement Previous
        {
            get
            {
                return m_Prev;
            }

            set
            {
                m_Prev = value;
            }
        }

        /// <summary>
        /// Property IL_Layer/Next
        /// </summary>
        public SfcElement Next
        {
            get
            {
                return m_Next;
            }

            set
            {
                m_Next = value;
            }
        }

        public IELElement ELObject
        {
            get { return m_LogObject; }
        }

        //vertical line at which center lines of diagram are to 
        //draw (lines between elements, reconnect point)
        public virtual int CenterLine
        {
            get
            {
                // Half the overview element width, so 50 for a width of 100. It is virtual so
                // derived elements can place their connecting line elsewhere.
                return SfcGlobals.OverviewElementWidth / 2;
            }
        }

        #endregion

        #region | De-/Constructors |

        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="prev"></param>
        /// <param name="editor"></param>
        protected SfcElement(IELElement elem, SfcElement prev, SfcEditorKernel editor)
            : base(editor)
        {
            m_Next = null;
            m_Prev = prev;

            //test if this element is member of any predecessor (chain or branch)
            if(prev != null)
            {
                // The new element becomes the successor of prev. Any earlier value of prev.Next is
                // replaced, not relinked.
                prev.Next = this;
            }

            //this is the business model element
            m_LogObject = elem;

            // This dereferences elem, so an element cannot be built without a model object. The
            // subscription keeps this control reachable from the model until Dispose removes it.
            m_LogObject.ObjectChanged += new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
        }

        /// <summary>
        /// d'tor
        /// </summary>
        public override void Dispose()
        {
            // Removing a newly created delegate works because delegates compare by target and
            // method. Unsubscribing before base disposal stops a later model change from
            // repainting a disposed control.
            m_LogObject.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
            base.Dispose();
        }

        /// <summary>
        /// Refresh after visibility change
        /// </summary>
        /// <param name="updateState"></param>
        public override void VisibilityChanged(bool updateState)
        {
            // The model learns the new visibility before the base class updates its state and the
            // element is repainted.
            m_LogObject.VisibilityChanged(Visible);
            base.VisibilityChanged(updateState);
            Invalidate(false);
        }

        #endregion

        #region | Overrides |

        /// <summary>
        /// mouse is double clicked on an element
        /// decide what is to do dependent of where the double click happened
        /// 
        /// </summary>
        /// <param name="point">
        /// mouse pointer relative to the origin of this control</param>
        /// <param name="editObject">
        /// required return value:
        /// object identifier of the BL object.
        /// null means that no operation is available </param>
        /// <param name="attribute">
        /// required return value:
        /// attribute identifier to the BL object</param>
        /// <param name="editRect">
        /// the html formatted rect where to show the editor control</param>
        /// <param name="style">
        /// required: the editor control object identifier</param>
        /// <param name="type">
        /// The kind of the editor control to be created.</param>
        /// <param name="dropDownHeader">
        /// the header text in case of a combo box</param>
        /// <returns>Value is false, if no edit operation is available</returns>
        protected virtual Boolean CheckEditableField(
            Point point,
            out IEL editObject,
            out string attribute, 
            out Rectangle editRect, 
            out EsInputControlStyle style, 
            out ControlType type,
            out string dropDownHeader)
        {
            // By default nothing is editable. Every out value is still assigned, as C# requires,
            // and OnMouseDown ignores them because false is returned.
            editObject = null;
            attribute = "";
            editRect = new Rectangle();
            style = new EsInputControlStyle();
            type = ControlType.None;
            dropDownHeader = "";

            return false;
        }

        //find out on which mouse are the mouse click was done.
        //criterion for this is the clickable area which is divided
        // in 8 rectangles.
        protected virtual ClickLocation GetClickLocation(Point point)
        {
            // The element is split into a 3x3 grid by the overview element size, not by this
            // control's size. The thirds use integer division, so for a width of 90, X below 30 is
            // left, above 60 is right, and 30 to 60 is mid. Points exactly on a boundary fall into
            // the middle band. Points beyond the overview size land in the right or bottom band.
            ClickArea area;

            // Which field
            if (point.Y < SfcGlobals.OverviewElementHeight /3)
            {
                if (point.X < SfcGlobals.OverviewElementWidth / 3)
                {
                    area = ClickArea.TopLeft;
                }
                else
                {
                    if (point.X > (2 * SfcGlobals.OverviewElementWidth) / 3)
                    {
                        area = ClickArea.TopRight;
                    }
                    else
                    {
                        area = ClickArea.TopMid;
                    }
                }
            }
            else
            {
                if (point.Y > (2*SfcGlobals.OverviewElementHeight) / 3)
                {
                    if (point.X < SfcGlobals.OverviewElementWidth / 3)
                    {
                        area = ClickArea.BottomLeft;
                    }
                    else
                    {
                        if (point.X > (2*SfcGlobals.OverviewElementWidth) / 3)
                        {
                            area = ClickArea.BottomRight;
                        }
                        else
                        {
                            area = ClickArea.BottomMid;
                        }
                    }
                }
                else
                {
                    if (point.X < SfcGlobals.OverviewElementWidth / 3)
                    {
                        area = ClickArea.CenterLeft;
                    }
                    else
                    {
                        if (point.X > (2*SfcGlobals.OverviewElementWidth) / 3)
                        {
                            area = ClickArea.CenterRight;
                        }
                        else
                        {
                            area = ClickArea.CenterMid;
                        }
                    }
                }
            }
            return new ClickLocation(area);
        }

        /// <summary>
        /// On mouse move over a SFC element highlight 
        /// the area the insert action will have.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            base.OnMouseMove(e);
            // With no button pressed, only the cursor is updated. With the left button, the drag
            // distance decides how many objects will be inserted.
            switch (e.Button)
            {
                case MouseButtons.None:
                    SetInsertCursor(e.Location);
                    break;
                case MouseButtons.Left:
                    //repeat multiple objects
                    if (m_MouseDown.X >= 0)
                    {
                        // A non-negative m_MouseDown.X marks a press stored in insert mode, and
                        // mouse up resets it to (-1,-1). SetInsertCursor reports which directions
                        // allow repetition.
                        InsertRepetition insert = SetInsertCursor(e.Location);
                        int xRepeat = 1;
                        int yRepeat = 1;

                        // There is one extra object per full step of drag distance. With
                        // VerticalRepeat 40, a drag of 95 px gives 95 / 40 + 1 = 3. Integer
                        // division truncates toward zero, so dragging up or left gives 1 or less.
                        yRepeat = ((e.Location.Y - m_MouseDown.Y) / SfcGlobals.VerticalRepeat) +1;
                        xRepeat = ((e.Location.X - m_MouseDown.X) / SfcGlobals.HorizontalRepeat) + 1;

                        // Vertical repetition wins when both directions qualify. Anything else
                        // previews a count of 1.
                        if ((yRepeat > 1) && ((insert & InsertRepetition.Vertical) != 0))
                        {
                            SetInsertRepeat(yRepeat);
                        }
                        else
                        {
                            if ((xRepeat > 1) && ((insert & InsertRepetition.Horizontal) != 0))
                            {
                                SetInsertRepeat(xRepeat);
                            }
                            else
                            {                                
                                SetInsertRepeat(1);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Pressed mouse button
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {
            // Outside insert mode, a press on an editable field opens the in-place editor. In
            // insert mode, the press position is stored for OnMouseMove and OnMouseUp.
            if (ParentEditor.InsertMode == SfcInsertModes.None)
            {
                Rectangle editRect;
                EsInputControlStyle  
                    style;
                IEL editObject;
                string attribute;
                string dropDownHeader;
                ControlType type;
                
                if (CheckEditableField(e.Location, out editObject, out attribute,
                    out editRect, out style, out type, out dropDownHeader)
                    && (editObject != null)
                    && (attribute.Length > 0))
                {
                    // editRect is relative to this element. It is shifted by the element's editor
                    // location so the input control lies over the field.
                    Point screenOffset = GetEditorLocation();
                    editRect.X += screenOffset.X;
                    editRect.Y += screenOffset.Y;
                    ParentEditor.SetInputControl(
                        type,
                        attribute,
                        editRect,
                        new IEL[] { editObject },
                        style,
                        dropDownHeader);
                    // The press is marked as consumed, and the base handler below still runs.
                    e.Handled = true;
                }
            }
            else
            {
                //save the position of the pressed mouse button
                m_MouseDown = e.Location;
            }

            // This runs in both modes, after this element's own handling.
            base.OnMouseDown(e);
        }

        //triggers the repeated insertion of sfc objects at a certain position 
        //into the diagram
        protected override void OnMouseUp(ExtendedMouseEventArgs e)
        {
            
            int xRepeat = 1;
            int yRepeat = 1;
            ClickLocation clickLoc;
            Point elementPosition = new Point();

            base.OnMouseUp(e);

            // The repeat preview is cleared before anything else, including the early return
            // below.
            SetInsertRepeat(1);
            if (m_MouseDown.X >= 0)
            {
                // Same count formula as OnMouseMove, measured from the stored press.
                yRepeat = ((e.Location.Y - m_MouseDown.Y) / SfcGlobals.VerticalRepeat) + 1;
                xRepeat = ((e.Location.X - m_MouseDown.X) / SfcGlobals.HorizontalRepeat) + 1;
                InsertRepetition insert = SetInsertCursor(e.Location);
                if ((yRepeat < 1) || ((insert & InsertRepetition.Vertical) == 0))
                {
                    yRepeat = 1;
                }
                if ((xRepeat < 1) || ((insert & InsertRepetition.Horizontal) == 0))
                {
                    xRepeat = 1;
                }

                //take the position where the mouse button was pressed to 
                //get the insertion position on this place (ok where someone has 
                //pressed the mouse button it's also the position where one would like to 
                //insert a new sfc object)
                elementPosition = m_MouseDown;
            }
            else
            {
                // With no stored press, a single object is inserted at the release point.
                elementPosition = e.Location;
            }

            Refresh();
            // The press is reset before the early return so no later move or release reuses it.
            m_MouseDown = new Point(-1, -1);
            //test if the mouse button has been pressed outside of the sfc element then no
            //insertion mode may be carried out
            if ((elementPosition.X < 0) || (elementPosition.X > Width) || (elementPosition.Y < 0) || (elementPosition.Y > Height))
            {
                // The bounds are inclusive, so X equal to Width still inserts.
                return;
            }

            clickLoc = GetClickLocation(elementPosition);
            //test what insert mode is be to selected
            switch (ParentEditor.InsertMode)
            {
                // Jumps take their count from the horizontal drag, every other kind from the
                // vertical drag. Counts below 1, or in a direction the mode does not allow, are
                // reduced to 1.
                case SfcInsertModes.Sequence:
                    ELObject.InsertSequence(clickLoc, yRepeat);
                    break;
                case SfcInsertModes.Alternative:
                    ELObject.InsertAlternative(clickLoc, yRepeat);
                    break;
                case SfcInsertModes.Simultaneous:
                    ELObject.InsertSimultaneous(clickLoc, yRepeat);
                    break;
                case SfcInsertModes.Loop:
                    ELObject.InsertLoop(clickLoc, yRepeat);
                    break;
                case SfcInsertModes.Jump:
                    ELObject.InsertJump(clickLoc, xRepeat);
                    break;
                // Text blocks are not inserted here. The event is still marked handled afterwards,
                // as it is when the mode is None.
                case SfcInsertModes.TextBlock:
                    break;
            }
            //event was handled
            e.Handled = true;
        }

        /// <summary>
        /// Returns the associated BL object if there is one; else 0
        /// </summary>
        /// <returns></returns>
        public override IEL GetBlObject()
        {
            // This is not null after construction, because the constructor already subscribes to
            // the model object's event.
            return m_LogObject;
        }

        /// <summary>
        /// Function for gathering elements in a rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="elements"></param>
        /// <param name="addBranches"></param>
        /// <returns></returns>
        internal override void GetElementsInRectangle(
                                        Rectangle rectangle,
                                        ref IList<SfcElement> elements,
                                        bool addBranches)
        {

            //First rule: The rectangle lists all elements G
            //that complete or partial are in macro * located.
            //Second rule: In case that the outline hits an element so are
            //all elements besides G in the array to be placed which are
            //in the same alternative (Part of)
            Rectangle otherRect =
                new Rectangle(EditorLocation, Size);

            // addBranches forces inclusion. Children of a hit element are visited with true, so
            // all of them are gathered even outside the rectangle. An element with foreground
            // controls adds its children instead of itself.
            if (addBranches || rectangle.IntersectsWith(otherRect))
            {
                if (ForegroundControls.Count > 0)
                {
                    foreach (BaseControl ctrl in ForegroundControls)
                    {
                        ((SfcControl)ctrl).GetElementsInRectangle(rectangle, ref elements, true);
                    }
                }
                else
                {
                    elements.Add(this);
                }
            }
        }

        #endregion

        #region | Drawing |

        /// <summary>
        /// Draw the detail button (used to open the loupe)
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="pen"></param>
        /// <param name="point"></param>
        protected void DrawDetailButton(IGraphics graphics, IPen pen, Point point)
        {
            // This draws a 10 x 10 square with a plus, centred on point. TestDetailButtonPressed
            // uses the same ±5 box.
            graphics.DrawRectangle(pen, point.X - 5, point.Y - 5, 10, 10);
            graphics.DrawLine(pen, point.X - 5, point.Y, point.X + 5, point.Y);
            graphics.DrawLine(pen, point.X, point.Y - 5, point.X, point.Y + 5);
        }

        /// <summary>
        /// Test if the detail button was pressed and open the loupe.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="elem"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        protected bool TestDetailButtonPressed(Point point, IELElement elem, ExtendedMouseEventArgs e)
        {
            // Every side is inclusive, so the hit box covers the drawn square's edges too.
            if (
                (e.X >= point.X - 5) &&
                (e.X <= point.X + 5) &&
                (e.Y >= point.Y - 5) &&
                (e.Y <= point.Y + 5))
            {
                ParentEditor.OpenLoupe(elem, e.Y);
                e.Handled = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Center of detail button
        /// </summary>
        /// <returns></returns>
        protected virtual Point GetDetailButtonCenter()
        {
            // The button sits 10 px right of the step frame's right edge, which lies at Width -
            // OverviewStepMarginX. For example, Width 100 and margin 20 give X 90.
            return new Point(Width - SfcGlobals.OverviewStepMarginX + 10, Height / 2);
        }

        protected Rectangle GetStateImagePosition()
        {
            // The image is 20 x 20 at the left edge, vertically centred, so Height 60 gives Y 20.
            return new Rectangle(0, Height / 2 - 10, 20, 20);
        }

        /// <summary>
        /// The "ObjectChanged" event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogObject_ObjectChanged(object sender, ELModificationsEventArgs e)
        {
            // updating only parts of the view
            Rectangle zoomedRect = new Rectangle(EditorLocation, Size);
            // The element rectangle is in unzoomed editor coordinates and is scaled by the zoom
            // before invalidating. The casts truncate, so X 105 at zoom 1.5 becomes 157.
            zoomedRect.X = (int)(zoomedRect.X * ParentEditor.GetZoom());
            zoomedRect.Y = (int)(zoomedRect.Y * ParentEditor.GetZoom());
            zoomedRect.Width = (int)(zoomedRect.Width * ParentEditor.GetZoom());
            zoomedRect.Height = (int)(zoomedRect.Height * ParentEditor.GetZoom());
            ParentEditor.Invalidate(zoomedRect);
        }
        
        protected override void OnPaint(IGraphics graphics)
        {
            // Derived elements call this first, so the state image lies under their own drawing.
            // With no image, nothing is drawn.
            IImageObject image = ParentEditor.App.GetStateImage(m_LogObject.State);
            if (image != null)
            {
                graphics.DrawImage(image, GetStateImagePosition());
            }
        }

        /// <summary>
        /// Hit test of the control
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public override bool HitTest(Point location)
        {
            return base.HitTest(location);
        }

        /// <summary>
        /// Used for selecting things
        /// </summary>
        /// <param name="testRect"></param>
        /// <param name="ignoreInvisible"></param>
        /// <returns></returns>
        public override bool IntersectsWith(RectangleF testRect, bool ignoreInvisible)
        {
            // This uses the visible frame, not the whole control, offset by Location. Touching
            // edges count as intersecting because every test is strict.
            Rectangle controlRect = ControlSelectionRectangle;
            controlRect.Offset(Location);
            if (controlRect.Left > testRect.Right)
                return false;
            if (controlRect.Right < testRect.Left)
                return false;
            if (controlRect.Top > testRect.Bottom)
                return false;
            if (controlRect.Bottom < testRect.Top)
                return false;
            return true;
        }
        
        #endregion

        #region | Additional Functionality |

        protected InsertRepetition SetInsertCursor(Point pt)
        {
            // Outside insert mode this stays None, so OnMouseMove never repeats then.
            InsertRepetition repeating = InsertRepetition.None;

            if (ParentEditor.InsertMode != SfcInsertModes.None)
            {
                ClickLocation loc;
                bool cursor = false;

                loc = GetClickLocation(pt);
                switch (ParentEditor.InsertMode)
                {
                    case SfcInsertModes.Sequence:
                        cursor = ELObject.CanInsertSequence(loc, out repeating);
                        break;
                    case SfcInsertModes.Alternative:
                        cursor = ELObject.CanInsertAlternative(loc, out repeating);
                        break;
                    case SfcInsertModes.Simultaneous:
                        cursor = ELObject.CanInsertSimultaneous(loc, out repeating);
                        break;
                    case SfcInsertModes.Loop:
                        cursor = ELObject.CanInsertLoop(loc, out repeating);
                        break;
                    case SfcInsertModes.Jump:
                        cursor = ELObject.CanInsertJump(loc, out repeating);
                        break;
                    case SfcInsertModes.TextBlock:
                        // Text blocks never show the insert cursor and never allow repetition.
                        cursor = false;
                        break;
                }
                // The cursor shows whether the current mode can insert at this grid cell.
                ParentEditor.SetCursor(cursor);
            }
            return repeating;
        }

        private void SetInsertRepeat(int repeat)
        {
            ParentEditor.SetInsertRepeat(repeat);
        }

        protected override void OnDragOver(ExtendedDragEventArgs e)
        {
            // Elements refuse drops by default, and Step overrides this.
            e.Effect = DragDropEffects.None;
            base.OnDragOver(e);
        }

        #endregion

        #region | Interface ISelectableObject Implementation |

        public override bool Selectable
        {
            get
            {
                return true;
            }
        }
        public bool Connectable
        {
            get
            {
                return false;
            }
        }
        public virtual bool Deletable
        {
            get
            {
                return true;
            }
        }
        public long MultiSelectionCombination
        {
            get
            {
                return 4L;
            }
        }
        public override bool Movable
        {
            get
            {
                // The selection handler never moves or drags elements.
                return false;
            }
        }

        public bool CanDrag
        {
            get { return false; }
        }

        //retrieve the underlying IL object
        // can return null if no object is related
        public IEL BLObject
        {
            get
            {
                return m_LogObject;
            }
        }
        public void RefreshObject()
        {
            ParentEditor.Invalidate(Bounds);
        }

        public HelpItem GetHelpInfo()
        {
            return HelpItem.SfcElement;
        }

        #region ISelectableObject Members

        string ISelectableObject.Type
        {
            get { return "SfcElement"; }
        }

        SelectionHandler.DragAction ISelectableObject.GetDragAction(Point point, Keys keys)
        {
            return SelectionHandler.DragAction.None;
        }
        
        #endregion

        #endregion

        #region | Accessibility |

        
        public override ITestObject GetAccessibleObject()
        {
            return new TestSfcElement(ParentEditor, this);   
        }
        
        #endregion

        protected override object DrawableCustomsObject
        {
            get { return m_LogObject.GetGraphicsAttributes(null); }
        }
    }
}
