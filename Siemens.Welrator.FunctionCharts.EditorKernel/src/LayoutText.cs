/*
 * Shows a string attribute of its container as a text element. Init decides whether the element is
 * used at all. UpdateData gathers frame, colors, font and string format from properties and
 * specific layouts, then SetValue reads and validates the text and, for elements without a fixed
 * width, sizes the raster rectangle to the measured text. OnPaint draws the background or image
 * (or a warning or error fill when validation fails), an optional frame and the text, and records
 * whether the text was cut so the tooltip can offer the full string. A visible name is counted up
 * on the container in Init and down in Dispose.
 */
using System;
using System.Drawing;
using System.IO;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel {
  internal abstract class LayoutText : LayoutObject {
    protected string             m_FontName;
    protected int                m_FontSize;
    protected FontStyle          m_FontStyle;
    protected StringFormat       m_StringFormat;
    private   string             m_Text;
    protected Color              m_BackColor, m_TextColor;
    protected IImageObject       m_Image;
    protected FileInfo           m_ImageFile;
    protected float              m_Gamma;
    protected bool               m_HasFrame;
    protected Color              m_FrameColor;
    protected int                m_FrameWidth;
    protected bool               m_FixLength;
    protected ValidationInfo     m_Validation;

    public string              Text {
      get { return m_Text; }
    }

    /// <summary>
    /// Set by OnPaint when the text does not fit its rectangle; ForceTooltip exposes it.
    /// </summary>
    private bool m_CutText;

    public override bool ForceTooltip {
      get { return m_CutText; }
    }

    /// <summary>
    /// Invisible text gets no tooltip. Otherwise a non-empty text gets one when it was cut or when
    /// the container is not connected.
    /// </summary>
    public override bool HasTooltipArea {
      get { 
        if (m_TextColor.ToArgb() == Color.Transparent.ToArgb()) {
          return false;
        }

        return m_Text.Length > 0 && (ForceTooltip || !m_Container.IsConnected); 
      }
    }

    /// <summary>
    /// A negative width in the layout data marks an auto-length element whose width SetValue
    /// derives from the text; zero or a positive width keeps the given size.
    /// </summary>
    public LayoutText(WEElementFactory.WEElementInternalData data) : base (data) {
      m_Image = null;
      m_CutText = false;
      m_ImageFile = null;
      
      if (m_Data.Rect.Width < 0) {
        m_FixLength = false;
      }
      else {
        m_FixLength = true;
      }
    }

    #region overridden methods

    /// <summary>
    /// Releases the format and the image and undoes the NameIsVisible increment made in Init;
    /// base.Dispose runs even if one of these throws.
    /// </summary>
    public override void Dispose() {
      try {
        if (m_StringFormat != null) {
          m_StringFormat.Dispose();
        }
        if (m_Data.Attribute == "FunctionCharts.Name") {
          m_Container.NameIsVisible--;
        }
        if (m_Image != null) {
          m_Image.Dispose();
        }
      }
      finally {
        base.Dispose();
      }
    }

    /// <summary>
    /// With ignoreMinSize the minimum size is 0, which text measurement uses; painting passes the
    /// data's minimum font size instead.
    /// </summary>
    public CommonGlobals.FontInformation GetFont(bool ignoreMinSize) {

      int minSize;

      if (ignoreMinSize) {
        minSize = 0;
      } else {
        minSize = m_Data.MinFontSize;
      }

      return new CommonGlobals.FontInformation(
        m_FontName, 
        m_FontSize, 
        minSize, 
        m_FontStyle);
    }


    /// <summary>
    /// Hidden or ignored elements, and those with both colors transparent, are not hit, so clicks
    /// fall through to whatever lies beneath.
    /// </summary>
    public override bool HitTest(Point position) {
      if (m_Ignore || m_Hide) {
        return false;
      }

      if (m_BackColor == Color.Transparent && m_TextColor == Color.Transparent) {
        return false;
      }

      return ContainsPosition(position);
    }
    /// <summary>
    /// Drawing order is background or image, hover frame, border frame, then text, so the text
    /// stays on top. A transparent text color skips all drawing, including the background.
    /// </summary>
    protected override void OnPaint(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first) {

      IFont font = null;

      try {
        if (m_TextColor.ToArgb() == Color.Transparent.ToArgb()) {
          return;
        }

        IBrush brush;
        IPen pen;
        Rectangle rect = Raster.RasterToScreen(RasterRectangle);
        rect.Offset(bounds.Location);

        // Frames wider than 2 shrink the fill and text rectangle by the frame width, half on each
        // side: a width of 4 moves x by 2 and reduces the width by 4.
        if (m_FrameWidth > 2) {
          rect.X += m_FrameWidth / 2;
          rect.Width -= m_FrameWidth;
          rect.Y += m_FrameWidth / 2;
          rect.Height -= m_FrameWidth;
        }

        // Tooltip and cascaded text are cleared on every paint and rebuilt below only when the
        // text is cut.
        m_ToolTipText = "";
        m_CascadedText = "";

        // Any validation state other than Ok replaces both background and image with the color
        // from GetErrorColor.
        if (m_Validation.State == ValidationState.Ok) {
          if (m_Image == null) {
            if (m_BackColor.ToArgb() != Color.Transparent.ToArgb()) {
              brush = graphics.GetBrush(m_BackColor);
              switch(m_Data.BorderStyle) {
                case WEElementFactory.BorderStyle.RoundRectangle:
                  graphics.FillRoundRectangle(brush, rect);
                  break;
                case WEElementFactory.BorderStyle.Ellipse:
                  graphics.FillEllipse(brush, rect);
                  break;
                default:
                  graphics.FillRectangle(brush, rect);
                  break;
              }
              brush.Dispose();
            }
          }
          else {
            DrawImage(graphics, m_Image, rect, m_Gamma);
          }

          if (m_EnableMouseHover) {
            graphics.SetHoverFrame(rect, false, false);
          }
        }
        else {
          brush = graphics.GetBrush(GetErrorColor());
          switch(m_Data.BorderStyle) {
            case WEElementFactory.BorderStyle.RoundRectangle:
              graphics.FillRoundRectangle(brush, rect);
              break;
            case WEElementFactory.BorderStyle.Ellipse:
              graphics.FillEllipse(brush, rect);
              break;
            default:
              graphics.FillRectangle(brush, rect);
              break;
          }
          brush.Dispose();
        }

        String text;

        if (m_HasFrame) {
          // The frame uses the unshrunk rectangle, made one smaller in width and height so its
          // right and bottom edges fall inside the area.
          Rectangle rasterRect = Raster.RasterToScreen(RasterRectangle);
          rasterRect.Offset(bounds.Location);
          rasterRect.Width--;
          rasterRect.Height--;
          pen = graphics.GetPen(m_FrameColor, m_FrameWidth);
          graphics.DrawRectangle(pen, rasterRect);
          pen.Dispose();
        }

        // Painting honors the minimum font size. A null font means the text cannot be drawn; the
        // else branch below handles that case.
        CommonGlobals.FontInformation fontInfo = GetFont(false);
        font = graphics.GetFont(fontInfo, m_Container.ParentEditor.GetZoom());

        if (font != null) {
          SizeF cutedSize;
          SizeF maxSize;
          SizeF tooltipSize;
          SizeF lastSize = SizeF.Empty;
          // newStringFormat refers to the same StringFormat object as m_StringFormat, so the
          // trimming set below stays on the member for later paints.
          StringFormat newStringFormat = m_StringFormat;

          brush = graphics.GetBrush(m_TextColor);

          // A fixed cut length shorter than the text draws only that prefix and leaves m_CutText
          // as it was. Otherwise the full text is measured to find out whether it fits.
          if (m_Data.Cut > 0 && m_Data.Cut < m_Text.Length) {
            text = m_Text.Substring(0, m_Data.Cut);
          } else {
            m_CutText = false;
            text = m_Text;

            maxSize = new SizeF(rect.Size);
            tooltipSize = graphics.MeasureString(text, font);
            
            if ((m_StringFormat.FormatFlags & StringFormatFlags.NoWrap) == 0) {
              maxSize.Height += tooltipSize.Height;
              cutedSize = graphics.MeasureString(text, font, maxSize, newStringFormat);
              if (cutedSize.Height != tooltipSize.Height && cutedSize.Height > rect.Height) {
                m_CutText = true;
              }
            }
            else {
              // Without wrapping, only the single-line width is compared with the rectangle.
              if (tooltipSize.Width > maxSize.Width) {
                m_CutText = true;
              }
            }

            if (m_CutText) {
              // If not even an ellipsis plus the first character fits, nothing is drawn and only
              // the tooltip shows the text.
              String cutText = "..." + text[0].ToString();
              tooltipSize = graphics.MeasureString(cutText, font);
              if (tooltipSize.Width > rect.Width) {
                text = "";
              }
 
              m_ToolTipText = FormatTooltip();
              
              if (m_ToolTipText == null) {
                m_ToolTipText = "";
              }
            }

            // Ellipsis trimming makes the drawn text end in an ellipsis where it is cut off.
            newStringFormat.Trimming = StringTrimming.EllipsisCharacter;
          }

          if (rect.Width > 0) {
            graphics.DrawString(text, font, brush, rect, newStringFormat);
          }
          brush.Dispose();
          font.Dispose();
        }
        else {
          // Without a font the text counts as cut, so the tooltip still offers it.
          m_CutText = true;
          // mouseHover tooltip
          m_ToolTipText = FormatTooltip();
        }
      } catch (ArgumentException exc) {
        String message = exc.Message;
      }
    }

    /// <summary>
    /// Tooltip form of the text, with each CRLF line break turned into a space; null text gives an
    /// empty string.
    /// </summary>
    private string FormatTooltip() {
      if (m_Text == null) {
        return "";
      }

      return m_Text.Replace("\r\n"," ");
    }

    /// <summary>
    /// Warning and Error map to the shared warning and error back colors; other states keep the
    /// element's own back color. The method is virtual so subclasses can supply other colors.
    /// </summary>
    protected virtual Color GetErrorColor() {
      Color backColor;

      switch (m_Validation.State) {
      case ValidationState.Warning:
        backColor = CommonGlobals.WarningBackColor;
        break;
      case ValidationState.Error:
        backColor = CommonGlobals.ErrorBackColor;
        break;
      default:
        backColor = m_BackColor;
        break;
      }

      return backColor;
    }

    /// <summary>
    /// Resets validation, counts a visible name, and marks the element ignored when it has no
    /// attribute or the attribute is not a string. An empty attribute name, or an attribute missing
    /// on the container, returns early without ignoring the element and without setting the hover
    /// flag.
    /// </summary>
    protected override void Init() {
      
      m_Validation = new ValidationInfo();
      m_Validation.State = ValidationState.Ok;

      if (m_Data.Attribute == "FunctionCharts.Name") {
        m_Container.NameIsVisible++;
      }

      m_HasFrame = false;

      if (m_Data.Attribute == null) {
        m_Ignore = true;
        return;
      }
      if (m_Data.Attribute.Length > 0) {
        object attribute;

        attribute = m_Container.GetAttribute(m_Data.Attribute);
        if (attribute == null) {
          return;
        }
        // Read-only attributes never show the hover frame; otherwise the layout data decides.
        if (m_Container.GetAttributeProperties(m_Data.Attribute) == AttributeProperties.ReadOnly) {
          m_EnableMouseHover = false;
        }
        else {
          m_EnableMouseHover = m_Data.EnableMouseHover;
        }

        if (! (attribute is String)) {
          m_Ignore = true;
        }
      }
    }

    /// <summary>
    /// Reads the current text, which also becomes the tooltip unless validation fails, in which
    /// case the validation description is shown instead. Only auto-length elements then adjust
    /// their raster width.
    /// </summary>
    private void SetValue() {
      m_Text = m_Container.GetAttribute(m_Data.Attribute) as String;
      if (m_Text == null) {
        m_Text = String.Empty;
      }
      
      m_ToolTipText = m_Text;
      m_CascadedText = string.Empty;

      if (m_Data.Validate && 
        !m_Container.ValidateAttribute(m_Data.Attribute, m_Text, ref m_Validation)) {
        m_ToolTipText = m_Validation.Description;
      }

      if (m_ToolTipText == null) {
        m_ToolTipText = String.Empty;
      }

      if (!m_FixLength) {
        SizeF textSize = GetTextSize();

        // The measured size is capped by MaxSize in each direction where MaxSize is positive.
        if (m_Data.MaxSize.Width > 0 && textSize.Width > m_Data.MaxSize.Width) {
          textSize.Width = m_Data.MaxSize.Width;
        }
        if (m_Data.MaxSize.Height > 0 && textSize.Height > m_Data.MaxSize.Height) {
          textSize.Height = m_Data.MaxSize.Height;
        }

        if (m_RasterRect.Width != (int) textSize.Width) {
          bool queueChanged;

          int newwidth = (int) textSize.Width;

          // No layout change is raised when an unsized element (width -1) stays at width 0, so an
          // empty text does not trigger a relayout.
          queueChanged = (m_RasterRect.Width != -1 || newwidth != 0);

          switch(m_Data.DockStyle) {
            case WEElementFactory.DockStyle.AddLeftTop:
            case WEElementFactory.DockStyle.AddLeftBottom:
            case WEElementFactory.DockStyle.AddTopLeft:
            case WEElementFactory.DockStyle.AddBottomLeft:
            case WEElementFactory.DockStyle.AddTopLeftCorner:
            case WEElementFactory.DockStyle.AddBottomLeftCorner:
              // Left-docked elements keep their right edge and grow to the left: X 100 with width
              // 20 becoming 30 gives X 90. A width of -1 is treated as 0 first so the shift is not
              // off by one.
              if (m_RasterRect.Width == -1) {
                m_RasterRect.Width = 0;
              }
              m_RasterRect.X += m_RasterRect.Width - newwidth;
              break;
          }

          m_RasterRect.Width = newwidth;

          if (queueChanged) { 
            OnLayoutChanged(ChangedItem.Size);
          }
        }
      }
    }

    /// <summary>
    /// Recomputes every display setting from properties, then calls SetValue last, because text
    /// measurement there needs the font fields set here.
    /// </summary>
    protected override void UpdateData() {
      m_Gamma = 1.0f;

      base.UpdateData();

      object propertyValue;

      m_HasFrame = false;
      // A frame is drawn only for an integer line width above 0 together with a line color whose
      // name is not Transparent.
      propertyValue = GetProperty("FunctionCharts.LineWidth");
      if (propertyValue is Int32) {
        m_FrameWidth = ((int) propertyValue);
        m_FrameColor = GetColor("FunctionCharts.LineColor", Color.Transparent);
        if (m_FrameWidth > 0 && m_FrameColor.Name != "Transparent") {
          m_HasFrame = true;
        }
      }

      m_BackColor = GetBackColor();

      m_TextColor = GetTextColor();

      m_FontName = null;
      m_FontSize = m_Data.FontSize;

      m_FontStyle = m_Data.FontStyle;

      // With database values, a font size property that is missing or 0 falls back to the data's
      // size. The style property (or Regular) is used only when a font name was found, and an
      // empty or missing name falls back to the data's font name.
      if (m_Data.FontSet == WEElementFactory.SetValue.UseDBValue) {
        m_FontName = GetString("FunctionCharts.Font");

        propertyValue = GetProperty("FunctionCharts.FontSize");
        if (propertyValue is int) {
          m_FontSize = (int) propertyValue;
        } else {
          m_FontSize = 0;
        }

        if (m_FontName != null) {
          if (m_FontSize == 0) {
            m_FontSize = m_Data.FontSize;
          }
          propertyValue = GetProperty("FunctionCharts.FontStyle");
          if (propertyValue is FontStyle) {
            m_FontStyle = (FontStyle) propertyValue;
          } else {
            m_FontStyle = FontStyle.Regular;
          }
        }
      } 
      if (m_FontName == null || m_FontName.Length == 0) {
        m_FontName = m_Data.FontName;
      }

      // Each matching TextStyle override replaces style and name, and replaces the size only when
      // it is positive; with several matches, the last one applied wins.
      if (OverrideNames != null) {
        foreach (string overrideName in OverrideNames) {
          foreach (WEElementFactory.WEElementSpecificLayout from in m_Data.SpecificLayouts) {
            WEElementFactory.SpecificLayoutType fromType = from.SpecType;
            if (fromType == WEElementFactory.SpecificLayoutType.TextStyle && overrideName == from.Name) {
              WEElementFactory.WEElementSpecificTextStyle to = from as WEElementFactory.WEElementSpecificTextStyle;
              if (to != null) {
                if (to.FontSize > 0) {
                  m_FontSize = to.FontSize;
                }
                m_FontStyle = to.FontStyle;
                m_FontName = to.FontName;
              }
            }
          }
        }
      }

      // Built anew on each update from the data's format, so alignment and wrap flags do not carry
      // over from an earlier update.
      m_StringFormat = new StringFormat(m_Data.Format);

      if (m_Data.FormatSet == WEElementFactory.SetValue.UseDBValue) {
        propertyValue = GetProperty("FunctionCharts.Alignment");
        if (propertyValue is StringAlignment) {
          m_StringFormat.Alignment = (StringAlignment) propertyValue;
        }
      }
      
      // A missing or non-boolean AutoWrap property means no wrapping.
      propertyValue = GetProperty("FunctionCharts.AutoWrap");
      bool wordWrap;
      if (propertyValue != null && propertyValue is bool) {
        wordWrap = (bool) propertyValue;
      } else {
        wordWrap = false;
      }

      if (!wordWrap) {
        m_StringFormat.FormatFlags |= StringFormatFlags.NoWrap;
      }
      SetValue();
    }

    /// <summary>
    /// Takes the text color from the TextColor property or the data's fore color. Matching
    /// ForeColor overrides replace it, and the last match wins.
    /// </summary>
    protected Color GetTextColor() {
      Color textColor;

      if (m_Data.ForeColorSet == WEElementFactory.SetValue.UseDBValue) {
        textColor = GetColor("FunctionCharts.TextColor", m_Data.ForeColor);
      } else {
        textColor = m_Data.ForeColor;
      }

      if (OverrideNames != null) {
        foreach (string overrideName in OverrideNames) {
          foreach (WEElementFactory.WEElementSpecificLayout from in m_Data.SpecificLayouts) {
            WEElementFactory.SpecificLayoutType fromType = from.SpecType;
            if (fromType == WEElementFactory.SpecificLayoutType.ForeColor && overrideName == from.Name) {
              WEElementFactory.WEElementSpecificForeColor to = from as WEElementFactory.WEElementSpecificForeColor;
              if (to != null) {
                textColor = to.Color;
              }
            }
          }
        }
      }

      return textColor;
    }

    /// <summary>
    /// Fixed widths come from the base class. Auto-length elements return the measured text width
    /// capped by MaxSize, or 0 for empty text.
    /// </summary>
    public override int GetDockWidth() {
      if (m_Data.Rect.Size.Width > 0) {
        return base.GetDockWidth();
      }

      SizeF textSize = new SizeF();

      if (m_Text != null && m_Text.Length > 0) {
        textSize = GetTextSize();
      }

      if (m_Data.MaxSize.Width > 0 && textSize.Width > m_Data.MaxSize.Width) {
        textSize.Width = m_Data.MaxSize.Width;
      }

      return (int) textSize.Width;
    }

    #endregion

    /// <summary>
    /// Measures with the minimum size ignored. The result is converted to raster units, with one
    /// unit added, only when the font size reaches the minimum size and the measured width is
    /// positive.
    /// </summary>
    private SizeF GetTextSize() {
      CommonGlobals.FontInformation fontInfo = GetFont(true);
      SizeF textSize;

      textSize = m_Container.ParentEditor.GetTextSize(m_Text, fontInfo);

      if (fontInfo.Size >= fontInfo.MinSize) {
        textSize = m_Container.ParentEditor.GetTextSize(m_Text, fontInfo);
        if (textSize.Width > 0) {
          textSize = Raster.ScreenToRaster(textSize);
          textSize.Width++;
        }
      }
      return textSize;
    }

    /// <summary>
    /// Event handler that rereads all settings and repaints the container.
    /// </summary>
    protected void PropertyChanged(object sender, EventArgs e) {
      UpdateData();
      m_Container.Invalidate(false); 
    }
  }
}
