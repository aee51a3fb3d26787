using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    partial class ProgressTree
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblCaption = new System.Windows.Forms.Label();
            this.m_panProgressBar = new System.Windows.Forms.Panel();
            this.m_lblProgress = new System.Windows.Forms.Label();
            this.m_Progressbar = new System.Windows.Forms.ProgressBar();
            this.m_panCaption = new System.Windows.Forms.Panel();
            this.m_panItems = new System.Windows.Forms.Panel();
            this.m_prgItmSummary = new ProgressItem();
            this.m_prgItmSystemConfig = new ProgressItem();
            this.m_prgItmModify = new ProgressItem();
            this.m_prgItmOverview = new ProgressItem();
            this.m_prgItmInstall = new ProgressItem();
            this.m_prgItmConfiguration = new ProgressItem();
            this.m_prgItmGeneralSettings = new ProgressItem();
            this.m_panProgressBar.SuspendLayout();
            this.m_panCaption.SuspendLayout();
            this.m_panItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblCaption
            // 
            this.m_lblCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblCaption.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblCaption.ForeColor = System.Drawing.Color.White;
            this.m_lblCaption.Location = new System.Drawing.Point(12, 12);
            this.m_lblCaption.Margin = new System.Windows.Forms.Padding(12);
            this.m_lblCaption.Name = "m_lblCaption";
            this.m_lblCaption.Size = new System.Drawing.Size(312, 72);
            this.m_lblCaption.TabIndex = 0;
            this.m_lblCaption.Text = "Caption";
            // 
            // m_panProgressBar
            // 
            this.m_panProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.m_panProgressBar.Controls.Add(this.m_lblProgress);
            this.m_panProgressBar.Controls.Add(this.m_Progressbar);
            this.m_panProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_panProgressBar.Location = new System.Drawing.Point(0, 476);
            this.m_panProgressBar.Name = "m_panProgressBar";
            this.m_panProgressBar.Size = new System.Drawing.Size(336, 82);
            this.m_panProgressBar.TabIndex = 0;
            // 
            // m_lblProgress
            // 
            this.m_lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblProgress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblProgress.Location = new System.Drawing.Point(9, 15);
            this.m_lblProgress.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblProgress.Name = "m_lblProgress";
            this.m_lblProgress.Size = new System.Drawing.Size(315, 17);
            this.m_lblProgress.TabIndex = 0;
            this.m_lblProgress.Text = "ProgressBarText";
            this.m_lblProgress.Visible = false;
            // 
            // m_Progressbar
            // 
            this.m_Progressbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Progressbar.Location = new System.Drawing.Point(12, 38);
            this.m_Progressbar.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
            this.m_Progressbar.Name = "m_Progressbar";
            this.m_Progressbar.Size = new System.Drawing.Size(312, 24);
            this.m_Progressbar.TabIndex = 0;
            this.m_Progressbar.Visible = false;
            // 
            // m_panCaption
            // 
            this.m_panCaption.BackColor = System.Drawing.Color.Transparent;
            this.m_panCaption.Controls.Add(this.m_lblCaption);
            this.m_panCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panCaption.Location = new System.Drawing.Point(0, 0);
            this.m_panCaption.Name = "m_panCaption";
            this.m_panCaption.Size = new System.Drawing.Size(336, 84);
            this.m_panCaption.TabIndex = 0;
            // 
            // m_panItems
            // 
            this.m_panItems.BackColor = System.Drawing.Color.Transparent;
            this.m_panItems.Controls.Add(this.m_prgItmSummary);
            this.m_panItems.Controls.Add(this.m_prgItmSystemConfig);
            this.m_panItems.Controls.Add(this.m_prgItmModify);
            this.m_panItems.Controls.Add(this.m_prgItmOverview);
            this.m_panItems.Controls.Add(this.m_prgItmInstall);
            this.m_panItems.Controls.Add(this.m_prgItmConfiguration);
            this.m_panItems.Controls.Add(this.m_prgItmGeneralSettings);
            this.m_panItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panItems.Location = new System.Drawing.Point(0, 84);
            this.m_panItems.Name = "m_panItems";
            this.m_panItems.Size = new System.Drawing.Size(336, 392);
            this.m_panItems.TabIndex = 0;
            // 
            // m_prgItmSummary
            // 
            this.m_prgItmSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmSummary.AutoSize = true;
            this.m_prgItmSummary.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmSummary.IsItemNotSubItem = true;
            this.m_prgItmSummary.Location = new System.Drawing.Point(36, 216);
            this.m_prgItmSummary.Margin = new System.Windows.Forms.Padding(36, 3, 3, 3);
            this.m_prgItmSummary.Name = "m_prgItmSummary";
            this.m_prgItmSummary.Size = new System.Drawing.Size(288, 33);
            this.m_prgItmSummary.Status = ProgressState.ProgState.None;
            this.m_prgItmSummary.TabIndex = 0;
            this.m_prgItmSummary.Txt = "Summary";
            // 
            // m_prgItmSystemConfig
            // 
            this.m_prgItmSystemConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmSystemConfig.AutoSize = true;
            this.m_prgItmSystemConfig.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmSystemConfig.IsItemNotSubItem = false;
            this.m_prgItmSystemConfig.Location = new System.Drawing.Point(60, 168);
            this.m_prgItmSystemConfig.Margin = new System.Windows.Forms.Padding(60, 3, 3, 3);
            this.m_prgItmSystemConfig.Name = "m_prgItmSystemConfig";
            this.m_prgItmSystemConfig.Size = new System.Drawing.Size(223, 24);
            this.m_prgItmSystemConfig.Status = ProgressState.ProgState.None;
            this.m_prgItmSystemConfig.TabIndex = 0;
            this.m_prgItmSystemConfig.Txt = "SystemConfig";
            // 
            // m_prgItmModify
            // 
            this.m_prgItmModify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmModify.AutoSize = true;
            this.m_prgItmModify.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmModify.IsItemNotSubItem = false;
            this.m_prgItmModify.Location = new System.Drawing.Point(60, 144);
            this.m_prgItmModify.Margin = new System.Windows.Forms.Padding(60, 3, 3, 3);
            this.m_prgItmModify.Name = "m_prgItmModify";
            this.m_prgItmModify.Size = new System.Drawing.Size(223, 24);
            this.m_prgItmModify.Status = ProgressState.ProgState.None;
            this.m_prgItmModify.TabIndex = 0;
            this.m_prgItmModify.Txt = "Modify";
            // 
            // m_prgItmOverview
            // 
            this.m_prgItmOverview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmOverview.AutoSize = true;
            this.m_prgItmOverview.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmOverview.IsItemNotSubItem = false;
            this.m_prgItmOverview.Location = new System.Drawing.Point(60, 120);
            this.m_prgItmOverview.Margin = new System.Windows.Forms.Padding(60, 3, 3, 3);
            this.m_prgItmOverview.Name = "m_prgItmOverview";
            this.m_prgItmOverview.Size = new System.Drawing.Size(223, 24);
            this.m_prgItmOverview.Status = ProgressState.ProgState.None;
            this.m_prgItmOverview.TabIndex = 0;
            this.m_prgItmOverview.Txt = "Overview";
            // 
            // m_prgItmInstall
            // 
            this.m_prgItmInstall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmInstall.AutoSize = true;
            this.m_prgItmInstall.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmInstall.IsItemNotSubItem = true;
            this.m_prgItmInstall.Location = new System.Drawing.Point(36, 96);
            this.m_prgItmInstall.Margin = new System.Windows.Forms.Padding(36, 3, 3, 3);
            this.m_prgItmInstall.Name = "m_prgItmInstall";
            this.m_prgItmInstall.Size = new System.Drawing.Size(288, 24);
            this.m_prgItmInstall.Status = ProgressState.ProgState.None;
            this.m_prgItmInstall.TabIndex = 0;
            this.m_prgItmInstall.Txt = "Install";
            // 
            // m_prgItmConfiguration
            // 
            this.m_prgItmConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmConfiguration.AutoSize = true;
            this.m_prgItmConfiguration.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmConfiguration.IsItemNotSubItem = true;
            this.m_prgItmConfiguration.Location = new System.Drawing.Point(36, 48);
            this.m_prgItmConfiguration.Margin = new System.Windows.Forms.Padding(36, 3, 3, 3);
            this.m_prgItmConfiguration.Name = "m_prgItmConfiguration";
            this.m_prgItmConfiguration.Size = new System.Drawing.Size(288, 24);
            this.m_prgItmConfiguration.Status = ProgressState.ProgState.None;
            this.m_prgItmConfiguration.TabIndex = 0;
            this.m_prgItmConfiguration.Txt = "Configuration";
            // 
            // m_prgItmGeneralSettings
            // 
            this.m_prgItmGeneralSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_prgItmGeneralSettings.AutoSize = true;
            this.m_prgItmGeneralSettings.BackColor = System.Drawing.Color.Transparent;
            this.m_prgItmGeneralSettings.IsItemNotSubItem = true;
            this.m_prgItmGeneralSettings.Location = new System.Drawing.Point(36, 0);
            this.m_prgItmGeneralSettings.Margin = new System.Windows.Forms.Padding(36, 3, 3, 3);
            this.m_prgItmGeneralSettings.Name = "m_prgItmGeneralSettings";
            this.m_prgItmGeneralSettings.Size = new System.Drawing.Size(288, 24);
            this.m_prgItmGeneralSettings.Status = ProgressState.ProgState.None;
            this.m_prgItmGeneralSettings.TabIndex = 0;
            this.m_prgItmGeneralSettings.Txt = "GeneralSettings";
            // 
            // ProgressTree
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_panItems);
            this.Controls.Add(this.m_panCaption);
            this.Controls.Add(this.m_panProgressBar);
            this.Name = "ProgressTree";
            this.Size = new System.Drawing.Size(336, 558);
            this.m_panProgressBar.ResumeLayout(false);
            this.m_panCaption.ResumeLayout(false);
            this.m_panItems.ResumeLayout(false);
            this.m_panItems.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_lblCaption;
        private System.Windows.Forms.Panel m_panProgressBar;
        private System.Windows.Forms.Label m_lblProgress;
        private System.Windows.Forms.ProgressBar m_Progressbar;
        private System.Windows.Forms.Panel m_panCaption;
        private System.Windows.Forms.Panel m_panItems;
        private ProgressItem m_prgItmGeneralSettings;
        private ProgressItem m_prgItmOverview;
        private ProgressItem m_prgItmInstall;
        private ProgressItem m_prgItmConfiguration;
        private ProgressItem m_prgItmSummary;
        private ProgressItem m_prgItmSystemConfig;
        private ProgressItem m_prgItmModify;
    }
}
