namespace Siemens.Welrator.PlcSim.Sequence.Controls
{
    partial class TimeInputControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeInputControl));
            this.lblTimeDelay = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblH = new System.Windows.Forms.Label();
            this.lblM = new System.Windows.Forms.Label();
            this.lblS = new System.Windows.Forms.Label();
            this.lblMs = new System.Windows.Forms.Label();
            this.btnSign = new Siemens.Automation.UI.Controls.Button();
            this.tMsec = new Siemens.Welrator.PlcSim.Sequence.Controls.TimeTextBox(this.components);
            this.tSec = new Siemens.Welrator.PlcSim.Sequence.Controls.TimeTextBox(this.components);
            this.tMinute = new Siemens.Welrator.PlcSim.Sequence.Controls.TimeTextBox(this.components);
            this.tHour = new Siemens.Welrator.PlcSim.Sequence.Controls.TimeTextBox(this.components);
            this.SuspendLayout();
            // 
            // lblTimeDelay
            // 
            this.lblTimeDelay.AutoSize = true;
            this.lblTimeDelay.Location = new System.Drawing.Point(12, 33);
            this.lblTimeDelay.Name = "lblTimeDelay";
            this.lblTimeDelay.Size = new System.Drawing.Size(62, 13);
            this.lblTimeDelay.TabIndex = 1;
            this.lblTimeDelay.Text = "Adjustment:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(147, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = ":";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(188, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = ":";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(231, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = ".";
            // 
            // lblH
            // 
            this.lblH.AutoSize = true;
            this.lblH.Location = new System.Drawing.Point(120, 14);
            this.lblH.Name = "lblH";
            this.lblH.Size = new System.Drawing.Size(19, 13);
            this.lblH.TabIndex = 9;
            this.lblH.Text = "hh";
            // 
            // lblM
            // 
            this.lblM.AutoSize = true;
            this.lblM.Location = new System.Drawing.Point(160, 14);
            this.lblM.Name = "lblM";
            this.lblM.Size = new System.Drawing.Size(23, 13);
            this.lblM.TabIndex = 10;
            this.lblM.Text = "mm";
            // 
            // lblS
            // 
            this.lblS.AutoSize = true;
            this.lblS.Location = new System.Drawing.Point(206, 14);
            this.lblS.Name = "lblS";
            this.lblS.Size = new System.Drawing.Size(17, 13);
            this.lblS.TabIndex = 11;
            this.lblS.Text = "ss";
            // 
            // lblMs
            // 
            this.lblMs.AutoSize = true;
            this.lblMs.Location = new System.Drawing.Point(248, 14);
            this.lblMs.Name = "lblMs";
            this.lblMs.Size = new System.Drawing.Size(20, 13);
            this.lblMs.TabIndex = 12;
            this.lblMs.Text = "ms";
            // 
            // btnSign
            // 
            this.btnSign.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("btnSign.IconDisabled")));
            this.btnSign.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("btnSign.IconDown")));
            this.btnSign.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("btnSign.IconNormal")));
            this.btnSign.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("btnSign.IconOver")));
            this.btnSign.Location = new System.Drawing.Point(89, 29);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(21, 22);
            this.btnSign.TabIndex = 14;
            this.btnSign.Text = "+";
            this.btnSign.UseVisualStyleBackColor = false;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // tMsec
            // 
            this.tMsec.Location = new System.Drawing.Point(247, 30);
            this.tMsec.MaxLength = 2;
            this.tMsec.Name = "tMsec";
            this.tMsec.Size = new System.Drawing.Size(21, 20);
            this.tMsec.TabIndex = 8;
            this.tMsec.Text = "00";
            // 
            // tSec
            // 
            this.tSec.Location = new System.Drawing.Point(204, 30);
            this.tSec.MaxLength = 2;
            this.tSec.Name = "tSec";
            this.tSec.Size = new System.Drawing.Size(21, 20);
            this.tSec.TabIndex = 4;
            this.tSec.Text = "00";
            // 
            // tMinute
            // 
            this.tMinute.Location = new System.Drawing.Point(161, 30);
            this.tMinute.MaxLength = 2;
            this.tMinute.Name = "tMinute";
            this.tMinute.Size = new System.Drawing.Size(21, 20);
            this.tMinute.TabIndex = 3;
            this.tMinute.Text = "00";
            // 
            // tHour
            // 
            this.tHour.Location = new System.Drawing.Point(120, 30);
            this.tHour.MaxLength = 2;
            this.tHour.Name = "tHour";
            this.tHour.Size = new System.Drawing.Size(21, 20);
            this.tHour.TabIndex = 2;
            this.tHour.Text = "00";
            // 
            // TimeInputControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.lblMs);
            this.Controls.Add(this.lblS);
            this.Controls.Add(this.lblM);
            this.Controls.Add(this.lblH);
            this.Controls.Add(this.tMsec);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tSec);
            this.Controls.Add(this.tMinute);
            this.Controls.Add(this.tHour);
            this.Controls.Add(this.lblTimeDelay);
            this.Name = "TimeInputControl";
            this.Size = new System.Drawing.Size(280, 68);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label lblTimeDelay;
        private TimeTextBox tHour;
        private TimeTextBox tMinute;
        private TimeTextBox tSec;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private TimeTextBox tMsec;
        private System.Windows.Forms.Label lblH;
        private System.Windows.Forms.Label lblM;
        private System.Windows.Forms.Label lblS;
        private System.Windows.Forms.Label lblMs;
        private Siemens.Automation.UI.Controls.Button btnSign;
    }
}
