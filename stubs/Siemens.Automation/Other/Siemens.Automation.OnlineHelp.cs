// Stand-in for the engineering platform's Siemens.Automation.OnlineHelp (outside host).
namespace Siemens.Automation.OnlineHelp
{
    public partial interface ITipInfoProvider : System.IDisposable { }
    public partial class TipInfo { }
    public static partial class TipInfoProviderFactory { }
}
