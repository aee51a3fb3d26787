/*
 * Draws a block's connection pin and supplies its hover tooltip. UpdateData reads from the
 * container whether the pin can connect and its forcing state. OnPaint then draws either an error
 * circle for an invalid connection or the pin line with a hover frame, followed by a forcing fill
 * and SFC contact dots. Tooltip and cascaded texts are set while painting, so they reflect the
 * most recent paint. SetActiveConnector switches the colours between the active connector colour
 * and the defaults.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElement;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutPin : LayoutLine
	{
		private bool m_CanConnect;
		private bool m_ForcingEnabled;
		private bool m_ForcingActive;

		public override bool ForceTooltip { get { return m_ToolTipText.Length > 0; } }
		/// <summary>
		/// A tooltip area exists when there is tooltip text, when the pin is unconnected, or when
		/// it carries SFC contacts.
		/// </summary>
		public override bool HasTooltipArea { get { return ForceTooltip || !m_Container.IsConnected || m_Container.GetSfcContactTypes()!=0; } }

		public LayoutPin(WEElementFactory.WEElementInternalData data) : base(data)
		{
			// Pins are shown in every display mode, both online and offline.
			m_Data.DisplayModeOffline	= WEElement.DisplayModes.All;
			m_Data.DisplayModeOnline	= WEElement.DisplayModes.All;
			m_CanConnect				= true;
			m_ForcingActive				= false;
			m_ForcingEnabled			= false;
		}
		protected override void OnMouseHover()
		{
			base.OnMouseHover ();

			// Connection editor welcomes to connect this port.
			if (m_CanConnect)
			{
				// The connection cursor appears only while hovering a connectable pin, and leaving
				// the pin restores the normal cursor.
				if (m_MouseHover)
				{
					// Let user know he may connect this port
					m_Container.ParentEditor.SetCursor (EsCursors.Connection);
				}
				else
				{
					// Back to normal state
					m_Container.ParentEditor.ResetCursor ();
				}
			}
		}

		protected override void OnPaint	(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			// Show Error condition, if any.
			if (m_Container.IsConnected || m_CanConnect)
			{
				if ((disModes & DisplayModes.ConnectedInvalid) != 0)
				{
					// While the router timer runs, or when the pin is overlapped, this returns
					// before anything is drawn, so forcing and contacts are skipped too.
					if (m_Container.ParentEditor.Router.IsTimerActive) return;
					if ((disModes & DisplayModes.Overlap) != 0) return;
					IBrush b = graphics.GetBrush(CommonGlobals.ErrorBackColor);
					Rectangle rec = Raster.RasterToScreen(RasterRectangle);
			
					rec.Offset(bounds.Location);
					// This centres a square on the longer side so the ellipse becomes a circle: a
					// 20x8 rectangle moves X by 6 and becomes 8x8.
					if (rec.Width > rec.Height)
					{
						rec.X += ((rec.Width - rec.Height)/2);
						rec.Width = rec.Height;
					}
					else
					{
						rec.Y += ((rec.Height - rec.Width)/2);
						rec.Height = rec.Width;
					}
					graphics.FillEllipse(b, rec);
					b.Dispose();
					// The invalid-connection tooltip is set only when the text is empty, so
					// existing text is kept. The cascaded text holds a help reference.
					if (m_ToolTipText.Length == 0)
					{
						MultiLanguageString tooltip = new MultiLanguageString ("TooltipInvalidConnection", typeof(WiringEditor));
						m_ToolTipText = tooltip.ToString();
						m_CascadedText = "oh-hlp:CTCfcFCP/3014";
					}
					return;
				}
				else
				{
					// These clear texts left by an earlier invalid paint; the SFC contact block
					// below may fill them again.
					m_ToolTipText = "";
					m_CascadedText = ""; // remove the cascaded text as well 

					if ((disModes & DisplayModes.Connected) == 0 && 
						(disModes & DisplayModes.Overlap)	== 0)
					{
						// this paints the connection itself
						base.OnPaint (graphics, bounds, disModes, first);
					}
				}
				if ((disModes & DisplayModes.Connected) == 0 && 
					(disModes & DisplayModes.Overlap)   == 0)
				{
					// define the hover rectangle for this connector

					// First the line, itself
					PointF startPoint = (PointF) this.RasterRectangle.Location;
					// Line points are percentages of the data rectangle: with a width of 40 and
					// Line[0].X of 50, the start lies 20 raster units right of the location.
					startPoint.X +=	m_Data.Line[0].X * m_Data.Rect.Width/100;
					startPoint.Y +=	m_Data.Line[0].Y * m_Data.Rect.Height/100;

					PointF endPoint = (PointF) this.RasterRectangle.Location;
					endPoint.X += m_Data.Line[1].X * m_Data.Rect.Width/100;
					endPoint.Y += m_Data.Line[1].Y * m_Data.Rect.Height/100;

					startPoint = Raster.RasterToScreen(startPoint);
					endPoint = Raster.RasterToScreen(endPoint);

					// The hover frame spans the line's horizontal extent and 5 screen units above
					// and below its start Y, so it fits a horizontal pin.
					RectangleF r = new RectangleF (Math.Min(startPoint.X,endPoint.X),
						startPoint.Y - 5, 
						Math.Abs(startPoint.X - endPoint.X)	, 
						10 );

					graphics.SetHoverFrame(Rectangle.Ceiling(r), false, true);
				}
			}
			// Show Forcing active.
			if (m_ForcingEnabled)
			{
				IBrush b;

				// An active force uses its own colour, while merely enabled forcing uses another,
				// and the whole pin rectangle is filled.
				if (m_ForcingActive)
				{
					b = graphics.GetBrush(CfcGlobals.ForcingActiveColor);
				}
				else
				{
					b = graphics.GetBrush(CfcGlobals.ForcingEnabledColor);
				}

				Rectangle rec = Raster.RasterToScreen(RasterRectangle);
			
				rec.Offset(bounds.Location);

				IPen pen = graphics.GetPen(Color.Black, 1);
				graphics.FillRectangle(b, rec);
				b.Dispose();
				pen.Dispose();
			}
			// Show SFC Contacts, if any
			CommonGlobals.SfcContactType t = m_Container.GetSfcContactTypes();
			if (t != 0)
			{
				bool firstContact = true;
				IBrush b = graphics.GetBrush(Color.Black);
				Rectangle rec = Raster.RasterToScreen(RasterRectangle);
			
				rec.Offset(bounds.Location);
				switch (DockStyle)
				{
					// For left and middle docking the dots move to the right half of the pin;
					// other dock styles keep the left half.
					case DockStyle.Left:
					case DockStyle.MiddleLeft:
					case DockStyle.MiddleRight:
						rec.X += rec.Width/2;
						break;
				}
				rec.Width /= 2;
				// Each contact dot is a square of half the pin width, drawn as a circle.
				rec.Height = rec.Width;
				if ((t & CommonGlobals.SfcContactType.Read) != 0) graphics.FillEllipse(b, rec);
				if ((t & CommonGlobals.SfcContactType.Write) != 0)
				{
					// The write dot moves down to the pin's bottom edge: the screen height of the
					// raster rectangle minus the dot height.
					rec.Y += (int)(Raster.RasterYToScreen((float)this.RasterRectangle.Height) - rec.Height);
					graphics.FillEllipse(b, rec);
				}
				b.Dispose();
				if (m_ToolTipText.Length == 0)
				{
					MultiLanguageString s = new MultiLanguageString ("TooltipSfcContacts", typeof(WiringEditor));
					m_ToolTipText = s.ToString();
				}

				IList<string> l = m_Container.GetSfcContacts();
				m_CascadedText = "";
				// Contact names are joined with carriage returns, with no trailing separator; an
				// empty list leaves the cascaded text empty.
				foreach (string s in l)
				{
					if (!firstContact) m_CascadedText += "\r";
					m_CascadedText += s;
					firstContact = false;
				}
			}
		}
		/// <summary>
		/// Active pins get the active connector colour for both back and fore colour; otherwise the
		/// element's default colours are restored.
		/// </summary>
		internal void SetActiveConnector (bool active)
		{
			if (active)
			{
				m_BackColor = CfcGlobals.ActiveConnectorColor;
				m_ForeColor = CfcGlobals.ActiveConnectorColor;
			}
			else
			{
				m_BackColor = GetBackColor ();
				m_ForeColor = GetForeColor ();
			}
		}
		protected override void UpdateData()
		{
			base.UpdateData ();
			// These flags drive the next OnPaint and OnMouseHover.
			m_CanConnect = m_Container.CanConnect();
			m_Container.GetForcing (out m_ForcingEnabled, out m_ForcingActive);
		}
		public Color		SelectedColor	{ get{ return Color.Transparent;}}
		public Color		HoverColor		{ get{ return CommonGlobals.MouseHoverColor;}}
		public bool			Movable			{ get{ return false;}}
		public bool			Selectable		{ get{ return false;}}
	}
}
