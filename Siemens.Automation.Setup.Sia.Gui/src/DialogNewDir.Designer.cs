namespace Siemens.Automation.Setup.Sia.Gui
{
    partial class DialogNewDir
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.OK_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.ParentDir = new System.Windows.Forms.Label();
            this.lblParentNode = new System.Windows.Forms.Label();
            this.lblNewDir = new System.Windows.Forms.Label();
            this.NewDir = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // OK_Button
            // 
            this.OK_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OK_Button.Location = new System.Drawing.Point(198, 107);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(94, 26);
            this.OK_Button.TabIndex = 1;
            this.OK_Button.Text = "OK";
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(298, 107);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(93, 26);
            this.Cancel_Button.TabIndex = 2;
            this.Cancel_Button.Text = "Abbrechen";
            // 
            // ParentDir
            // 
            this.ParentDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ParentDir.Location = new System.Drawing.Point(12, 31);
            this.ParentDir.Name = "ParentDir";
            this.ParentDir.Size = new System.Drawing.Size(379, 31);
            this.ParentDir.TabIndex = 6;
            this.ParentDir.Text = "Node";
            // 
            // lblParentNode
            // 
            this.lblParentNode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblParentNode.AutoSize = true;
            this.lblParentNode.Location = new System.Drawing.Point(12, 12);
            this.lblParentNode.Name = "lblParentNode";
            this.lblParentNode.Size = new System.Drawing.Size(110, 13);
            this.lblParentNode.TabIndex = 5;
            this.lblParentNode.Text = "Aktuelles Verzeichnis:";
            // 
            // lblNewDir
            // 
            this.lblNewDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNewDir.AutoSize = true;
            this.lblNewDir.Location = new System.Drawing.Point(12, 62);
            this.lblNewDir.Name = "lblNewDir";
            this.lblNewDir.Size = new System.Drawing.Size(98, 13);
            this.lblNewDir.TabIndex = 7;
            this.lblNewDir.Text = "Neues Verzeichnis:";
            // 
            // NewDir
            // 
            this.NewDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewDir.Location = new System.Drawing.Point(12, 81);
            this.NewDir.Name = "NewDir";
            this.NewDir.Size = new System.Drawing.Size(380, 20);
            this.NewDir.TabIndex = 0;
            // 
            // DialogNewDir
            // 
            this.AcceptButton = this.OK_Button;
            this.AccessibleName = "SIANewFolderWindow";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(403, 143);
            this.Controls.Add(this.ParentDir);
            this.Controls.Add(this.lblParentNode);
            this.Controls.Add(this.lblNewDir);
            this.Controls.Add(this.NewDir);
            this.Controls.Add(this.Cancel_Button);
            this.Controls.Add(this.OK_Button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogNewDir";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Neues Verzeichnis";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Button OK_Button;
        internal System.Windows.Forms.Button Cancel_Button;
        internal System.Windows.Forms.Label ParentDir;
        internal System.Windows.Forms.Label lblParentNode;
        internal System.Windows.Forms.Label lblNewDir;
        internal System.Windows.Forms.TextBox NewDir;
    }
}
