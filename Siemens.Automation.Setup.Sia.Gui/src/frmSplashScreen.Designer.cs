namespace Siemens.Automation.Setup.Sia.Gui
{
    partial class frmSplashScreen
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplashScreen));
            this.m_ProgressIcon = new System.Windows.Forms.PictureBox();
            this.m_lblProgress = new System.Windows.Forms.Label();
            this.m_lblCopyright = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProgressIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ProgressIcon
            // 
            this.m_ProgressIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ProgressIcon.BackColor = System.Drawing.Color.Transparent;
            this.m_ProgressIcon.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_ProgressFinite;
            this.m_ProgressIcon.Location = new System.Drawing.Point(12, 324);
            this.m_ProgressIcon.Name = "m_ProgressIcon";
            this.m_ProgressIcon.Size = new System.Drawing.Size(24, 24);
            this.m_ProgressIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_ProgressIcon.TabIndex = 0;
            this.m_ProgressIcon.TabStop = false;
            this.m_ProgressIcon.Visible = false;
            // 
            // m_lblProgress
            // 
            this.m_lblProgress.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_lblProgress.AutoSize = true;
            this.m_lblProgress.BackColor = System.Drawing.Color.Transparent;
            this.m_lblProgress.ForeColor = System.Drawing.Color.White;
            this.m_lblProgress.Location = new System.Drawing.Point(42, 328);
            this.m_lblProgress.Name = "m_lblProgress";
            this.m_lblProgress.Size = new System.Drawing.Size(72, 13);
            this.m_lblProgress.TabIndex = 0;
            this.m_lblProgress.Text = "m_lblProgress";
            // 
            // m_lblCopyright
            // 
            this.m_lblCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.m_lblCopyright.ForeColor = System.Drawing.Color.White;
            this.m_lblCopyright.Location = new System.Drawing.Point(259, 328);
            this.m_lblCopyright.Name = "m_lblCopyright";
            this.m_lblCopyright.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblCopyright.Size = new System.Drawing.Size(323, 14);
            this.m_lblCopyright.TabIndex = 0;
            this.m_lblCopyright.Text = "Copyright";
            this.m_lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmSplashScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(601, 360);
            this.Controls.Add(this.m_lblCopyright);
            this.Controls.Add(this.m_lblProgress);
            this.Controls.Add(this.m_ProgressIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = true;
            this.Name = "frmSplashScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmSplashScreen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSplashScreen_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_ProgressIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox m_ProgressIcon;
        private System.Windows.Forms.Label m_lblProgress;
        private System.Windows.Forms.Label m_lblCopyright;
    }
}
