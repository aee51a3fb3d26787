/*
 * Shows numeric values as seven-segment readouts, one `Display` per accepted `ValueDiagramItem`,
 * stacked vertically under the inherited title with a bevelled frame painted around each. Two
 * dictionaries keyed by item Id hold the shared state: the item dictionary routes
 * `UpdateValueData` calls to the item, whose `ValueChanged` event makes the matching `Display`
 * redraw itself. The display dictionary drives sizing, stacking and frame painting. Each size
 * change runs the base handler and then restacks the readouts, and `DynamicLayout` lets the
 * control grow to fit them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    public class DigitalDisplayControl : DiagramControl
    {
        /// <summary>
        /// Passed to every `Display` this control creates, where it sets the readout's scale and
        /// padding.
        /// </summary>
        private Extension m_extension;

        /// <summary>
        /// Setting true resizes the control at once; setting false keeps the current size.
        /// `AddItem` also checks the flag, so later readouts trigger a resize.
        /// </summary>
        public bool DynamicLayout
        {
            get
            {
                return m_dynamicLayout;
            }
            set
            {
                m_dynamicLayout = value;
                if (value)
                {
                    SetLayout();
                }
            }
        }

        /// <summary>
        /// Both dictionaries use the item Id as key. This one lets `UpdateValueData` find the item
        /// for an incoming value.
        /// </summary>
        private Dictionary<string, ValueDiagramItem> m_dictionaryDiagramItems = new Dictionary<string, ValueDiagramItem>();
        /// <summary>
        /// Enumerated by painting, sizing and stacking, so readouts appear in this dictionary's
        /// enumeration order.
        /// </summary>
        private Dictionary<string, Display> m_dictionaryOfDisplay = new Dictionary<string, Display>();

        public DigitalDisplayControl(string label, string help, List<Color> dataColors, Font defaultFont, Extension extension)
            : base(label, dataColors, defaultFont, help)
        {
            m_extension = extension;
            // The toolbar is disabled and taken out of `Controls`, so it takes no space in the
            // layout below the title.
            ToolBarEnabled = false;
            this.Controls.Remove(m_toolBar);
            this.SizeChanged += new EventHandler(DiagramControl_SizeChanged);
            this.Paint += new PaintEventHandler(DigitalDisplayControl_Paint);
            BorderStyle = BorderStyle.FixedSingle;
            // This padding of 10 is the spacing unit in all of the layout and size formulas.
            this.Padding = new Padding(10);
        }

        /// <summary>
        /// A 10 px pen is centred on each display's outline, so the grey frame reaches 5 px inside
        /// and outside the readout bounds.
        /// </summary>
        private void DigitalDisplayControl_Paint(object sender, PaintEventArgs e)
        {
            foreach (Display display in m_dictionaryOfDisplay.Values)
            {
                Rectangle bounds = display.Bounds;
                using (Pen framePen = new Pen(SystemColors.ControlDark, 10f))
                {
                    e.Graphics.DrawRectangle(framePen, bounds);
                }
                // Light lines along the top and left and dark lines along the bottom and right, 4
                // to 6 px outside the bounds, make each frame look raised.
                e.Graphics.DrawLine(SystemPens.ControlLightLight, new Point(bounds.Left - 5, bounds.Top - 4), new Point(bounds.Right + 3, bounds.Top - 4));
                e.Graphics.DrawLine(SystemPens.ControlLight, new Point(bounds.Left - 6, bounds.Top - 5), new Point(bounds.Right + 4, bounds.Top - 5));
                e.Graphics.DrawLine(SystemPens.ControlDark, new Point(bounds.Right + 4, bounds.Top - 4), new Point(bounds.Right + 4, bounds.Bottom + 4));
                e.Graphics.DrawLine(SystemPens.ControlDarkDark, new Point(bounds.Right + 5, bounds.Top - 5), new Point(bounds.Right + 5, bounds.Bottom + 5));
                e.Graphics.DrawLine(SystemPens.ControlDark, new Point(bounds.Left - 5, bounds.Bottom + 4), new Point(bounds.Right + 3, bounds.Bottom + 4));
                e.Graphics.DrawLine(SystemPens.ControlDarkDark, new Point(bounds.Left - 6, bounds.Bottom + 5), new Point(bounds.Right + 4, bounds.Bottom + 5));
                e.Graphics.DrawLine(SystemPens.ControlLightLight, new Point(bounds.Left - 5, bounds.Top - 4), new Point(bounds.Left - 5, bounds.Bottom + 4));
                e.Graphics.DrawLine(SystemPens.ControlLight, new Point(bounds.Left - 6, bounds.Top - 5), new Point(bounds.Left - 6, bounds.Bottom + 5));
            }
        }

        protected override void DiagramControl_SizeChanged(object sender, EventArgs e)
        {
            // The base handler runs first, so the readouts are restacked against the already
            // updated control size.
            base.DiagramControl_SizeChanged(sender, e);
            UpdateControls();
        }

        public void AddItem(ValueDiagramItem diagramItem)
        {
            // Items whose `DataType` is not 0 are ignored, with no readout and no value routing.
            if ((int)diagramItem.DataType != 0)
            {
                return;
            }
            if (!m_dictionaryDiagramItems.ContainsKey(diagramItem.Id))
            {
                m_dictionaryDiagramItems.Add(diagramItem.Id, diagramItem);
            }
            // The six-character format fixes each readout's width at five digits plus one
            // separator, whatever value is shown.
            Display display = new Display(m_extension, "000.00");
            this.Controls.Add(display);
            m_dictionaryOfDisplay.Add(diagramItem.Id, display);
            display.AddItem(diagramItem);
            display.Size = display.CalculateSize(this.Font);
            // Centres the new readout horizontally and vertically in the area below the title and
            // two paddings. Example: width 200 and readout width 65 give x = 100 - 32 = 68. The
            // next size change restacks all readouts anyway.
            display.Location = new Point(this.Width / 2 - display.Width / 2,
                (this.Height - m_titleheight - 2 * this.Padding.All - display.Height) / 2 + m_titleheight + 2 * this.Padding.All);
            if (m_dynamicLayout)
            {
                SetLayout();
            }
        }

        public void UpdateValueData(string ValueItemID, double newValue, DateTime processTime)
        {
            ValueDiagramItem item;
            // An unknown Id leaves `item` null and only writes a trace line.
            m_dictionaryDiagramItems.TryGetValue(ValueItemID, out item);
            if (item != null)
            {
                try
                {
                    // The item raises `ValueChanged`, which the `Display` handles by redrawing; an
                    // `InvalidOperationException` is only traced, and any other exception reaches
                    // the caller.
                    item.updateItem(newValue, processTime);
                }
                catch (InvalidOperationException ex)
                {
                    Trace.WriteLine("UpdateValueData: Das Display ist gerade nicht sichtbar oder " + ex.Message);
                }
            }
            else
            {
                Trace.WriteLine("DisplayDiagramControl: ValueItem " + ValueItemID + " nicht gefunden");
            }
        }

        /// <summary>
        /// Height is the base height plus every readout plus three paddings and two more paddings
        /// for each readout after the first. Width is the larger of the base width and the widest
        /// readout plus two paddings. Example: two 65 x 32 readouts at padding 10 add 114 px of
        /// height and need 85 px of width.
        /// </summary>
        public override Size CalculateSize(Font font)
        {
            if (m_dictionaryOfDisplay != null)
            {
                Size baseSize = base.CalculateSize(font);
                Size displaysSize = new Size(0, 0);
                foreach (Display display in m_dictionaryOfDisplay.Values)
                {
                    Size displaySize = display.CalculateSize(font);
                    displaysSize.Width = Math.Max(displaysSize.Width, displaySize.Width);
                    displaysSize.Height = displaysSize.Height + displaySize.Height;
                }
                return new Size(Math.Max(baseSize.Width, displaysSize.Width + 2 * this.Padding.All),
                    baseSize.Height + displaysSize.Height + 3 * this.Padding.All
                    + 2 * this.Padding.All * Math.Max(0, m_dictionaryOfDisplay.Count - 1));
            }
            // With no display dictionary the control falls back to a fixed 150 x 150.
            return new Size(150, 150);
        }

        protected void SetLayout()
        {
            // `MinimumSize` is set before `Size`, so the control cannot later be shrunk below what
            // its readouts need. Changing `Size` raises `SizeChanged`, which restacks the
            // readouts.
            this.MinimumSize = CalculateSize(this.Font);
            this.Size = CalculateSize(this.Font);
        }

        /// <summary>
        /// Left empty, so colour updates from the base change nothing here; each readout fills its
        /// segments with its item's colour on every redraw.
        /// </summary>
        protected override void UpdateColors()
        {
        }

        private void UpdateControls()
        {
            TitelLabel.Location = new Point(0, 0);
            // The first readout starts two paddings below the title, and each later one starts two
            // paddings below the one before it. Example: title 20, padding 10 and 32 px readouts
            // give tops of 40 and 92.
            int top = m_titleheight + 2 * this.Padding.All;
            foreach (Display display in m_dictionaryOfDisplay.Values)
            {
                display.Size = display.CalculateSize(this.Font);
                display.Location = new Point(this.Width / 2 - display.Width / 2, top);
                top += display.Height + 2 * this.Padding.All;
            }
        }
    }
}
