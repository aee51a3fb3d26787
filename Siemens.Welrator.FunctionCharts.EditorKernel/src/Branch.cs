/*
 * Builds the composite element for an SFC branch: each sequence of the underlying branch becomes a
 * child sequence control, placed left to right along the top, and the branch sizes itself to
 * enclose them all. The branch itself can't be selected and has empty selection rectangles, so
 * selection and clicks apply to its child sequences.
 */
using System.Windows.Forms;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal abstract class Branch : SfcElement
    {
        #region constructors
        /// <summary>
        /// Each sequence is placed at x equal to the sum of the widths before it. For example,
        /// sequences of 100x200 and 80x150 land at x 0 and x 100, and the branch becomes 180x200.
        /// </summary>
        protected Branch(IELBranch branch, SfcElement prev, SfcEditorKernel editor, Sequence.SequenceType type)
            : base(branch, prev, editor)
        {
            Sequence s;
            BackColor = Color.Transparent;
            int width = 0, height = 0;

            foreach (IELSequence seq in branch.Sequences)
            {
                s = Sequence.CreateSequence(seq, null, type, editor);
                s.Location = new Point(width, 0);
                width += s.Width;
                if (height < s.Height)
                    height = s.Height;
                ForegroundControls.AddElement(s, false);
            }
            //set all parallel Sequences the same height
            foreach (SfcControl sfc in ForegroundControls)
            {
                sfc.Size = new Size(sfc.Width, height);
            }
            Size = new Size(width, height);
        }
        #endregion

        #region properties
        public override int CenterLine
        {
            get
            {
                int centerLeft, centerRight;
                int middle = 0;
                Sequence s;

                s = ForegroundControls[0] as Sequence;
                centerLeft = s.CenterLine;
                for (int i = 0; i < ForegroundControls.Count - 1; i++)
                    middle += ForegroundControls[i].Width;
                s = ForegroundControls[ForegroundControls.Count - 1] as Sequence;
                middle += s.CenterLine;
                return centerLeft + (middle - centerLeft) / 2;
            }
        }
        #endregion

        #region Selection Properties
        public override Rectangle SelectionRectangle
        {
            get
            {
                return new Rectangle();
            }
        }
        protected override Rectangle ControlSelectionRectangle
        {
            get
            {
                return new Rectangle();
            }
        }
        /// <summary>
        /// Because this is false, SelectionHandler.Add rejects the branch and returns -1.
        /// </summary>
        public override bool Selectable
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region events
        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            base.OnMouseMove(e);
        }
        #endregion
    }
}
