/*
 * Base for drawn shapes. It caches the fore colour, back colour and line width, and decides from a
 * container attribute whether the shape is ignored. Init and UpdateGraphic both re-read that
 * attribute before the colours, so m_Ignore is current before painting, and UpdateGraphic also
 * repaints the container. Becoming visible triggers that refresh. Selection changes switch between
 * the normal and the selection line width.
 */
using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal abstract class LayoutGraphic : LayoutObject
	{
		protected Color m_ForeColor;
		protected Color m_BackColor;
		protected int   m_LineWidth;



		public LayoutGraphic (WEElementFactory.WEElementInternalData data) : base (data)
		{
		}



		protected override void Init ()
		{
			ReadValue ();

			m_ForeColor = GetForeColor ();
			m_BackColor = GetBackColor ();

			// A line width of 0 in the layout data means 1 pixel.
			if (m_Data.LineWidth == 0)
				m_LineWidth = 1;
			else
				m_LineWidth = m_Data.LineWidth;
		}

		public override int GetDockWidth ()
		{
			// A negative data width means the element has no explicit size, so the raster
			// rectangle width from the base is used instead.
			if (m_Data.Rect.Width < 0)
				return base.GetDockWidth ();
			return (int) m_Data.Rect.Width;
		}

		public override int GetDockHeight ()
		{
			if (m_Data.Rect.Height < 0)
				return base.GetDockHeight ();
			return (int) m_Data.Rect.Height;
		}

		private void PropertyChanged (Object sender, EventArgs e)
		{
			UpdateGraphic ();
		}

		private void UpdateGraphic ()
		{
			ReadValue ();

			m_ForeColor = GetForeColor ();
			m_BackColor = GetBackColor ();

			m_Container.Invalidate ();
		}

		public override void SetVisible (Boolean visible, Boolean updateState)
		{
			// Colours are refreshed before the base records the visibility change.
			if (visible)
				UpdateGraphic ();
			
			base.SetVisible (visible, updateState);
		}

		protected override void OnSelectionChanged ()
		{
			// The width is reset to the normal value first, so deselecting removes any selection
			// width. While selected, SelLineWidth replaces it only when nonzero.
			if (m_Data.LineWidth == 0)
				m_LineWidth = 1;
			else
				m_LineWidth = m_Data.LineWidth;

			if (Selected && m_Data.SelLineWidth != 0)
				m_LineWidth = m_Data.SelLineWidth;

			m_Container.Invalidate (false);

			base.OnSelectionChanged ();
		}

		private void ReadValue ()
		{
			// With no attribute name, or when the container returns null, m_Ignore keeps its
			// previous value.
			if (m_Data.Attribute != null && m_Data.Attribute.Length > 0)
			{
				Object obj = m_Container.GetAttribute (m_Data.Attribute);

				if (obj != null)
				{
					// When a Condition is set, the shape shows only if the attribute value equals
					// it. Otherwise a string value shows the shape only when non-empty, and any
					// other value type leaves m_Ignore unchanged.
					if (m_Data.Condition != null)
					{
						m_Ignore = !obj.Equals (m_Data.Condition);
					}
					else if (obj is String)
					{
						String text = obj as String;
						if (text.Length > 0)
						{
							ExtractTooltip (text);
							m_Ignore = false;
						}
						else
							m_Ignore = true;
					}
				}
			}
		}
	}
} //namespace Siemens.Welrator.FunctionCharts.EditorKernel
