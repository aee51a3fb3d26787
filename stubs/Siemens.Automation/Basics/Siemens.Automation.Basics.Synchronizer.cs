// Stand-in for the engineering platform's Siemens.Automation.Basics.Synchronizer (outside host).
namespace Siemens.Automation.Basics.Synchronizer
{
    public partial interface ISynchronizer { }
}
