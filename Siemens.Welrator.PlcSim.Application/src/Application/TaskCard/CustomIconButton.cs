/*
 * Button base class that paints a replaceable icon centred over the normal button drawing;
 * subclasses choose the icon through the constructor and SetIcon.
 */
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    public class CustomIconButton : Siemens.Automation.UI.Controls.Button
    {
        private Icon Icon;

        protected CustomIconButton(Icon initialIcon)
        {
            Icon = initialIcon;
        }

        protected void SetIcon(Icon icon)
        {
            Icon = icon;
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var icon = Icon;
            if (icon == null)
                return;

            // Centring example: a 90x21 button with a 16x16 icon gives x = 37 and y = 2. A button
            // smaller than the icon gives negative offsets, which are clamped to 0 so the icon
            // starts at the top-left edge.
            var x = (Size.Width - icon.Width) / 2;
            var y = (Size.Height - icon.Height) / 2;

            if (x < 0)
                x = 0;

            if (y < 0)
                y = 0;

            e.Graphics.DrawIcon(icon, new Rectangle(x, y, icon.Width, icon.Height));
        }
    }
}
