/*
 * Shows a log panel with two text labels above two buttons: one opens the log in Notepad and one
 * opens the log's folder in Explorer. Callers set the label and button texts and the two file
 * paths through properties, then call AlignControls to restack the controls after new texts change
 * the label heights. Both click handlers read the paths stored at the time of the click and start
 * the external program through ReadmeManager.LaunchAppAsDesktopUser. They discard any exception,
 * so a failed launch shows no message and does not stop the setup.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prop;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    public partial class Log : UserControl
    {
        #region Contruction
        public Log()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stacks the controls top-down with 6 px gaps and sets Height to the bottom of the last
        /// control placed vertically; a control no longer in Controls has index -1 and is skipped.
        /// Example with both labels 13 px high: the upper label goes to (0,0), the lower to (0,19),
        /// ShowLog to (0,38) and OpenLogDir to (225,38), since ShowLog is 219 wide, giving Height =
        /// 38 + 24 = 62.
        /// </summary>
        public void AlignControls()
        {
            int nNewLogHeight = 0;
            int nY = 0;
            int nX = 0;

            int nIndexLabelUpper  = Controls.IndexOf(m_lblTextUpper);
            int nIndexLabelLower  = Controls.IndexOf(m_lblTextLower);
            int nIndexBtnShowLog  = Controls.IndexOf(m_btnShowLog);
            int nIndexBtnLogDir   = Controls.IndexOf(m_btnOpenLogDir);

            //TextUpper
            if (nIndexLabelUpper > -1)
            {
                nX = 0;
                nY = 0;

                Controls[nIndexLabelUpper].Location = new System.Drawing.Point(nX, nY);
                nY = nY + Controls[nIndexLabelUpper].Height + 6;

                // Subtracting the gap again makes the height end at the label's bottom edge, while
                // nY keeps the gap for the next control.
                nNewLogHeight = nY - 6;
            }

            //TextLower
            if (nIndexLabelLower > -1)
            {
                Controls[nIndexLabelLower].Location = new System.Drawing.Point(nX, nY);
                nY = nY + Controls[nIndexLabelLower].Height + 6;

                nNewLogHeight = nY - 6;
            }

            //Button ShowLog
            if (nIndexBtnShowLog > -1)
            {
                Controls[nIndexBtnShowLog].Location = new System.Drawing.Point(nX, nY);
                // Only X advances here, so OpenLogDir sits on the same row, to the right of
                // ShowLog.
                nX = nX + Controls[nIndexBtnShowLog].Width + 6;

                nNewLogHeight = nY + Controls[nIndexBtnShowLog].Height;
            }

            //Button OpenLogDir
            if (nIndexBtnLogDir > -1)
            {
                Controls[nIndexBtnLogDir].Location = new System.Drawing.Point(nX, nY);
            }

            //Update the Log-Control height
            Height = nNewLogHeight;

            Update();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Both paths stay empty until set, and each click handler does nothing while the path it
        /// needs is empty.
        /// </summary>
        private string m_strLogFile = "";
        private string m_strLogSummaryFile = "";

        public string TextUpper
        {
            set { m_lblTextUpper.Text = value; }
            get { return m_lblTextUpper.Text; }
        }

        public string TextLower
        {
            set { m_lblTextLower.Text = value; }
            get { return m_lblTextLower.Text; }
        }

        public string ButtonShowLog
        {
            set { m_btnShowLog.Text = value; }
            get { return m_btnShowLog.Text; }
        }

        public string LogFilePath
        {
            set { m_strLogFile = value; }
            get { return m_strLogFile; }
        }

        public string LogSummaryFilePath
        {
            set { m_strLogSummaryFile = value; }
            get { return m_strLogSummaryFile; }
        }

        public string ButtonOpenDir
        {
            set { m_btnOpenLogDir.Text = value; }
            get { return m_btnOpenLogDir.Text; }
        }

        #endregion

        #region Events and EventHandlers

        private void m_btnShowLog_Click(object sender, EventArgs e)
        {
            try
            {
                String LogFile = m_strLogSummaryFile;
                // for compatibility, if no summary file present, show the original file
                if (string.IsNullOrEmpty(LogFile))
                {
                    LogFile = m_strLogFile;
                }
                if (!string.IsNullOrEmpty(LogFile))
                {
                    // Notepad is taken from the system folder, and both the program and the file
                    // are quoted; quote characters are stripped from the path so it cannot end the
                    // quoted argument early.
                    String strNotepad = System.IO.Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.System), "notepad.exe");
                    PROCESS_INFORMATION processInfo = new PROCESS_INFORMATION();
                    //NOTE: We do not save the Process Handle. If some order is implemented to kill the setup, we 
                    //      wont kill the notepad.exe-process
                    ReadmeManager.LaunchAppAsDesktopUser(null, "\"" + strNotepad + "\" \"" + LogFile.Replace("\"", "") + "\"", 
                        null, false, false, out processInfo);
                }
            }
            catch (Exception)
            {
            }        
        }

        private void m_btnOpenLogDir_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the full log path is used here, never the summary path; the folder comes
                // from FileInfo.DirectoryName, which works from the path string alone.
                if (!string.IsNullOrEmpty(m_strLogFile))
                {
                    FileInfo fi = new FileInfo(m_strLogFile);
                    string strDirName = fi.DirectoryName;
                    string strExplorerPath =
                      Installer.GlobalProperties[WellKnownProperty.WindowsFolder.FriendlyName].Value;

                    // The Windows folder property may lack a trailing backslash; one is added so
                    // that explorer.exe is joined as a file name inside that folder.
                    if (!strExplorerPath.EndsWith("\\"))
                        strExplorerPath += "\\";

                    strExplorerPath += "explorer.exe";

                    PROCESS_INFORMATION processInfo = new PROCESS_INFORMATION();
                    //NOTE: We do not save the Process Handle. If some order is implemented to kill the setup, we 
                    //      wont kill the Explorer.exe-process
                    ReadmeManager.LaunchAppAsDesktopUser(strExplorerPath, "/c \"" + strDirName.Replace("\"", "") + "\"",
                        null, false, false, out processInfo);
                }
            }
            catch (Exception)
            {
            }            
        }

        #endregion
    }
}
