using System.Windows.Forms;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal partial class ScanControlControl
    {
        private void InitializeComponent()
        {
            this.lblCpuScanRunPaused = new System.Windows.Forms.Label();
            this.lblScanCount = new System.Windows.Forms.Label();
            this.PauseResumePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ScanIntervalPanel = new System.Windows.Forms.Panel();
            this.lblModeDescription = new System.Windows.Forms.Label();
            this.cboScanMode = new Siemens.Automation.UI.Controls.ComboBox();
            this.btnGo = new Siemens.Automation.UI.Controls.Button();
            this.txtScanDuration = new Siemens.Automation.UI.Controls.TextBox();
            this.cboScanDurationUnits = new Siemens.Automation.UI.Controls.ComboBox();
            this.lblScanSelectionPrompt = new System.Windows.Forms.Label();
            this.PauseResumePanel.SuspendLayout();
            this.SuspendLayout();
            this.Flp = new System.Windows.Forms.FlowLayoutPanel();
            this.Flp.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.Flp.Width = 240;
            this.Flp.Height = 240;
            // 
            // lblScanSelectionPrompt
            // 
            this.lblScanSelectionPrompt.AutoSize = true;
            this.lblScanSelectionPrompt.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanSelectionPrompt.Name = "lblScanSelectionPrompt";
            this.lblScanSelectionPrompt.Text =
                Siemens.Welrator.PlcSim.Application.Resources.Scan_Prompt_SelectAnOption;

            //
            // lblCpuScanRunPaused
            //
            this.lblCpuScanRunPaused.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCpuScanRunPaused.Name = "lblCpuScanRunPaused";
            this.lblCpuScanRunPaused.Height = 32;
            this.lblCpuScanRunPaused.Width = 230;
            //
            // lblScanCount
            //
            this.lblScanCount.AutoSize = true;
            this.lblScanCount.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanCount.Name = "lblScanCount";
            //
            // cboScanMode
            //
            this.cboScanMode.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScanMode.FormattingEnabled = true;
            this.cboScanMode.Name = "cboScanMode";
            this.cboScanMode.Size = new System.Drawing.Size(214, 18);
            this.cboScanMode.TabIndex = 8;
            this.cboScanMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScanMode.SelectedIndexChanged +=
                new System.EventHandler(this.CboScanModeSelectedIndexChanged);
            //
            // txtScanDuration
            //
            this.txtScanDuration.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtScanDuration.Name = "txtScanDuration";
            this.txtScanDuration.Size = new System.Drawing.Size(100, 18);
            this.txtScanDuration.TabIndex = 5;
            this.txtScanDuration.ShowUnitText = true;
            this.txtScanDuration.UnitText = (Siemens.Automation.Basics.MultiLanguageString)"";
            this.txtScanDuration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntervalTextChanged);
            //
            // PauseResumePanel
            //
            this.PauseResumePanel.Name = "PauseResumePanel";
            this.PauseResumePanel.Size = new System.Drawing.Size(223, 39);
            this.PauseResumePanel.TabIndex = 3;
            // 
            // lblModeDescription
            // 
            this.lblModeDescription.AutoSize = true;
            this.lblModeDescription.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModeDescription.MaximumSize = new System.Drawing.Size(220, 100);
            this.lblModeDescription.Name = "lblModeDescription";
            this.lblModeDescription.Text =
                Siemens.Welrator.PlcSim.Application.Resources.Scan_Descr_RunInterval;
            //
            // cboScanDurationUnits
            //
            this.cboScanDurationUnits.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboScanDurationUnits.FormattingEnabled = true;
            this.cboScanDurationUnits.Name = "cboScanDurationUnits";
            this.cboScanDurationUnits.Size = new System.Drawing.Size(39, 18);
            this.cboScanDurationUnits.TabIndex = 6;
            this.cboScanDurationUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScanDurationUnits.SelectedIndexChanged +=
                new System.EventHandler(this.OnScanDurationUnitsChanged);
            //
            // btnGo
            //
            this.btnGo.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(45, 20);
            this.btnGo.TabIndex = 7;
            this.btnGo.Text = Siemens.Welrator.PlcSim.Application.Resources.Scan_UI_Go;
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.OnGoClicked);
            //
            // Controls
            //
            this.txtScanDuration.Location = new System.Drawing.Point(3, 5);
            this.cboScanDurationUnits.Location = new System.Drawing.Point(118, 5);
            this.btnGo.Location = new System.Drawing.Point(173, 4);
            this.ScanIntervalPanel.Controls.Add(this.txtScanDuration);
            this.ScanIntervalPanel.Controls.Add(this.cboScanDurationUnits);
            this.ScanIntervalPanel.Controls.Add(this.btnGo);
            // 
            // ScanIntervalPanel
            // 
            this.ScanIntervalPanel.Name = "ScanIntervalPanel";
            this.ScanIntervalPanel.Size = new System.Drawing.Size(223, 39);
            this.ScanIntervalPanel.TabIndex = 3;
            //
            // Margins
            //
            this.lblScanSelectionPrompt.Margin = new Padding(10, 10, 10, 2);
            this.lblCpuScanRunPaused.Margin = new Padding(10, 10, 10, 2);
            this.lblScanCount.Margin = new Padding(10, 10, 10, 2);
            this.lblModeDescription.Margin = new Padding(10, 2, 2, 2);
            this.PauseResumePanel.Margin = new Padding(6, 2, 2, 2);
            this.cboScanMode.Margin = new Padding(10, 2, 2, 2);
            this.ScanIntervalPanel.Margin = new Padding(7, 2, 2, 2);
            this.btnGo.Margin = new Padding(10, 2, 2, 2);


            //
            // ScanControlControl
            //
            this.Flp.Controls.Add(this.lblCpuScanRunPaused);
            this.Flp.Controls.Add(this.lblScanCount);
            this.PauseResumePanel.ResumeLayout(false);
            this.PauseResumePanel.PerformLayout();
            this.Flp.Controls.Add(this.lblScanSelectionPrompt);
            this.Flp.Controls.Add(this.PauseResumePanel);
            this.Flp.Controls.Add(this.cboScanMode);
            this.Flp.Controls.Add(this.lblModeDescription);
            this.Flp.Controls.Add(this.ScanIntervalPanel);
            this.Controls.Add(this.Flp);
            this.Name = "ScanControlControl";
            this.Size = new System.Drawing.Size(256, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Siemens.Automation.UI.Controls.TextBox txtScanDuration;
        private Siemens.Automation.UI.Controls.ComboBox cboScanDurationUnits;
        private Siemens.Automation.UI.Controls.Button btnGo;
        public Siemens.Automation.UI.Controls.ComboBox cboScanMode;
        private System.Windows.Forms.Label lblCpuScanRunPaused;
        private System.Windows.Forms.Label lblScanCount;
        private System.Windows.Forms.Label lblScanSelectionPrompt;

        private System.Windows.Forms.Panel PauseResumePanel;
        private System.Windows.Forms.Panel ScanIntervalPanel;
        private System.Windows.Forms.Label lblModeDescription;

        private System.Windows.Forms.FlowLayoutPanel Flp;
    }
}
