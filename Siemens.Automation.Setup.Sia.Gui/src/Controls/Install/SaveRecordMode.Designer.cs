namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    partial class SaveRecordMode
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

        private void InitializeComponent()
        {
            this.m_pictInfo = new System.Windows.Forms.PictureBox();
            this.m_lblRecordDescription = new System.Windows.Forms.Label();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_tbxLocation = new System.Windows.Forms.TextBox();
            this.m_lblFilename = new System.Windows.Forms.Label();
            this.m_lblSaveState = new System.Windows.Forms.Label();
            this.m_picSaveWarning = new System.Windows.Forms.PictureBox();
            this.m_lblRebootCase = new System.Windows.Forms.Label();
            this.m_optRebootAuto = new System.Windows.Forms.RadioButton();
            this.m_optRebootUser = new System.Windows.Forms.RadioButton();
            this.m_lblErrorCase = new System.Windows.Forms.Label();
            this.m_optRebootSuppress = new System.Windows.Forms.RadioButton();
            this.m_checkBoxErrorBehavior = new System.Windows.Forms.CheckBox();
            this.m_lbnRebootSuppressNote = new System.Windows.Forms.Label();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSaveWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_lbnRebootSuppressNote);
            this.m_panContent.Controls.Add(this.m_checkBoxErrorBehavior);
            this.m_panContent.Controls.Add(this.m_optRebootUser);
            this.m_panContent.Controls.Add(this.m_optRebootSuppress);
            this.m_panContent.Controls.Add(this.m_optRebootAuto);
            this.m_panContent.Controls.Add(this.m_lblErrorCase);
            this.m_panContent.Controls.Add(this.m_lblRebootCase);
            this.m_panContent.Controls.Add(this.m_picSaveWarning);
            this.m_panContent.Controls.Add(this.m_lblSaveState);
            this.m_panContent.Controls.Add(this.m_btnBrowse);
            this.m_panContent.Controls.Add(this.m_tbxLocation);
            this.m_panContent.Controls.Add(this.m_lblFilename);
            this.m_panContent.Controls.Add(this.m_lblRecordDescription);
            this.m_panContent.Controls.Add(this.m_pictInfo);
            // 
            // m_pictInfo
            // 
            this.m_pictInfo.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoInformation;
            this.m_pictInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_pictInfo.Location = new System.Drawing.Point(36, 0);
            this.m_pictInfo.Name = "m_pictInfo";
            this.m_pictInfo.Size = new System.Drawing.Size(32, 32);
            this.m_pictInfo.TabIndex = 7;
            this.m_pictInfo.TabStop = false;
            // 
            // m_lblRecordDescription
            // 
            this.m_lblRecordDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblRecordDescription.AutoSize = true;
            this.m_lblRecordDescription.Location = new System.Drawing.Point(84, 0);
            this.m_lblRecordDescription.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblRecordDescription.Name = "m_lblRecordDescription";
            this.m_lblRecordDescription.Size = new System.Drawing.Size(203, 15);
            this.m_lblRecordDescription.TabIndex = 0;
            this.m_lblRecordDescription.Text = "Now you can save the configuration.";
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnBrowse.AutoSize = true;
            this.m_btnBrowse.Location = new System.Drawing.Point(431, 394);
            this.m_btnBrowse.MaximumSize = new System.Drawing.Size(0, 24);
            this.m_btnBrowse.MinimumSize = new System.Drawing.Size(90, 0);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(111, 24);
            this.m_btnBrowse.TabIndex = 6;
            this.m_btnBrowse.Text = "Browse...";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // m_tbxLocation
            // 
            this.m_tbxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxLocation.BackColor = System.Drawing.SystemColors.Window;
            this.m_tbxLocation.Location = new System.Drawing.Point(87, 394);
            this.m_tbxLocation.Name = "m_tbxLocation";
            this.m_tbxLocation.Size = new System.Drawing.Size(338, 21);
            this.m_tbxLocation.TabIndex = 5;
            this.m_tbxLocation.TextChanged += new System.EventHandler(this.m_tbxLocationSavePath_TextChanged);
            // 
            // m_lblFilename
            // 
            this.m_lblFilename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblFilename.AutoSize = true;
            this.m_lblFilename.Location = new System.Drawing.Point(84, 376);
            this.m_lblFilename.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblFilename.Name = "m_lblFilename";
            this.m_lblFilename.Size = new System.Drawing.Size(62, 15);
            this.m_lblFilename.TabIndex = 0;
            this.m_lblFilename.Text = "Filename:";
            // 
            // m_lblSaveState
            // 
            this.m_lblSaveState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblSaveState.AutoSize = true;
            this.m_lblSaveState.Location = new System.Drawing.Point(84, 312);
            this.m_lblSaveState.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblSaveState.Name = "m_lblSaveState";
            this.m_lblSaveState.Size = new System.Drawing.Size(343, 30);
            this.m_lblSaveState.TabIndex = 0;
            this.m_lblSaveState.Text = "Configuration could not be saved.\r\nPlease make sure that you have permissions and free space.";
            // 
            // m_picSaveWarning
            // 
            this.m_picSaveWarning.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_picSaveWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_picSaveWarning.Location = new System.Drawing.Point(36, 312);
            this.m_picSaveWarning.Name = "m_picSaveWarning";
            this.m_picSaveWarning.Size = new System.Drawing.Size(32, 32);
            this.m_picSaveWarning.TabIndex = 20;
            this.m_picSaveWarning.TabStop = false;
            // 
            // m_lblRebootCase
            // 
            this.m_lblRebootCase.AutoSize = true;
            this.m_lblRebootCase.Location = new System.Drawing.Point(84, 55);
            this.m_lblRebootCase.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblRebootCase.Name = "m_lblRebootCase";
            this.m_lblRebootCase.Size = new System.Drawing.Size(80, 15);
            this.m_lblRebootCase.TabIndex = 0;
            this.m_lblRebootCase.Text = "Reboot case:";
            // 
            // m_optRebootAuto
            // 
            this.m_optRebootAuto.AutoSize = true;
            this.m_optRebootAuto.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_optRebootAuto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_optRebootAuto.Location = new System.Drawing.Point(108, 133);
            this.m_optRebootAuto.MaximumSize = new System.Drawing.Size(421, 0);
            this.m_optRebootAuto.Name = "m_optRebootAuto";
            this.m_optRebootAuto.Size = new System.Drawing.Size(154, 19);
            this.m_optRebootAuto.TabIndex = 2;
            this.m_optRebootAuto.TabStop = true;
            this.m_optRebootAuto.Text = "Do reboot automatically\r\n";
            this.m_optRebootAuto.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_optRebootAuto.CheckedChanged += new System.EventHandler(this.m_OnGuiBehavior_CheckedChanged);
            this.m_optRebootAuto.TabStopChanged += new System.EventHandler(this.oCurrenChkBx_TabStopChanged);
            // 
            // m_optRebootUser
            // 
            this.m_optRebootUser.AutoSize = true;
            this.m_optRebootUser.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_optRebootUser.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_optRebootUser.Location = new System.Drawing.Point(108, 158);
            this.m_optRebootUser.MaximumSize = new System.Drawing.Size(421, 0);
            this.m_optRebootUser.Name = "m_optRebootUser";
            this.m_optRebootUser.Size = new System.Drawing.Size(130, 19);
            this.m_optRebootUser.TabIndex = 3;
            this.m_optRebootUser.TabStop = true;
            this.m_optRebootUser.Text = "Let the user decide";
            this.m_optRebootUser.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_optRebootUser.CheckedChanged += new System.EventHandler(this.m_OnGuiBehavior_CheckedChanged);
            this.m_optRebootUser.TabStopChanged += new System.EventHandler(this.oCurrenChkBx_TabStopChanged);
            // 
            // m_lblErrorCase
            // 
            this.m_lblErrorCase.AutoSize = true;
            this.m_lblErrorCase.Location = new System.Drawing.Point(84, 203);
            this.m_lblErrorCase.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblErrorCase.Name = "m_lblErrorCase";
            this.m_lblErrorCase.Size = new System.Drawing.Size(67, 15);
            this.m_lblErrorCase.TabIndex = 0;
            this.m_lblErrorCase.Text = "Error case:";
            // 
            // m_optRebootSuppress
            // 
            this.m_optRebootSuppress.AutoSize = true;
            this.m_optRebootSuppress.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_optRebootSuppress.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_optRebootSuppress.Location = new System.Drawing.Point(108, 73);
            this.m_optRebootSuppress.MaximumSize = new System.Drawing.Size(421, 0);
            this.m_optRebootSuppress.Name = "m_optRebootSuppress";
            this.m_optRebootSuppress.Size = new System.Drawing.Size(228, 19);
            this.m_optRebootSuppress.TabIndex = 1;
            this.m_optRebootSuppress.TabStop = true;
            this.m_optRebootSuppress.Text = "Suppress reboot and end installation";
            this.m_optRebootSuppress.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_optRebootSuppress.CheckedChanged += new System.EventHandler(this.m_OnGuiBehavior_CheckedChanged);
            this.m_optRebootSuppress.TabStopChanged += new System.EventHandler(this.oCurrenChkBx_TabStopChanged);
            // 
            // m_checkBoxErrorBehavior
            // 
            this.m_checkBoxErrorBehavior.AutoSize = true;
            this.m_checkBoxErrorBehavior.Location = new System.Drawing.Point(108, 221);
            this.m_checkBoxErrorBehavior.MaximumSize = new System.Drawing.Size(421, 0);
            this.m_checkBoxErrorBehavior.Name = "m_checkBoxErrorBehavior";
            this.m_checkBoxErrorBehavior.Size = new System.Drawing.Size(173, 19);
            this.m_checkBoxErrorBehavior.TabIndex = 4;
            this.m_checkBoxErrorBehavior.Text = "Show/Supress error dialog";
            this.m_checkBoxErrorBehavior.UseVisualStyleBackColor = true;
            this.m_checkBoxErrorBehavior.CheckedChanged += new System.EventHandler(this.m_OnGuiBehavior_CheckedChanged);
            // 
            // m_lbnRebootSuppressNote
            // 
            this.m_lbnRebootSuppressNote.AutoSize = true;
            this.m_lbnRebootSuppressNote.Location = new System.Drawing.Point(126, 95);
            this.m_lbnRebootSuppressNote.MaximumSize = new System.Drawing.Size(370, 0);
            this.m_lbnRebootSuppressNote.Name = "m_lbnRebootSuppressNote";
            this.m_lbnRebootSuppressNote.Size = new System.Drawing.Size(347, 30);
            this.m_lbnRebootSuppressNote.TabIndex = 0;
            this.m_lbnRebootSuppressNote.Text = "(note: any restarts during or after completion of the installation must be executed manually)";
            // 
            // SaveRecordMode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "SaveRecordMode";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSaveWarning)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox m_pictInfo;
        private System.Windows.Forms.Label m_lblRecordDescription;
        private System.Windows.Forms.Button m_btnBrowse;
        private System.Windows.Forms.TextBox m_tbxLocation;
        private System.Windows.Forms.Label m_lblFilename;
        private System.Windows.Forms.Label m_lblSaveState;
        private System.Windows.Forms.PictureBox m_picSaveWarning;
        private System.Windows.Forms.Label m_lblRebootCase;
        private System.Windows.Forms.Label m_lblErrorCase;
        private System.Windows.Forms.RadioButton m_optRebootUser;
        private System.Windows.Forms.RadioButton m_optRebootAuto;
        private System.Windows.Forms.RadioButton m_optRebootSuppress;
        private System.Windows.Forms.CheckBox m_checkBoxErrorBehavior;
        private System.Windows.Forms.Label m_lbnRebootSuppressNote;
    }
}
