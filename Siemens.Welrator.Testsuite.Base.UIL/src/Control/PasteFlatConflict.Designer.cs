using System.Windows.Forms;
namespace Siemens.Welrator.Testsuite.Base.UIL.Control
{
   partial class PasteFlatConflict
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      public DataContainer DataContainer
      {
         get;

         private set;
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.m_ObjectExistsLabel = new Automation.UI.Controls.Label();
         this.m_QuestionLabel = new Automation.UI.Controls.Label();
         this.m_ReplaceRadioButton = new Automation.UI.Controls.RadioButton();
         this.m_NewNameRadioButton = new Automation.UI.Controls.RadioButton();
         this.m_Panel = new Automation.UI.Controls.Panel();
         this.m_Panel.SuspendLayout();
         this.SuspendLayout();
         // 
         // m_ObjectExistsLabel
         // 
         this.m_ObjectExistsLabel.AccessibleName = "PASTEFC.Exists.Label";
         this.m_ObjectExistsLabel.Location = new System.Drawing.Point(0, 12);
         this.m_ObjectExistsLabel.Name = "m_ObjectExistsLabel";
         this.m_ObjectExistsLabel.Size = new System.Drawing.Size(408, 36);
         this.m_ObjectExistsLabel.TabIndex = 0;
         this.m_ObjectExistsLabel.Text = "Einige der Objekte, die Sie einfügen wollen, sind bereits vorhanden.";
         this.m_ObjectExistsLabel.LabelLines = Automation.UI.Controls.LabelLine.Top;
         // 
         // m_QuestionLabel
         // 
         this.m_QuestionLabel.AccessibleName = "PASTEFC.Question.Label";
         this.m_QuestionLabel.Location = new System.Drawing.Point(0, 54);
         this.m_QuestionLabel.Name = "m_QuestionLabel";
         this.m_QuestionLabel.Size = new System.Drawing.Size(408, 18);
         this.m_QuestionLabel.TabIndex = 1;
         this.m_QuestionLabel.Text = "Was möchten Sie tun?";
         this.m_QuestionLabel.LabelLines = Automation.UI.Controls.LabelLine.Top;
         // 
         // m_ReplaceRadioButton
         // 
         this.m_ReplaceRadioButton.AccessibleName = "PASTEFC.Question.Replace";
         this.m_ReplaceRadioButton.Location = new System.Drawing.Point(0, 108);
         this.m_ReplaceRadioButton.Name = "m_ReplaceRadioButton";
         this.m_ReplaceRadioButton.Size = new System.Drawing.Size(408, 18);
         this.m_ReplaceRadioButton.TabIndex = 2;
         this.m_ReplaceRadioButton.TabStop = true;
         this.m_ReplaceRadioButton.Text = "Vorhandene Objekte ersetzen.";
         this.m_ReplaceRadioButton.UseVisualStyleBackColor = true;
         this.m_ReplaceRadioButton.CheckedChanged += new System.EventHandler(this.m_ReplaceRadioButton_CheckedChanged);
         // 
         // m_NewNameRadioButton
         // 
         this.m_NewNameRadioButton.AccessibleName = "PASTEFC.Question.New";
         this.m_NewNameRadioButton.Location = new System.Drawing.Point(0, 84);
         this.m_NewNameRadioButton.Name = "m_NewNameRadioButton";
         this.m_NewNameRadioButton.Size = new System.Drawing.Size(408, 18);
         this.m_NewNameRadioButton.TabIndex = 3;
         this.m_NewNameRadioButton.TabStop = true;
         this.m_NewNameRadioButton.Text = "Kopie der Objekte, mit neuem Namen, einfügen.";
         this.m_NewNameRadioButton.UseVisualStyleBackColor = true;
         this.m_NewNameRadioButton.CheckedChanged += new System.EventHandler(this.m_NewNameRadioButton_CheckedChanged);
         // 
         // m_Panel
         // 
         this.m_Panel.AccessibleName = "PASTEFC.Panel";
         this.m_Panel.AutoScroll = true;
         this.m_Panel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
         this.m_Panel.AutoSize = true;
         this.m_Panel.Controls.Add(this.m_ObjectExistsLabel);
         this.m_Panel.Controls.Add(this.m_QuestionLabel);
         this.m_Panel.Controls.Add(this.m_NewNameRadioButton);
         this.m_Panel.Controls.Add(this.m_ReplaceRadioButton);
         this.m_Panel.Dock = DockStyle.Fill;
         this.m_Panel.Location = new System.Drawing.Point(0, 0);
         this.m_Panel.Name = "m_Panel";
         this.m_Panel.Size = new System.Drawing.Size(425, 175);
         this.m_Panel.TabIndex = 5;
         // 
         // PasteFlatConflict
         // 
         this.AccessibleName = "PASTEFC.Dialog";
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.Controls.Add(this.m_Panel);
         this.Name = "PasteFlatConflict";
         this.Text = PasteFlatConflictRes.HeadingPaste;
         this.Size = new System.Drawing.Size(425, 175);
         this.m_Panel.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      #region Local Variables

      private Automation.UI.Controls.RadioButton m_ReplaceRadioButton;
      private Automation.UI.Controls.RadioButton m_NewNameRadioButton;
      private Automation.UI.Controls.Label m_ObjectExistsLabel;
      private Automation.UI.Controls.Label m_QuestionLabel;
      private Automation.UI.Controls.Panel m_Panel;

      #endregion
   }
}
