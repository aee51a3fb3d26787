/*
 * Draws a loop element of a function chart: an inner Sequence built from the loop's sequence sits
 * at the left, with a box showing the loop's name to its right. A line runs from under the
 * sequence, up through the box and back to an arrowhead at the sequence's centre line. CreateLoop
 * builds the object and then calls PostCreate. Everything in the layout (centre line, selection
 * box, name field, drag start) comes from the first foreground control's size plus SfcGlobals
 * overview constants. OnPaint, CheckEditableField and the mouse handlers share that layout, so the
 * painted name area and the clickable edit area coincide.
 */
using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class Loop : SfcElement
	{
        /// <summary>
        /// The highlight brushes in OnPaint apply only when this is 1. Select sets it on
        /// selection, and nothing in this class resets it to 0.
        /// </summary>
        private int m_SelectionEnd; //default 0

        /// <summary>
        /// CenterLine property
        /// </summary>
        public override int CenterLine
		{
			get
			{
				int value;

				// aktuelle Funktionalität der Mittellinie beibehalten
				int xCenterLine = 0;
				int xSpeite = 0;

				// Takes the first sequence's centre line, and the last sequence's centre line
				// measured from the left edge (the widths of all earlier controls plus its own
				// centre line), and returns the point halfway between them. With only the sequence
				// the constructor adds, first and last are the same object, so the result equals
				// that sequence's centre line. With two controls, say first centre 40, first width
				// 100 and last centre 40, xSpeite is 140 and the result is 40 + 100/2 = 90.
				Sequence firstSequence = ForegroundControls[0] as Sequence;
				xCenterLine = firstSequence.CenterLine;

				for(int i=0; i<ForegroundControls.Count-1; i++)
				{
					xSpeite += ForegroundControls[i].Width;
				}

				Sequence secondSequence = ForegroundControls[ForegroundControls.Count-1] as Sequence;
				xSpeite += secondSequence.CenterLine;

				value = xCenterLine + (xSpeite-xCenterLine)/2;

				return value;
			}
		}

        /// <summary>
        /// Selected property
        /// </summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
        }

        /// <summary>
        /// Un-/selects this loop item.
        /// </summary>
        /// <param name="selected"></param>
        /// <param name="mouseDown"></param>
        /// <param name="keys"></param>
        public override void Select(bool selected, Point mouseDown, Keys keys)
        {
            base.Select(selected, mouseDown, keys);
            // Once set, this stays 1. While unselected, the selection brushes hold the normal
            // colours, so nothing is highlighted until the element is selected again.
            if (Selected)
            {
                m_SelectionEnd = 1;
            }
        }

        /// <summary>
        /// ELLoop property
        /// </summary>
        private IELLoop ELLoop
		{
			get { return m_LogObject as IELLoop; }
		}

		/// <summary>
		/// SelectionRectangle property
		/// </summary>
		public override Rectangle SelectionRectangle
		{
			get 
			{
                // Converts the box from this control's coordinates to the parent's by adding
                // Location.
                Rectangle rect = ControlSelectionRectangle;
                rect.X += this.Location.X;
                rect.Y += this.Location.Y;
                return rect; 
			}
		}

		/// <summary>
		/// ControlSelectionRectangle property
		/// </summary>
		protected override Rectangle ControlSelectionRectangle
		{
			get 
			{
				// The loop box starts right after the sequence's width and is centred vertically.
				// It fills an OverviewElementWidth by OverviewElementHeight area, inset on every
				// side by the overview transition margins.
				return new Rectangle((ForegroundControls[0] as Sequence).Width + 
                    SfcGlobals.OverviewTransitionMarginX, 
                    (Height - SfcGlobals.OverviewElementHeight) / 2 + 
                    SfcGlobals.OverviewTransitionMarginY,
					SfcGlobals.OverviewElementWidth - 
                    2 * SfcGlobals.OverviewTransitionMarginX,
					SfcGlobals.OverviewElementHeight - 
                    2 * SfcGlobals.OverviewTransitionMarginY); 
			}
		}

		/// <summary>
		/// CreateLoop Object
		/// </summary>
		/// <returns>new Loop</returns>
		public static Loop CreateLoop( IELLoop logObject, SfcElement prev,
			SfcEditorKernel editor)
		{
			Loop loop = new Loop( logObject, prev, editor);

            // PostCreate runs only after the constructor has built the inner sequence and set the
            // size.
            loop.PostCreate();

			return loop;
		}

		/// <summary>
		/// Protected Constructor
		/// </summary>
		protected Loop( IELLoop logObject, SfcElement prev,
			SfcEditorKernel editor):base( logObject, prev, editor)
		{
			Sequence s;

			int w = 0, h = 0;

			// The inner sequence is created with type Loop, so Sequence.OnPaint gives it no
			// background fill and draws its centre line from its top to its full height.
			s = Sequence.CreateSequence( logObject.Sequence, null,
				Sequence.SequenceType.Loop,
				editor);

			s.Location = new Point( 0, 0);
			// The width leaves room for one overview element to the right of the sequence, and the
			// height is the sequence's height.
			w = s.Width
                + SfcGlobals.OverviewElementWidth;
            h = s.Height;

			Size = new Size( w, h);
			ForegroundControls.AddElement( s, false);

			BackColor = Color.Transparent;
		}

		#region Overrides
		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="graphics"></param>
        protected override void OnPaint(IGraphics graphics)
        {
            Sequence seq, firstSeq = ForegroundControls[0] as Sequence;
			
            // The selection brushes follow Selected, but whether the box and the name actually use
            // them depends on m_SelectionEnd.
            IBrush backBrush = graphics.GetBrush(SfcGlobals.OverviewLoopColor);
            IBrush selBrush;
            IBrush bnHeaderBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);   //color of the name area
            IBrush bnHeaderSelBrush;                                                        //color of the name area if selected (see m_SelectionEnd)
            if (Selected)
            {
                selBrush = graphics.GetBrush(SfcGlobals.OverviewSelectionColor);
                bnHeaderSelBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameSelectedColor);
            }
            else
            {
                selBrush = graphics.GetBrush(SfcGlobals.OverviewLoopColor);
                bnHeaderSelBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);
            }

            IPen loopPen = graphics.GetPen(SfcGlobals.OverviewLineColor, 1F);
            IPen framePen = graphics.GetPen(
				SfcGlobals.OverviewObjectFrameColor, 1F);

            // Base painting runs first, so the loop lines, box and name are drawn over it.
            base.OnPaint(graphics);

			seq = firstSeq;

            int centerLine = seq.CenterLine;
            // centerLine is in this control's coordinates because the sequence sits at 0,0. r is
            // the horizontal middle of the loop-box area, so the right line runs through the box,
            // which is filled over it afterwards.
            int r = seq.Width + SfcGlobals.OverviewElementWidth / 2;

			// horizontale Linie unterm Schritt
			graphics.DrawLine(loopPen, 
                centerLine, Height - SfcGlobals.LowerLoopLineDistance, 
                r, Height - SfcGlobals.LowerLoopLineDistance);
			// rechte Linie
			graphics.DrawLine(loopPen, r, Height - SfcGlobals.LowerLoopLineDistance, 
                r, SfcGlobals.UpperLoopLineDistance);
			// horizontale Linie
			graphics.DrawLine(loopPen, r, SfcGlobals.UpperLoopLineDistance, 
                centerLine, SfcGlobals.UpperLoopLineDistance);

			// Pfeilspitze am Schritt
			graphics.DrawLine(loopPen, centerLine, 
                SfcGlobals.UpperLoopLineDistance, centerLine + 5, 10);
			// This and the previous stroke run from the upper line's end at centerLine to
			// centerLine+5 at y 10 and y 0, forming an arrowhead that points left at the sequence.
			graphics.DrawLine(loopPen, centerLine, 
                SfcGlobals.UpperLoopLineDistance, centerLine + 5, 0);
			
            Rectangle rect = ControlSelectionRectangle;
            if (m_SelectionEnd == 1)
            {
                graphics.FillRectangle(selBrush, rect);
            }
            else
            {
                graphics.FillRectangle(backBrush, rect);
            }
            graphics.DrawRectangle( framePen, rect);

            // The name rectangle is OverviewEditWidth by OverviewEditHeight, centred horizontally
            // in the element area right of the sequence and vertically in the loop.
            // CheckEditableField computes the same spot, up to integer rounding.
            int newWidth = firstSeq.Width + (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2;

            rect = new Rectangle(
                newWidth, (Height - SfcGlobals.OverviewEditHeight) / 2,
                SfcGlobals.OverviewEditWidth,
                SfcGlobals.OverviewEditHeight);
            string transitionName = this.ELLoop.Name;
            // The font is scaled by the editor zoom. If GetFont returns null no name is drawn, and
            // otherwise the font is disposed right after drawing.
            IFont transitionNameFont = graphics.GetFont(
                SfcGlobals.GetTransitionNameFont(), this.ParentEditor.GetZoom());
            if (transitionNameFont != null)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // FitTextToRect receives both the zoomed font and the unscaled font description
                // along with the target rectangle.
                transitionName = FitTextToRect(
                    transitionName, transitionNameFont,
                    SfcGlobals.GetTransitionNameFont(), rect, graphics);

                if (m_SelectionEnd == 1)
                {
                    graphics.DrawString(transitionName, transitionNameFont,
                        bnHeaderSelBrush, rect, format);
                }
                else
                {
                    graphics.DrawString(transitionName, transitionNameFont,
                        bnHeaderBrush, rect, format);
                }
                transitionNameFont.Dispose();
            }

            DrawDetailButton(graphics, framePen, GetDetailButtonCenter());
            
            // Every brush and pen obtained at the start of OnPaint is released here.
            if (backBrush != null)
			{
				backBrush.Dispose();
			}
            if (selBrush != null)
            {
                selBrush.Dispose();
            }
            if (bnHeaderBrush != null)
            {
                bnHeaderBrush.Dispose();
            }
            if (bnHeaderSelBrush != null)
            {
                bnHeaderSelBrush.Dispose();
            }
            if (framePen != null)
			{
				framePen.Dispose();
			}
			if (loopPen != null)
			{
				loopPen.Dispose();
			}
		}

        protected override bool CheckEditableField(Point point, out IEL editObject, out string attribute, out Rectangle editRect, out EsInputControlStyle style, out ControlType type, out string dropDownHeader)
        {
            // All out values are set before the hit test, so the method still returns defined
            // values when the point misses.
            style = new EsInputControlStyle();
            type = ControlType.None;
            dropDownHeader = "";
            editObject = null;
            attribute = "";

            // Finds the centre of the loop box and backs off half an edit size in each direction,
            // giving an edit-sized rectangle centred in the box.
            Point pt = ControlSelectionRectangle.Location;
            pt.Offset(ControlSelectionRectangle.Width / 2, ControlSelectionRectangle.Height / 2);
            pt.Offset(-SfcGlobals.OverviewEditWidth / 2, -SfcGlobals.OverviewEditHeight / 2);
            editRect = new Rectangle(pt, new Size(SfcGlobals.OverviewEditWidth, SfcGlobals.OverviewEditHeight));           
            if (editRect.Contains(point))
            {
                type = ControlType.EditBox;
                style.BackColor = this.BackColor;
                style.Font = SfcGlobals.GetStepNameFont();
                style.Format = new StringFormat();
                style.Format.Alignment = StringAlignment.Near;
                style.Format.LineAlignment = StringAlignment.Near;
                style.TextColor = CommonGlobals.TextColor;
                // The edit goes to the loop's Transition object and its name attribute.
                editObject = ELLoop.Transition;
                attribute = "FunctionCharts.Name";
                return true;
            }
            return false;
        }

        protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {           
            base.OnMouseDown(e);
            // After base handling, checks the press against the detail button at
            // GetDetailButtonCenter, passing the loop's transition.
            TestDetailButtonPressed(GetDetailButtonCenter(), ELLoop.Transition, e);
        }

        /// <summary>
		/// OnMouseMove
		/// </summary>
		/// <param name="e"></param>
        protected override void OnMouseMove(ExtendedMouseEventArgs e)
		{
			base.OnMouseMove( e);
		}
		#endregion Overrides

        #region internal methods

        internal void FirstStepMouseMove(Step step, ExtendedMouseEventArgs e)
        {
            // Starts dragging the loop target when the pointer is in the right half of the step
            // and within the band just around the upper loop line. The comparisons are strict, so
            // if UpperLoopLineDistance were 10, only Y 9, 10 and 11 would qualify.
            if (e.X > step.Width / 2 &&
                e.Y > SfcGlobals.UpperLoopLineDistance - 2 &&
                e.Y < SfcGlobals.UpperLoopLineDistance + 2)
            {
                this.ParentEditor.StartDragLoopTarget(this);
            }
        }

        internal Point GetTargetDragStart()
        {
            Point start;
            Sequence seq = ForegroundControls[0] as Sequence;
            start = new Point();
            // The drag starts at the top of the loop's right line, at (r, UpperLoopLineDistance)
            // as in OnPaint. The sequence's EditorLocation is then added to move that point into
            // editor coordinates.
            start.X = seq.Width + SfcGlobals.OverviewElementWidth / 2;
            start.Y = SfcGlobals.UpperLoopLineDistance;
            start.Offset(seq.EditorLocation);
            return start;
        }
        #endregion internal methods

    }
}
