namespace Siemens.Welrator.PlcSim.Sequence.Controls.TraceImport
{
    partial class TraceImportGridControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GridHost = new System.Windows.Forms.Panel();
            this.lblSelectSignal = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // GridHost
            // 
            this.GridHost.Location = new System.Drawing.Point(15, 38);
            this.GridHost.Name = "GridHost";
            this.GridHost.Size = new System.Drawing.Size(289, 251);
            this.GridHost.TabIndex = 1;
            // 
            // lblSelectSignal
            // 
            this.lblSelectSignal.AutoSize = true;
            this.lblSelectSignal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectSignal.Location = new System.Drawing.Point(12, 12);
            this.lblSelectSignal.Name = "lblSelectSignal";
            this.lblSelectSignal.Size = new System.Drawing.Size(88, 16);
            this.lblSelectSignal.TabIndex = 2;
            this.lblSelectSignal.Text = "Select signal:";
            // 
            // TraceImportGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSelectSignal);
            this.Controls.Add(this.GridHost);
            this.Name = "TraceImportGridControl";
            this.Size = new System.Drawing.Size(316, 304);
            this.Resize += new System.EventHandler(this.AddressListControl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel GridHost;
        private System.Windows.Forms.Label lblSelectSignal;
    }
}
