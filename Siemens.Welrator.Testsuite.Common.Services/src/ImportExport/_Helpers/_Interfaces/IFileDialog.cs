using System.Windows.Forms;

namespace Siemens.Welrator.Testsuite.Common.Services.ImportExport._Helpers._Interfaces
{
    /// <summary>
    /// Maps the common properties for the open/save file dialog from IO
    /// </summary>
    public interface IFileDialog 
    {
        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a warning if the user specifies a file name that does not exist.
        /// </summary>
        bool CheckFileExists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a warning if the user specifies a path that does not exist
        /// </summary>
        bool CheckPathExists { get; set; }

        /// <summary>
        /// Gets or sets the default file name extension
        /// </summary>
        string DefaultExt { get; set; }

        /// <summary>
        /// Gets or sets a string containing the file name select by the user
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets the current file name filter string, which determines the choices that appear in the "Files of type" box in the dialog box
        /// </summary>
        string Filter { get; set; }

        /// <summary>
        /// Gets or sets the index of the filter currently selected in the file dialog box
        /// </summary>
        int FilterIndex { get; set; }

        /// <summary>
        /// Gets or sets the initial directory that is displayed by a file dialog box
        /// </summary>
        string InitialDirectory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Save As dialog box displays a warning if the user specifies the name of a file that already exists
        /// </summary>
        bool OverwritePrompt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box restores the current directory before closing.
        /// </summary>
        bool RestoreDirectory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box allows multiselect.
        /// </summary>
        bool MultiSelect { get; set; }

        /// <summary>
        /// Gets all the selected file name
        /// </summary>
        string[] FileNames { get; }

        /// <summary>
        /// Shows the standard file dialog
        /// </summary>
        /// <returns>OK (Yes) or Cancel (No) result of the user</returns>
        DialogResult ShowDialog();
    }
}
