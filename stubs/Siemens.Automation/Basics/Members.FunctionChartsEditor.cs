// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): members the FunctionCharts editor UI (056) uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Siemens.Automation.Basics
{
    public partial class MultiLanguageString
    {
        /// <summary>The two texts one after the other, each resolved in the culture asked for.</summary>
        public static MultiLanguageString operator +(MultiLanguageString left, MultiLanguageString right)
        {
            var text = new MultiLanguageString(string.Empty);
            text.Append(left);
            text.Append(right);
            return text;
        }

        /// <summary>The text in the current UI culture.</summary>
        public static implicit operator string(MultiLanguageString text) { return text?.ToString(); }
    }

    public partial class ImageFragment
    {
        /// <summary>The page's picture.</summary>
        public Image Image { get; set; }
    }

    /// <summary>The picture that follows the mouse while something is dragged; the stand-in keeps it and draws nothing.</summary>
    public class DragImage : IDisposable
    {
        public Image Image { get; private set; }
        public Point Offset { get; private set; }

        public void BeginDrag(IDataObject data, Image image, Point offset)
        {
            Image = image;
            Offset = offset;
        }

        public void FinishDrag() { Image = null; }

        public void Dispose() { FinishDrag(); }
    }
}

namespace Siemens.Automation.Basics.FormattedText.Model
{
    public static partial class TipInfoFactory
    {
        /// <summary>A tip from a plain text.</summary>
        public static Siemens.Automation.OnlineHelp.TipInfo CreateTipInfo(string text)
        {
            return new Siemens.Automation.OnlineHelp.TipInfo { Text = text ?? string.Empty };
        }

        /// <summary>A tip from a formatted text; the stand-in shows no images.</summary>
        public static Siemens.Automation.OnlineHelp.TipInfo CreateTipInfo(CascadingToolTip toolTip, IDictionary<string, Stream> images)
        {
            return CreateTipInfo(toolTip);
        }
    }
}
