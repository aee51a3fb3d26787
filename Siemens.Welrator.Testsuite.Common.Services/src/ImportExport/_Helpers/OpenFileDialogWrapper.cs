using System.Windows.Forms;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers
{
    /// <summary>
    /// defines IFileDialog Interface extending properties of OpenFileDialog
    /// </summary>
    public class OpenFileDialogWrapper : IFileDialog
    {
        #region Variables

        /// <summary>
        /// OpenFileDialog
        /// </summary>
        private readonly OpenFileDialog m_Dialog;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a warning if the user specifies a file name that does not exist.
        /// </summary>
        public bool CheckFileExists
        {
            // The properties forward to the wrapped dialog, so values set before ShowDialog take
            // effect and the results are read back after it returns.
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
            // OverwritePrompt exists only on SaveFileDialog. Code that works through IFileDialog
            // must not touch it for an open dialog, because both accessors throw
            // NotSupportedException.
            get { throw new System.NotSupportedException("Not supported on OpenFileDialog"); }
            set { throw new System.NotSupportedException("Not supported on OpenFileDialog"); }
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
        /// Gets or sets a value indicating whether the dialog box allows multiple files to be selected.
        /// </summary>
        public bool MultiSelect
        {
            // The interface spells it MultiSelect, while the Windows Forms property is
            // Multiselect.
            get { return m_Dialog.Multiselect; }
            set { m_Dialog.Multiselect = value; }
        }

        /// <summary>
        /// Gets filenames from OpenFileDialog object
        /// </summary>
        public string[] FileNames
        {
            // Holds the selection after ShowDialog returns OK. With MultiSelect off it holds at
            // most one path.
            get { return m_Dialog.FileNames; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor to create OpenFileDialogWrapper instance
        /// </summary>
        /// <param name="dialog">OpenFileDialog</param>
        public OpenFileDialogWrapper(OpenFileDialog dialog)
        {
            // No null check is made, so a null dialog fails on the first property access.
            m_Dialog = dialog;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs a common file open dialog
        /// </summary>
        /// <returns>DialogResult</returns>
        public DialogResult ShowDialog()
        {
            // Modal: blocks until the user closes the dialog, and returns OK only when a file was
            // confirmed.
            return m_Dialog.ShowDialog();
        }

        #endregion Methods
    }
}
