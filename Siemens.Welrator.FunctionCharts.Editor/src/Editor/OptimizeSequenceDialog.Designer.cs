using System.ComponentModel;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  partial class OptimizeSequenceDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Describes the set of radio buttons
    /// </summary>
    /// <remarks>
    /// 0 All
    /// 1 Charts and run sequence
    /// 2 CFC/SFC charts
    /// </remarks>
    private int m_RadioSelection;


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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(OptimizeSequenceDialog));
      this.panel1 = new Automation.UI.Controls.Panel();
      this.myHelpButton = new Automation.UI.Controls.Button();
      this.myCancelButton = new Automation.UI.Controls.Button();
      this.myOkButton = new Automation.UI.Controls.Button();
      this.radioButtonAll = new Automation.UI.Controls.RadioButton();
      this.radioButtonChartSequence = new Automation.UI.Controls.RadioButton();
      this.radioButtonCharts = new Automation.UI.Controls.RadioButton();
      this.DialogHeader = new Automation.UI.Controls.Label();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.BackColor = System.Drawing.Color.Silver;
      this.panel1.Controls.Add(this.myHelpButton);
      this.panel1.Controls.Add(this.myCancelButton);
      this.panel1.Controls.Add(this.myOkButton);
      this.panel1.Name = "panel1";
      // 
      // myHelpButton
      // 
      resources.ApplyResources(this.myHelpButton, "myHelpButton");
      this.myHelpButton.Name = "myHelpButton";
      this.myHelpButton.UseVisualStyleBackColor = true;
      this.myHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
      // 
      // myCancelButton
      // 
      this.myCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.myCancelButton, "CancelButton");
      this.myCancelButton.Name = "CancelButton";
      this.myCancelButton.UseVisualStyleBackColor = true;
      // 
      // myOkButton
      // 
      this.myOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.myOkButton, "OkButton");
      this.myOkButton.Name = "OkButton";
      this.myOkButton.UseVisualStyleBackColor = true;
      // 
      // radioButtonAll
      // 
      resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
      this.radioButtonAll.Name = "radioButtonAll";
      this.radioButtonAll.TabStop = true;
      this.radioButtonAll.UseVisualStyleBackColor = true;
      this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonAll_CheckedChanged);
      // 
      // radioButtonChartSequence
      // 
      resources.ApplyResources(this.radioButtonChartSequence, "radioButtonChartSequence");
      this.radioButtonChartSequence.Name = "radioButtonChartSequence";
      this.radioButtonChartSequence.TabStop = true;
      this.radioButtonChartSequence.UseVisualStyleBackColor = true;
      this.radioButtonChartSequence.CheckedChanged += new System.EventHandler(this.radioButtonChartSequence_CheckedChanged);
      // 
      // radioButtonCharts
      // 
      resources.ApplyResources(this.radioButtonCharts, "radioButtonCharts");
      this.radioButtonCharts.Name = "radioButtonCharts";
      this.radioButtonCharts.TabStop = true;
      this.radioButtonCharts.UseVisualStyleBackColor = true;
      this.radioButtonCharts.CheckedChanged += new System.EventHandler(this.radioButtonCharts_CheckedChanged);
      // 
      // DialogHeader
      // 
      resources.ApplyResources(this.DialogHeader, "DialogHeader");
      this.DialogHeader.Name = "DialogHeader";
      // 
      // OptimizeSequenceDialog
      // 
      this.AcceptButton = this.myOkButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.radioButtonCharts);
      this.Controls.Add(this.radioButtonChartSequence);
      this.Controls.Add(this.radioButtonAll);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.DialogHeader);
      this.HelpButton = true;
      this.Name = "OptimizeSequenceDialog";
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private Automation.UI.Controls.Panel panel1;
    private Automation.UI.Controls.Button myHelpButton;
    private Automation.UI.Controls.Button myCancelButton;
    private Automation.UI.Controls.Button myOkButton;
    private Automation.UI.Controls.RadioButton radioButtonAll;
    private Automation.UI.Controls.RadioButton radioButtonChartSequence;
    private Automation.UI.Controls.RadioButton radioButtonCharts;
    private Automation.UI.Controls.Label DialogHeader;
  }
}
