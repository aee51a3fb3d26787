/*
 * Shows the page listing processes that block the setup, with a warning icon, a localized
 * explanation, the process list, and Retry and Cancel buttons. The host passes the list in through
 * ProcessList, which swaps an MSIMutex entry for localized text before display. ApplyResources
 * sets fonts and texts once per language and refills the list label from the stored text.
 * AlignControls stacks the icon, explanation and list, then puts the two buttons in one row at y
 * 216 or lower. Both buttons report a Retry event for FormTypes.RunningProcesses and differ only
 * in navigation direction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Properties;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public class RunningProcesses : BaseInstallCtrl
    {
        #region constructor

        public RunningProcesses()
        {
            InitializeComponent();
        }

        #endregion

        #region member

        /// <summary>
        /// List text as last set, after the MSIMutex substitution; ApplyResources shows it again.
        /// </summary>
        private string m_RunningProcesses;

        #endregion member

        #region properties

        public string ProcessList
        {
            set
            {
                m_RunningProcesses = value;
                // Only an MSIMutex entry with a line break on both sides is replaced, so it is not
                // matched as the first or last line or inside a longer name. For "setup.exe"
                // NewLine "MSIMutex" NewLine "tool.exe", the middle line becomes the
                // RunningProcessMSIMutex text. The value must not be null. The text comes from
                // Ressources.GetInstance() and keeps the language active at that moment.
                m_RunningProcesses = m_RunningProcesses.Replace(Environment.NewLine + "MSIMutex" + Environment.NewLine,
                                                                Environment.NewLine + Ressources.GetInstance().GetRessource(
                                                                    Ressources.RessourceID.RunningProcessMSIMutex) + Environment.NewLine);
                txtRunningProcesses.Text = m_RunningProcesses;
            }

            get
            {
                return m_RunningProcesses;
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
            // Same-language calls return at once, so this method refreshes the list label only on
            // a language change.
            if (m_nCurrentLanguage == oResources.GetActualLanguageID())
            {
                return;
            }

            m_nCurrentLanguage = oResources.GetActualLanguageID();

            FontInformation oFontInformation = oResources.GetFontInformation();
            CaptionFont = oFontInformation.HeaderFont;
            lblRunningProcInfo.Font = oFontInformation.SubHeaderFont;
            txtRunningProcesses.Font = oFontInformation.SubHeaderFont;
            btnRetry.Font = oFontInformation.ButtonLabelFont;
            btnCancel.Font = oFontInformation.ButtonLabelFont;

            CaptionText = oResources.GetRessource(Ressources.RessourceID.RunningProcessTitle);
            lblRunningProcInfo.Text = oResources.GetRessource(Ressources.RessourceID.RunningProcessMessage);
            txtRunningProcesses.Text = m_RunningProcesses;
            btnRetry.Text = oResources.GetRessource(Ressources.RessourceID.Retry);
            btnCancel.Text = oResources.GetRessource(Ressources.RessourceID.CancelSetup);

            base.ApplyResources(oResources);
        }

        #endregion ApplyResources

        #region AlignControls

        /// <summary>
        /// Aligns the controls, i.e. due to different languages.
        /// </summary>
        public override void AlignControls()
        {
            // The base layout runs first, then this method places the content panel's own
            // controls.
            base.AlignControls();

            int nX = 36;
            int nY = 0;

            int nIndexImage = m_panContent.Controls.IndexOf(m_pictInfo);
            int nIndexLabel = m_panContent.Controls.IndexOf(lblRunningProcInfo);
            int nIndexList = m_panContent.Controls.IndexOf(txtRunningProcesses);
            int nIndexRetry = m_panContent.Controls.IndexOf(btnRetry);
            int nIndexCancel = m_panContent.Controls.IndexOf(btnCancel);

            // align image
            if (nIndexImage > -1)
            {
                nX = 36;
                nY = 0;
                m_panContent.Controls[nIndexImage].Location = new Point(nX, nY);
            }

            // align label
            if (nIndexLabel > -1)
            {
                nX = 84;
                nY = 0;
                m_panContent.Controls[nIndexLabel].Location = new Point(nX, nY);
                // Each placed control pushes the next one down by its height plus a 6-pixel gap.
                // The list is an auto-sized label at most 445 pixels wide, so long lists wrap and
                // grow taller. The list takes the label's x of 84, or 36 if the label is missing.
                nY = nY + m_panContent.Controls[nIndexLabel].Height + 6;
            }

            // align list
            if (nIndexList > -1)
            {
                m_panContent.Controls[nIndexList].Location = new Point(nX, nY);
                nY = nY + m_panContent.Controls[nIndexList].Height + 6;
            }

            // The buttons never sit above y 216. For example, a 15-pixel label gives y 21, and a
            // 45-pixel list then gives y 72, which is raised to 216; Retry goes to (84, 216) and
            // Cancel to (84 + 219 + 6, 216) = (309, 216).
            if (nY < 216)
            {
                nY = 216;
            }

            // align buttons
            if (nIndexRetry > -1 & nIndexCancel > -1)
            {
                m_panContent.Controls[nIndexRetry].Location = new Point(nX, nY);
                nX = nX + m_panContent.Controls[nIndexRetry].Width + 6;
                m_panContent.Controls[nIndexCancel].Location = new Point(nX, nY);
            }
        }

        #endregion AlignControls

        #region GetFormName

        /// <summary>
        /// Gets name of this control.
        /// </summary>
        /// <returns>Returns the name of the control.</returns>
        public override FormTypes GetFormName()
        {
            return FormTypes.RunningProcesses;
        }

        #endregion GetFormName

        #region OnClick

        /// <summary>
        /// Sends the same Retry event type as the Retry button; only NavigationDirection.Cancel
        /// sets it apart. Neither button on this page disables itself before raising its event.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            GuiCommunicationEventArgs guiArgs = new GuiCommunicationEventArgs();
            guiArgs.Type = GuiCommunicationEventArgs.EventType.Retry;
            guiArgs.CommunicationObject = FormTypes.RunningProcesses;
            guiArgs.NavDirection = NavigationDirection.Cancel;

            OnGuiCommunicationOccured(sender, guiArgs);
        }

        /// <summary>
        /// Carries NavigationDirection.Next; otherwise the event matches the Cancel button's.
        /// </summary>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            GuiCommunicationEventArgs guiArgs = new GuiCommunicationEventArgs();
            guiArgs.Type = GuiCommunicationEventArgs.EventType.Retry;
            guiArgs.CommunicationObject = FormTypes.RunningProcesses;
            guiArgs.NavDirection = NavigationDirection.Next;

            OnGuiCommunicationOccured(sender, guiArgs);
        }

        #endregion OnClick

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
            this.m_pictInfo = new System.Windows.Forms.PictureBox();
            this.lblRunningProcInfo = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRetry = new System.Windows.Forms.Button();
            this.txtRunningProcesses = new System.Windows.Forms.Label();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.txtRunningProcesses);
            this.m_panContent.Controls.Add(this.btnCancel);
            this.m_panContent.Controls.Add(this.btnRetry);
            this.m_panContent.Controls.Add(this.lblRunningProcInfo);
            this.m_panContent.Controls.Add(this.m_pictInfo);
            this.m_panContent.Size = new System.Drawing.Size(556, 474);
            // 
            // m_panCaption
            // 
            this.m_panCaption.Size = new System.Drawing.Size(556, 84);
            // 
            // m_pictInfo
            // 
            this.m_pictInfo.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_pictInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_pictInfo.Location = new System.Drawing.Point(36, 0);
            this.m_pictInfo.Name = "m_pictInfo";
            this.m_pictInfo.Size = new System.Drawing.Size(32, 32);
            this.m_pictInfo.TabIndex = 7;
            this.m_pictInfo.TabStop = false;
            // 
            // lblRunningProcInfo
            // 
            this.lblRunningProcInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRunningProcInfo.AutoSize = true;
            this.lblRunningProcInfo.Location = new System.Drawing.Point(84, 0);
            this.lblRunningProcInfo.MaximumSize = new System.Drawing.Size(445, 0);
            this.lblRunningProcInfo.Name = "lblRunningProcInfo";
            this.lblRunningProcInfo.Size = new System.Drawing.Size(112, 15);
            this.lblRunningProcInfo.TabIndex = 8;
            this.lblRunningProcInfo.Text = "lblRunningProcInfo";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(310, 250);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(219, 24);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnRetry
            // 
            this.btnRetry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRetry.Location = new System.Drawing.Point(84, 250);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(219, 24);
            this.btnRetry.TabIndex = 11;
            this.btnRetry.Text = "btnRetry";
            this.btnRetry.UseVisualStyleBackColor = true;
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // txtRunningProcesses
            // 
            this.txtRunningProcesses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRunningProcesses.AutoSize = true;
            this.txtRunningProcesses.Location = new System.Drawing.Point(84, 70);
            this.txtRunningProcesses.MaximumSize = new System.Drawing.Size(445, 0);
            this.txtRunningProcesses.Name = "txtRunningProcesses";
            this.txtRunningProcesses.Size = new System.Drawing.Size(125, 15);
            this.txtRunningProcesses.TabIndex = 14;
            this.txtRunningProcesses.Text = "txtRunningProcesses";
            // 
            // RunningProcesses
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "RunningProcesses";
            this.Size = new System.Drawing.Size(556, 558);
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion component designer generated code

        #region members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox m_pictInfo;
        private System.Windows.Forms.Label lblRunningProcInfo;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRetry;
        /// <summary>
        /// A Label despite its prefix; AlignControls reads its auto-sized height to place the
        /// buttons.
        /// </summary>
        private System.Windows.Forms.Label txtRunningProcesses;

        #endregion members

        #endregion designer generated code
    }
}
