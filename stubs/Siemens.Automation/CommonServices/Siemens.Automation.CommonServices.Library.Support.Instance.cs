// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library.Support.Instance (outside host).
namespace Siemens.Automation.CommonServices.Library.Support.Instance
{
    public partial class ByRefInstance { }
    public partial interface IByRefInstanceSupportProvider { }
    public partial interface IInstanceSupportProvider { }
    public partial class InstanceSupportProviderBase { }
}
