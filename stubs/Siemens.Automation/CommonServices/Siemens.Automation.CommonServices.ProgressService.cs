// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ProgressService (outside host).
namespace Siemens.Automation.CommonServices.ProgressService
{
    public partial class BeginCascadedProgressParameters { }
    public partial class BeginProgressParameters { }
    public partial interface IBatchProgress { }
    public partial interface IProgress : System.IDisposable { }
    public partial interface IProgressService { }
    public partial class ProgressPhase { }
    public static partial class ProgressServiceAccess { }
    public enum ProgressType { Determinate, Determined, Indeterminate, Marquee, NormalTimerHidden, PT_Finite, PT_Infinite, Percent, Value }
    public partial class UpdateParameters { }
}
