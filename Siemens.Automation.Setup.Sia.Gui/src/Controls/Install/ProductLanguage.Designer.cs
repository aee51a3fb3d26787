using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Properties;
using System.Drawing;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    partial class ProductLanguage
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            this.m_lblProductLanguage = new System.Windows.Forms.Label();
            this.m_lblWarning = new System.Windows.Forms.Label();
            this.m_pictInfo = new System.Windows.Forms.PictureBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).BeginInit();
            this.SuspendLayout();
            //
            //m_panContent
            //
            this.m_panContent.Controls.Add(this.m_pictInfo);
            this.m_panContent.Controls.Add(this.m_lblWarning);
            this.m_panContent.Controls.Add(this.m_lblProductLanguage);
            this.m_panContent.Size = new System.Drawing.Size(556, 474);
            //
            //m_panCaption
            //
            this.m_panCaption.Size = new System.Drawing.Size(556, 84);
            //
            //m_lblProductLanguage
            //
            this.m_lblProductLanguage.AutoSize = true;
            this.m_lblProductLanguage.Location = new System.Drawing.Point(84, 0);
            this.m_lblProductLanguage.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblProductLanguage.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblProductLanguage.Name = "m_lblProductLanguage";
            this.m_lblProductLanguage.Size = new System.Drawing.Size(116, 13);
            this.m_lblProductLanguage.TabIndex = 0;
            this.m_lblProductLanguage.Text = "m_lblProductLanguage";
            //
            //m_lblWarning
            //
            this.m_lblWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblWarning.AutoSize = true;
            this.m_lblWarning.Location = new System.Drawing.Point(84, 166);
            this.m_lblWarning.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblWarning.Name = "m_lblWarning";
            this.m_lblWarning.Size = new System.Drawing.Size(47, 13);
            this.m_lblWarning.TabIndex = 0;
            this.m_lblWarning.Text = "Warning";
            this.m_lblWarning.Visible = false;
            //
            //m_pictInfo
            //
            this.m_pictInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pictInfo.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_pictInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_pictInfo.Location = new System.Drawing.Point(36, 166);
            this.m_pictInfo.Name = "m_pictInfo";
            this.m_pictInfo.Size = new System.Drawing.Size(32, 32);
            this.m_pictInfo.TabIndex = 0;
            this.m_pictInfo.TabStop = false;
            this.m_pictInfo.Visible = false;

            //
            // ProductLanguage
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ProductLanguage";
            this.Size = new System.Drawing.Size(556, 558);
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Label m_lblProductLanguage;
        private Label m_lblWarning;
        private PictureBox m_pictInfo;
    }
}
