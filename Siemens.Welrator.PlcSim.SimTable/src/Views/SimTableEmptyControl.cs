/*
 * A blank placeholder that the details-view hosts show when no single usable row is selected or
 * building the real view fails; it sets only its name, font scaling and 751 by 105 size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public class SimTableEmptyControl : UserControl
    {
        private IContainer components;

        public SimTableEmptyControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "SimTableEmptyControl";
            this.Size = new System.Drawing.Size(751, 105);
            this.ResumeLayout(false);
        }
    }
}
