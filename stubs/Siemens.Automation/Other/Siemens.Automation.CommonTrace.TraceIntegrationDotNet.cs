// Stand-in for the engineering platform's Siemens.Automation.CommonTrace.TraceIntegrationDotNet (outside host).
namespace Siemens.Automation.CommonTrace.TraceIntegrationDotNet
{
    public partial interface ITrace { }
    public partial class TraceManager { }
}
