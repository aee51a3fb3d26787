using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    partial class ProgressItem
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">True, if managed resources should be disposed.</param>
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_panStatus = new System.Windows.Forms.Panel();
            this.m_statusImage = new StatusImage();
            this.m_panText = new System.Windows.Forms.Panel();
            this.m_lblText = new System.Windows.Forms.Label();
            this.m_panStatus.SuspendLayout();
            this.m_panText.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panStatus
            // 
            this.m_panStatus.Controls.Add(this.m_statusImage);
            this.m_panStatus.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_panStatus.Location = new System.Drawing.Point(0, 0);
            this.m_panStatus.Margin = new System.Windows.Forms.Padding(4);
            this.m_panStatus.Name = "m_panStatus";
            this.m_panStatus.Size = new System.Drawing.Size(24, 33);
            this.m_panStatus.TabIndex = 0;
            // 
            // m_statusImage
            // 
            this.m_statusImage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_statusImage.BackColor = System.Drawing.Color.Transparent;
            this.m_statusImage.IsItemNotSubItem = true;
            this.m_statusImage.Location = new System.Drawing.Point(0, 6);
            this.m_statusImage.Margin = new System.Windows.Forms.Padding(5);
            this.m_statusImage.MaximumSize = new System.Drawing.Size(21, 20);
            this.m_statusImage.MinimumSize = new System.Drawing.Size(21, 20);
            this.m_statusImage.Name = "m_statusImage";
            this.m_statusImage.Size = new System.Drawing.Size(21, 20);
            this.m_statusImage.Status = ProgressState.ProgState.None;
            this.m_statusImage.TabIndex = 0;
            // 
            // m_panText
            // 
            this.m_panText.AutoSize = true;
            this.m_panText.BackColor = System.Drawing.Color.Transparent;
            this.m_panText.Controls.Add(this.m_lblText);
            this.m_panText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panText.Location = new System.Drawing.Point(24, 0);
            this.m_panText.Margin = new System.Windows.Forms.Padding(4);
            this.m_panText.Name = "m_panText";
            this.m_panText.Size = new System.Drawing.Size(189, 33);
            this.m_panText.TabIndex = 0;
            // 
            // m_lblText
            // 
            this.m_lblText.BackColor = System.Drawing.Color.Transparent;
            this.m_lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblText.Location = new System.Drawing.Point(0, 0);
            this.m_lblText.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblText.Name = "m_lblText";
            this.m_lblText.Size = new System.Drawing.Size(189, 33);
            this.m_lblText.TabIndex = 0;
            this.m_lblText.Text = "m_lblText";
            this.m_lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProgressItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_panText);
            this.Controls.Add(this.m_panStatus);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ProgressItem";
            this.Size = new System.Drawing.Size(213, 33);
            this.m_panStatus.ResumeLayout(false);
            this.m_panText.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel m_panStatus;
        private StatusImage m_statusImage;
        private System.Windows.Forms.Panel m_panText;
        private System.Windows.Forms.Label m_lblText;
    }
}
