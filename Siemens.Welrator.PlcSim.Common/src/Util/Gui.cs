using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    /// <summary>
    /// The platform's main window, which owns the add-in's dialogs.
    /// </summary>
    public static class Gui
    {
        public static IWin32Window PEMainWindow()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault();
        }

        public static bool IsMainWindowMinimized()
        {
            return PEMainWindow() is Form main && main.WindowState == FormWindowState.Minimized;
        }
    }

    public static class FileDialogHelper
    {
        /// <summary>
        /// Lets the user pick a trace recording (*.ttrecx, *.ttrec) to import: its path and its extension without the dot,
        /// as the callers read and check them; false when the dialog is cancelled.
        /// </summary>
        public static bool ShowTraceImportFileDialog(string title, out string fileName, out string fileExtension)
        {
            using (var dialog = new OpenFileDialog { Title = title, Filter = "Trace (*.ttrecx;*.ttrec)|*.ttrecx;*.ttrec", CheckFileExists = true })
            {
                bool selected = dialog.ShowDialog(Gui.PEMainWindow()) == DialogResult.OK;
                fileName = selected ? dialog.FileName : null;
                fileExtension = selected ? Path.GetExtension(dialog.FileName).TrimStart('.') : null;
                return selected;
            }
        }
    }
}
