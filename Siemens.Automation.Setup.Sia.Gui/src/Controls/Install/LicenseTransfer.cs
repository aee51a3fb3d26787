/*
 * Shows the license-transfer step of the installer: an icon and status text that switch between a
 * progress state and an error state, plus three action buttons that appear only in the error
 * state. ApplyResources stores the language resources and sets fonts and texts once per language
 * change. It then resets the page to the progress state through the TransferError setter, which
 * calls AlignControls to restack the icon, text and buttons. Each button click disables all three
 * buttons through LockUserControls and reports a GuiCommunicationEventArgs tagged with
 * FormTypes.LicenseTransfer and the chosen action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Properties;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public class LicenseTransfer : BaseInstallCtrl
    {
        #region constructor

        public LicenseTransfer()
        {
            InitializeComponent();
        }

        #endregion

        #region member

        /// <summary>
        /// Backing value for TransferError; false until the setter is first called.
        /// </summary>
        private bool isTranferError;
        /// <summary>
        /// Resources captured by ApplyResources; the TransferError setter reads its texts from
        /// here, so ApplyResources must have run at least once before TransferError is set.
        /// </summary>
        private Ressources m_oResources;

        #endregion member

        #region properties

        /// <summary>
        /// True shows the warning icon, the error text and the Retry, Skip and Manual buttons;
        /// false shows the progress icon and text and hides those buttons. Layout is recomputed at
        /// the end because the label is auto-sized and its height changes with the text.
        /// </summary>
        public bool TransferError
        {
            set
            {
                isTranferError = (bool)value;

                m_pictInfo.BackgroundImage = isTranferError ? Resources.ICO_PE_InfoWarning : Resources.ICO_PE_ProgressFinite;
                lblLicenseTransferInfo.Text = isTranferError
                    ? m_oResources.GetRessource(Ressources.RessourceID.LicenseTransferError)
                    : m_oResources.GetRessource(Ressources.RessourceID.LicenseTransferProgress);

                m_btnRetry.Visible = isTranferError;
                m_btnSkip.Visible = isTranferError;
                m_btnManual.Visible = isTranferError;

                AlignControls();
            }

            get
            {
                return isTranferError;
            }
        }
        #endregion properties

        #region ApplyResources

        /// <summary>
        /// Apply all resources for the user control.
        /// Language dependent.
        /// </summary>
        /// <param name="oResources">Language dependent resources.</param>
        public override void ApplyResources(Ressources oResources)
        {
            // Stored before the language check so the TransferError setter always uses the latest
            // resources, even when the rest of this method is skipped.
            m_oResources = oResources;

            // Fonts and texts are reapplied only when the language ID differs from the one last
            // applied; a repeat call with the same language returns here and leaves TransferError
            // as it is.
            if (m_nCurrentLanguage == oResources.GetActualLanguageID())
            {
                return;
            }

            m_nCurrentLanguage = oResources.GetActualLanguageID();

            FontInformation oFontInformation = oResources.GetFontInformation();
            CaptionFont = oFontInformation.HeaderFont;
            lblLicenseTransferInfo.Font = oFontInformation.SubHeaderFont;
            lblAddServer.Font = oFontInformation.HeaderFont;
            lblEnterName.Font = oFontInformation.ContentFont;
            lblServername.Font = oFontInformation.ContentFont;
            lblHint.Font = oFontInformation.ContentFont;
            m_btnRetry.Font = oFontInformation.ButtonLabelFont;
            m_btnSkip.Font = oFontInformation.ButtonLabelFont;
            m_btnManual.Font = oFontInformation.ButtonLabelFont;
            m_btnSelectServer.Font = oFontInformation.ButtonLabelFont;
            m_btnReference.Font = oFontInformation.ButtonLabelFont;

            CaptionText = oResources.GetRessource(Ressources.RessourceID.LicenseTranferCaption);
            m_btnRetry.Text = oResources.GetRessource(Ressources.RessourceID.RetryLicenseTranfer);
            m_btnSkip.Text = oResources.GetRessource(Ressources.RessourceID.SkipLicenseTranfer);
            m_btnManual.Text = oResources.GetRessource(Ressources.RessourceID.ManualLicenseTranfer);

            lblAddServer.Text = oResources.GetRessource(Ressources.RessourceID.AddLicenseServer);
            lblEnterName.Text = oResources.GetRessource(Ressources.RessourceID.LicenseServerEnterName);
            lblServername.Text = oResources.GetRessource(Ressources.RessourceID.LicenseServerName);
            lblHint.Text = oResources.GetRessource(Ressources.RessourceID.LicenseServerHint);
            m_btnSelectServer.Text = oResources.GetRessource(Ressources.RessourceID.LicenseServerNetworkButton);
            m_btnReference.Text = oResources.GetRessource(Ressources.RessourceID.LicenseServerReferenceButton);

            // Resets to the progress state, which also loads the localized status text and
            // realigns the controls; this happens only on a language change.
            TransferError = false;
            base.ApplyResources(oResources);
        }

        #endregion ApplyResources

        #region AlignControls

        /// <summary>
        /// Aligns the controls, i.e. due to different languages.
        /// </summary>
        public override void AlignControls()
        {
            // Starting point for the buttons when the icon or the label is not in the panel: x 84,
            // y 0.
            int nX = 84;
            int nY = 0;

            int nIndexImage = m_panContent.Controls.IndexOf(m_pictInfo);
            int nIndexLabel = m_panContent.Controls.IndexOf(lblLicenseTransferInfo);
            int nIndexManual = m_panContent.Controls.IndexOf(m_btnManual);
            int nIndexRetry = m_panContent.Controls.IndexOf(m_btnRetry);
            int nIndexSkip = m_panContent.Controls.IndexOf(m_btnSkip);

            // The icon goes at x 36 and the label at x 84, both at the top, and a shorter label is
            // centered vertically against the icon. With a 32-pixel icon and a 15-pixel label, the
            // label moves down (32 - 15) / 2 = 8 pixels, and the buttons start at 0 + 32 + 6 = 38.
            if (nIndexImage > -1 && nIndexLabel > -1)
            {
                int nHeightImage = m_panContent.Controls[nIndexImage].Height;
                int nHeightLabel = m_panContent.Controls[nIndexLabel].Height;
                int nHeightMax = nHeightImage > nHeightLabel ? nHeightImage : nHeightLabel;

                nX = 36;
                nY = 0;
                m_panContent.Controls[nIndexImage].Location = new Point(nX, nY);

                nX = 84;

                if (nHeightImage > nHeightLabel)
                {
                    nY += ((nHeightImage - nHeightLabel) / 2);
                }

                m_panContent.Controls[nIndexLabel].Location = new Point(nX, nY);

                nY = m_panContent.Controls[nIndexImage].Location.Y + nHeightMax + 6;
            }

            // The buttons form two columns: Manual at x 84, Retry to its right at 84 + width + 6,
            // and Skip below Retry. With 219 by 24 buttons and a start y of 38, Manual lands at
            // (84, 38), Retry at (309, 38) and Skip at (309, 68). All three must be in the panel,
            // otherwise none is moved.
            if (nIndexManual > -1 & nIndexRetry > -1 & nIndexSkip > -1)
            {
                nX = 84;
                m_panContent.Controls[nIndexManual].Location = new Point(nX, nY);
                nX = nX + m_panContent.Controls[nIndexManual].Width + 6;
                m_panContent.Controls[nIndexRetry].Location = new Point(nX, nY);

                nY = nY + m_panContent.Controls[nIndexRetry].Height + 6;
                m_panContent.Controls[nIndexSkip].Location = new Point(nX, nY);
            }

            // Repaints the panel at once so the moved controls are drawn at their new positions.
            this.m_panContent.Update();
        }

        #endregion AlignControls

        #region OnClick

        private void btnRetry_Click(object sender, EventArgs e)
        {
            // Disabling the buttons first keeps a second click from raising another event while
            // the host handles this one; they stay disabled until LockUserControls(false) is
            // called.
            LockUserControls(true);

            GuiCommunicationEventArgs guiArgs = new GuiCommunicationEventArgs();
            guiArgs.Type = GuiCommunicationEventArgs.EventType.Retry;
            guiArgs.CommunicationObject = FormTypes.LicenseTransfer;

            OnGuiCommunicationOccured(sender, guiArgs);
        }

        private void btnSkip_Click(object sender, EventArgs e)
        {
            LockUserControls(true);

            GuiCommunicationEventArgs guiArgs = new GuiCommunicationEventArgs();
            guiArgs.Type = GuiCommunicationEventArgs.EventType.Skip;
            guiArgs.CommunicationObject = FormTypes.LicenseTransfer;

            OnGuiCommunicationOccured(sender, guiArgs);
        }

        private void btnManual_Click(object sender, EventArgs e)
        {
            LockUserControls(true);

            GuiCommunicationEventArgs guiArgs = new GuiCommunicationEventArgs();
            guiArgs.Type = GuiCommunicationEventArgs.EventType.ManualTransfer;
            guiArgs.CommunicationObject = FormTypes.LicenseTransfer;

            OnGuiCommunicationOccured(sender, guiArgs);
        }

        #endregion OnClick

        #region LockUserControls

        /// <summary>
        /// Affects only the three error-state buttons; the null checks skip any button that has not
        /// been created.
        /// </summary>
        public override void LockUserControls(bool bLockControls)
        {
            if (m_btnManual != null) m_btnManual.Enabled = !bLockControls;
            if (m_btnRetry != null) m_btnRetry.Enabled = !bLockControls;
            if (m_btnSkip != null) m_btnSkip.Enabled = !bLockControls;
        }

        #endregion LockUserControls

        #region GetFormName

        /// <summary>
        /// Gets name of this control.
        /// </summary>
        /// <returns>Returns the name of the control.</returns>
        public override FormTypes GetFormName()
        {
            return FormTypes.LicenseTransfer;
        }

        #endregion GetFormName

        #region designer generated code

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

        #region component designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLicenseTransferInfo = new System.Windows.Forms.Label();
            this.m_pictInfo = new System.Windows.Forms.PictureBox();
            this.m_btnSkip = new System.Windows.Forms.Button();
            this.m_btnRetry = new System.Windows.Forms.Button();
            this.m_panAdditionalServer = new System.Windows.Forms.Panel();
            this.m_btnReference = new System.Windows.Forms.Button();
            this.lblHint = new System.Windows.Forms.Label();
            this.m_btnSelectServer = new System.Windows.Forms.Button();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.lblServername = new System.Windows.Forms.Label();
            this.lblEnterName = new System.Windows.Forms.Label();
            this.lblAddServer = new System.Windows.Forms.Label();
            this.m_btnManual = new System.Windows.Forms.Button();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).BeginInit();
            this.m_panAdditionalServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_btnManual);
            this.m_panContent.Controls.Add(this.m_panAdditionalServer);
            this.m_panContent.Controls.Add(this.m_btnSkip);
            this.m_panContent.Controls.Add(this.m_btnRetry);
            this.m_panContent.Controls.Add(this.lblLicenseTransferInfo);
            this.m_panContent.Controls.Add(this.m_pictInfo);
            // 
            // lblLicenseTransferInfo
            // 
            this.lblLicenseTransferInfo.AutoSize = true;
            this.lblLicenseTransferInfo.Location = new System.Drawing.Point(84, 0);
            this.lblLicenseTransferInfo.MaximumSize = new System.Drawing.Size(445, 0);
            this.lblLicenseTransferInfo.Name = "lblLicenseTransferInfo";
            this.lblLicenseTransferInfo.Size = new System.Drawing.Size(100, 15);
            this.lblLicenseTransferInfo.TabIndex = 15;
            this.lblLicenseTransferInfo.Text = "License Transfer";
            // 
            // m_pictInfo
            // 
            this.m_pictInfo.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_ProgressFinite;
            this.m_pictInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_pictInfo.Location = new System.Drawing.Point(36, 0);
            this.m_pictInfo.Name = "m_pictInfo";
            this.m_pictInfo.Size = new System.Drawing.Size(32, 32);
            this.m_pictInfo.TabIndex = 14;
            this.m_pictInfo.TabStop = false;
            // 
            // m_btnSkip
            // 
            this.m_btnSkip.Location = new System.Drawing.Point(310, 140);
            this.m_btnSkip.MaximumSize = new System.Drawing.Size(219, 24);
            this.m_btnSkip.MinimumSize = new System.Drawing.Size(219, 24);
            this.m_btnSkip.Name = "m_btnSkip";
            this.m_btnSkip.Size = new System.Drawing.Size(219, 24);
            this.m_btnSkip.TabIndex = 18;
            this.m_btnSkip.Text = "btnSkip";
            this.m_btnSkip.UseVisualStyleBackColor = true;
            this.m_btnSkip.Visible = false;
            this.m_btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // m_btnRetry
            // 
            this.m_btnRetry.Location = new System.Drawing.Point(85, 111);
            this.m_btnRetry.MaximumSize = new System.Drawing.Size(219, 24);
            this.m_btnRetry.MinimumSize = new System.Drawing.Size(219, 24);
            this.m_btnRetry.Name = "m_btnRetry";
            this.m_btnRetry.Size = new System.Drawing.Size(219, 24);
            this.m_btnRetry.TabIndex = 17;
            this.m_btnRetry.Text = "btnRetry";
            this.m_btnRetry.UseVisualStyleBackColor = true;
            this.m_btnRetry.Visible = false;
            this.m_btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // m_panAdditionalServer
            // 
            this.m_panAdditionalServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_panAdditionalServer.Controls.Add(this.m_btnReference);
            this.m_panAdditionalServer.Controls.Add(this.lblHint);
            this.m_panAdditionalServer.Controls.Add(this.m_btnSelectServer);
            this.m_panAdditionalServer.Controls.Add(this.txtServerName);
            this.m_panAdditionalServer.Controls.Add(this.lblServername);
            this.m_panAdditionalServer.Controls.Add(this.lblEnterName);
            this.m_panAdditionalServer.Controls.Add(this.lblAddServer);
            this.m_panAdditionalServer.Location = new System.Drawing.Point(36, 190);
            this.m_panAdditionalServer.Name = "m_panAdditionalServer";
            this.m_panAdditionalServer.Size = new System.Drawing.Size(493, 145);
            this.m_panAdditionalServer.TabIndex = 19;
            this.m_panAdditionalServer.Visible = false;
            // 
            // m_btnReference
            // 
            this.m_btnReference.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnReference.Location = new System.Drawing.Point(274, 98);
            this.m_btnReference.MaximumSize = new System.Drawing.Size(219, 24);
            this.m_btnReference.MinimumSize = new System.Drawing.Size(219, 24);
            this.m_btnReference.Name = "m_btnReference";
            this.m_btnReference.Size = new System.Drawing.Size(219, 24);
            this.m_btnReference.TabIndex = 28;
            this.m_btnReference.Text = "btnReference";
            this.m_btnReference.UseVisualStyleBackColor = true;
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Location = new System.Drawing.Point(3, 91);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(42, 15);
            this.lblHint.TabIndex = 27;
            this.lblHint.Text = "lblHint";
            // 
            // m_btnSelectServer
            // 
            this.m_btnSelectServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSelectServer.AutoSize = true;
            this.m_btnSelectServer.Location = new System.Drawing.Point(403, 68);
            this.m_btnSelectServer.MaximumSize = new System.Drawing.Size(0, 24);
            this.m_btnSelectServer.MinimumSize = new System.Drawing.Size(90, 24);
            this.m_btnSelectServer.Name = "m_btnSelectServer";
            this.m_btnSelectServer.Size = new System.Drawing.Size(90, 24);
            this.m_btnSelectServer.TabIndex = 26;
            this.m_btnSelectServer.Text = "ServerName";
            this.m_btnSelectServer.UseVisualStyleBackColor = true;
            // 
            // txtServerName
            // 
            this.txtServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerName.Location = new System.Drawing.Point(6, 68);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(390, 21);
            this.txtServerName.TabIndex = 25;
            // 
            // lblServername
            // 
            this.lblServername.AutoSize = true;
            this.lblServername.Location = new System.Drawing.Point(3, 52);
            this.lblServername.Name = "lblServername";
            this.lblServername.Size = new System.Drawing.Size(87, 15);
            this.lblServername.TabIndex = 24;
            this.lblServername.Text = "lblServername";
            // 
            // lblEnterName
            // 
            this.lblEnterName.Location = new System.Drawing.Point(3, 18);
            this.lblEnterName.Name = "lblEnterName";
            this.lblEnterName.Size = new System.Drawing.Size(463, 34);
            this.lblEnterName.TabIndex = 23;
            this.lblEnterName.Text = "lblEnterName";
            // 
            // lblAddServer
            // 
            this.lblAddServer.AutoSize = true;
            this.lblAddServer.Location = new System.Drawing.Point(3, 0);
            this.lblAddServer.Name = "lblAddServer";
            this.lblAddServer.Size = new System.Drawing.Size(76, 15);
            this.lblAddServer.TabIndex = 22;
            this.lblAddServer.Text = "lblAddServer";
            // 
            // m_btnManual
            // 
            this.m_btnManual.Location = new System.Drawing.Point(310, 111);
            this.m_btnManual.MaximumSize = new System.Drawing.Size(219, 24);
            this.m_btnManual.MinimumSize = new System.Drawing.Size(219, 24);
            this.m_btnManual.Name = "m_btnManual";
            this.m_btnManual.Size = new System.Drawing.Size(219, 24);
            this.m_btnManual.TabIndex = 20;
            this.m_btnManual.Text = "btnManual";
            this.m_btnManual.UseVisualStyleBackColor = true;
            this.m_btnManual.Visible = false;
            this.m_btnManual.Click += new System.EventHandler(this.btnManual_Click);
            // 
            // LicenseTransfer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "LicenseTransfer";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).EndInit();
            this.m_panAdditionalServer.ResumeLayout(false);
            this.m_panAdditionalServer.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion component designer generated code

        #region members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLicenseTransferInfo;
        private System.Windows.Forms.PictureBox m_pictInfo;
        private System.Windows.Forms.Button m_btnSkip;
        private System.Windows.Forms.Button m_btnRetry;
        /// <summary>
        /// Panel for entering an additional server. It starts hidden, and AlignControls does not
        /// move it, so it keeps its designer position and bottom anchoring; its labels and buttons
        /// still get fonts and texts in ApplyResources.
        /// </summary>
        private System.Windows.Forms.Panel m_panAdditionalServer;
        private System.Windows.Forms.Button m_btnSelectServer;
        private System.Windows.Forms.TextBox txtServerName;
        private System.Windows.Forms.Label lblServername;
        private System.Windows.Forms.Label lblEnterName;
        private System.Windows.Forms.Label lblAddServer;
        private System.Windows.Forms.Label lblHint;
        private Button m_btnReference;
        private Button m_btnManual;

        #endregion members
        #endregion designer generated code
    }
}
