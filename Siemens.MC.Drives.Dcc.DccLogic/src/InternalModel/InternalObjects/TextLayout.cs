/*
 * Holds the text and drawing style of a chart element: font, colours, line, alignment, wrapping,
 * background and wallpaper. Equality and the hash code both use all eleven properties, so two
 * layouts are equal only when every style value matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class TextLayout : InternalObjectBase, IEquatable<TextLayout>
    {
        #region Properties

        internal string Font { get; set; }

        internal int FontSize { get; set; }

        /// <summary>
        /// The colours are stored as plain ints and compared by value.
        /// </summary>
        internal int TextColor { get; set; }

        internal int BackColor { get; set; }

        internal int LineColor { get; set; }

        internal int LineWidth { get; set; }

        internal StringAlignment Alignment { get; set; }

        internal bool AutoWrap { get; set; }

        internal bool Background { get; set; }

        internal string Wallpaper { get; set; }

        internal int WallpaperGamma { get; set; }

        #endregion        

        /// <summary>
        /// Checks the properties in declaration order and returns at the first mismatch. Font and
        /// Wallpaper are compared as strings with null handling through object.Equals.
        /// </summary>
        public bool Equals(TextLayout other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (!Equals(Font, other.Font))
                return false;
            if (!Equals(FontSize, other.FontSize))
                return false;
            if (!Equals(TextColor, other.TextColor))
                return false;
            if (!Equals(BackColor, other.BackColor))
                return false;
            if (!Equals(LineColor, other.LineColor))
                return false;
            if (!Equals(LineWidth, other.LineWidth))
                return false;
            if (!Equals(Alignment, other.Alignment))
                return false;
            if (!Equals(AutoWrap, other.AutoWrap))
                return false;
            if (!Equals(Background, other.Background))
                return false;
            if (!Equals(Wallpaper, other.Wallpaper))
                return false;
            if (!Equals(WallpaperGamma, other.WallpaperGamma))
                return false;

            return true;
        }

        /// <summary>
        /// Uses the same eleven values as Equals, so equal layouts hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                Font,
                FontSize,
                TextColor,
                BackColor,
                LineColor,
                LineWidth,
                Alignment,
                AutoWrap,
                Background,
                Wallpaper,
                WallpaperGamma
            });
        }

        /// <summary>
        /// A null argument or one of another type returns false without comparing any property.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            TextLayout o = obj as TextLayout;

            if (o == null)
            {
                return false;
            }

            return Equals(o);
        }

    }
}
