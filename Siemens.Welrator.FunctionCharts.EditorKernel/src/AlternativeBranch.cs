using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CommonGlobals;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// This class represents the logic behind an AlternativeBranch
    /// </summary>
    internal class AlternativeBranch : Branch
    {
        /// <summary>
        /// Y-Coord of upper line of alternative branch.
        /// </summary>
        public const int UpperLineY = 0;

        /// <summary>
        /// Y-Coord of lower line of alternative branch.
        /// </summary>
        public const int LowerLineY = 1;

        /// <summary>
        /// Factory method for AlternativeBranch
        /// </summary>
        /// <param name="branch">logic object of element</param>
        /// <param name="editor">editor, the element belongs to</param>
        /// <returns>a new AlternativeBranch element</returns>
        public static AlternativeBranch CreateAlternativeBranch(IELBranch branch, SfcElement prev, SfcEditorKernel editor)
        {
            AlternativeBranch alternative = new AlternativeBranch(branch, prev, editor);
            alternative.PostCreate();
            return alternative;
        }
        protected AlternativeBranch(IELBranch branch, SfcElement prev, SfcEditorKernel editor)
            : base(branch, prev, editor, Sequence.SequenceType.Alternative) { }

        /// <summary>
        /// Draws the branch and then its upper and lower horizontal lines, spanning from the first to the last sequence.
        /// </summary>
        /// <param name="graphics">the graphic context, needed for drawing</param>
        protected override void OnPaint(IGraphics graphics)
        {
            base.OnPaint(graphics);

            IPen pen;
            // The lines are drawn only when both the first and the last foreground control are
            // Sequences; otherwise the base drawing is all that appears.
            Sequence startBlock = ForegroundControls[0] as Sequence;
            Sequence endBlock = ForegroundControls[ForegroundControls.Count - 1] as Sequence;
            if (startBlock == null || endBlock == null)
                return;

            int x1 = startBlock.CenterLine;
            // The end sequence's centre line is moved by its X offset. For example, X 200 and
            // CenterLine 40 give 240.
            int x2 = endBlock.CenterLine + endBlock.X;

            pen = graphics.GetPen(SfcGlobals.OverviewLineColor, 1);

            // The upper line lies at y 0. The lower line lies at Height - 1, so that it stays
            // inside the branch bounds.
            graphics.DrawLine(pen, x1, AlternativeBranch.UpperLineY, x2, AlternativeBranch.UpperLineY);
            graphics.DrawLine(pen, x1, this.Height - 1, x2, this.Height - 1);
            pen.Dispose();
        }
    }
}
