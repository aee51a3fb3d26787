/*
 * A read-only details view that the hosts use for bit widths other than 1 and other than 8 or
 * more. It shows the row's tag and address text in a label and offers no control for writing a
 * value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public class SimTableGenericControl : UserControl
    {
        private IContainer components;
        private Label lblTagAndAddress;

        public SimTableGenericControl(ICoreObject rowCoreObject)
        {
            this.InitializeComponent();

            var address = rowCoreObject.GetAttributes<IAddress>();
            var viewTagAddressText = Ioc.Resolve<ControlViewTagAddressText>();
            lblTagAndAddress.Text = viewTagAddressText.Get(address);
            // Replaces the 8-point designer font with a 10-point one, so the font chosen here is
            // the one displayed.
            this.lblTagAndAddress.Font = new Font("Siemens TIA Portal Basic", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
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
            this.lblTagAndAddress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTagAndAddress
            // 
            this.lblTagAndAddress.AutoSize = true;
            this.lblTagAndAddress.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTagAndAddress.Location = new System.Drawing.Point(15, 14);
            this.lblTagAndAddress.Name = "lblTagAndAddress";
            this.lblTagAndAddress.Size = new System.Drawing.Size(93, 16);
            this.lblTagAndAddress.TabIndex = 14;
            this.lblTagAndAddress.Text = "Tag[address]";
            // 
            // SimTableGenericControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTagAndAddress);
            this.Name = "SimTableGenericControl";
            this.Size = new System.Drawing.Size(751, 105);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
