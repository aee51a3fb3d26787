using System;

using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
  public partial class DisplayEula
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private ListView m_lvEulaList;
    private System.Windows.Forms.Label m_lbEulaList;
    private System.Windows.Forms.ColumnHeader m_chEulaListHeader;
    private System.Windows.Forms.ImageList m_ilAcceptIcons;

    private System.Windows.Forms.Label m_lbEulaText;
    private RichTextBox m_rtbEulaText;
    private System.Windows.Forms.CheckBox m_cbAccepted;
    private CheckBox m_cbSecurityAccepted;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayEula));
      this.m_lvEulaList = new System.Windows.Forms.ListView();
      this.m_chEulaListHeader = new System.Windows.Forms.ColumnHeader();
      this.m_ilAcceptIcons = new System.Windows.Forms.ImageList(this.components);
      this.m_lbEulaList = new System.Windows.Forms.Label();
      this.m_lbEulaText = new System.Windows.Forms.Label();
      this.m_rtbEulaText = new System.Windows.Forms.RichTextBox();
      this.m_cbAccepted = new System.Windows.Forms.CheckBox();
      this.m_cbSecurityAccepted = new System.Windows.Forms.CheckBox();
      this.m_panContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
      this.m_panCaption.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_panContent
      // 
      this.m_panContent.Controls.Add(this.m_cbSecurityAccepted);
      this.m_panContent.Controls.Add(this.m_cbAccepted);
      this.m_panContent.Controls.Add(this.m_rtbEulaText);
      this.m_panContent.Controls.Add(this.m_lbEulaText);
      this.m_panContent.Controls.Add(this.m_lbEulaList);
      this.m_panContent.Controls.Add(this.m_lvEulaList);
      // 
      // m_lvEulaList
      // 
      this.m_lvEulaList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_lvEulaList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_chEulaListHeader});
      this.m_lvEulaList.FullRowSelect = true;
      this.m_lvEulaList.GridLines = true;
      this.m_lvEulaList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.m_lvEulaList.HideSelection = false;
      this.m_lvEulaList.Location = new System.Drawing.Point(36, 24);
      this.m_lvEulaList.MultiSelect = false;
      this.m_lvEulaList.Name = "m_lvEulaList";
      this.m_lvEulaList.Size = new System.Drawing.Size(494, 97);
      this.m_lvEulaList.SmallImageList = this.m_ilAcceptIcons;
      this.m_lvEulaList.TabIndex = 1;
      this.m_lvEulaList.UseCompatibleStateImageBehavior = false;
      this.m_lvEulaList.View = System.Windows.Forms.View.Details;
      this.m_lvEulaList.SelectedIndexChanged += new System.EventHandler(this.lvEulaList_SelectedIndexChanged);
      this.m_lvEulaList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_lvEulaList_KeyDown);
      this.m_lvEulaList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_lvEulaList_MouseClick);
      // 
      // m_chEulaListHeader
      // 
      this.m_chEulaListHeader.Width = 488;
      // 
      // m_ilAcceptIcons
      // 
      this.m_ilAcceptIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilAcceptIcons.ImageStream")));
      this.m_ilAcceptIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.m_ilAcceptIcons.Images.SetKeyName(0, "Installation_OK.Png");
      this.m_ilAcceptIcons.Images.SetKeyName(1, "Installation_Error.Png");
      // 
      // m_lbEulaList
      // 
      this.m_lbEulaList.AutoSize = true;
      this.m_lbEulaList.Location = new System.Drawing.Point(36, 0);
      this.m_lbEulaList.Name = "m_lbEulaList";
      this.m_lbEulaList.Size = new System.Drawing.Size(80, 15);
      this.m_lbEulaList.TabIndex = 0;
      this.m_lbEulaList.Text = "m_lbEulaList";
      // 
      // m_lbEulaText
      // 
      this.m_lbEulaText.AutoSize = true;
      this.m_lbEulaText.Location = new System.Drawing.Point(36, 127);
      this.m_lbEulaText.Name = "m_lbEulaText";
      this.m_lbEulaText.Size = new System.Drawing.Size(81, 15);
      this.m_lbEulaText.TabIndex = 0;
      this.m_lbEulaText.Text = "m_lbEulaText";
      // 
      // m_rtbEulaText
      // 
      this.m_rtbEulaText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_rtbEulaText.BackColor = System.Drawing.Color.White;
      this.m_rtbEulaText.Location = new System.Drawing.Point(36, 151);
      this.m_rtbEulaText.Name = "m_rtbEulaText";
      this.m_rtbEulaText.ReadOnly = true;
      this.m_rtbEulaText.Size = new System.Drawing.Size(494, 256);
      this.m_rtbEulaText.TabIndex = 2;
      this.m_rtbEulaText.Text = "";
      // 
      // m_cbAccepted
      // 
      this.m_cbAccepted.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cbAccepted.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
      this.m_cbAccepted.Location = new System.Drawing.Point(35, 413);
      this.m_cbAccepted.Name = "m_cbAccepted";
      this.m_cbAccepted.Size = new System.Drawing.Size(494, 18);
      this.m_cbAccepted.TabIndex = 3;
      this.m_cbAccepted.Text = "m_cbAccepted";
      this.m_cbAccepted.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.m_cbAccepted.UseVisualStyleBackColor = true;
      // 
      // m_cbSecurityAccepted
      // 
      this.m_cbSecurityAccepted.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cbSecurityAccepted.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
      this.m_cbSecurityAccepted.Location = new System.Drawing.Point(35, 437);
      this.m_cbSecurityAccepted.Name = "m_cbSecurityAccepted";
      this.m_cbSecurityAccepted.Size = new System.Drawing.Size(494, 34);
      this.m_cbSecurityAccepted.TabIndex = 4;
      this.m_cbSecurityAccepted.Text = "m_cbSecurityAccepted";
      this.m_cbSecurityAccepted.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.m_cbSecurityAccepted.UseVisualStyleBackColor = true;
      // 
      // DisplayEula
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Name = "DisplayEula";
      this.m_panContent.ResumeLayout(false);
      this.m_panContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
      this.m_panCaption.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
