using System.Windows.Forms;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers
{
    /// <summary>
    /// defines IFileDialog Interface extending properties of SaveFileDialog
    /// </summary>
    public class SaveFileDialogWrapper : IFileDialog
    {
        #region Variables

        /// <summary>
        /// SaveFileDialog
        /// </summary>
        private readonly SaveFileDialog m_Dialog;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a warning if the user specifies a file name that does not exist.
        /// </summary>
        public bool CheckFileExists
        {
            // Forwards to the wrapped dialog in the same way as the open wrapper, so both can be
            // used interchangeably through IFileDialog.
            get { return m_Dialog.CheckFileExists; }
            set { m_Dialog.CheckFileExists = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a warning if the user specifies a path that does not exist
        /// </summary>
        public bool CheckPathExists
        {
            get { return m_Dialog.CheckPathExists; }
            set { m_Dialog.CheckPathExists = value; }
        }

        /// <summary>
        /// Gets or sets the default file name extension
        /// </summary>
        public string DefaultExt
        {
            get { return m_Dialog.DefaultExt; }
            set { m_Dialog.DefaultExt = value; }
        }

        /// <summary>
        /// Gets or sets a string containing the file name select by the user
        /// </summary>
        public string FileName
        {
            get { return m_Dialog.FileName; }
            set { m_Dialog.FileName = value; }
        }

        /// <summary>
        /// Gets or sets the current file name filter string, which determines the choices that appear in the "Files of type" box in the dialog box
        /// </summary>
        public string Filter
        {
            get { return m_Dialog.Filter; }
            set { m_Dialog.Filter = value; }
        }

        /// <summary>
        /// Gets or sets the index of the filter currently selected in the file dialog box
        /// </summary>
        public int FilterIndex
        {
            get { return m_Dialog.FilterIndex; }
            set { m_Dialog.FilterIndex = value; }
        }

        /// <summary>
        /// Gets or sets the initial directory that is displayed by a file dialog box
        /// </summary>
        public string InitialDirectory
        {
            get { return m_Dialog.InitialDirectory; }
            set { m_Dialog.InitialDirectory = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Save As dialog box displays a warning if the user specifies the name of a file that already exists
        /// </summary>
        public bool OverwritePrompt
        {
            // Unlike the open wrapper, this is supported here. When true, the user is asked before
            // an existing file is replaced.
            get { return m_Dialog.OverwritePrompt; }
            set { m_Dialog.OverwritePrompt = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box restores the current directory before closing.
        /// </summary>
        public bool RestoreDirectory
        {
            get { return m_Dialog.RestoreDirectory; }
            set { m_Dialog.RestoreDirectory = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether multiple selection is requested.
        /// </summary>
        public bool MultiSelect { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor to create SaveFileDialogWrapper instance
        /// </summary>
        /// <param name="dialog">SaveFileDialog</param>
        public SaveFileDialogWrapper(SaveFileDialog dialog)
        {
            // No null check is made, so a null dialog fails on the first property access.
            m_Dialog = dialog;
        }
        #endregion

        /// <summary>
        /// Gets FileNames
        /// </summary>
        public string[] FileNames
        {
            get
            {
                // Always null, and MultiSelect is a plain stored flag the dialog never sees.
                // Callers must read FileName for the chosen path.
                return null;
            }
        }

        #region Methods

        /// <summary>
        /// Runs a common file save dialog
        /// </summary>
        /// <returns>DialogResult</returns>
        public DialogResult ShowDialog()
        {
            // Modal; returns OK only when a file name was confirmed, and FileName is read
            // afterwards.
            return m_Dialog.ShowDialog();
        }

        #endregion Methods
    }
}
