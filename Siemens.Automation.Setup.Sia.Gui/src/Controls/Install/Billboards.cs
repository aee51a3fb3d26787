/*
 * Shows installer progress billboards in a picture box, either cycling through cached frames on a
 * timer or holding one static image. ApplyResources loads the frames whenever the language
 * changes, shows one at once and starts the timer. Each 30-second tick then moves to the next
 * frame until SetLastBillboard is called. After that, the next tick (5 seconds later when
 * animating, 1 ms later when static) stops the timer and raises a Next navigation event so the
 * host moves on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Core;
using System.Diagnostics;
using Siemens.Automation.Setup.Sia.Engine;
using System.Drawing;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public class Billboards : BaseInstallCtrl
    {
        private List<Image> m_BackgroundPictures = new List<Image>();
        /// <summary>
        /// Set only by SetLastBillboard; once true, the next tick ends the billboard sequence
        /// instead of advancing the frame.
        /// </summary>
        private bool m_bLastImageSet = false;
        private eBillboardMode m_BillboardMode = eBillboardMode.Static;
        /// <summary>
        /// Index of the frame currently shown; reset to 0 on each reload but advanced before the
        /// first display, so frame 0 is not shown first unless there is only one frame.
        /// </summary>
        private int m_AnimationCounter = 0;
        /// <summary>
        /// Frame for Billboard_End, kept apart from the cycle; it is shown only in animation mode
        /// after SetLastBillboard, and when null the last cycled frame stays visible.
        /// </summary>
        private Image m_BackgroundPictureFinish = null;
        private Controller m_InstallController = Controller.Instance();
        private Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance.MaintenanceMode m_ModeMaintenance;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer m_Timer;
        private System.Windows.Forms.PictureBox m_picBillBoard;

        private enum eBillboardMode
        {
            Animation,
            Static
        };


        public Billboards(Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance.MaintenanceMode Mode)
        {
            InitializeComponent();
            this.m_ModeMaintenance = Mode;

            // The timer stays stopped until ApplyResources starts it, so no frame changes happen
            // before resources are loaded.
            this.m_Timer.Interval = 30000;
            this.m_Timer.Stop();
            this.m_Timer.Tick += new EventHandler(m_Timer_Tick);
       }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (!this.m_bLastImageSet)
            {
                this.SetNextBillboardImage();
                return;
            }

            // ak koniec billboardu
            this.m_Timer.Enabled = false;
            // The timer is disabled before the event is raised, so the Next navigation is
            // requested once and not on every later tick.
            GuiCommunicationEventArgs args = new GuiCommunicationEventArgs();
            args.Type = GuiCommunicationEventArgs.EventType.Navigation;
            args.NavDirection = NavigationDirection.Next;
            OnGuiCommunicationOccured(sender, args);
        }

        private void SetNextBillboardImage()
        {
            switch (this.m_BillboardMode)
            {
                case eBillboardMode.Animation:
                    if (this.m_bLastImageSet)
                    {
                        if (this.m_BackgroundPictureFinish != null)
                        {
                            this.m_picBillBoard.Image = m_BackgroundPictureFinish;
                        }
                    }
                    else
                    {
                        if (this.m_BackgroundPictures.Count > 0)
                        {
                            // Wraps around the frame list: with 3 frames, the counter goes
                            // 0→1→2→0, so the first reload shows index 1.
                            this.m_AnimationCounter = (this.m_AnimationCounter + 1) % m_BackgroundPictures.Count;

                            if ((this.m_AnimationCounter >= 0) &&
                                (this.m_AnimationCounter < this.m_BackgroundPictures.Count))
                            {
                                this.m_picBillBoard.Image = m_BackgroundPictures[this.m_AnimationCounter];
                            }
                        }
                    }
                    break;
                case eBillboardMode.Static:
                    // Static mode reassigns only when the image differs, so repeated ticks leave
                    // the picture box untouched.
                    if (this.m_BackgroundPictures.Count > 0 &&
                        this.m_picBillBoard.Image != this.m_BackgroundPictures[0])
                    {
                        this.m_picBillBoard.Image = m_BackgroundPictures[0];
                    }
                    break;
            }
        }

        public override void ApplyResources(Ressources oResources)
        {
            // Everything below runs only when the language ID differs from the last applied one; a
            // repeat call with the same language changes nothing and does not restart the timer.
            if (!this.m_nCurrentLanguage.Equals(oResources.GetActualLanguageID()))
            {
                this.m_nCurrentLanguage = oResources.GetActualLanguageID();

                FontInformation fiFontInformation = oResources.GetFontInformation();
                this.CaptionFont = fiFontInformation.HeaderFont;

                // The billboard shows no caption text or corner icon.
                this.CaptionText = "";
                this.m_picLeftUpperIcon.BackgroundImage = null;

                // hintergrund einstellen
                GetBackgroundImages(oResources);
                // Shows a frame immediately instead of leaving the box empty until the first
                // 30-second tick.
                this.SetNextBillboardImage();

                // basis resources aufrufen
                base.ApplyResources(oResources);

                this.m_Timer.Start();
            }
        }

        public override FormTypes GetFormName()
        {
            return FormTypes.Billboards;
        }

        private void GetBackgroundImages(Ressources oResources)
        {
            this.m_BackgroundPictures.Clear();
            this.m_BackgroundPictureFinish = null;

            // Uninstall (Remove mode) and the ARP-install workflow never animate and always use
            // the single progress-finite resource image.
            if (this.m_ModeMaintenance == Gui.Controls.Install.Maintenance.MaintenanceMode.Remove ||
                this.m_InstallController.GetWorkflowType() == WorkflowEnum.ArpInstall)
            {
                // Im Falle der Maintenance (Remove) keine Animation, es wird immer das ICO_PE_ProgressFinite.bmp verwendet 
                this.m_BillboardMode = eBillboardMode.Static;
                this.m_BackgroundPictures.Add(Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_ProgressFinite);
            }
            else
            {
                this.m_BillboardMode = eBillboardMode.Animation;
                this.m_AnimationCounter = 0;

                // Standard Animiertes Billboard
                Image Image = null;
                // Walks every BILLBOARDS value in enum order. Values with no cached image are
                // skipped, and Billboard_End becomes the finish image instead of a cycle frame.
                foreach (Ressources.BILLBOARDS eBillboard in Enum.GetValues(typeof(Ressources.BILLBOARDS)))
                {
                    Image = oResources.GetCachedBillboardImage(eBillboard);
                    if (Image != null)
                    {
                        if (eBillboard == Ressources.BILLBOARDS.Billboard_End)
                        {
                            this.m_BackgroundPictureFinish = Image;
                        }
                        else
                        {
                            this.m_BackgroundPictures.Add(Image);
                        }
                    }
                }

                // Falls back to the static progress-finite image when no cycle frames could be
                // loaded, even if a finish image was found.
                if (this.m_BackgroundPictures.Count == 0)
                {
                    // wenn keine Frames aufgelöst werden können,
                    // dann mit dem fixen Billboard arbeiten, wegen PEW155:
                    this.m_BillboardMode = eBillboardMode.Static;
                    this.m_AnimationCounter = 0;
                    this.m_BackgroundPictures.Add(Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_ProgressFinite);
                    this.m_BackgroundPictureFinish = null;
                }
            }
            // Logs the mode finally chosen, after any fallback.
            MessageSender.RaiseLogMessage("Billboards", LogMessageSeverity.Debug, "Billboard frame is set to mode=\"" + m_BillboardMode.ToString() + "\"", "Billboard mode changed", "GetBackgroundImages()");
        }

        public void SetLastBillboard()
        {
            this.m_bLastImageSet = true;
            // Stopping before changing Interval makes the new delay count from this call rather
            // than from the previous tick.
            this.m_Timer.Stop();

            // Static mode navigates almost at once (1 ms), while animation mode shows the finish
            // image and waits 5 seconds before the tick navigates.
            if (this.m_BillboardMode == eBillboardMode.Static)
            {
                this.m_Timer.Interval = 1;
            }
            else if (this.m_BillboardMode == eBillboardMode.Animation)
            {
                this.m_Timer.Interval = 5000;
                this.SetNextBillboardImage();
            }
            this.m_Timer.Start();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_Timer = new System.Windows.Forms.Timer(this.components);
            this.m_picBillBoard = new System.Windows.Forms.PictureBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picBillBoard)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_panContent.Controls.Add(this.m_picBillBoard);
            this.m_panContent.Location = new System.Drawing.Point(0, 0);
            this.m_panContent.Margin = new System.Windows.Forms.Padding(0);
            this.m_panContent.Size = new System.Drawing.Size(566, 558);
            // 
            // m_panCaption
            // 
            this.m_panCaption.Size = new System.Drawing.Size(566, 0);
            // 
            // m_lblCaption
            // 
            this.m_lblCaption.Location = new System.Drawing.Point(84, -29);
            // 
            // m_picBillBoard
            // 
            this.m_picBillBoard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_picBillBoard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_picBillBoard.Location = new System.Drawing.Point(36, 36);
            this.m_picBillBoard.Margin = new System.Windows.Forms.Padding(0);
            this.m_picBillBoard.Name = "m_picBillBoard";
            this.m_picBillBoard.Size = new System.Drawing.Size(498, 498);
            this.m_picBillBoard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_picBillBoard.TabIndex = 0;
            this.m_picBillBoard.TabStop = false;
            // 
            // Billboards
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "Billboards";
            this.m_panContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picBillBoard)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Disposing the components container also disposes the timer, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
