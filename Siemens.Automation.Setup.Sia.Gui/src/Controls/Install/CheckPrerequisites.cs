/*
 * Shows the outcome of the setup prerequisite checks as rows of icons and wrapped message labels
 * built from an ErrorInfo object. InitErrorInfo must be called first, because ApplyResources reads
 * that object without a null check. ApplyResources then hides every row, re-shows and fills the
 * ones the results call for, and builds the per-language and per-product entries. AlignControls
 * later stacks the visible rows top to bottom in m_panContent. When the ASU condition is shown, a
 * 30-second timer raises a single Retry navigation. In play mode, SkipFrameIfUserSupressErrors
 * leaves the frame with Quit or Next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using static Siemens.Automation.Setup.Sia.Engine.Installer;
using Siemens.Automation.Setup.Sia.Engine.Prop;

using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// Shows the results of the prerequisite checks.
    /// </summary>
    public class CheckPrerequisites : BaseInstallCtrl
    {
        #region Fields and initialization
        /// <summary>
        /// Timer which controls the retry of check prerequisites
        /// </summary>
        private Timer m_TimerRetryPrerequisites;

        /// <summary>
        /// Contains the test results of the prerequistes tests.
        /// </summary>
        private ErrorInfo               m_objErrorInfo;

        /// <summary>
        /// Contains a list of languages for which uninstallation of
        /// language packages is possible.
        /// </summary>
        private List<TextWithOneIcon>   m_lstUninstallLanguages;

 		/// <summary>
        /// Contains a list of product names with initialisation warnings. 
        /// </summary>
        private Dictionary<TextWithOneIcon, Label>   m_lstBundlePoductsInitWarning = new Dictionary<TextWithOneIcon, Label>();
        
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Icons and labels pair up by number into rows: 1 for the error or warning, 2 for the old
        /// language pack upgrade, 4 for failed product init, 5 for retry and 6 for the ASU
        /// condition; label 3 has no icon and sits under the language list.
        /// </summary>
        private PictureBox m_iconLevel;
        private Label m_lbMessageText;
        private Label m_lbMessageText2;
        private Label m_lbMessageText3;
        private PictureBox m_iconLevel2;
        private PictureBox m_iconLevel4;
        private Label m_lbMessageText4;
        private PictureBox m_iconLevel5;
        private Label m_lbMessageText5;
        private PictureBox m_iconLevel6;
        private Label m_lbMessageText6;
        /// <summary>
        /// Not a row: a 48x48 progress image that AlignControls centers in the panel while the ASU
        /// row is shown.
        /// </summary>
        private PictureBox m_iconLevel61;

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public CheckPrerequisites()
        {
            // Must run before the field setup below, since it creates the icons and labels that
            // the rest of the class uses.
            InitializeComponent();
            this.m_TimerRetryPrerequisites = new System.Windows.Forms.Timer();
            // 30000 ms, so a Retry follows 30 seconds after the ASU row starts the timer; Stop
            // leaves the timer disabled until then.
            this.m_TimerRetryPrerequisites.Interval = 30000;
            this.m_TimerRetryPrerequisites.Tick += new System.EventHandler(this.m_TimerRetryPrerequisites_Tick);
            this.m_TimerRetryPrerequisites.Stop();

            // Both collections start empty so that AlignControls can walk them even before
            // ApplyResources has filled anything.
            m_lstUninstallLanguages = new List<TextWithOneIcon>();
            m_lstBundlePoductsInitWarning = new Dictionary<TextWithOneIcon, Label>();

            this.TabStop = false;
        }

        /// <summary>
        /// Acts as a one-shot: the timer is stopped before the Retry is raised, so each Start
        /// yields one navigation event; the timer only runs again if a later ApplyResources still
        /// sees the ASU condition.
        /// </summary>
        void m_TimerRetryPrerequisites_Tick(object sender, EventArgs e)
        {
            this.m_TimerRetryPrerequisites.Stop();

            GuiCommunicationEventArgs eventArgs = new GuiCommunicationEventArgs();
            eventArgs.Type = GuiCommunicationEventArgs.EventType.Navigation;
            eventArgs.NavDirection = NavigationDirection.Retry;
            OnGuiCommunicationOccured(null, eventArgs);
        }

        /// <summary>Used to apply (new) localized resources to the control.</summary>
        /// <param name="oResources">The resources to use when applying.</param>
        public override void ApplyResources(Ressources oResources)
        {
            // Font sizes
            FontInformation = oResources.GetFontInformation();

            // Returns when the language id equals m_nCurrentLanguage; then only FontInformation
            // (set just above) changes, and neither the texts nor base.ApplyResources are touched.
            if (m_nCurrentLanguage == oResources.GetActualLanguageID() )
                return;

            // Header text
            this.CaptionText = this.m_objErrorInfo.GetCaptionText(oResources);

            // Error level
            m_iconLevel.Visible = false;
            // Every row is hidden first, so each pass shows only what the current ErrorInfo asks
            // for and nothing is left over from an earlier result.
            m_lbMessageText.Visible = false;

            // Info level
            m_iconLevel2.Visible = false;
            m_lbMessageText2.Visible = false;

            // Uninstalled languages list
            m_lstUninstallLanguages = new List<TextWithOneIcon>();

 			// Bundle init warning level
            foreach (Label oldLabel in m_lstBundlePoductsInitWarning.Values)
                m_panContent.Controls.Remove(oldLabel);
            // The old condition labels are taken off the panel before the dictionary is replaced,
            // because once dropped from the dictionary they could no longer be found; the
            // TextWithOneIcon keys are removed in AlignControls instead.
            m_lstBundlePoductsInitWarning = new Dictionary<TextWithOneIcon, Label>();

            // Upgrade warning: old language packages will be uninstalled
            m_lbMessageText3.Visible = false;

            m_iconLevel4.Visible = false;
            m_lbMessageText4.Visible = false;

            m_iconLevel5.Visible = false;
            m_lbMessageText5.Visible = false;

            m_iconLevel6.Visible = false;
            m_lbMessageText6.Visible = false;
            m_iconLevel61.Visible = false;

            // Error takes precedence over warning; both use the first row and differ only in icon.
            if (m_objErrorInfo.IsError())
            {
                m_iconLevel.Visible = true;
                m_lbMessageText.Visible = true;
                this.m_lbMessageText.Text = m_objErrorInfo.GetMessageText(oResources);
                this.m_iconLevel.BackgroundImage = Properties.Resources.ICO_PE_InfoError;
            }
            else if (m_objErrorInfo.IsWarning())
            {
                m_iconLevel.Visible = true;
                m_lbMessageText.Visible = true;
                this.m_lbMessageText.Text = m_objErrorInfo.GetMessageText(oResources);
                this.m_iconLevel.BackgroundImage = Properties.Resources.ICO_PE_InfoWarning;
            }

            // Every informational row, including the ASU row and its retry timer, is skipped when
            // an error is present, so an error page shows only the first row.
            if (m_objErrorInfo.IsInfo() && !m_objErrorInfo.IsError())
            {
                // Upgrade warning
                if (m_objErrorInfo.IsWarningUpdrageWhileOldLangPacks())
                {
                    // This row and m_lbMessageText3 are shown together; AlignControls puts the
                    // language list from GetLPsLanguageList between them.
                    this.m_iconLevel2.Visible = true;
                    this.m_iconLevel2.BackgroundImage = Properties.Resources.ICO_PE_InfoWarning;
                    this.m_lbMessageText2.Visible = true;
                    this.m_lbMessageText2.Text = m_objErrorInfo.GetMessageText2(oResources);

                    // Setup can uninstall correct language
                    this.m_lstUninstallLanguages = m_objErrorInfo.GetLPsLanguageList(oResources);
                    this.m_lbMessageText3.Visible = true;
                    this.m_lbMessageText3.Text = m_objErrorInfo.GetMessageText3(oResources);
                }
                // Warning level: product init conditions failed
                if (m_objErrorInfo.ShowInfoProductInit())
                {
                    // The row text is followed by one entry per product from GetProductInitList,
                    // each with its own label listing failed conditions.
                    m_iconLevel4.Visible = true;
                    m_iconLevel4.BackgroundImage = Properties.Resources.ICO_PE_InfoWarning;
                    m_lbMessageText4.Visible = true;
                    this.m_lbMessageText4.Text = m_objErrorInfo.GetMessageText4(oResources);
                    // Failes ProdInit needs to be initialised within the loop
                    foreach (ProductInfo prodInfo in m_objErrorInfo.GetProductInitList())
                    {
                        TextWithOneIcon textIcon = new TextWithOneIcon();
                        // Builds the caption from the product's resolved properties; if that
                        // yields null or empty, the fallback "Product" is used (null plus a string
                        // gives just the string).
                        textIcon.Txt = prodInfo.ResolveProperties("[ProductName] [DisplayVersion]");
                        if (string.IsNullOrEmpty(textIcon.Txt))
                            textIcon.Txt += "Product";
                        textIcon.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupComponentInfo.ToBitmap();
                        textIcon.IconToolTip = oResources.GetRessource(Ressources.RessourceID.ProdInitFailedCaption);
                        // Keeps the ProductInfo on the entry so that the product stays reachable
                        // from the displayed item.
                        textIcon.Data = prodInfo;

                        // Starts empty; it stays blank if none of the product's failed conditions
                        // passes the filter below.
                        var conditionLabel = new Label();

                        // Collect all product init conditions which failed for this bundle product
                        foreach (var failedCondition in prodInfo.StartConditionsFailed)
                        {
                            string message = failedCondition.GetResultMessage();
                            // Skips empty messages and any condition whose Attributes have the
                            // NoLogging bit set; the bitwise test ignores other bits.
                            if (!string.IsNullOrEmpty(message) && (failedCondition.Attributes & (int)CondEvalAttr.NoLogging) != (int)CondEvalAttr.NoLogging)
                            {
                                // A message equal to the enum name ProdInstConditionNotFulfilled
                                // is swapped for localized text, while other messages appear
                                // verbatim; e.g. failures "A" and "B" give the label text "- A\n-
                                // B\n".
                                if (message.Equals(InstallerError.ProdInstConditionNotFulfilled.ToString()))
                                    conditionLabel.Text += "- "+oResources.GetRessource(Ressources.RessourceID.InstallationConditionNotFulfilled)+"\n";
                                else
                                    conditionLabel.Text += "- " + message + "\n";

                            }
                        }

                        //Add product label and conditions for this bundle product to dictionary with bundle product exceptions except the product init conditions failed exception.
                        m_lstBundlePoductsInitWarning.Add(textIcon, conditionLabel);
                    }
                }

                // Retry row, shown beside any other informational row.
                if (m_objErrorInfo.IsRetry())
                {
                    this.m_iconLevel5.Visible = true;
                    this.m_iconLevel5.BackgroundImage = Properties.Resources.ICO_PE_InfoWarning;
                    this.m_lbMessageText5.Visible = true;
                    this.m_lbMessageText5.Text = m_objErrorInfo.GetMessageText5(oResources);
                }

                // ASU is in use
                if (m_objErrorInfo.IsASUInstallationRunning())
                {
                    this.m_iconLevel6.Visible = true;
                    this.m_iconLevel6.BackgroundImage = Properties.Resources.ICO_PE_InfoWarning;
                    this.m_iconLevel61.Visible = true;
                    this.m_iconLevel61.Image = Properties.Resources.ICO_PE_ProgressFinite;
                    this.m_lbMessageText6.Visible = true;
                    this.m_lbMessageText6.Text = m_objErrorInfo.GetMessageText(oResources);
                    // Starts the timer only when it isn't already running, so its Tick later sends
                    // one Retry.
                    if (!m_TimerRetryPrerequisites.Enabled)
                    {
                        m_TimerRetryPrerequisites.Start();
                    }
                }  
            }

            // Xerces library related: The backslash characters remain unresolved. Do not change the '\n' tokens to select the most robust
            // code path (i.e. bypass Xerces resolution for now).
            m_lbMessageText.Text = CleanTextForPrint(m_lbMessageText.Text);
            // Runs on hidden labels too; their stale text is harmless because they stay invisible.
            m_lbMessageText2.Text = CleanTextForPrint(m_lbMessageText2.Text);
            m_lbMessageText3.Text = CleanTextForPrint(m_lbMessageText3.Text);
            m_lbMessageText4.Text = CleanTextForPrint(m_lbMessageText4.Text);
            m_lbMessageText5.Text = CleanTextForPrint(m_lbMessageText5.Text);
            m_lbMessageText6.Text = CleanTextForPrint(m_lbMessageText6.Text);

            // Called last so that the base class sees the finished texts.
            base.ApplyResources(oResources);
        }

        
        /// <summary>
        /// Align the position of all controls on this control. 
        /// </summary>
        public override void AlignControls()
        {
            // Determine the position of the next control in consecutive locations:
            int nY = 0;
            // Remove all old error messages
            for (int iChild = 0; iChild < m_panContent.Controls.Count; iChild++)
            {
                // Drops TextWithOneIcon entries added by an earlier layout pass, so the language
                // and product entries added below are not shown twice.
                TextWithOneIcon textIcon = m_panContent.Controls[iChild] as TextWithOneIcon;
                if (textIcon != null)
                {
                    m_panContent.Controls.Remove(textIcon);
                    iChild = 0; // Reset the loop - should no longer be necessary. But it prevents the loop to run into an exception in case the  remove function has an error.
                                // Improves the  robustness.
                }
            }

            // Row layout, shared by rows 1, 2, 4, 5 and 6: the icon is at x=36 and the label at
            // x=84, and a shorter label is centered on the icon. E.g. icon 32, label 15: icon at
            // y=0, label at y=0+(32-15)/2=8, next nY=0+32+22=54.
            if (m_lbMessageText.Visible)
            {
                int iconHeight = m_iconLevel.Height;
                int labelHeight = m_lbMessageText.Height;
                int nRowHeight = labelHeight > iconHeight ? labelHeight : iconHeight;
                m_iconLevel.Location = new Point(36, nY);
                if (iconHeight > labelHeight)
                {
                    nY += (iconHeight - labelHeight) / 2;
                }
                m_lbMessageText.Location = new Point(84, nY);
                // Advances from the icon's y, not the shifted nY, so the centering offset is not
                // counted twice.
                nY = m_iconLevel.Location.Y + nRowHeight + 22;
            }

            if (m_lbMessageText2.Visible)
            {
                int iconHeight = m_iconLevel2.Height;
                int labelHeight = m_lbMessageText2.Height;
                int nRowHeight = labelHeight > iconHeight ? labelHeight : iconHeight;
                m_iconLevel2.Location = new Point(36, nY);
                if (iconHeight > labelHeight)
                {
                    nY += (iconHeight - labelHeight) / 2;
                }
                m_lbMessageText2.Location = new Point(84, nY);
                // Uses a 14 px gap here instead of the 22 px after the first row.
                nY = m_iconLevel2.Location.Y + nRowHeight + 14;
            }

            // 'Information about installed languages'
            if (m_lstUninstallLanguages.Count > 0)
            {
                // Language entries sit at x=90, slightly indented from the labels, and stack by
                // their own auto-sized heights; 14 px follows the list.
                foreach (TextWithOneIcon textIcon in m_lstUninstallLanguages)
                {
                    textIcon.AutoSize = true;
                    textIcon.Font = m_Resources.GetFontInformation().ContentFont;
                    textIcon.Location = new Point(90, nY);
                    m_panContent.Controls.Add(textIcon);
                    nY += textIcon.Height;
                }
                nY += 14;
            }

            if (m_lbMessageText3.Visible)
            {
                // Placed right under the language list built from the same upgrade condition.
                m_lbMessageText3.Location = new Point(84, nY);
            }

            if (m_lbMessageText4.Visible)
            {
                int iconHeight = m_iconLevel4.Height;
                int labelHeight = m_lbMessageText4.Height;
                int nRowHeight = labelHeight > iconHeight ? labelHeight : iconHeight;
                m_iconLevel4.Location = new Point(36, nY);
                if (iconHeight > labelHeight)
                {
                    nY += (iconHeight - labelHeight) / 2;
                }
                m_lbMessageText4.Location = new Point(84, nY);
                nY = m_iconLevel4.Location.Y + nRowHeight + 14;
                //Bundle products with init warning.
                foreach (TextWithOneIcon textIcon in m_lstBundlePoductsInitWarning.Keys)
                {
                    textIcon.AutoSize = true;
                    textIcon.Font = m_Resources.GetFontInformation().ContentFont;
                    // Each product entry is at x=84, and its condition label is indented to x=106
                    // two pixels below it; the Height values read here are the auto-sized ones.
                    textIcon.Location = new Point(84, nY);
                    m_panContent.Controls.Add(textIcon);
                    nY += textIcon.Height + 2;

                    Label lab = m_lstBundlePoductsInitWarning[textIcon];
                    lab.AutoSize = true;
                    lab.Font = m_Resources.GetFontInformation().ContentFont;
                    lab.Location = new Point(106, nY);
                    m_panContent.Controls.Add(lab);
                    nY += lab.Height;
                }
                nY += 14;
            }

            if (m_lbMessageText5.Visible)
            {
                int iconHeight = m_iconLevel5.Height;
                int labelHeight = m_lbMessageText5.Height;
                int nRowHeight = labelHeight > iconHeight ? labelHeight : iconHeight;
                m_iconLevel5.Location = new Point(36, nY);
                if (iconHeight > labelHeight)
                {
                    nY += (iconHeight - labelHeight) / 2;
                }
                m_lbMessageText5.Location = new Point(84, nY);
                // The two additions leave a 36 px gap below the retry row.
                nY = m_iconLevel5.Location.Y + nRowHeight + 22;
                nY += 14;
            }

            if (m_lbMessageText6.Visible)
            {
                int iconHeight = m_iconLevel6.Height;
                int labelHeight = m_lbMessageText6.Height;
                int nRowHeight = labelHeight > iconHeight ? labelHeight : iconHeight;
                m_iconLevel6.Location = new Point(36, nY);
                if (iconHeight > labelHeight)
                {
                    nY += (iconHeight - labelHeight) / 2;
                }
                m_lbMessageText6.Location = new Point(84, nY);
                nY = m_iconLevel6.Location.Y + nRowHeight + 22;
                nY += 14;
            }
            if (m_iconLevel61.Visible)
            {
                // Centers the progress image horizontally; vertically it is centered in the panel
                // height less the caption height. E.g. panel width 500 and image width 48 give
                // x=(500-48)/2=226.
                int nX = (m_panContent.Width - m_iconLevel61.Width) / 2;
                int nYR = (m_panContent.Height - m_panCaption.Height - m_iconLevel61.Height) / 2;
                m_iconLevel61.Location = new Point(nX, nYR);
            }
        }
        #endregion

        #region Access methods
        /// <summary>Gets the name of the type of form this GUI control represents.</summary>
        ///<returns>Name of the type of form this GUI control represents.</returns>
        public override FormTypes GetFormName()
        {
            return FormTypes.CheckPrerequisites;
        }

        /// <summary>Sets up the member field <c>m_objErrorInfo</c> based on the
        /// passed value.</summary>
        /// <param name="objErrorInfo">New value for the member field <c>m_objErrorInfo</c>.</param>
        public void InitErrorInfo(ErrorInfo objErrorInfo)
        {
            // Holds the reference passed in; ApplyResources reads it directly, so a null here
            // makes that method throw.
            m_objErrorInfo = objErrorInfo;
        }

        #endregion

        #region Implementation
        /// <summary>In play mode with errors suppressed on the command line, leaves this frame:
        /// quits on an error, otherwise moves on to the next frame.</summary>
        public void SkipFrameIfUserSupressErrors()
        {
            // Acts only in play mode, and only when the Onerror property is on the command line.
            if (CommandLine.PlayMode && CommandLine.Properties.ContainsKey(WellKnownProperty.Onerror.FriendlyName))
            {
                string strOnerrorPlayMode = CommandLine.Properties[WellKnownProperty.Onerror.FriendlyName];
                // Case-insensitive, so "Suppress" and "SUPPRESS" also match; any other value
                // leaves the frame for the user.
                if (string.Compare(strOnerrorPlayMode, "suppress", true) == 0)
                {
                    // A null ErrorInfo counts as no error, so the frame moves on with Next rather
                    // than Quit.
                    if (m_objErrorInfo != null && m_objErrorInfo.IsError())
                    {
                        GuiCommunicationEventArgs eventArgs = new GuiCommunicationEventArgs();
                        eventArgs.Type = GuiCommunicationEventArgs.EventType.Navigation;
                        eventArgs.NavDirection = NavigationDirection.Quit;
                        OnGuiCommunicationOccured(null, eventArgs);
                    }
                    else
                    {
                        GuiCommunicationEventArgs eventArgs = new GuiCommunicationEventArgs();
                        eventArgs.Type = GuiCommunicationEventArgs.EventType.Navigation;
                        eventArgs.NavDirection = NavigationDirection.Next;
                        OnGuiCommunicationOccured(null, eventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Text clean-up to print error messages in GUI.
        /// Xerces library are resolving expression containing "\n" & "\N".
        /// Below code addding back to its original value and resolving through common function.</summary>
        /// <param name="strText">String which is need to be clean-up.</param>
        private string CleanTextForPrint(string strText)
        {
            // Null or empty input comes back unchanged. Literal backslash-n and backslash-N become
            // real newlines, CRLF becomes LF, and leading newlines are stripped; e.g. "\\nA\\nB"
            // turns into "A\nB".
            if (!string.IsNullOrEmpty(strText))
            {
                strText = strText.Replace("\\n", "\n");
                strText = strText.Replace("\\N", "\n");
                strText = strText.Replace("\r\n", "\n");
                while (strText.StartsWith("\n"))
                {
                    strText = strText.Remove(0, 1);
                }
            }
            return strText;
        }
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes components only on an explicit Dispose, not from a finalizer; base.Dispose
            // runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions set here are only a starting point, since AlignControls overwrites them. The
        /// labels auto-size with a maximum width of 445 and no height limit, so long text wraps and
        /// grows taller, which is why layout reads each label's Height.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_iconLevel = new System.Windows.Forms.PictureBox();
            this.m_lbMessageText = new System.Windows.Forms.Label();
            this.m_lbMessageText2 = new System.Windows.Forms.Label();
            this.m_iconLevel2 = new System.Windows.Forms.PictureBox();
            this.m_lbMessageText3 = new System.Windows.Forms.Label();
            this.m_iconLevel4 = new System.Windows.Forms.PictureBox();
            this.m_lbMessageText4 = new System.Windows.Forms.Label();
            this.m_iconLevel5 = new System.Windows.Forms.PictureBox();
            this.m_lbMessageText5 = new System.Windows.Forms.Label();
            this.m_iconLevel6 = new System.Windows.Forms.PictureBox();
            this.m_lbMessageText6 = new System.Windows.Forms.Label();
            this.m_iconLevel61 = new System.Windows.Forms.PictureBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel61)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_iconLevel61);
            this.m_panContent.Controls.Add(this.m_iconLevel6);
            this.m_panContent.Controls.Add(this.m_lbMessageText6);
            this.m_panContent.Controls.Add(this.m_iconLevel5);
            this.m_panContent.Controls.Add(this.m_lbMessageText5);
            this.m_panContent.Controls.Add(this.m_iconLevel4);
            this.m_panContent.Controls.Add(this.m_lbMessageText4);
            this.m_panContent.Controls.Add(this.m_lbMessageText3);
            this.m_panContent.Controls.Add(this.m_iconLevel2);
            this.m_panContent.Controls.Add(this.m_lbMessageText2);
            this.m_panContent.Controls.Add(this.m_lbMessageText);
            this.m_panContent.Controls.Add(this.m_iconLevel);
            this.m_panContent.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // m_iconLevel
            // 
            this.m_iconLevel.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_iconLevel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_iconLevel.Location = new System.Drawing.Point(36, 0);
            this.m_iconLevel.Name = "m_iconLevel";
            this.m_iconLevel.Size = new System.Drawing.Size(32, 32);
            this.m_iconLevel.TabIndex = 8;
            this.m_iconLevel.TabStop = false;
            // 
            // m_lbMessageText
            // 
            this.m_lbMessageText.AutoSize = true;
            this.m_lbMessageText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lbMessageText.Location = new System.Drawing.Point(84, 0);
            this.m_lbMessageText.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lbMessageText.Name = "m_lbMessageText";
            this.m_lbMessageText.Size = new System.Drawing.Size(107, 15);
            this.m_lbMessageText.TabIndex = 0;
            this.m_lbMessageText.Text = "m_lbMessageText";
            // 
            // m_lbMessageText2
            // 
            this.m_lbMessageText2.AutoSize = true;
            this.m_lbMessageText2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lbMessageText2.Location = new System.Drawing.Point(84, 46);
            this.m_lbMessageText2.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lbMessageText2.Name = "m_lbMessageText2";
            this.m_lbMessageText2.Size = new System.Drawing.Size(114, 15);
            this.m_lbMessageText2.TabIndex = 0;
            this.m_lbMessageText2.Text = "m_lbMessageText2";
            // 
            // m_iconLevel2
            // 
            this.m_iconLevel2.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_iconLevel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_iconLevel2.Location = new System.Drawing.Point(36, 46);
            this.m_iconLevel2.Name = "m_iconLevel2";
            this.m_iconLevel2.Size = new System.Drawing.Size(32, 32);
            this.m_iconLevel2.TabIndex = 12;
            this.m_iconLevel2.TabStop = false;
            // 
            // m_lbMessageText3
            // 
            this.m_lbMessageText3.AutoSize = true;
            this.m_lbMessageText3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lbMessageText3.Location = new System.Drawing.Point(84, 98);
            this.m_lbMessageText3.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lbMessageText3.Name = "m_lbMessageText3";
            this.m_lbMessageText3.Size = new System.Drawing.Size(114, 15);
            this.m_lbMessageText3.TabIndex = 0;
            this.m_lbMessageText3.Text = "m_lbMessageText3";
            // 
            // m_iconLevel4
            // 
            this.m_iconLevel4.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_iconLevel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_iconLevel4.Location = new System.Drawing.Point(36, 135);
            this.m_iconLevel4.Name = "m_iconLevel4";
            this.m_iconLevel4.Size = new System.Drawing.Size(32, 32);
            this.m_iconLevel4.TabIndex = 14;
            this.m_iconLevel4.TabStop = false;
            // 
            // m_lbMessageText4
            // 
            this.m_lbMessageText4.AutoSize = true;
            this.m_lbMessageText4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lbMessageText4.Location = new System.Drawing.Point(84, 135);
            this.m_lbMessageText4.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lbMessageText4.Name = "m_lbMessageText4";
            this.m_lbMessageText4.Size = new System.Drawing.Size(114, 15);
            this.m_lbMessageText4.TabIndex = 13;
            this.m_lbMessageText4.Text = "m_lbMessageText4";
            // 
            // m_iconLevel5
            // 
            this.m_iconLevel5.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_iconLevel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_iconLevel5.Location = new System.Drawing.Point(36, 186);
            this.m_iconLevel5.Name = "m_iconLevel5";
            this.m_iconLevel5.Size = new System.Drawing.Size(32, 32);
            this.m_iconLevel5.TabIndex = 16;
            this.m_iconLevel5.TabStop = false;
            // 
            // m_lbMessageText5
            // 
            this.m_lbMessageText5.AutoSize = true;
            this.m_lbMessageText5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lbMessageText5.Location = new System.Drawing.Point(84, 186);
            this.m_lbMessageText5.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lbMessageText5.Name = "m_lbMessageText5";
            this.m_lbMessageText5.Size = new System.Drawing.Size(114, 15);
            this.m_lbMessageText5.TabIndex = 15;
            this.m_lbMessageText5.Text = "m_lbMessageText5";
            // 
            // m_iconLevel6
            // 
            this.m_iconLevel6.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_iconLevel6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_iconLevel6.Location = new System.Drawing.Point(36, 244);
            this.m_iconLevel6.Name = "m_iconLevel6";
            this.m_iconLevel6.Size = new System.Drawing.Size(32, 32);
            this.m_iconLevel6.TabIndex = 18;
            this.m_iconLevel6.TabStop = false;
            // 
            // m_lbMessageText6
            // 
            this.m_lbMessageText6.AutoSize = true;
            this.m_lbMessageText6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_lbMessageText6.Location = new System.Drawing.Point(84, 244);
            this.m_lbMessageText6.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lbMessageText6.Name = "m_lbMessageText6";
            this.m_lbMessageText6.Size = new System.Drawing.Size(114, 15);
            this.m_lbMessageText6.TabIndex = 17;
            this.m_lbMessageText6.Text = "m_lbMessageText6";
            // 
            // m_iconLevel61
            // 
            this.m_iconLevel61.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_ProgressFinite;
            this.m_iconLevel61.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_iconLevel61.Location = new System.Drawing.Point(204, 244);
            this.m_iconLevel61.Name = "m_iconLevel61";
            this.m_iconLevel61.Size = new System.Drawing.Size(48, 48);
            this.m_iconLevel61.TabIndex = 19;
            this.m_iconLevel61.TabStop = false;
            // 
            // CheckPrerequisites
            // 
            this.Name = "CheckPrerequisites";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconLevel61)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
