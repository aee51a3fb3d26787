/*
 * Draws a button's text itself, at a position computed from TextAlign, Padding and the measured
 * text size, instead of letting the base Button place it. OnPaint clears Text so the base paints
 * only the button face and image, then draws the saved text and restores it. During that swap,
 * m_bPreventRepainting makes OnTextChanged skip the base call. With AutoSize on, OnPaint also
 * resizes the button to fit the measured text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    public class PaddingButton : Button {

        /// <summary>
        /// True only inside OnPaint, while Text is temporarily empty.
        /// </summary>
        private bool m_bPreventRepainting = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public PaddingButton() {
            InitializeComponent();
        }

        /// <summary>
        /// Skipping the base call while the flag is set keeps the text swap in OnPaint from raising
        /// TextChanged.
        /// </summary>
        protected override void OnTextChanged(EventArgs e) {
            if (m_bPreventRepainting) return;
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs pevent) {
           
            SolidBrush oForeBrush = new SolidBrush(this.ForeColor);
            String sText = this.Text;
            this.m_bPreventRepainting = true;
            // Emptied before base.OnPaint so the base paints no text of its own under the text
            // drawn below.
            this.Text = "";
            Size oTextSize = new Size();
            Point oTextLocation = new Point(this.Padding.Left, this.Padding.Top);

            StringFormat oMeasureFormat = new StringFormat();
            oMeasureFormat.FormatFlags = StringFormatFlags.NoClip;
            // A single range over the whole text means MeasureCharacterRanges returns one region,
            // whose bounds give the text's width and height; NoClip keeps the measurement from
            // being cut off at the rectangle.
            oMeasureFormat.SetMeasurableCharacterRanges(new CharacterRange[] {new CharacterRange(0, sText.Length)});

            RectangleF oTextRectangle = new RectangleF((PointF)this.Location, (SizeF)this.Size);
            Region[] oRegions = pevent.Graphics.MeasureCharacterRanges(sText, this.Font, 
                   new RectangleF(0, 0, this.Width, this.Height), oMeasureFormat);

            if (oRegions.Length > 0) {
                RectangleF oBounds = oRegions[0].GetBounds(pevent.Graphics);
                // Widths are truncated and then padded: bounds of 50.7 x 13.2 give a text size of
                // 55 x 14.
                oTextSize = new Size((int)oBounds.Width + 5, (int)oBounds.Height + 1);
            }
            else {
                m_bPreventRepainting = false;
                return;
            }

            int n = 0;
            // Y starts at -1, so every vertical alignment draws one pixel higher than its computed
            // offset.
            int nY = -1;
            // AutoSize fits the button around the text: a 55 x 14 text gives Width 67 and Height
            // 19, plus the image width and 6 px when the image comes before the text.
            if (this.AutoSize) {
                this.Width = oTextSize.Width + 12;
                if (this.Image != null && this.TextImageRelation == TextImageRelation.ImageBeforeText) {
                    this.Width += this.Image.Width + 6;
                }
                this.Height = oTextSize.Height + 5;
            }

            if (this.TextAlign == ContentAlignment.TopLeft
              || this.TextAlign == ContentAlignment.MiddleLeft || this.TextAlign == ContentAlignment.BottomLeft) {

                if (this.TextImageRelation == TextImageRelation.ImageBeforeText && this.Image != null) {
                    n = this.Image.Width + 3;
                }

                n += this.Padding.Left;
                oTextLocation.X = n;
            }

            if (this.TextAlign == ContentAlignment.TopRight
                      || this.TextAlign == ContentAlignment.MiddleRight || this.TextAlign == ContentAlignment.BottomRight) {

                // Right and center alignments clamp X at 0, so text wider than the button starts
                // at its left edge.
                n = Math.Max(0, this.Width - oTextSize.Width - this.Padding.Right);
                oTextLocation.X = n;
            }

            if (this.TextAlign == ContentAlignment.TopCenter
                      || this.TextAlign == ContentAlignment.MiddleCenter || this.TextAlign == ContentAlignment.BottomCenter) {

                n = Math.Max(0, (int)Math.Round((this.Width - oTextSize.Width) / 2.0));
                oTextLocation.X = n;
            }

            if (this.TextAlign == ContentAlignment.TopLeft
                      || this.TextAlign == ContentAlignment.TopCenter || this.TextAlign == ContentAlignment.TopRight) {

                nY += this.Padding.Top;
                oTextLocation.Y = nY;
            }

            if (this.TextAlign == ContentAlignment.BottomRight
                || this.TextAlign == ContentAlignment.BottomCenter || this.TextAlign == ContentAlignment.BottomLeft) {

                nY += Math.Max(0, this.Height - oTextSize.Height - this.Padding.Top);
                oTextLocation.Y = nY;
            }

            if (this.TextAlign == ContentAlignment.MiddleCenter
                      || this.TextAlign == ContentAlignment.MiddleLeft || this.TextAlign == ContentAlignment.MiddleRight) {

                // Middle alignment example: Height 24 and a text height of 14 give round(5.0) = 5,
                // so nY = -1 + 5 = 4.
                nY += Math.Max(0, (int)Math.Round((this.Height - oTextSize.Height) / 2.0));
                oTextLocation.Y = nY;
            }

            base.OnPaint(pevent);
            pevent.Graphics.DrawString(sText, this.Font, oForeBrush, oTextLocation);
            // Restoring Text while the flag is still set keeps this reset from raising
            // TextChanged; the flag is cleared only afterwards.
            this.Text = sText;
            this.m_bPreventRepainting = false;
        }

        #region Designer-generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
