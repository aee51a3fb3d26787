using System;
using System.Windows.Forms;
using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public partial class DialogSearchDir : Form
    {
        #region Fields

        private int m_nInstDirMax = -1;
        private System.Windows.Forms.TreeNode m_ActiveNode;
        private Siemens.Automation.Setup.Sia.Gui.DialogNewDir m_dialogNewDir;
        private string m_NewDirName; 

        protected Environ.Ressources m_Resources = Environ.Ressources.GetInstance();
        private string m_strInstallDir_TooLongTitle = "";
        private string m_strInstallDir_TooLongMessage = "";
        private bool m_ShowAllDrives = true;
        private bool m_ShowOnlyRootDirectory;
        private string m_ShowDirectory;
        private string m_ReturnValue;

        #endregion

        #region Konstruktor
        public DialogSearchDir()
            : base()
        {
            //This call is required by the designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call

            //Aufruf Cancel Initialisierung
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            this.ControlTreeviewFolder1.SelectionChanged += new Siemens.Automation.Setup.Sia.Gui.Controls.ControlTreeviewFolder.SelectionChangedEventHandler(this.ControlTreeviewFolder1_SelectionChanged);
            
            this.Load += new System.EventHandler(this.DialogSearchDir_Load);
           
            this.NewFolder.Click += new System.EventHandler(this.NewFolder_Click);
            this.OK.Click += new System.EventHandler(this.OK_Click);
        }
#endregion

        #region ApplyResources

        /// <summary>
        /// Applies the resources.
        /// </summary>
        /// <param name="oResources">The o resources.</param>
        public void ApplyResources(Environ.Ressources oResources)
        {
            this.Font = oResources.GetFontInformation().ContentFont;
            this.ControlTreeviewFolder1.ApplyResources(oResources);

            if (this.m_dialogNewDir != null)
            {
                this.m_dialogNewDir.ApplyResources(oResources);
            }

            m_strInstallDir_TooLongMessage = oResources.GetRessource(Environ.Ressources.RessourceID.InstallDir_TooLongMessage);
            m_strInstallDir_TooLongTitle = oResources.GetRessource(Environ.Ressources.RessourceID.InstallDir_TooLongTitle);


            this.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_Title);
            Title2.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_Title2);
            TitleFolder.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_Folder);
            NewFolder.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_NewFolder);

            OK.Text = oResources.GetRessource(Environ.Ressources.RessourceID.ButtonOK);
            Cancel.Text = oResources.GetRessource(Environ.Ressources.RessourceID.Button_Cancel);
        }
        #endregion


        #region FormEvents

        /// <summary>
        /// Handles the Click event of the Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogSearchDir", "Cancel_Click");
            }
        }
        #endregion


        public bool ShowAllLocalDrives
        {
            set 
            {
                m_ShowAllDrives = value;
            }
        }


        public string ShowDirectory
        {
            get { return m_ShowDirectory; }
            set { m_ShowDirectory = value; }
        }


        public bool ShowOnlyRootDirectory
        {
            set
            {
                m_ShowOnlyRootDirectory = value;
            }
        }

        #region Treeview Event
        public delegate void ReturnDirEventHandler(string DirValue);

        public event ReturnDirEventHandler ReturnDir;

        private void ControlTreeviewFolder1_SelectionChanged(System.Windows.Forms.TreeNode ActiveNode, string SelectedNode, string FullPath)
        {
            try
            {
                this.TextBox1.Text = SelectedNode;
                m_ReturnValue = FullPath;
                m_ActiveNode = ActiveNode;
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogSearchDir", "ControlTreeviewFolder1_SelectionChanged");
            }
        }
        #endregion
        #region NewDir Event
        private void DialogSearchDir_Load(object sender, EventArgs e)
        {
            try
            {
                if (this.m_ShowAllDrives)
                {
                    ControlTreeviewFolder1.ShowAllLocalDrives();
                }
                if (!string.IsNullOrEmpty(this.m_ShowDirectory))
                {
                    ControlTreeviewFolder1.ShowDir = this.m_ShowDirectory;
                }
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogSearchDir", "DialogSearchDir_Load");
            }
        }

        /// <summary>
        /// Handles the Click event of the NewFolder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NewFolder_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNodeDirectoryVirtual oNewNode = null;

                this.m_dialogNewDir = new DialogNewDir(this.ReturnedDirectory);
                this.m_dialogNewDir.ApplyResources(m_Resources);
                this.m_dialogNewDir.ReturnDirName += new DialogNewDir.ReturnDirNameEventHandler(m_dialogNewDir_ReturnDirName);

                if (this.m_dialogNewDir.ShowDialog() == DialogResult.OK)
                {
                    oNewNode = new TreeNodeDirectoryVirtual();
                    oNewNode.Text = m_NewDirName;

                    m_ActiveNode.Nodes.Add(oNewNode);

                    if (!this.m_ActiveNode.IsExpanded)
                    {
                        this.m_ActiveNode.Expand();
                    }
                    this.ControlTreeviewFolder1.TreeView1.SelectedNode = oNewNode;

                }

                this.m_dialogNewDir.Close();

            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogSearchDir", "NewFolder_Click");
            }
        }

        private void m_dialogNewDir_ReturnDirName(string DirName)
        {
            m_NewDirName = DirName;
        }
        #endregion


        #region OK Button
        /// <summary>
        /// Handles the Click event of the OK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(ReturnedDirectory) && ValidateInstDir(ReturnedDirectory, true))
                {
                    DialogResult = DialogResult.OK;
                    if (ReturnDir != null)
                    {
                        ReturnDir(ReturnedDirectory);
                    }
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogSearchDir", "OK_Click");
            }
        }

        /// <summary>
        /// Validates the inst dir.
        /// </summary>
        /// <param name="strInstallPath">The STR install path.</param>
        /// <returns></returns>
        private bool ValidateInstDir(string strInstallPath, bool bShowWarning)
        {
            bool bRet = false;

            if (!string.IsNullOrEmpty(strInstallPath))
            {
                if (strInstallPath.Length > InstDirMax)
                {
                    if (bShowWarning)
                    {
                        MessageBox.Show(string.Format(m_strInstallDir_TooLongMessage, strInstallPath, InstDirMax.ToString()), m_strInstallDir_TooLongTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    bRet = true;
                }
            }

            return bRet;
        }


        #endregion

        #region Properties

        public int InstDirMax
        {
            get { return m_nInstDirMax; }
            set { m_nInstDirMax = value; }
        }

        public string ReturnedDirectory
        {
            get
            {
                return this.m_ReturnValue;
            }
        }
        #endregion
    }
}
