// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Basics.Utilities.Networks (outside host): the network addresses of a configuration object.
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.HwConfiguration.Basics.Utilities.Networks
{
    public partial class IPAddress
    {
        public IPAddress(IConfigBase config) { AsString = config?.GetValue("IPAddress") as string ?? string.Empty; }
        public string AsString { get; }
    }

    public partial class IPSubnetMask
    {
        public IPSubnetMask(IConfigBase config) { AsString = config?.GetValue("SubnetMask") as string ?? string.Empty; }
        public string AsString { get; }
    }

    public partial class IPDefaultRouterAddress
    {
        public IPDefaultRouterAddress(IConfigBase config) { AsString = config?.GetValue("DefaultRouterAddress") as string ?? string.Empty; }
        public string AsString { get; }
    }
}
