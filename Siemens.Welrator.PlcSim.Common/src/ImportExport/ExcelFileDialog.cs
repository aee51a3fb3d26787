/*
 * Shows the Windows Forms save and open dialogs, limited to .xlsx files, with localized titles and
 * a localized filter text. The texts are loaded once, when the singleton is built. Each method
 * returns true with the chosen path, or false with an empty string when the user does not confirm
 * with OK.
 */
using Siemens.Welrator.PlcSim.Common.Resources;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.ImportExport
{
    public class ExcelFileDialog
    {
        /// <summary>
        /// Loaded once in the constructor, so a later change of UI language does not reach these
        /// texts.
        /// </summary>
        private readonly MultiLanguageString SaveFileDialogTitle;
        private readonly MultiLanguageString OpenFileDialogTitle;
        private readonly MultiLanguageString FilterDescription;
        private const string FilterPattern = "*.xlsx";

        public ExcelFileDialog()
        {
            this.RegisterSingleton();
            SaveFileDialogTitle = MultiLanguage.Load(() => Resource.ID_Export_to_Excel);
            OpenFileDialogTitle = MultiLanguage.Load(() => Resource.ID_Import_from_Excel);
            FilterDescription = MultiLanguage.Load(() => Resource.ID_Excel_file_dialog_filter_description);
        }

        public bool ShowSaveFileDialog(out string fileName)
        {
            var dlg = new System.Windows.Forms.SaveFileDialog
            {
                Filter = $"{FilterDescription} ({FilterPattern})|{FilterPattern}",
                Title = SaveFileDialogTitle.ToString(),
                CheckPathExists = true,
                RestoreDirectory = true
            };

            // Cancel or closing the window lands here. Callers get false and "" rather than null.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                fileName = "";
                return false;
            }

            fileName = dlg.FileName;
            return true;
        }

        public bool ShowOpenFileDialog(out string fileName)
        {
            var dlg = new System.Windows.Forms.OpenFileDialog
            {
                Filter = $"{FilterDescription} ({FilterPattern})|{FilterPattern}",
                Title = OpenFileDialogTitle.ToString(),
                CheckFileExists = true,
                CheckPathExists = true,
                RestoreDirectory = true
            };

            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                fileName = "";
                return false;
            }

            fileName = dlg.FileName;
            return true;
        }
    }
}
