/*
 * Shows the security setting changes that an installation needs, lets the user save or print that
 * report as an RTF file, and reports whether the user accepts the changes. ApplyResources sets
 * fonts and texts only when the language changes. On every call it also rebuilds the report
 * through SecurityEnvironment and loads it into the rich text box, or shows a fallback text.
 * AlignControls stacks the info row at the top, places the checkbox and buttons upward from the
 * panel bottom, and stretches the text box over the gap between them. Printing runs through
 * BeginPrint, then repeated PrintPage calls sharing checkPrint, then EndPrint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;

using Siemens.Automation.Setup.Sia.Gui.Environ;
using static Siemens.Automation.Setup.Sia.Engine.Installer;
using System.Drawing.Printing;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// This is the class for the interface that shows the required security setting changes and asks for their acceptance
    /// </summary>
    public class SeCon : BaseInstallCtrl
    {
        /// <summary>
        /// Path returned by CreateSeconRtfFile. Save and Print check again that it exists before
        /// they use it.
        /// </summary>
        private string m_rtfFile = null;
        /// <summary>
        /// Character position where the next printed page starts. BeginPrint resets it and
        /// PrintPage advances it.
        /// </summary>
        private int checkPrint = 0;
        /// <summary>
        /// True only when the last ApplyResources call found the RTF file. It enables Save and
        /// Print and chooses between LoadFile and plain text.
        /// </summary>
        private bool bRTFCreated = false;
        /// <summary>
        /// Plain message shown in the text box when no RTF file is available.
        /// </summary>
        private string m_rtfText = null;
        #region Constructors

        /// <summary>
        /// Constructur
        /// </summary>
        public SeCon()
            : base()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Function to initilaize the GUI elements
        /// </summary>
        public void Initialize()
        {
            // Unchecking raises CheckedChanged only if the box was checked, which then tells
            // listeners that acceptance was withdrawn.
            m_cbAccepted.Checked = false;
        }
        #endregion

        #region Overgidden Functions

        /// <summary>
        /// Changes the language of the control and loads the group specific things
        /// </summary>
        /// <param name="oResources"></param>
        ///
        public override void ApplyResources(Ressources oResources)
        {
            // call base but add local changes
            if (m_nCurrentLanguage != oResources.GetActualLanguageID())
            {
                // Fonts and texts are applied only when the language ID differs from the last one
                // applied. The report step below runs on every call.
                m_nCurrentLanguage = oResources.GetActualLanguageID();

                FontInformation fontInfo = oResources.GetFontInformation();
                //
                // this will init head font of the control.
                //
                CaptionFont = fontInfo.HeaderFont;


                // Set the large font of the info label
                lblSeConInfo.Font = fontInfo.SubHeaderFont;

                m_cbAccepted.Font = fontInfo.ContentFont;
                // The checkbox and both buttons start disabled here. The report step further down
                // enables them again according to its result.
                m_cbAccepted.Enabled = false;
                m_btnPrint.Font = fontInfo.ButtonLabelFont;
                m_btnSave.Font = fontInfo.ButtonLabelFont;
                m_btnPrint.Enabled = false;
                m_btnSave.Enabled = false;




                m_btnSave.Text = oResources.GetRessource(Ressources.RessourceID.SeConSave);
                m_btnPrint.Text = oResources.GetRessource(Ressources.RessourceID.SeConPrint);
                m_cbAccepted.Text = oResources.GetRessource(Ressources.RessourceID.SeConAcceptChanges);

                CaptionText = oResources.GetRessource(Ressources.RessourceID.SeConTitle);

                lblSeConInfo.Text = oResources.GetRessource(Ressources.RessourceID.SeConContinueInfo);

                // Just call the standard handling to load all items from the control
                base.ApplyResources(oResources);
            }

            // Processes pending window messages so the new texts and fonts are painted before the
            // report is created.
            Application.DoEvents();
            // Reset first, so a skipped or failed report leaves Save and Print disabled.
            bRTFCreated = false;
            if (SecurityEnvironment.NeedSecurityChanges())
            {
                m_rtfFile = SecurityEnvironment.CreateSeconRtfFile();
                // The report counts as created only if a non-empty path comes back and that file
                // exists on disk.
                if (!string.IsNullOrEmpty(m_rtfFile) && File.Exists(m_rtfFile))
                {
                    bRTFCreated = true;
                }
                else
                {
                    m_rtfText = "Creation of the RTF file by SeCon failed...";
                }
            }
            else
            {
                // No changes are needed, so no file is created and only this text is shown.
                m_rtfText = "Current installation selection don't need change of security settings. This dialog won't be shown in later releases of SIA in such a case...";
            }

            // Save and Print follow the report result. The checkbox is enabled in every case, so
            // the user can accept even when no report was produced.
            m_btnPrint.Enabled = bRTFCreated;
            m_btnSave.Enabled = bRTFCreated;
            m_cbAccepted.Enabled = true;
            if (bRTFCreated == true)
            {
                rtxtSeconOverView.LoadFile(m_rtfFile);
            }
            else
            {
                rtxtSeconOverView.Text = m_rtfText;
            }
        }

        /// <summary>
        /// Aligns the controls inside this control
        /// </summary>
        public override void AlignControls()
        {
            //
            // from GUI spec.
            // Standard dialogs: 6 pixels space between controls,
            // 36 pixels border left.
            //
            int nOffset = 84;
            // nY grows downward from the info row and marks the top of the text box. nHalfWayHigh
            // starts at the panel height and shrinks upward as the checkbox and buttons are
            // placed.
            int nY = 0;
            int nHalfWayHigh = m_panContent.Height;

            // IndexOf returns -1 for a control that is not in the panel, and the block that uses
            // it is then skipped.
            int nPictInfo = m_panContent.Controls.IndexOf(m_pictInfo);
            int nLabelInfo = m_panContent.Controls.IndexOf(lblSeConInfo);
            int nRtfTextBox = m_panContent.Controls.IndexOf(rtxtSeconOverView);
            int nSaveButton = m_panContent.Controls.IndexOf(m_btnSave);
            int nPrintButton = m_panContent.Controls.IndexOf(m_btnPrint);
            int nCheckBox = m_panContent.Controls.IndexOf(m_cbAccepted);


            if (nLabelInfo > -1 && nPictInfo > -1)
            {
                int nLabelHigh = m_panContent.Controls[nLabelInfo].Height;
                int nPictureHigh = m_panContent.Controls[nPictInfo].Height;
                // The info row is as tall as the taller of the label and the picture.
                int nMaxHigh = nLabelHigh > nPictureHigh ? nLabelHigh : nPictureHigh;

                nOffset = 36;

                // Set the position of the info image...
                m_panContent.Controls[nPictInfo].Location =
                    new Point(nOffset, nY);

                nOffset = 84;
                // If the picture is higher than the info label, the label is moved down
                // to keep it in the middle of the picture...
                if (nPictureHigh > nLabelHigh)
                {
                    // Centers the label on the picture. With a picture 32 high and a label 15
                    // high, the label moves down by (32 - 15) / 2 = 8 pixels (integer division).
                    nY = nY + (nPictureHigh - nLabelHigh) / 2;
                }
                // Set the upper left point of the TextBox containing the info text
                m_panContent.Controls[nLabelInfo].Location = new Point(nOffset, nY);

                // The text box starts 6 pixels below the info row. With the picture at Y 0 and a
                // row height of 32, nY becomes 38.
                nY = m_panContent.Controls[nPictInfo].Location.Y + nMaxHigh + 6;

            }

            if (nCheckBox > -1)
            {
                nOffset = 36;
                // The checkbox sits 6 pixels above the panel bottom. For a panel 469 high and a
                // checkbox 19 high, it lands at Y 444.
                nHalfWayHigh = nHalfWayHigh - (6 + m_panContent.Controls[nCheckBox].Height);

                m_panContent.Controls[nCheckBox].Location =
                    new Point(nOffset, nHalfWayHigh);
            }

            if ((nSaveButton > -1) && (nPrintButton > -1))
            {
                nOffset = 36;
                // The buttons go 6 pixels above the checkbox. Continuing the example, a button
                // height of 24 gives Y 444 - 30 = 414.
                nHalfWayHigh = nHalfWayHigh - (6 + m_panContent.Controls[nSaveButton].Height);

                m_panContent.Controls[nSaveButton].Location =
                    new Point(nOffset, nHalfWayHigh);

                // Print sits 6 pixels to the right of Save: 36 + 244 + 6 = 286.
                nOffset = nOffset + m_panContent.Controls[nSaveButton].Width + 6;
                m_panContent.Controls[nPrintButton].Location =
                    new Point(nOffset, nHalfWayHigh);
            }

            if ((nRtfTextBox > -1))
            {
                nOffset = 36;
                // The text box ends 6 pixels above the buttons. Its height is whatever space
                // remains below nY, for example 408 - 38 = 370.
                nHalfWayHigh = nHalfWayHigh - 6;

                m_panContent.Controls[nRtfTextBox].Height = nHalfWayHigh - nY;
                m_panContent.Controls[nRtfTextBox].Location =
                    new Point(nOffset, nY);
            }

        }

        /// <summary>
        /// Locks controls inside this control
        /// </summary>
        /// <param name="bLockControls">true = lock, false = unlock</param>
        public override void LockUserControls(bool bLockControls)
        {
            // handle here the modes to be active controlled
            m_cbAccepted.Enabled = !bLockControls;
        }
        #endregion

        #region Interface implementations

        /// <summary>
        /// Gets the name of the form
        /// </summary>
        /// <returns>the name of this class, independed of instantation</returns>
        public override FormTypes GetFormName()
        {
            return FormTypes.SeCon;
        }

        /// <summary>
        /// Return the acceptance status of the Secon state
        /// </summary>
        /// <returns>true, if secon changes are accepted</returns>
        public bool GetAcceptState()
        {
            // Acceptance is read straight from the checkbox. No separate field holds it.
            return m_cbAccepted.Checked;
        }
        #endregion

        #region Event Implementations

        /// <summary>
        /// Occurs when the check box to accept the security changes has changed
        /// </summary>
        /// <param name="sender">who has fired this event</param>
        /// <param name="e">event information</param>
        private void m_cbAccepted_CheckedChanged(object sender, EventArgs e)
        {
            // Sent on every toggle in both directions and carries the current checked state.
            GuiCommunicationEventArgs oEventArgs = new GuiCommunicationEventArgs();
            oEventArgs.Type = GuiCommunicationEventArgs.EventType.SeConAccepted;
            oEventArgs.AcceptSecon = m_cbAccepted.Checked;

            OnGuiCommunicationOccured(this, oEventArgs);
        }
      private void btnSave_Click(object sender, EventArgs e)
        {
           
              // Checks the file again because it may have disappeared since ApplyResources. If it
              // is missing, the click does nothing and shows no message.
              if (!string.IsNullOrEmpty(m_rtfFile) && File.Exists(m_rtfFile))
            {

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "rtf";
                // Suggested name in the dialog. AddExtension appends .rtf when the user types a
                // name without one.
                saveFileDialog.FileName = "SecurityReport.rtf";
                saveFileDialog.Filter = "RTF file (*.rtf)|*.rtf|All files (*.*)|*.*";
                saveFileDialog.AddExtension = true;
                saveFileDialog.RestoreDirectory = true;
                // The dialog title reuses the Save button text. m_Resources comes from the base
                // class.
                saveFileDialog.Title = m_Resources.GetRessource(Siemens.Automation.Setup.Sia.Gui.Environ.Ressources.RessourceID.SeConSave);

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // An existing file at the chosen path is overwritten. IOException and
                        // UnauthorizedAccessException (a folder without write access) are caught
                        // here, and their message is logged.
                        File.Copy(m_rtfFile, saveFileDialog.FileName, true);
                        MessageSender.RaiseLogMessage("SecurityReport", LogMessageSeverity.Information, "Save SecurityReport to: "+ saveFileDialog.FileName, "SecurityReport", "Save_Click()");
                    }
                    catch (Exception exc) when (exc is System.IO.IOException || exc is UnauthorizedAccessException)
                    {

                        // Only the two filtered exception types are handled here. Any other
                        // exception leaves this handler.
                        MessageSender.RaiseLogMessage("SecurityReport", LogMessageSeverity.Error, "Save SecurityReport failed, error: " + exc.Message, "SecurityReport", "Save_Click()");
                   
                    }
                                
                }
                // Runs after the dialog closes, whether or not the user saved.
                saveFileDialog.Dispose();
                saveFileDialog = null;

            }
        }
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Every log entry for this print attempt goes through this sender with the
            // PrintReport() context.
            MessageSender printMessageSender = new MessageSender("SeCon");
            printMessageSender.SetContext("PrintReport()");
            if (!string.IsNullOrEmpty(m_rtfFile) && File.Exists(m_rtfFile))
            {
                
                PrintDocument pd = new PrintDocument();
                // PrintDocument raises BeginPrint once, PrintPage until HasMorePages is false,
                // then EndPrint.
                pd.BeginPrint += new PrintEventHandler(this.prnDoc_BeginPrint);
                pd.PrintPage += new PrintPageEventHandler(this.prnDoc_PrintPage);
                pd.EndPrint += new PrintEventHandler(this.prnDoc_EndPrint);
                PrintDialog pdlg = new PrintDialog();
                pdlg.Document = pd;
                
                if (pdlg.ShowDialog() == DialogResult.OK)
                {
                    printMessageSender.RaiseLogMessage("PrintDialog clicked OK");
                    // Applies the printer and range that the user chose in the dialog to the
                    // document.
                    pd.PrinterSettings = pdlg.PrinterSettings;
                    try
                    {
                        // Print drives the page events before it returns. A Win32Exception from it
                        // is logged as a probable cancellation rather than shown to the user.
                        pd.Print();
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        pd.Dispose();
                        printMessageSender.RaiseLogMessage(LogMessageSeverity.Information, "Exception during printing. Probably the printing has been cancelled");
                        printMessageSender.RaiseLogMessage(LogMessageSeverity.Information, ex);
                    }
                }
                else
                {
                    printMessageSender.RaiseLogMessage("PrintDialog cancelled.");
                }
            }
         
           
        }

        private void prnDoc_EndPrint(object sender, PrintEventArgs e)
        {
            if (e.Cancel == false)
            {
                // FormatRangeDone is called only when the print job was not cancelled.
                rtxtSeconOverView.FormatRangeDone();
            }
        }

        private void prnDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            
            // Restarts at character 0, so printing the report a second time covers it from the
            // beginning again.
            checkPrint = 0;
        }

        private void prnDoc_PrintPage(object sender, PrintPageEventArgs e)
        {

            // Renders text from checkPrint up to the end into this page and keeps the returned
            // position as the start of the next page. For example, with a text length of 5000, a
            // first page returning 2100 makes the next page start at 2100.
            checkPrint = rtxtSeconOverView.FormatRange(false, e, checkPrint, rtxtSeconOverView.TextLength);

            // More pages follow until the returned position reaches the text length.
            if (checkPrint < rtxtSeconOverView.TextLength)
            {
               
                e.HasMorePages = true;
                return;
            }
            else
            {
                e.HasMorePages = false;
            }
        }
       #endregion

        /// <summary>
        /// No code here assigns it, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox m_cbAccepted;
        private System.Windows.Forms.PictureBox m_pictInfo;
        private System.Windows.Forms.Label lblSeConInfo;
        /// <summary>
        /// Read-only box holding the report. Its FormatRange and FormatRangeDone drive the
        /// printing.
        /// </summary>
        private Siemens.Automation.Setup.Sia.Gui.Controls.Helper.RichTextBoxEx rtxtSeconOverView;
        private System.Windows.Forms.Button m_btnPrint;
        private System.Windows.Forms.Button m_btnSave;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, adds them to the base panel m_panContent and wires the
        /// checkbox and button handlers. The positions set here are starting values that
        /// AlignControls recomputes, and it finds each control by reference, so the order of adding
        /// does not matter.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cbAccepted = new System.Windows.Forms.CheckBox();
            this.m_pictInfo = new System.Windows.Forms.PictureBox();
            this.lblSeConInfo = new System.Windows.Forms.Label();
            this.rtxtSeconOverView = new Siemens.Automation.Setup.Sia.Gui.Controls.Helper.RichTextBoxEx();
            this.m_btnSave = new System.Windows.Forms.Button();
            this.m_btnPrint = new System.Windows.Forms.Button();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_btnPrint);
            this.m_panContent.Controls.Add(this.m_btnSave);
            this.m_panContent.Controls.Add(this.rtxtSeconOverView);
            this.m_panContent.Controls.Add(this.lblSeConInfo);
            this.m_panContent.Controls.Add(this.m_pictInfo);
            this.m_panContent.Controls.Add(this.m_cbAccepted);
            // 
            // m_cbAccepted
            // 
            this.m_cbAccepted.AutoSize = true;
            this.m_cbAccepted.Location = new System.Drawing.Point(36, 444);
            this.m_cbAccepted.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_cbAccepted.Name = "m_cbAccepted";
            this.m_cbAccepted.Size = new System.Drawing.Size(107, 19);
            this.m_cbAccepted.TabIndex = 4;
            this.m_cbAccepted.Text = "m_cbAccepted";
            this.m_cbAccepted.UseVisualStyleBackColor = true;
            this.m_cbAccepted.CheckedChanged += new System.EventHandler(this.m_cbAccepted_CheckedChanged);
            // 
            // m_pictInfo
            // 
            this.m_pictInfo.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoInformation;
            this.m_pictInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_pictInfo.Location = new System.Drawing.Point(36, 0);
            this.m_pictInfo.Name = "m_pictInfo";
            this.m_pictInfo.Size = new System.Drawing.Size(32, 32);
            this.m_pictInfo.TabIndex = 6;
            this.m_pictInfo.TabStop = false;
            // 
            // lblSeConInfo
            // 
            this.lblSeConInfo.AutoSize = true;
            this.lblSeConInfo.Location = new System.Drawing.Point(84, 0);
            this.lblSeConInfo.MaximumSize = new System.Drawing.Size(445, 0);
            this.lblSeConInfo.Name = "lblSeConInfo";
            this.lblSeConInfo.Size = new System.Drawing.Size(78, 15);
            this.lblSeConInfo.TabIndex = 0;
            this.lblSeConInfo.Text = "lblSeConInfo";
            // 
            // rtxtSeconOverView
            // 
            this.rtxtSeconOverView.BackColor = System.Drawing.Color.White;
            this.rtxtSeconOverView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtxtSeconOverView.Location = new System.Drawing.Point(36, 38);
            this.rtxtSeconOverView.Name = "rtxtSeconOverView";
            this.rtxtSeconOverView.ReadOnly = true;
            this.rtxtSeconOverView.Size = new System.Drawing.Size(494, 364);
            this.rtxtSeconOverView.TabIndex = 1;
            this.rtxtSeconOverView.Text = "";
            // 
            // m_btnSave
            // 
            this.m_btnSave.Location = new System.Drawing.Point(36, 408);
            this.m_btnSave.MaximumSize = new System.Drawing.Size(244, 24);
            this.m_btnSave.MinimumSize = new System.Drawing.Size(244, 24);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(244, 24);
            this.m_btnSave.TabIndex = 2;
            this.m_btnSave.Text = "btnSave";
            this.m_btnSave.UseVisualStyleBackColor = true;
            this.m_btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // m_btnPrint
            // 
            this.m_btnPrint.Location = new System.Drawing.Point(286, 408);
            this.m_btnPrint.MaximumSize = new System.Drawing.Size(244, 24);
            this.m_btnPrint.MinimumSize = new System.Drawing.Size(244, 24);
            this.m_btnPrint.Name = "m_btnPrint";
            this.m_btnPrint.Size = new System.Drawing.Size(244, 24);
            this.m_btnPrint.TabIndex = 3;
            this.m_btnPrint.Text = "btnPrint";
            this.m_btnPrint.UseVisualStyleBackColor = true;
            this.m_btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // SeCon
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "SeCon";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictInfo)).EndInit();
            this.ResumeLayout(false);

        }
    }


}
