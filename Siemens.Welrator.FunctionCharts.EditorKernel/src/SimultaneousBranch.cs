/*
 * Draws a simultaneous branch as a pair of horizontal lines along the top edge and another pair
 * along the bottom edge. It hands the Simultaneous sequence type to Branch, and its factory method
 * runs PostCreate once construction is done.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    #region Simultaneous

    /// <summary>
    /// Double horizontal line that opens or reconnects a simultaneous branch.
    /// </summary>
    internal class SimultaneousBranch : Branch
    {
        /// <summary>
        /// The upper lines are measured down from the top and the lower lines up from the bottom,
        /// so each pair is two pixels apart. With Height 20 the lines fall at y 0, 2, 17 and 19.
        /// </summary>
        public const int UpperLine1Y = 0;
        public const int UpperLine2Y = 2;
        public const int LowerLine1Y = 3;
        public const int LowerLine2Y = 1;

        #region | De-/Constructors |

        /// <summary>
        /// Create a simultaneous branch and calls PostCreate
        /// </summary>
        /// <param name="branch"></param>
        /// <param name="prev"></param>
        /// <param name="editor"></param>
        /// <returns></returns>
        public static SimultaneousBranch CreateSimultaneousBranch(IELBranch branch, SfcElement prev, SfcEditorKernel editor)
        {
            // The constructor is protected, so callers go through this factory.
            SimultaneousBranch retValue = new SimultaneousBranch(branch, prev, editor);
            // PostCreate runs only after the whole constructor chain, including this class, has
            // finished.
            retValue.PostCreate();
            return retValue;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="branch"></param>
        /// <param name="prev"></param>
        /// <param name="editor"></param>
        protected SimultaneousBranch(IELBranch branch,
                            SfcElement prev,
                            SfcEditorKernel editor)
            : base(branch, prev, editor, Sequence.SequenceType.Simultaneous)
        {
        }
        #endregion

        #region | Drawing |

        protected override void OnPaint(IGraphics graphics)
        {
            // The base drawing comes first, so these lines are painted over it.
            base.OnPaint(graphics);

            IPen outlinePen = graphics.GetPen(SfcGlobals.OverviewLineColor, 1f);
            graphics.DrawLine(outlinePen, 0, UpperLine1Y, Width, UpperLine1Y);
            graphics.DrawLine(outlinePen, 0, UpperLine2Y, Width, UpperLine2Y);
            graphics.DrawLine(outlinePen, 0, Height - LowerLine1Y, Width, Height - LowerLine1Y);
            graphics.DrawLine(outlinePen, 0, Height - LowerLine2Y, Width, Height - LowerLine2Y);
            // The pen is released as soon as the four lines are drawn.
            if (outlinePen != null)
            {
                outlinePen.Dispose();
            }
        }
        #endregion
    }

    #endregion
}
