// Stand-in for the engineering platform's Siemens.Automation.ProjectManager (outside host).
namespace Siemens.Automation.ProjectManager
{
    public partial interface ITiaProject { }
    public partial interface ITiaProjectManager { }
    public partial class TiaProjectEventArgs : System.EventArgs { }
}
