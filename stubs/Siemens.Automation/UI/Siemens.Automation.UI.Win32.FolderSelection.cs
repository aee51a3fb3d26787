// Stand-in for the engineering platform's Siemens.Automation.UI.Win32.FolderSelection (outside host).
namespace Siemens.Automation.UI.Win32.FolderSelection
{
    public partial class FolderSelectionDialog : System.IDisposable { public void Dispose() { } }
}
