// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Services (outside host).
namespace Siemens.Automation.FrameApplication.Services
{
    public partial class DomainCollectionFilter { }
    public partial interface IOAssignment { }
    public partial class SpecialCondition { }
}
