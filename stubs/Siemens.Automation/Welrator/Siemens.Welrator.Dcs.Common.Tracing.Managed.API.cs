// Stand-in for the engineering platform's Siemens.Welrator.Dcs.Common.Tracing.Managed.API (outside host).
namespace Siemens.Welrator.Dcs.Common.Tracing.Managed.API
{
    public partial class EsLogClient { }
    public partial interface ITrace { }
    public enum Severity { Call, Debug, Error, Fatal, Info, Verbose, Warning }
    public static partial class TraceManager { }
}
