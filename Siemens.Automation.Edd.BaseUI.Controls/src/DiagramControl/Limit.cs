using System;
using System.Drawing;
using System.Drawing.Drawing2D;

#nullable disable
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Maps a limit type to its default marker colour: outer limits red, inner limits yellow, any
    /// other type black. Limit uses it only when the item has no colour of its own.
    /// </summary>
    public static class LimitColors
    {
        public static Color getColor(ValueItemType v)
        {
            switch (v)
            {
                case ValueItemType.HighHighLimit:
                    return HighHigh;
                case ValueItemType.HighLimit:
                    return High;
                case ValueItemType.LowLimit:
                    return Low;
                case ValueItemType.LowLowLimit:
                    return LowLow;
                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// These are unnamed ARGB colours, so == against Color.Red is false even though every
        /// channel matches.
        /// </summary>
        private static Color HighHigh = Color.FromArgb(255, Color.Red);
        private static Color High = Color.FromArgb(255, Color.Yellow);
        private static Color Low = Color.FromArgb(255, Color.Yellow);
        private static Color LowLow = Color.FromArgb(255, Color.Red);
    }

    /// <summary>
    /// Limit Class. Containing limit and LED info of corresponding diagram item
    /// </summary>
    internal class Limit : IComparable, IDisposable
    {
        #region Fields

        private ValueDiagramItem m_valueItem;
        protected System.Drawing.Bitmap m_LED;
        #endregion Fields

        public ColorBlend limitBlend;

        #region Constructor

        /// <summary>
        /// Creates a new LimitClass with corresponding ValueDiagramItem
        /// </summary>
        /// <param name="l_item">ValueDiagramItem this Limit belongs to</param>
        public Limit(ValueDiagramItem l_item)
        {
            m_valueItem = l_item;
            limitBlend = new ColorBlend();
            // Three stops: light edge, limit colour in the middle, dark edge. Colors must have the
            // same count as Positions.
            limitBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
            // The middle colour is taken once, here; later colour changes on the item do not reach
            // limitBlend.
            limitBlend.Colors = new Color[] {
                SystemColors.ButtonHighlight,
                getColor(),
                SystemColors.ButtonShadow };
                
                
            // Every value update redraws the LED, as long as createLED has already made one.
            m_valueItem.ValueChanged +=
                new ValueDiagramItem.ValueChangedEvent(diagramItem_OnUpdateNecessary);
        }
        #endregion Constructor

        #region Finalizer

        //disposes Bitmap Object
        public void Dispose()
        {
            // Setting null makes a second call do nothing and stops redrawLED from redrawing
            // afterwards.
            if (m_LED != null)
            {
                m_LED.Dispose();
                m_LED = null;
            }
        }
        #endregion Finalizer

        #region Updates

        protected void diagramItem_OnUpdateNecessary(object sender,
                                                    ValueDiagramItem.ValueChangedEventArgs e)
        {
            redrawLED();
        }

        /// <summary>
        /// Recreates LED bitmap
        /// </summary>
        private void redrawLED()
        {
            // Before the first createLED there is no bitmap, so value changes draw nothing.
            if (m_LED == null)
            {
                return;
            }
            // The bitmap carries a 2 px margin on each side. A 24x24 bitmap is redrawn as a 20x20
            // ellipse.
            createLED(m_LED.Width - 4, m_LED.Height - 4);
        }
        #endregion Updates

        #region Get/Set

        /// <summary>
        /// Creates the LED
        /// </summary>
        /// <param name="width">Horizontal diameter of the LED in pixel</param>
        /// <param name="height">Vertical diameter of the LED in pixel</param>
        public void createLED(int width, int height)
        {
            //LED is painted with the Corresponding Color
            //shades going in from the left border
            if (m_LED != null)
                m_LED.Dispose();
            m_LED = new Bitmap(width + 4, height + 4);

            // The bitmap is width+4 by height+4 and the ellipse starts at 2,2, so the antialiased
            // border keeps 2 px of room.
            Graphics g = Graphics.FromImage(m_LED);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(2, 2, width, height);

            PathGradientBrush pg = new PathGradientBrush(gp);
            // Integer division puts the white highlight toward the top left. Width 20 and height
            // 20 give a centre of 6,6 in bitmap coordinates.
            pg.CenterPoint = new PointF(width / 3, height / 3);
            pg.CenterColor = Color.FromArgb(255, 255, 255, 255);
            // Uses getColor, not getLEDColor, so the LED shows the limit colour whatever the
            // communication state.
            pg.SurroundColors = new Color[] { getColor() };

            
            g.FillEllipse(pg, 2, 2, width, height);
            // Draw border
            using (Pen pen = new Pen(Color.Black, 1.0F))
            {
                g.DrawEllipse(pen, 2, 2, width, height);
            }
            pg.Dispose();
            gp.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Returns Bitmap of the LED
        /// </summary>
        /// <returns></returns>
        public Bitmap getLED()
        {
            return m_LED;
        }

        /// <summary>
        /// Returns Color of Limit
        /// </summary>
        /// <returns></returns>
        public Color getColor()
        {
            // Order of precedence: the item's own colour unless it is Color.Empty, then the
            // default for its limit type. Without an item the result is LightGray.
            if (m_valueItem != null)
            {
                if (m_valueItem.Color != Color.Empty)
                {
                    return
                        m_valueItem.Color;
                }
                return
                    LimitColors.getColor(m_valueItem.DataType);

            }
            return Color.LightGray;
        }

        /// <summary>
        /// Returns the current color of a limit with CommunicationStarted
        /// </summary>
        /// <returns></returns>
        public Color getLEDColor()
        {
            // Same order as getColor, but LightGray until the first updateItem has set
            // CommunicationStarted.
            if (m_valueItem != null && m_valueItem.CommunicationStarted)
            {
                if (m_valueItem.Color != Color.Empty)
                {
                    return
                        m_valueItem.Color;
                }
                return
                    LimitColors.getColor(m_valueItem.DataType);
            }
            return Color.LightGray;
        }

        /// <summary>
        /// Returns the value of the limit as a double
        /// </summary>
        /// <returns>The value as a double</returns>
        public double getValue()
        {
            if (m_valueItem != null)
            {
                return Convert.ToDouble(m_valueItem.Value);
            }
            return double.NaN;
        }

        /// <summary>
        /// returns the type of the limit
        /// </summary>
        /// <returns></returns>
        public ValueItemType getLimitType()
        {
            if (m_valueItem != null)
            {
                return m_valueItem.DataType;
            }
            return ValueItemType.Transparent;
        }
        #endregion Get/Set

        #region Conversions
        /// <summary>
        /// double.CompareTo sorts NaN before every number, so a limit without an item sorts first.
        /// Comparing with anything that is not a Limit throws ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is Limit)
            {
                double value = this.getValue();
                double otherValue = (obj as Limit).getValue();

                return value.CompareTo(otherValue);
            }
            else
                throw new ArgumentException("object is not a Temperature");
        }

        #endregion Conversions
    }

}
