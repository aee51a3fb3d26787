/*
 * Cell painter for read-only values: a fixed grey background and black text, disabled for editing
 * without the dimmed look, with an optional left-aligned indentation icon.
 */
using System.Drawing;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class ReadOnlyCellPainter : StringCellPainter
    {
        public override Color BackColor { get; set; } = ColorTranslator.FromHtml("#E1E1E1");
        public override Color ForeColor { get; set; } = Color.Black;

        public ReadOnlyCellPainter(Icon indentationIcon = null)
        {
            Editable = Editable.DisabledButNotDimmed;
            // Without an icon argument the base painter's icon settings stay as they are.
            if (indentationIcon != null)
            {
                IndentationIcon = indentationIcon;
                IconAlignment = Alignment.Left;
                Icon = Enabled.Yes;
            }
        }
    }
}
