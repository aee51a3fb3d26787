#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Implementation of step within a serial chain
    /// </summary>
    internal class Step : SfcElement
    {
        //EL-Layer (logic layer) object. Has the same life time as the control object
        private IELStep ELStep
        {
            // The cast does not fail for controls built here, because the constructor accepts only
            // IELStep.
            get { return m_LogObject as IELStep; }
        }

        public override Rectangle SelectionRectangle
        {
            get
            {
                // This is the frame in parent coordinates: the control-relative frame shifted by
                // Location.
                Rectangle rect = ControlSelectionRectangle;
                rect.X = rect.X + Location.X;
                rect.Y = rect.Y + Location.Y;
                return rect;
            }
        }

        protected override Rectangle ControlSelectionRectangle
        {
            get
            {
                // The frame is inset by the margins on every side, so width 100 and margin 20 give
                // X 20 and width 60. Fill, outline, selection and the detail button position all
                // depend on it.
                return new Rectangle(
                    SfcGlobals.OverviewStepMarginX, 
                    SfcGlobals.OverviewStepMarginY,
                    Width - (2 * SfcGlobals.OverviewStepMarginX),
                    Height - (2 * SfcGlobals.OverviewStepMarginY)
                    );
            }
        }

        #region | De- / Constructors |

        /// <summary>
        /// create a step and calls PostCreate
        /// </summary>
        /// <param name="logObject"></param>
        /// <param name="prev"></param>
        /// <param name="editor"></param>
        /// <returns></returns>
        public static Step CreateStep(IELStep logObject, SfcElement prev, SfcEditorKernel editor)
        {
            Step step = new Step(logObject, prev, editor);
            step.PostCreate();
            return step;
        }

        protected Step(IELStep logObject, SfcElement prev, SfcEditorKernel editor)
            : base(logObject, prev, editor)
        {
            // The size is fixed to the overview size so the shared 3x3 click grid and the centred
            // name rectangle line up with this control.
            Size = new Size(SfcGlobals.OverviewElementWidth, SfcGlobals.OverviewElementHeight);
            BackColor = Color.Transparent;
        }

        #endregion

        #region | Overrides |

        /// <summary>
        /// Paint the step name and the rectangle and the detail button
        /// </summary>
        /// <param name="graphics"></param>
        protected override void OnPaint(IGraphics graphics)
        {
            base.OnPaint(graphics);

            IPen outlinePen;
            IFont stepFont;
            IBrush backgroundBrush, nameBrush;
            StringFormat fontFormat;

            Rectangle repRect = ControlSelectionRectangle;

            //GDI resources initialization 
            outlinePen = graphics.GetPen(SfcGlobals.OverviewObjectFrameColor, 1f);
            if (Selected)
            {
                backgroundBrush = graphics.GetBrush(SfcGlobals.OverviewSelectionColor);
                nameBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameSelectedColor);
            }
            else
            {
                backgroundBrush = graphics.GetBrush(SfcGlobals.OverviewStepColor);
                nameBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);
            }

            //drawing
            graphics.FillRectangle(backgroundBrush, repRect);
            graphics.DrawRectangle(outlinePen, repRect);
            // Non-normal steps get two further outlines, each 1 px outside the previous one.
            if (ELStep.StepType != StepType.NormalStep)
            {
                repRect.Inflate(1, 1);
                graphics.DrawRectangle(outlinePen, repRect);
                repRect.Inflate(1, 1);
                graphics.DrawRectangle(outlinePen, repRect);
            }

            
            // create the TextFont with using the attributes of the UI-Object
            stepFont = graphics.GetFont(SfcGlobals.GetStepNameFont(), ParentEditor.GetZoom());
            // The font is scaled by the current zoom. Without a font, no name is drawn.
            if (stepFont != null)
            {
                fontFormat = new StringFormat();
                fontFormat.Alignment = StringAlignment.Center;
                fontFormat.LineAlignment = StringAlignment.Center;

                string shownName = ELStep.Name;
                // This is the same rectangle CheckEditableField uses, so a click on the drawn name
                // opens the editor. Change both together. Width 100 and edit width 80 give X 10.
                repRect = new Rectangle(
                    (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2,
                    (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) / 2,
                    SfcGlobals.OverviewEditWidth,
                    SfcGlobals.OverviewEditHeight);

                shownName = FitTextToRect(shownName, stepFont, SfcGlobals.GetStepNameFont(), repRect, graphics);
                graphics.DrawString(shownName, stepFont, nameBrush, repRect, fontFormat);
                stepFont.Dispose();
            }

            // This is drawn before the pen is disposed below, because it still uses the pen.
            DrawDetailButton(graphics, outlinePen, GetDetailButtonCenter());

            //GDI objects deleted
            if(backgroundBrush != null) backgroundBrush.Dispose();
            if(nameBrush != null) nameBrush.Dispose();
            if(outlinePen != null) outlinePen.Dispose();
        }

        protected override bool CheckEditableField(Point point, out IEL editObject, out string attribute,
            out Rectangle editRect, out EsInputControlStyle style, out ControlType type, out string dropDownHeader)
        {
            style = new EsInputControlStyle();
            type = ControlType.None;
            dropDownHeader = "";
            editObject = null;
            attribute = "";
            // Keep this equal to the name rectangle in OnPaint.
            editRect = new Rectangle(
                (SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2,
                (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) / 2,
                SfcGlobals.OverviewEditWidth,
                SfcGlobals.OverviewEditHeight);

            if (editRect.Contains(point))
            {
                type = ControlType.EditBox;
                style.BackColor = BackColor;
                style.Font = SfcGlobals.GetStepNameFont();
                style.Format = new StringFormat();
                style.Format.Alignment = StringAlignment.Near;
                style.Format.LineAlignment = StringAlignment.Near;
                style.TextColor = CommonGlobals.TextColor;

                editObject = m_LogObject;
                // This is passed with the model object to the input control. OnMouseDown requires
                // it to be non-empty.
                attribute = "FunctionCharts.Name";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test is the detail button was pressed and to open the loupe.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {
            // The base runs first and may open the name editor or store the insert press. The
            // detail button is tested in every case.
            base.OnMouseDown(e);

            // Detail-Button-Trigger
            TestDetailButtonPressed(GetDetailButtonCenter(), m_LogObject, e);
        }

        /// <summary>
        /// Command to drag out the lopp target of an loop drag
        /// impulse that is used to route the loop to another step.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            // A left drag on the first step of a loop starts dragging the loop's target. The loop
            // is expected two levels up in the control tree. If it is not there, the base move
            // handling is skipped as well.
            if ((e.Button == MouseButtons.Left) && ELStep.IsFirstLoopStep)
            {
                Loop l = this.Parent.Parent as Loop;
                if (l == null) return;

                ParentEditor.StartDragLoopTarget(l);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Add the possibility to the drag drop mechanism that loops
        /// can be dragged on the loop target line.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragOver(ExtendedDragEventArgs e)
        {
            base.OnDragEnter(e);

            // does the step accept a loop target?
            Loop draggedLoop = e.Data.GetData(CommonGlobals.ClipboardFormatLoopObject) as Loop;
            Jump draggedJump;

            if (draggedLoop != null)
            {
                // For loops, the link effect and route preview appear only when the model accepts
                // this step as the target.
                if (((IELLoop)draggedLoop.ELObject).CanLoopToStep(ELStep))
                {
                    Point target = draggedLoop.GetTargetDragStart();
                    // The route ends at this step's center line, UpperLoopLineDistance below its
                    // top, converted to editor coordinates.
                    Point start = new Point(CenterLine, SfcGlobals.UpperLoopLineDistance);
                    start.Offset(EditorLocation);

                    //If user has granted, highlight received step and loop route
                    e.Effect = DragDropEffects.Link;
                    ParentEditor.DragLoop(target, start);
                }
            }

            draggedJump = e.Data.GetData(CommonGlobals.ClipboardFormatJumpObject) as Jump;

            if (draggedJump != null)
            {
                Point target;
                // The drag data must carry the jump's target index, because unboxing a missing
                // value throws.
                int index = (int)e.Data.GetData(CommonGlobals.ClipboardFormatIndex);

                target = draggedJump.GetTargetDragStart(index);

                Point start = new Point(CenterLine, SfcGlobals.UpperLoopLineDistance);
                start.Offset(EditorLocation);

                //If user has granted, then highlight received step and loop route
                e.Effect = DragDropEffects.Link;
                ParentEditor.DragJump(target, start);
            }
        }

        /// <summary>
        /// A loop gets dropped on a open loop connector then call the
        /// BL to connect the loop
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragDrop(ExtendedDragEventArgs e)
        {
            base.OnDragDrop(e);

            // A loop has been dropped
            Loop loop = e.Data.GetData(CommonGlobals.ClipboardFormatLoopObject) as Loop;
            if (loop != null)
            {
                // Both model objects go to one command, and afterwards the route preview is reset
                // with (-1,-1) points.
                ParentEditor.App.Execute(new IELElement[] { loop.ELObject, ELStep }, "FunctionCharts.SetLoopTarget");
                ParentEditor.DragLoop(new Point(-1, -1), new Point(-1, -1));
            }

            Jump dragJump;
            //A jump has been dropped
            dragJump = e.Data.GetData(CommonGlobals.ClipboardFormatJumpObject) as Jump;
            if (dragJump != null)
            {
                int jumpIndex = (int)e.Data.GetData(CommonGlobals.ClipboardFormatIndex);
                // jumpIndex selects which target of the jump is moved. It is the same index
                // GetTargetDragStart used while dragging.
                ParentEditor.App.Execute(new Object[] { dragJump.ELObject, ELStep, jumpIndex } , "FunctionCharts.SetJumpTarget");
                ParentEditor.DragJump(new Point(-1, -1), new Point(-1, -1));
            }
        }
        #endregion
    }
}
