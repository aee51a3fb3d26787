namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    partial class Log
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label m_lblTextUpper;
        private System.Windows.Forms.Button m_btnShowLog;
        private System.Windows.Forms.Button m_btnOpenLogDir;
        private System.Windows.Forms.Label m_lblTextLower;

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

        #region Designer-generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblTextUpper = new System.Windows.Forms.Label();
            this.m_btnShowLog = new System.Windows.Forms.Button();
            this.m_btnOpenLogDir = new System.Windows.Forms.Button();
            this.m_lblTextLower = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblTextUpper
            // 
            this.m_lblTextUpper.AutoSize = true;
            this.m_lblTextUpper.BackColor = System.Drawing.Color.Transparent;
            this.m_lblTextUpper.Location = new System.Drawing.Point(0, 0);
            this.m_lblTextUpper.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblTextUpper.Name = "m_lblTextUpper";
            this.m_lblTextUpper.Size = new System.Drawing.Size(57, 13);
            this.m_lblTextUpper.TabIndex = 0;
            this.m_lblTextUpper.Text = "TextUpper";
            // 
            // m_btnShowLog
            // 
            this.m_btnShowLog.Location = new System.Drawing.Point(0, 50);
            this.m_btnShowLog.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnShowLog.MaximumSize = new System.Drawing.Size(219, 24);
            this.m_btnShowLog.MinimumSize = new System.Drawing.Size(219, 24);
            this.m_btnShowLog.Name = "m_btnShowLog";
            this.m_btnShowLog.Size = new System.Drawing.Size(219, 24);
            this.m_btnShowLog.TabIndex = 1;
            this.m_btnShowLog.Text = "ShowLog";
            this.m_btnShowLog.UseVisualStyleBackColor = true;
            this.m_btnShowLog.Click += new System.EventHandler(this.m_btnShowLog_Click);
            // 
            // m_btnOpenLogDir
            // 
            this.m_btnOpenLogDir.Location = new System.Drawing.Point(225, 50);
            this.m_btnOpenLogDir.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnOpenLogDir.MaximumSize = new System.Drawing.Size(219, 24);
            this.m_btnOpenLogDir.MinimumSize = new System.Drawing.Size(219, 24);
            this.m_btnOpenLogDir.Name = "m_btnOpenLogDir";
            this.m_btnOpenLogDir.Size = new System.Drawing.Size(219, 24);
            this.m_btnOpenLogDir.TabIndex = 2;
            this.m_btnOpenLogDir.Text = "OpenLogDir";
            this.m_btnOpenLogDir.UseVisualStyleBackColor = true;
            this.m_btnOpenLogDir.Click += new System.EventHandler(this.m_btnOpenLogDir_Click);
            // 
            // m_lblTextLower
            // 
            this.m_lblTextLower.AutoSize = true;
            this.m_lblTextLower.Location = new System.Drawing.Point(0, 25);
            this.m_lblTextLower.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblTextLower.Name = "m_lblTextLower";
            this.m_lblTextLower.Size = new System.Drawing.Size(57, 13);
            this.m_lblTextLower.TabIndex = 3;
            this.m_lblTextLower.Text = "TextLower";
            // 
            // Log
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_lblTextLower);
            this.Controls.Add(this.m_btnOpenLogDir);
            this.Controls.Add(this.m_btnShowLog);
            this.Controls.Add(this.m_lblTextUpper);
            this.Name = "Log";
            this.Size = new System.Drawing.Size(445, 83);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
