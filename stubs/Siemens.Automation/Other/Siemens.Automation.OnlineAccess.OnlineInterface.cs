// Stand-in for the engineering platform's Siemens.Automation.OnlineAccess.OnlineInterface (outside host).
namespace Siemens.Automation.OnlineAccess.OnlineInterface
{
    public partial interface IConnection { }
    public partial interface IOamNode { }
    public partial interface IOnlineAccessPath { }
}
