/*
 * Draws a transition as a framed, filled rectangle inset from its bounds, with its name centered
 * and a detail button, and lets the name be edited in place. Instances come from CreateTransition,
 * which runs the protected constructor and then PostCreate. OnPaint and CheckEditableField compute
 * the same centered rectangle, so the drawn name sits where the edit box opens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class Transition : SfcElement
	{
		IELTransition ELTransition { get { return m_LogObject as IELTransition; } }

		public override Rectangle SelectionRectangle
		{
			get
			{
				// The rectangle is in the control's own coordinates; adding Location moves it into
				// parent coordinates, e.g. margin X 4 at Location.X 100 gives X 104.
				Rectangle sel = ControlSelectionRectangle;

				sel.X += Location.X;
				sel.Y += Location.Y;

				return sel;
			}
		}

		protected override Rectangle ControlSelectionRectangle
		{
			get
			{
				// The rectangle is inset by the margin on every side, so Width 80 with margin 4
				// gives X 4 and width 72.
				return new Rectangle(SfcGlobals.OverviewTransitionMarginX, SfcGlobals.OverviewTransitionMarginY,
					Width - 2 * SfcGlobals.OverviewTransitionMarginX, Height - 2 * SfcGlobals.OverviewTransitionMarginY);
			}
		}

		public static Transition CreateTransition(IELTransition logObject, SfcElement prev,
			SfcEditorKernel editor)
		{
			Transition t = new Transition(logObject, prev, editor);
			// PostCreate runs only after construction has finished, so callers get a fully set-up
			// element.
			t.PostCreate();

			return t;
		}

		protected Transition(IELTransition logObject, SfcElement prev, SfcEditorKernel editor)

			: base(logObject, prev, editor)
		{
			Size = new Size(SfcGlobals.OverviewElementWidth, SfcGlobals.OverviewElementHeight);

			BackColor = Color.Transparent;
		}

		protected override void OnPaint(IGraphics graphics)
		{
			base.OnPaint(graphics);

			Rectangle r = ControlSelectionRectangle;

			IPen pen;
			IBrush textBrush;
			IBrush fillBrush;

			pen = graphics.GetPen(SfcGlobals.OverviewObjectFrameColor, 1.0f);

			// Selection changes only the fill and text brushes; the frame pen stays the same.
			if (Selected)
			{
				fillBrush = graphics.GetBrush(SfcGlobals.OverviewSelectionColor);
				textBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameSelectedColor);
			}
			else
			{
				fillBrush = graphics.GetBrush(SfcGlobals.OverviewStepColor);
				textBrush = graphics.GetBrush(SfcGlobals.OverviewObjectNameColor);
			}

			graphics.FillRectangle(fillBrush, r);
			graphics.DrawRectangle(pen, r);

			// Draw object name
			IFont font = graphics.GetFont(SfcGlobals.GetTransitionNameFont(), ParentEditor.GetZoom());

			if (font != null)
			{
				StringFormat format = new StringFormat();

				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;

				string text = ELTransition.Name;
				// The rectangle is centered using the global element size, not the current Width:
				// element width 100 and edit width 60 give X 20.
				r = new Rectangle((SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) /
					2, (SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) /
					2, SfcGlobals.OverviewEditWidth, SfcGlobals.OverviewEditHeight);
				text = FitTextToRect(text, font, SfcGlobals.GetTransitionNameFont(), r, graphics);

				graphics.DrawString(text, font, textBrush, r, format);

				// The font is disposed inside the branch because it exists only when non-null.
				font.Dispose();
			}

			DrawDetailButton(graphics, pen, GetDetailButtonCenter());

			// The pen is disposed only after DrawDetailButton, which also uses it.
			pen?.Dispose();
			textBrush?.Dispose();
			fillBrush?.Dispose();
		}

		protected override bool CheckEditableField(Point point, out IEL editObject,
			out string attribute, out Rectangle editRect, out EsInputControlStyle style,
			out ControlType type, out string dropDownHeader)
		{
			editRect = new Rectangle((SfcGlobals.OverviewElementWidth - SfcGlobals.OverviewEditWidth) / 2,
				(SfcGlobals.OverviewElementHeight - SfcGlobals.OverviewEditHeight) / 2,
				SfcGlobals.OverviewEditWidth, SfcGlobals.OverviewEditHeight);

			style = new EsInputControlStyle();
			dropDownHeader = string.Empty;

			editObject = null;
			attribute = string.Empty;

			// Outside the rectangle, the outputs keep their empty defaults, type is None and the
			// method returns false.
			if (editRect.Contains(point))
			{
				style.BackColor = BackColor;
				style.Font = SfcGlobals.GetTransitionNameFont();
				style.Format = new StringFormat();
				style.Format.Alignment = StringAlignment.Near;
				style.Format.LineAlignment = StringAlignment.Near;
				style.TextColor = CommonGlobals.TextColor;
				type = ControlType.EditBox;
				editObject = m_LogObject;
				attribute = "FunctionCharts.Name";

				return true;
			}

			type = ControlType.None;

			return false;
		}

		protected override void OnMouseMove(ExtendedMouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(ExtendedMouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Base handling runs first, then the press is tested against this element's detail
			// button.
			TestDetailButtonPressed(GetDetailButtonCenter(), m_LogObject, e);
		}
	}
}
