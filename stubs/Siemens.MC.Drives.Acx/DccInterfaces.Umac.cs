// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Umac (user rights on drives).
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Umac
{
    public interface IDccPrivilegeChecker
    {
        /// <summary>Whether the current user may configure drives; null when unknown.</summary>
        bool? IsCurrentUserInRoleConfigureDrive();
    }
}
