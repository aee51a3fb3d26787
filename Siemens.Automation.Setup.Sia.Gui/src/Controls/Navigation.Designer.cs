namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    partial class Navigation
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button m_btnHelp;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnNext;
        private System.Windows.Forms.Button m_btnPrevious;
        private System.Windows.Forms.Button m_btnQuit;
        private System.Windows.Forms.Button m_btnReboot;
        private System.Windows.Forms.Button m_btnSave;
        private System.Windows.Forms.Button m_btnRetry;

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
            this.m_btnRetry = new System.Windows.Forms.Button();
            this.m_btnSave = new System.Windows.Forms.Button();
            this.m_btnQuit = new System.Windows.Forms.Button();
            this.m_btnReboot = new System.Windows.Forms.Button();
            this.m_btnPrevious = new System.Windows.Forms.Button();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_btnRetry
            // 
            this.m_btnRetry.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnRetry.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnRetry.Location = new System.Drawing.Point(669, 9);
            this.m_btnRetry.Margin = new System.Windows.Forms.Padding(3, 9, 3, 9);
            this.m_btnRetry.Name = "m_btnRetry";
            this.m_btnRetry.Size = new System.Drawing.Size(110, 24);
            this.m_btnRetry.TabIndex = 2;
            this.m_btnRetry.Text = "btnRetry";
            this.m_btnRetry.UseVisualStyleBackColor = false;
            this.m_btnRetry.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnSave.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnSave.Location = new System.Drawing.Point(670, 9);
            this.m_btnSave.Margin = new System.Windows.Forms.Padding(3, 9, 3, 9);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(110, 24);
            this.m_btnSave.TabIndex = 2;
            this.m_btnSave.Text = "btnSave";
            this.m_btnSave.UseVisualStyleBackColor = false;
            this.m_btnSave.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnQuit
            // 
            this.m_btnQuit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnQuit.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnQuit.Location = new System.Drawing.Point(784, 9);
            this.m_btnQuit.Margin = new System.Windows.Forms.Padding(3, 9, 6, 9);
            this.m_btnQuit.Name = "m_btnQuit";
            this.m_btnQuit.Size = new System.Drawing.Size(110, 24);
            this.m_btnQuit.TabIndex = 3;
            this.m_btnQuit.Text = "btnQuit";
            this.m_btnQuit.UseVisualStyleBackColor = false;
            this.m_btnQuit.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnReboot
            // 
            this.m_btnReboot.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnReboot.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnReboot.Location = new System.Drawing.Point(784, 9);
            this.m_btnReboot.Margin = new System.Windows.Forms.Padding(3, 9, 6, 9);
            this.m_btnReboot.Name = "m_btnReboot";
            this.m_btnReboot.Size = new System.Drawing.Size(110, 24);
            this.m_btnReboot.TabIndex = 3;
            this.m_btnReboot.Text = "btnReboot";
            this.m_btnReboot.UseVisualStyleBackColor = false;
            this.m_btnReboot.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnPrevious
            // 
            this.m_btnPrevious.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnPrevious.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnPrevious.Location = new System.Drawing.Point(554, 9);
            this.m_btnPrevious.Margin = new System.Windows.Forms.Padding(3, 9, 3, 9);
            this.m_btnPrevious.Name = "m_btnPrevious";
            this.m_btnPrevious.Size = new System.Drawing.Size(110, 24);
            this.m_btnPrevious.TabIndex = 1;
            this.m_btnPrevious.Text = "btnPrevious";
            this.m_btnPrevious.UseVisualStyleBackColor = false;
            this.m_btnPrevious.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnNext
            // 
            this.m_btnNext.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnNext.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnNext.Location = new System.Drawing.Point(670, 9);
            this.m_btnNext.Margin = new System.Windows.Forms.Padding(3, 9, 3, 9);
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.Size = new System.Drawing.Size(110, 24);
            this.m_btnNext.TabIndex = 2;
            this.m_btnNext.Text = "btnNext";
            this.m_btnNext.UseVisualStyleBackColor = false;
            this.m_btnNext.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.m_btnCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnCancel.Location = new System.Drawing.Point(784, 9);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(3, 9, 6, 9);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(110, 24);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // m_btnHelp
            // 
            this.m_btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnHelp.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_btnHelp.Location = new System.Drawing.Point(12, 9);
            this.m_btnHelp.Margin = new System.Windows.Forms.Padding(12, 9, 3, 9);
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Size = new System.Drawing.Size(110, 24);
            this.m_btnHelp.TabIndex = 1;
            this.m_btnHelp.Text = "btnHelp";
            this.m_btnHelp.UseVisualStyleBackColor = false;
            this.m_btnHelp.Click += new System.EventHandler(this.Button_Click);
            // 
            // Navigation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_btnRetry);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnQuit);
            this.Controls.Add(this.m_btnReboot);
            this.Controls.Add(this.m_btnPrevious);
            this.Controls.Add(this.m_btnNext);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnHelp);
            this.Name = "Navigation";
            this.Size = new System.Drawing.Size(902, 42);
            this.Enter += new System.EventHandler(this.Navigation_Enter);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
