// Stand-in for the engineering platform's Siemens.Automation.Basics.PackagingService (outside host).
namespace Siemens.Automation.Basics.PackagingService
{
    public partial interface IPackagingService : System.IDisposable { }
}
