// Stand-in for the engineering platform's Siemens.Automation.Basics.IdleDelayService (outside host).
namespace Siemens.Automation.Basics.IdleDelayService
{
    public partial interface IIdleDelayService { }
}
