// Stand-in for the engineering platform's Siemens.Automation.UserProjectManagement.BL.PrimaryProject (outside host).
namespace Siemens.Automation.UserProjectManagement.BL.PrimaryProject
{
    public partial interface IPrimaryProjectManager { }
}
