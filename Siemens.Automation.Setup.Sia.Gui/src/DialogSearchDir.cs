/*
 * Builds a resizable folder-picker dialog with a folder tree on top, a read-only path box, and New
 * folder, OK and Cancel buttons along the bottom. Anchoring lets the tree and path box stretch
 * when the dialog is resized, while the buttons stay pinned to their corners. Cancel and Escape
 * close the dialog with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using System.Drawing;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public partial class DialogSearchDir
    {
        #region SDIK
      


        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #region Windows Form Designer generated code
        /// <summary>
        /// Anchored on all four sides, so the tree takes up any extra space when the dialog is
        /// resized.
        /// </summary>
        internal Siemens.Automation.Setup.Sia.Gui.Controls.ControlTreeviewFolder ControlTreeviewFolder1;
        internal System.Windows.Forms.Button Cancel;
        /// <summary>
        /// No DialogResult is set for OK, so clicking it or pressing Enter (as AcceptButton) only
        /// raises its Click event.
        /// </summary>
        internal System.Windows.Forms.Button OK;
        internal System.Windows.Forms.Button NewFolder;
        internal System.Windows.Forms.Label Title2;
        internal System.Windows.Forms.Label TitleFolder;
        /// <summary>
        /// Read-only, so the user cannot type a path and only code can change its text.
        /// </summary>
        internal System.Windows.Forms.TextBox TextBox1;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose; the finalizer path
            // (disposing false) must not touch other managed objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base form still releases its handle
            // and its child controls.
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ControlTreeviewFolder1 = new Siemens.Automation.Setup.Sia.Gui.Controls.ControlTreeviewFolder();
            this.Cancel = new System.Windows.Forms.Button();
            this.OK = new System.Windows.Forms.Button();
            this.NewFolder = new System.Windows.Forms.Button();
            this.Title2 = new System.Windows.Forms.Label();
            this.TitleFolder = new System.Windows.Forms.Label();
            this.TextBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ControlTreeviewFolder1
            // 
            this.ControlTreeviewFolder1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ControlTreeviewFolder1.Location = new System.Drawing.Point(12, 35);
            this.ControlTreeviewFolder1.Name = "ControlTreeviewFolder1";
            this.ControlTreeviewFolder1.Size = new System.Drawing.Size(401, 280);
            this.ControlTreeviewFolder1.TabIndex = 1;
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(314, 352);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(99, 28);
            this.Cancel.TabIndex = 6;
            this.Cancel.Text = "Abbrechen";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Location = new System.Drawing.Point(209, 352);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(99, 28);
            this.OK.TabIndex = 5;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            // 
            // NewFolder
            // 
            this.NewFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NewFolder.Location = new System.Drawing.Point(12, 352);
            this.NewFolder.Name = "NewFolder";
            this.NewFolder.Size = new System.Drawing.Size(154, 28);
            this.NewFolder.TabIndex = 4;
            this.NewFolder.Text = "Neues Verzeichnis";
            this.NewFolder.UseVisualStyleBackColor = true;
            // 
            // Title2
            // 
            this.Title2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Title2.AutoSize = true;
            this.Title2.Location = new System.Drawing.Point(9, 9);
            this.Title2.Name = "Title2";
            this.Title2.Size = new System.Drawing.Size(159, 13);
            this.Title2.TabIndex = 0;
            this.Title2.Text = "Wählen Sie ein Verzeichnis aus.";
            // 
            // TitleFolder
            // 
            this.TitleFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TitleFolder.AutoSize = true;
            this.TitleFolder.Location = new System.Drawing.Point(12, 324);
            this.TitleFolder.Name = "TitleFolder";
            this.TitleFolder.Size = new System.Drawing.Size(64, 13);
            this.TitleFolder.TabIndex = 2;
            this.TitleFolder.Text = "Verzeichnis:";
            // 
            // TextBox1
            // 
            this.TextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBox1.Location = new System.Drawing.Point(82, 321);
            this.TextBox1.Name = "TextBox1";
            this.TextBox1.ReadOnly = true;
            this.TextBox1.Size = new System.Drawing.Size(331, 20);
            this.TextBox1.TabIndex = 3;
            this.TextBox1.Text = "Beispiel";
            // 
            // DialogSearchDir
            // 
            this.AcceptButton = this.OK;
            this.AccessibleName = "SIASelectDirectoryWindow";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(425, 392);
            this.Controls.Add(this.TextBox1);
            this.Controls.Add(this.TitleFolder);
            this.Controls.Add(this.Title2);
            this.Controls.Add(this.NewFolder);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.ControlTreeviewFolder1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(433, 426);
            this.Name = "DialogSearchDir";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Verzeichnis suchen";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

    }
}
