/*
 * Turns a text element into an editable input field. It computes the screen rectangle for the
 * editing control, switches background and text colours for hover and selection, and packs font,
 * colours and format into a style for the control. Painting on the first pass is bracketed as an
 * object on the graphics. The IDrawable members expose fixed, non-movable, non-selectable bounds.
 * Subclasses supply the concrete control type.
 */
using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal abstract class LayoutInput : LayoutText, IDrawable
	{
		public abstract ControlType GetControlType ();

		/// <summary>
		/// Start from the raster rectangle shifted by the container's reference location. Grow it
		/// to MinEditSize in raster units, convert it to screen, inset it for thick frames, and
		/// finally widen it to at least 80 pixels.
		/// </summary>
		public virtual Rectangle EditRectangle
		{
			get
			{
				Rectangle rect = RasterRectangle;
				rect.Offset (m_Container.GetReferenceLocation ());

				if (m_Data.MinEditSize.Width > rect.Width)
					rect.Width = m_Data.MinEditSize.Width;

				if (m_Data.MinEditSize.Height > rect.Height)
					rect.Height = m_Data.MinEditSize.Height;

				rect = Raster.RasterToScreen (rect);

				// Frames thicker than 2 take half their width off each side. For example, frame 4
				// on a 60-wide rect gives X+2 and width 56.
				if (m_FrameWidth > 2)
				{
					rect.X += m_FrameWidth / 2;
					rect.Width  -= m_FrameWidth;
					rect.Y += m_FrameWidth / 2;
					rect.Height -= m_FrameWidth;
				}

				// Minimale Breite fuer Input-Felder
				int MinEditWidth = 80;

				// Wenn eine vordefinierte Breite existiert und diese kleiner als
				// die Minimalbreite ist: in Richtung des Dockstyle vergroessern
				if (Name != "ControlFlowPosition" && rect.Width < MinEditWidth)
				{
					// For these left-side dock styles, X moves left by the missing width so the
					// right edge stays put. Every other style keeps X and grows rightward.
					switch (m_Data.DockStyle)
					{
						case WEElementFactory.DockStyle.Left:
						case WEElementFactory.DockStyle.LeftTop:
						case WEElementFactory.DockStyle.LeftCenter:
						case WEElementFactory.DockStyle.LeftBottom:
						case WEElementFactory.DockStyle.FillFromLeft:
						case WEElementFactory.DockStyle.PositionFromLeft:
						case WEElementFactory.DockStyle.AddLeftTop:
						case WEElementFactory.DockStyle.AddLeftCenter:
						case WEElementFactory.DockStyle.AddLeftBottom:
						case WEElementFactory.DockStyle.AddTopLeft:
						case WEElementFactory.DockStyle.AddBottomLeft:
						case WEElementFactory.DockStyle.AddTopLeftCorner:
						case WEElementFactory.DockStyle.AddBottomLeftCorner:
						{
							// Example: a rect at X=200 with width 50 becomes X=170 with width 80,
							// and its right edge stays at 250.
							rect.X -= MinEditWidth - rect.Width;
							break;
						}
					}

					rect.Width = MinEditWidth;
				}

				return rect;
			}
		}

		public string DropDownHeader
		{
			get
			{
				// Only object pickers get a header, which is the localized text for the data name.
				// Other control types return null.
				if (GetControlType () == ControlType.ObjectPicker)
					return new MultiLanguageString (m_Data.Name, typeof(BaseEditor)).ToString ();
				else
					return null;
			}
		}



		public LayoutInput (WEElementFactory.WEElementInternalData data) : base (data)
		{
        }



		public override void Dispose ()
		{
			base.Dispose ();
		}

		protected override void OnMouseHover ()
		{
			//if input is not edtiable don't do anything
            if (m_Container.GetAttributeProperties (m_Data.Attribute) == AttributeProperties.ReadOnly)
				return;

			// Hover on an unselected field tints the background. On a selected field, hover only
			// toggles between the I-beam and the default cursor and keeps the selection colour.
			// Leaving hover while unselected restores the normal back colour.
			if (m_MouseHover && !Selected)
				m_BackColor = CommonGlobals.MouseHoverColor;
			else if (Selected)
			{
				if (m_MouseHover)
				{
					m_Container.ParentEditor.SetCursor (EsCursors.IBeam);
				}
				else
				{
					m_Container.ParentEditor.ResetCursor ();
				}
			}
			else
				m_BackColor = GetBackColor ();

			base.OnMouseHover ();

			m_Container.Invalidate (false);
		}
		
		protected override void OnSelectionChanged ()
		{
			//if input is not edtiable don't do anything
            if (m_Container.GetAttributeProperties (m_Data.Attribute) == AttributeProperties.ReadOnly)
				return;

			// The hover flag is cleared directly, without OnMouseHover, so the hover tint cannot
			// overwrite the selection colours set below.
			if (m_MouseHover)
				m_MouseHover = false;

			if (Selected)
			{
				m_BackColor = CfcGlobals.SelectionColor;
				m_TextColor = CfcGlobals.SelectedTextColor;
			}
			else
			{
				m_BackColor = GetBackColor ();
				m_TextColor = GetTextColor ();
			}

			m_Container.Invalidate (false);

			base.OnSelectionChanged ();
		}

		/// <summary>
		/// Each later check overwrites the earlier one, so selection wins over hover, and hover
		/// wins over the base error colour.
		/// </summary>
		protected override Color GetErrorColor ()
		{
			Color color = base.GetErrorColor ();

            if (m_MouseHover)
				color = CommonGlobals.MouseHoverColor;

			if (Selected)
				color = CfcGlobals.SelectionColor;

			return color;
        }

		/// <summary>
		/// Reflects whatever hover or selection last stored in m_BackColor and m_TextColor.
		/// </summary>
		public EsInputControlStyle GetStyle ()
		{
			EsInputControlStyle style = new EsInputControlStyle ();

			style.Font = GetFont (false);
			style.BackColor = m_BackColor;
			style.TextColor = m_TextColor;
			style.Format = m_StringFormat;
			style.ComboBoxStyle = m_Data.ComboBoxStyle;

			return style;
		}

		protected override void OnPaint (IGraphics graphics,
			Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			// Only the first pass wraps painting in BeginObject/EndObject with this element as the
			// object.
			if (first)
				graphics.BeginObject (null, this, false);
			
			base.OnPaint (graphics, bounds, disModes, first);

			if (first)
				graphics.EndObject (null, this);
		}

		#region IHighlightable Implementation
		public Color SelectedColor
		{
			get { return Color.Transparent; }
		}
		#endregion

		#region IDrawable Implementation
		/// <summary>
		/// As a drawable the field is neither movable nor selectable. Its bounds and hover area are
		/// both the raster rectangle in screen units, with no offset applied.
		/// </summary>
		public Boolean Movable
		{
			get { return false; }
		}

		public Boolean Selectable
		{
			get { return false; }
		}

		Rectangle IDrawable.Bounds
		{
			get { return Raster.RasterToScreen (RasterRectangle); }
		}

		public Rectangle HoverRectangle
		{
			get { return Raster.RasterToScreen (RasterRectangle); }
		}

		Object IDrawable.CustomObjects
		{
			get
			{
				// Requires at least one entry in BLObjects. The key joins the control type and the
				// attribute; for example, ObjectPicker with attribute X gives
				// "Label-ObjectPicker;X".
				return m_Container.BLObjects [0].GetGraphicsAttributes (
					"Label-" + GetControlType ().ToString () + ";" + m_Data.Attribute);
			}
		}
		#endregion
    }
} //namespace Siemens.Welrator.FunctionCharts.EditorKernel
