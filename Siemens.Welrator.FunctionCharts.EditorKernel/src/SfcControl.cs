/*
 * Base for the function chart's controls: gives typed access to the owning SfcEditorKernel and to
 * a parent that is itself an SfcControl, and converts positions to editor coordinates by walking
 * up that parent chain. It shortens text to fit a width and walks child controls to collect
 * elements inside a rectangle. It also supplies defaults for derived controls: no BLObject, no
 * tooltip or autoplace bounds, no extra painting, selectable but not movable, and the overview
 * selection color.
 */
using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel{
	using System.Drawing;
	using System.Windows.Forms;

    using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
    using System.Collections.Generic;

	internal abstract class SfcControl: BaseControl
	{
		#region Properties
			internal SfcEditorKernel ParentEditor
			{
				get{return m_ParentEditor as SfcEditorKernel;}
			}

			/// <summary>
			/// Yields null when the parent isn't an SfcControl, which is what ends the recursion in
			/// GetEditorLocation.
			/// </summary>
			internal new SfcControl Parent
			{
				get{ return base.Parent as SfcControl;}
				set{base.Parent = value;}
			}
	     #endregion

		#region Constructor/Destructor
			/// <summary>
			/// The control takes the editor's background color.
			/// </summary>
			protected SfcControl(SfcEditorKernel editor): base(editor)
			{
				this.BackColor = editor.BackColor;
			}

			public override void Dispose()
			{
				base.Dispose();
			}

        #endregion

		#region Public functions
			public override IEL GetBlObject()
			{
				return null;
			}
			//
			// gets the location of the control in coordinates of the editor
			//
			internal Point GetEditorLocation()
			{
				// Adds each ancestor's offset. A control at (10,20) inside a parent at (100,0),
				// whose own parent isn't an SfcControl, gives (110,20).
				Point location = new Point(X, Y);

				if (Parent != null)
				{
					location.Offset(Parent.GetEditorLocation());
				}

				return location;
			}
        #endregion

        #region Protectted functions

            protected void ParentMouseMove(MouseEventArgs e) {}

			/// <summary>
			/// Strings shorter than 3 characters, and strings that already fit, are returned
			/// unchanged. Otherwise the text loses two characters, then one more per round with
			/// "..." appended, until it measures within rect.Width or nothing is left, in which
			/// case "..." alone is returned. "ABCDEFG" is first tried as "ABCD...".
			/// </summary>
			protected string FitTextToRect(string str, object font,
				CommonGlobals.FontInformation fontInformation, Rectangle rect,
				IGraphics graphics)
			{
				if (str.Length < 3)
					return str;

				String tmp;
				Size s;

				tmp = str;
                s = graphics.MeasureString(str, font);
				int rectWidth = rect.Width;

				tmp = tmp.Substring(0, tmp.Length-2);
				while (rectWidth < s.Width && tmp.Length > 0)
				{
					tmp = tmp.Substring(0, tmp.Length-1);
					str = tmp+"...";
                    s = graphics.MeasureString(str, font);
				}

				return str;
			}

			/// <summary>
			/// Determines all elements , which are trapped by the 
			/// given rectangle
			/// </summary>
			/// <param name="rectangle">
			/// A rectangle, in editor coordinates, 
			/// with the size of the view!
			/// </param>
			internal virtual void GetElementsInRectangle(Rectangle rectangle, ref IList<SfcElement> elements, bool addBranches)
			{
				// The control's own bounds in editor coordinates. Children are searched when these
				// bounds intersect the rectangle, or always when addBranches is set. This base
				// adds nothing itself and expects every foreground child to be an SfcControl.
				Rectangle selRect = new Rectangle(EditorLocation, Size);
				if (addBranches  || rectangle.IntersectsWith(selRect))
				{
					foreach (BaseControl sfc in ForegroundControls)
					{
						(sfc as SfcControl).GetElementsInRectangle(rectangle, ref elements, addBranches);
					}
				}
			}
			internal virtual void Dump(){}

		#endregion
		//
		// When used with autoplace control needs to return the bounding rectangle of the step action plus an appropriate border
		//
		public override Rectangle GetAutoplaceBounds()
		{
			return new Rectangle();
		}

        #region overridables

        #region paint
        protected override void OnPaintFinally(IGraphics graphics) { }
        protected override void OnPaintDraging(IGraphics graphics) { }
        #endregion
        #region tooltip
        public override bool RequestToolTipInfo(IESPTooltip tooltip, Point location)
        {
            return false;
        }
        protected override Region GetControlTooltipRectangle(ref IList<Rectangle> rectangles)
        {
            Rectangle tooltipRect = new Rectangle();
            tooltipRect.X = 0;
            tooltipRect.Y = 0;
            tooltipRect.Width = 0;
            tooltipRect.Height = 0;

            // factor in editor zoom
            float zoom = m_ParentEditor.GetZoom();
            // Each value is multiplied by the editor zoom and truncated to an int; with the
            // all-zero rectangle built here, the region stays empty.
            tooltipRect.X = (int)(tooltipRect.X*zoom);
            tooltipRect.Y = (int)(tooltipRect.Y*zoom);
            tooltipRect.Width = (int)(tooltipRect.Width*zoom);
            tooltipRect.Height = (int)(tooltipRect.Height*zoom);

            return new Region(tooltipRect);
        }
		#endregion

		#region MouseHandler
		protected override void OnMouseDown(ExtendedMouseEventArgs e)
		{
			try
			{
				#region mouse_DOWN

				base.OnMouseDown (e);

				#endregion
			}
			finally
			{
				// do nothing
			}			
		}

		protected override void OnMouseMove(ExtendedMouseEventArgs e)
		{
			try
			{
				#region mouse_MOVE
        		base.OnMouseMove (e);

                // Every move is marked handled once the base class has processed it.
                e.Handled = true;

				#endregion
			}
			finally
			{
				// do nothing
			}	
		}

		protected override void OnMouseUp (ExtendedMouseEventArgs e)
		{
			try
			{
				base.OnMouseUp (e);
			}
			finally
			{
				// do nothing
			}
		}
        #endregion

		#region Test-Coverage
		public override ITestObject GetAccessibleObject()
		{
			return null;
		}
		#endregion Test-Coverage
        #endregion

        #region properties

        public override Color SelectedColor
        {
            get { return SfcGlobals.OverviewSelectionColor; }
        }

        /// <summary>
        /// Because this is false, SelectionHandler leaves the control out of drag images and starts
        /// a drag only if CanDrag allows it.
        /// </summary>
        public override bool Movable
        {
            get { return false; }
        }

        /// <summary>
        /// SelectionHandler.Add accepts the control only if it also has a BLObject.
        /// </summary>
        public override bool Selectable
        {
            get { return true; }
        }

        #endregion
    }
}
