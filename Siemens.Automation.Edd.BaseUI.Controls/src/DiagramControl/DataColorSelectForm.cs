/*
 * Lets the user pick a new color for each entry of a color list. Each entry gets one row: a framed
 * label drawn in that color and a "Select" button filled with it. The button's Tag holds the row
 * index, and the click handler opens a color dialog and writes the chosen color into the list and
 * into both controls of that row. Edits go straight into the list the caller passed, and OK or
 * Cancel only set DialogResult and close, so a caller that wants Cancel to discard changes must
 * pass a copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#nullable disable
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    class DataColorSelectForm : Form
    {
        private List<Color> m_dataColors;
        List<Button> m_colorSelectButtons;
        List<Label> m_colorLabels;

        private System.ComponentModel.IContainer components;

        public DataColorSelectForm(List<Color> DataColors)
        {
            m_dataColors = DataColors;
            int index = 0;
            m_colorSelectButtons = new List<Button>();
            m_colorLabels = new List<Label>();

            foreach (Color c in DataColors)
            {
                Label l = new Label();
                l.ForeColor = DataColors[index];
                l.Text = "Data[" + index.ToString() + "]";
                // Rows stack downward from y = 20 with 10 pixels between them. With a label height
                // of 23, row 2 sits at 2 * 33 + 20 = 86, and its button shares that y just right
                // of the label.
                l.Location = new Point(10, (index) * (l.Height + 10) + 20);
                l.BorderStyle = BorderStyle.FixedSingle;
                m_colorLabels.Add(l);


                Button p2 = new Button();
                // p_Click uses the index in Tag as the position into m_dataColors, m_colorLabels
                // and m_colorSelectButtons, so the three lists must stay aligned by position.
                p2.Tag = index;
                p2.Click += new EventHandler(p_Click);
                p2.Text = "Select";
                p2.BackColor = DataColors[index];
                p2.Location = new Point(l.Width + 10, (index) * (l.Height + 10) + 20);
                p2.Size = new Size(l.Height*2, l.Height);
                m_colorSelectButtons.Add(p2);
                
                Controls.Add(l);
                Controls.Add(p2);

                index++;
            }

            Button b = new Button();
            b.Text = ResourceStrings.CAPTION_OK;
            b.Click += new EventHandler(OkButton_Click);
            b.Location = new Point(210, 200);
            b.Size = new Size(50, 30);

            Button e = new Button();
            e.Text = ResourceStrings.CAPTION_CANCEL;
            e.Click += new EventHandler(CancelButton_Click);
            e.Location = new Point(120, 200);
            e.Size = new Size(80, 30);

            Controls.Add(b);
            Controls.Add(e);
        }

        private void p_Click(object sender, EventArgs e)
        {
            ColorDialog d = new ColorDialog();
            d.AllowFullOpen = true;
            d.ShowHelp = true;
            Control p2 = (Control)sender;
            // The dialog starts from the row's current color, and nothing changes unless the user
            // confirms with OK.
            d.Color = p2.BackColor;
            if (d.ShowDialog() == DialogResult.OK)
            {
                m_dataColors[(int)p2.Tag] = d.Color;
                m_colorLabels[(int)p2.Tag].ForeColor = d.Color;
                m_colorSelectButtons[(int)p2.Tag].BackColor = d.Color;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
