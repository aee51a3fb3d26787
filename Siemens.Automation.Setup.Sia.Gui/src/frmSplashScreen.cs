using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar;
using Siemens.Automation.Setup.Sia.Gui.Helper;

using Siemens.Automation.Setup.Core;

using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using Siemens.Automation.Setup.Sia.Engine.Param;


namespace Siemens.Automation.Setup.Sia.Gui
{
    public partial class frmSplashScreen : frmBase
    {
        /// <summary>
        /// Set by ApplySkin. EnvironmentAnalyseProgress reads it, so ApplySkin must run before
        /// progress events arrive.
        /// </summary>
        private Ressources m_oResources = null;
        /// <summary>
        /// Only EnvironmentAnalyseCompleted sets this. Until then every close request, including
        /// the user's, is cancelled.
        /// </summary>
        private bool m_bAllowClose = false;

     
        public frmSplashScreen()
        {
            InitializeComponent();
        }
        

        /// <summary>
        /// Is called, when the environment analysis is completed
        /// </summary>
        /// <param name="sender">The object who raised the event</param>
        /// <param name="e">Details about the result of the operation</param>
        public void EnvironmentAnalyseCompleted(object sender, OperationCompletedEventArgs<Engine.Environ.AnalyserCompletedResult> e)
        {
            // Closes whatever the outcome; error and cancel are not inspected here.
            m_bAllowClose = true;
            Close();
        }

        /// <summary>
        /// Is called, when the environment analysis is progressing
        /// </summary>
        /// <param name="sender">The object who raised the event</param>
        /// <param name="e">Details about the progress of the analysis</param>
        public void EnvironmentAnalyseProgress(object sender, OperationProgressEventArgs e)
        {
            m_lblProgress.Text = m_oResources.GetRessource(Ressources.RessourceID.Splash_Init) + " " + e.Progress.ToString() + "%";

            if (Windows7Taskbar.Windows7OrGreater)
            {
                IntPtr handle = Handle;

                Windows7Taskbar.SetProgressState(handle, ThumbnailProgressState.Normal);
                Windows7Taskbar.SetProgressValue(handle, (ulong)e.Progress, 100);
            }
        }

        /// <summary>
        /// Wendet die übergebenen Ressourcen auf den Dialog an
        /// </summary>
        /// <param name="oResources">Ressourcen, die angewendet werden sollen</param>
        internal void ApplySkin(Ressources oResources)
        {
            Debug.Assert(oResources != null, "outResources must not be NULL");
            m_oResources = oResources;

            // Get font information from skins
            FontInformation fonts = oResources.GetFontInformation();
            if (fonts != null)
            {
                // The labels take the skin's content font, shrunk by 1 and 2 pixels. Without skin
                // fonts the designer fonts stay.
                m_lblProgress.Font = new Font(fonts.ContentFont.FontFamily, fonts.ContentFont.Size - 1, fonts.ContentFont.Style, GraphicsUnit.Pixel);
                m_lblCopyright.Font = new Font(fonts.ContentFont.FontFamily, fonts.ContentFont.Size - 2, fonts.ContentFont.Style, GraphicsUnit.Pixel);
            }


            // Removes the designer placeholder text until the first progress event.
            m_lblProgress.Text = "";

            // Apply pictures and icons
            BackgroundImage = oResources.GetCachedImage(Ressources.PICTURES.PictureSplash);
            Text = Installer.SetupCaption;

            // Use a parameter for the copyright string: (FRMSAGA-49)
            string tmpCopyrightStr = String.Empty;
            if (Installer.IsInitialized &&
                (Installer.Parameterization != null) &&
                (Installer.Parameterization.SiaIniInstance != null)
                )
            {
                tmpCopyrightStr =
                    Installer.Parameterization.SiaIniInstance.ReadSectionValue<string>(SiaIni.Definition.General.Copyright, String.Empty);
            }
         
            if (String.IsNullOrEmpty(tmpCopyrightStr))
            {
                tmpCopyrightStr =
                    oResources.GetRessource(Ressources.RessourceID.Copyright);
            }

            m_lblCopyright.Text = tmpCopyrightStr;

            Icon AppIcon = oResources.GetARPIcon();
            // The icon is replaced only when the skin supplies a different one.
            if ((AppIcon != null) && (AppIcon != Icon))
                Icon = AppIcon;

            // Seite neu darstellen
            Refresh();
        }


        private void frmSplashScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_bAllowClose)
            {
                e.Cancel = true;
            }
        }
    }
}
