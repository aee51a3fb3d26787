/*
 * Draws and handles input for a jump element in an overview chart: a step box in the first column
 * and one column per jump target, each with a transition box, a downward arrow and a target name.
 * The control is one column wide per target plus one for the step, and two rows high. Columns are
 * indexed by X divided by OverviewElementWidth, so column 0 is the step and column i+1 is target
 * i. The selection range, the anchor and the hover index are shared by the mouse handlers and
 * OnPaint, and each handler that changes them asks the editor to repaint.
 */
using System;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Jump (overview) class
    /// </summary>
    internal class Jump : SfcElement
    {
        /// <summary>
        /// First column of the selected range, inclusive; 0 is the step column and i+1 is jump
        /// target i.
        /// </summary>
        private int m_SelectionStart;
        /// <summary>
        /// Last column of the selected range, inclusive, using the same column numbering as
        /// m_SelectionStart.
        /// </summary>
        private int m_SelectionEnd;
        /// <summary>
        /// Anchor column for Shift/Control range selection; -1 means no anchor, 0 means the step
        /// column was clicked last.
        /// </summary>
        private int m_FirstSelection;
        /// <summary>
        /// Index of the jump target whose arrowhead is under the mouse, or -1 when none is.
        /// </summary>
        private int m_MouseHoverPointer;

        public override Rectangle SelectionRectangle
        {
            get
            {
                // Rectangle is a value type, so shifting this local copy by Location leaves
                // ControlSelectionRectangle unchanged and yields the rectangle in parent
                // coordinates.
                Rectangle selectionRect = ControlSelectionRectangle;
                selectionRect.X += Location.X;
                selectionRect.Y += Location.Y;
                return selectionRect;
            }
        }

        /// <summary>
        /// Getter for the control's selection rectangle.
        /// The property SelectionRectangle returns this rectangle, moved by the element location,
        /// so that the handle points are correct.
        /// </summary>
        protected override Rectangle ControlSelectionRectangle
        {
            get
            {
                // Inset by the step margins on every side within the first column and top row, so
                // it frames only the step box and not the target columns.
                return new Rectangle(
                    SfcGlobals.OverviewStepMarginX
                  , SfcGlobals.OverviewStepMarginY
                  , SfcGlobals.OverviewElementWidth - 2 * SfcGlobals.OverviewStepMarginX
                  , SfcGlobals.OverviewElementHeight - 2 * SfcGlobals.OverviewStepMarginY
                );
            }
        }

        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
        }

        public override void Select(bool selected, Point mouseDown, System.Windows.Forms.Keys keys)
        {
            base.Select(selected, mouseDown, keys);
            // On deselection the anchor is cleared and the range is widened to cover columns 0
            // through Count, so every target box falls inside it while the step box stays
            // unhighlighted because m_FirstSelection is no longer 0.
            if (!Selected)
            {
                m_FirstSelection = -1;
                m_SelectionStart = 0;
                m_SelectionEnd = ELJump.JumpTargets.Count;
            }
        }

        private IELJump ELJump
        {
            // Returns null if the logical object does not implement IELJump.
            get { return m_LogObject as IELJump; }
        }

        /// <summary>
        /// The constructor is protected, so creation goes through this factory, which runs
        /// PostCreate only after construction has finished.
        /// </summary>
        public static Jump CreateJump(IELJump logObject, SfcElement prev, SfcEditorKernel editor)
        {
            Jump jump = new Jump(logObject, prev, editor);
            jump.PostCreate();
            return jump;
        }

        protected Jump(IELJump logObject, SfcElement prev, SfcEditorKernel editor)
            : base(logObject, prev, editor)
        {
            BackColor = Color.Transparent;
            // One column for the step plus one per jump target, and two rows; with three targets
            // the control is four element widths wide.
            Size = new Size(
                SfcGlobals.OverviewElementWidth * (ELJump.JumpTargets.Count + 1)
              , 2 * SfcGlobals.OverviewElementHeight
            );
            // No arrowhead is hovered until a hover event finds one.
            m_MouseHoverPointer = -1;
        }

        protected override void OnPaint(IGraphics graphics)
        {
            IFont font;
            IBrush backBrush, nameBrush, textBrush, selectedTextBrush;
            IPen pen, backPen;
            StringFormat format;
            Rectangle rect;
            string text;
            int linePosY;
            int transitionLinePosX = CenterLine;

            // Painting runs in two phases: the step box with its own brushes, then the target
            // columns with a second set of brushes after the first set is disposed.
            base.OnPaint(graphics);

            rect = ControlSelectionRectangle;

            pen = graphics.GetPen(SfcGlobals.OverviewObjectFrameColor, 1);
            // The step box shows as selected only when the element is selected and the last plain
            // click landed on the step column.
            if (Selected && m_FirstSelection == 0)
            { // selected
                backBrush = graphics.GetBrush(SfcGlobals.OverviewSelectionColor);
                nameBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameSelectedColor);
            }
            else
            { // unselected
                backBrush = graphics.GetBrush(SfcGlobals.OverviewStepColor);
                nameBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);
            }

            graphics.FillRectangle(backBrush, rect);
            graphics.DrawRectangle(pen, rect);

            font = graphics.GetFont(SfcGlobals.GetStepNameFont(), ParentEditor.GetZoom());
            if (font != null)
            {
                format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                text = ELJump.Name;
                // The same centred edit area that CheckEditableField uses for the step name, so
                // the drawn name and the inline editor line up.
                rect = new Rectangle(
                    (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2
                  , (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) / 2
                  , SfcGlobals.OverviewEditWidth
                  , SfcGlobals.OverviewEditHeight
                );
                // The font is scaled by the editor zoom, while FitTextToRect also gets the
                // unscaled step font to shorten the name to the box.
                text = FitTextToRect(text, font, SfcGlobals.GetStepNameFont(), rect, graphics);
                graphics.DrawString(text, font, nameBrush, rect, format);
                font.Dispose();
            }

            DrawDetailButton(graphics, pen, GetDetailButtonCenter());


            if (backBrush != null)
                backBrush.Dispose();
            if (nameBrush != null)
                nameBrush.Dispose();
            if (pen != null)
                pen.Dispose();

            // The brushes from the step phase were disposed above, so the target phase gets fresh
            // ones.
            backBrush = graphics.GetBrush(SfcGlobals.OverviewJumpColor);
            textBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);
            // The highlight brush is only the selection colour while the element is selected;
            // otherwise in-range targets are filled with the same jump colour as the rest.
            if (Selected)
            { // selected
                nameBrush = graphics.GetBrush(SfcGlobals.OverviewSelectionColor);
                selectedTextBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameSelectedColor);
            }
            else
            { // unselected
                nameBrush = graphics.GetBrush(SfcGlobals.OverviewJumpColor);
                selectedTextBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);
            }

            backPen = graphics.GetPen(SfcGlobals.OverviewLineColor, 1);
            pen = graphics.GetPen(SfcGlobals.OverviewObjectFrameColor, 1);
            font = graphics.GetFont(SfcGlobals.GetTransitionNameFont(), ParentEditor.GetZoom());
            format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // The horizontal connector runs along the boundary between the step row and the target
            // row.
            linePosY = SfcGlobals.OverviewElementHeight;
            // The static rectangles describe the first target column and are value types, so these
            // copies can be offset per target without moving the shared fields.
            Rectangle tRect = TransitionRect;
            Rectangle tnRect = TransitionNameRect;
            Rectangle tarRect = TargetNameRect;
            for (int i = 0; i < ELJump.JumpTargets.Count; i++)
            {
                // Centre of column i+1; with an element width of 100, target 0 is at 150 and
                // target 1 at 250.
                transitionLinePosX = ((2 * i) + 3) * SfcGlobals.OverviewElementWidth / 2;
                // The hover square sits at the bottom of the arrow, 10 by 10, matching the area
                // tested by MouseOverTargetPointer.
                if (m_MouseHoverPointer == i)
                {
                    IBrush hoverBrush = graphics.GetBrush(CommonGlobals.MouseHoverColor);
                    graphics.FillRectangle(hoverBrush, new Rectangle(transitionLinePosX - 5, Height - 10, 10, 10));
                    hoverBrush.Dispose();
                }
                // Vertical line from the connector to the bottom edge, then two short strokes that
                // form the arrowhead.
                graphics.DrawLine(backPen, transitionLinePosX, linePosY, transitionLinePosX, Height);
                graphics.DrawLine(backPen, transitionLinePosX, Height, transitionLinePosX - 5, Height - 5);
                graphics.DrawLine(backPen, transitionLinePosX, Height, transitionLinePosX + 5, Height - 5);

                // Target i is in column i+1, so it counts as selected when that column lies within
                // the inclusive range.
                if ((m_SelectionStart <= (i + 1)) && (m_SelectionEnd >= (i + 1)))
                { // selected
                    graphics.FillRectangle(nameBrush, tRect);
                }
                else
                {
                    graphics.FillRectangle(backBrush, tRect);
                }
                graphics.DrawRectangle(pen, tRect);

                text = ELJump.JumpTargets[i].Transition.Name;
                if (font != null)
                {
                    text = FitTextToRect(text, font, SfcGlobals.GetTransitionNameFont(), tnRect, graphics);
                    if ((m_SelectionStart <= (i + 1)) && (m_SelectionEnd >= (i + 1)))
                    { // selected
                        graphics.DrawString(text, font, selectedTextBrush, tnRect, format);
                    }
                    else
                    {
                        graphics.DrawString(text, font, textBrush, tnRect, format);
                    }

                    // A target with no linked element is shown as "???" so the column still has a
                    // label.
                    if (ELJump.JumpTargets[i].Target != null)
                    {
                        text = ELJump.JumpTargets[i].Target.Name;
                    }
                    else
                    {
                        // Placeholder text for a jump target that has no Target object.
                        text = "???";
                    }
                    graphics.DrawString(text, font, textBrush, tarRect, format);
                }
                // Each transition gets its own detail button, placed per index by
                // GetTransitionDetailButtonCenter.
                DrawDetailButton(graphics, pen, GetTransitionDetailButtonCenter(i));

                // Advance all three rectangles one column to the right for the next target.
                tRect.Offset(SfcGlobals.OverviewElementWidth, 0);
                tnRect.Offset(SfcGlobals.OverviewElementWidth, 0);
                tarRect.Offset(SfcGlobals.OverviewElementWidth, 0);
            }
            // Joins the step centre to the last target's arrow; with no targets,
            // transitionLinePosX is still CenterLine and the line has zero length.
            graphics.DrawLine(backPen, CenterLine, linePosY, transitionLinePosX, linePosY);

            if (font != null)
                font.Dispose();
            if (backBrush != null)
                backBrush.Dispose();
            if (nameBrush != null)
                nameBrush.Dispose();
            if (textBrush != null)
                textBrush.Dispose();
            if (selectedTextBrush != null)
                selectedTextBrush.Dispose();
            if (pen != null)
                pen.Dispose();
            if (backPen != null)
                backPen.Dispose();
        }

        protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {
            // Detail buttons are checked first, the step's button and then each transition's, and
            // a hit ends handling before the selection changes.
            base.OnMouseDown(e);

            //
            // Test if detail view button is pressed
            //
            if (TestDetailButtonPressed(GetDetailButtonCenter(), ELJump.Step, e))
                return;

            for (int i = 0; i < ELJump.JumpTargets.Count; i++)
            {
                if (TestDetailButtonPressed(GetTransitionDetailButtonCenter(i), ELJump.JumpTargets[i].Transition, e))
                    return;
            }

            //
            // Handle multiselection
            //
            int selectionPointer = e.X / SfcGlobals.OverviewElementWidth;
            // With Shift or Control held, the click extends a range from the anchor when an anchor
            // on a target exists, or sets a new anchor.
            if ((0 != (e.Keys & Keys.Shift)) || (0 != (e.Keys & Keys.Control)))
            {
                // Only an anchor on a target column (above 0) can start a range; clicking the step
                // column then collapses the range to the step alone and drops the anchor.
                if (m_FirstSelection > 0)
                {
                    if (selectionPointer == 0)
                    { // no overlap
                        m_SelectionStart = selectionPointer;
                        m_SelectionEnd = selectionPointer;
                        m_FirstSelection = -1;
                    }
                    else if (selectionPointer < m_FirstSelection)
                    { // increase range
                        // The click lies left of the anchor, so the range runs from the click to
                        // the anchor: with the anchor at 3, a click on column 1 selects 1..3.
                        m_SelectionStart = selectionPointer;
                        m_SelectionEnd = m_FirstSelection;
                    }
                    else
                    { // increase range
                        // The click is at or right of the anchor: with the anchor at 2, a click on
                        // column 4 selects 2..4.
                        m_SelectionStart = m_FirstSelection;
                        m_SelectionEnd = selectionPointer;
                    }
                }
                else
                {
                    // No usable anchor, so the clicked column becomes a single selection and the
                    // new anchor.
                    m_SelectionStart = selectionPointer;
                    m_SelectionEnd = selectionPointer;
                    m_FirstSelection = selectionPointer;
                }
            }
            else
            { // clear range
                // A plain click always replaces the range with the clicked column and re-anchors
                // there.
                m_SelectionStart = selectionPointer;
                m_SelectionEnd = selectionPointer;
                m_FirstSelection = selectionPointer;
            }

            // Only this element's bounds are repainted so the new selection range shows.
            ParentEditor.Invalidate(Bounds);
        }

        protected override void OnMouseHover(ExtendedMouseEventArgs e)
        {
            base.OnMouseHover(e);
            int newPointer = MouseOverTargetPointer(e.Location);
            // The editor is refreshed only when the hovered arrowhead changes, not on every hover
            // event.
            if (newPointer != m_MouseHoverPointer)
            {
                m_MouseHoverPointer = newPointer;
                ParentEditor.Refresh();
            }
        }

        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Dragging with the left button from an arrowhead starts a drag of that jump target in
            // the editor.
            if (e.Button == MouseButtons.Left)
            {
                int index = MouseOverTargetPointer(e.Location);
                if (index >= 0)
                {
                    ParentEditor.StartDragJumpTarget(this, index);
                }
            }
        }

        protected override void OnMouseUp(ExtendedMouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(ExtendedMouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // The hover index is reset without repainting, so the hover square disappears on the
            // next paint.
            m_MouseHoverPointer = -1;
        }

        private int MouseOverTargetPointer(Point point)
        {
            // The first hit box starts 5 pixels left of CenterLine plus one element width, in the
            // bottom 10 pixels of the two-row control.
            Point buttonLocation = new Point(
                CenterLine + SfcGlobals.OverviewElementWidth - 5, 2 * SfcGlobals.OverviewElementHeight - 10
            );

            for (int i = 0; i < ELJump.JumpTargets.Count; i++)
            {
                // Both bounds are inclusive, so the tested square is 11 pixels wide and tall.
                if (
                    (buttonLocation.X <= point.X) && (buttonLocation.X + 10 >= point.X) &&
                    (buttonLocation.Y <= point.Y) && (buttonLocation.Y + 10 >= point.Y)
                )
                {
                    // The first matching target wins; the boxes are one element width apart, so at
                    // most one can match.
                    return i;
                }
                buttonLocation.X += SfcGlobals.OverviewElementWidth;
            }
            // -1 tells callers that no arrowhead is under the point.
            return -1;
        }

        internal Point GetTargetDragStart(int index)
        {
            // Points at the arrow bottom for target 0, 5 pixels above the lower edge, before
            // moving one column per index.
            Point p = new Point(CenterLine + SfcGlobals.OverviewElementWidth, 2 * SfcGlobals.OverviewElementHeight - 5);
            p.X += index * SfcGlobals.OverviewElementWidth;
            // Converted from control coordinates to editor coordinates, as the editor's drag code
            // uses.
            p.Offset(EditorLocation);
            return p;
        }

        /// <summary>
        /// Subroutines for edit(t) control fields
        /// </summary>
        protected override bool CheckEditableField(
            Point point
          , out IEL editObject
          , out string attribute
          , out Rectangle editRect
          , out EsInputControlStyle style
          , out ControlType type
          , out string dropDownHeader
        )
        {
            // Every out parameter is assigned before any return, as C# requires, so a miss returns
            // false with no edit object and ControlType.None.
            style = new EsInputControlStyle();
            type = ControlType.None;
            dropDownHeader = "";
            editObject = null;
            attribute = "";
            editRect = new Rectangle(
                (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2
              , (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) / 2
              , SfcGlobals.OverviewEditWidth
              , SfcGlobals.OverviewEditHeight
            );

            // The step name area is tested before any target column, and a hit edits the name of
            // ELJump.Step.
            if (editRect.Contains(point))
            {
                type = ControlType.EditBox;
                style.BackColor = BackColor;
                style.Font = SfcGlobals.GetStepNameFont();
                style.Format = new StringFormat();
                style.Format.Alignment = StringAlignment.Near;
                style.Format.LineAlignment = StringAlignment.Near;
                style.TextColor = CommonGlobals.TextColor;
                editObject = ELJump.Step;

                attribute = "FunctionCharts.Name";
                return true;
            }

            Rectangle tnRect = TransitionNameRect;
            Rectangle tarRect = TargetNameRect;
            bool controlIntersect = false;
            // Within each column, the transition name box is checked before the target name box,
            // and the loop stops at the first hit.
            for (int i = 0; i < ELJump.JumpTargets.Count; i++)
            {
                if (tnRect.Contains(point))
                {
                    type = ControlType.EditBox;
                    attribute = "FunctionCharts.Name";
                    editRect = tnRect;
                    editObject = ELJump.JumpTargets[i].Transition;
                    controlIntersect = true;
                    break;
                }
                if (tarRect.Contains(point))
                {
                    type = ControlType.ComboBox;
                    // The attribute carries the target index, so a click in the third column's
                    // target box yields "FunctionCharts.JumpTarget2"; the edited object is the
                    // jump itself, not the target.
                    attribute = "FunctionCharts.JumpTarget" + i.ToString();
                    editRect = tarRect;
                    editObject = m_LogObject;
                    controlIntersect = true;
                    break;
                }
                tnRect.Offset(SfcGlobals.OverviewElementWidth, 0);
                tarRect.Offset(SfcGlobals.OverviewElementWidth, 0);
            }
            // Both target-column controls share the transition-name font and style; the step
            // branch above uses the step-name font.
            if (controlIntersect)
            {
                style.BackColor = BackColor;
                style.Font = SfcGlobals.GetTransitionNameFont();
                style.Format = new StringFormat();
                style.Format.Alignment = StringAlignment.Near;
                style.Format.LineAlignment = StringAlignment.Near;
                style.TextColor = CommonGlobals.TextColor;
            }

            return controlIntersect;
        }

        protected override ClickLocation GetClickLocation(Point point)
        {
            // Clicks in the first column are handled as a click on the ordinary step shape.
            if (point.X < SfcGlobals.OverviewElementWidth)
            { // step shape
                return base.GetClickLocation(point);
            }
            else
            { // jump target
                // Here the result is the column number, so target i is reported as i+1.
                int pointer = point.X / SfcGlobals.OverviewElementWidth;
                // The right half is strictly past the midpoint: with a width of 100, X 260 gives
                // JumpTargetRight with 2, while X 250 gives JumpTargetLeft with 2.
                if ((point.X % SfcGlobals.OverviewElementWidth) > (SfcGlobals.OverviewElementWidth / 2))
                {
                    return new ClickLocation(ClickArea.JumpTargetRight, pointer);
                }
                else
                {
                    return new ClickLocation(ClickArea.JumpTargetLeft, pointer);
                }
            }
        }

        protected override Point GetDetailButtonCenter()
        {
            // Sits 10 pixels beyond where the step box's right margin begins, vertically centred
            // in the top row.
            return new Point(
                SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewStepMarginX + 10
              , SfcGlobals.OverviewElementHeight / 2
            );
        }

        private Point GetTransitionDetailButtonCenter(int index)
        {
            // 10 pixels right of the first transition box, centred on its height, and moved one
            // element width per index.
            return new Point(
                TransitionRect.Right + 10 + (index * SfcGlobals.OverviewElementWidth)
              , TransitionRect.Y + TransitionRect.Height / 2
            );
        }

        /// <summary>
        /// Transition box of the first target column, inset by the transition margins inside column
        /// 1 of the lower row.
        /// </summary>
        private static Rectangle TransitionRect = new Rectangle(
            SfcGlobals.OverviewElementWidth + SfcGlobals.OverviewTransitionMarginX
          , SfcGlobals.OverviewElementHeight + SfcGlobals.OverviewTransitionMarginY
          , SfcGlobals.OverviewElementWidth - 2 * SfcGlobals.OverviewTransitionMarginX
          , SfcGlobals.OverviewElementHeight - 2 * SfcGlobals.OverviewTransitionMarginY
        );
        /// <summary>
        /// Transition name edit area, centred in the first target column of the lower row; painting
        /// and hit tests offset it per target.
        /// </summary>
        private static Rectangle TransitionNameRect = new Rectangle(
            SfcGlobals.OverviewElementWidth + (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2
          , SfcGlobals.OverviewElementHeight + (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) / 2
          , SfcGlobals.OverviewEditWidth
          , SfcGlobals.OverviewEditHeight
        );
        /// <summary>
        /// Target name area for the first target column; painting and CheckEditableField offset it
        /// by one element width per target.
        /// </summary>
        private static Rectangle TargetNameRect = new Rectangle(
            (5 * SfcGlobals.OverviewElementWidth / 4) + (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2
          , (2 * SfcGlobals.OverviewElementHeight + (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) /
            SfcGlobals.OverviewTransitionMarginY - 10)
          , SfcGlobals.OverviewEditWidth
          , SfcGlobals.OverviewEditHeight
        );
    }
}
