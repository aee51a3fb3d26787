// Stand-in for the engineering platform's Siemens.Automation.TiaAdminLauncher (outside host).
namespace Siemens.Automation.TiaAdminLauncher
{
    public partial class GetSoftwareUpdater { }
    public partial interface ISoftwareUpdater { }
    public static partial class TiaAdminLauncher { }
}
