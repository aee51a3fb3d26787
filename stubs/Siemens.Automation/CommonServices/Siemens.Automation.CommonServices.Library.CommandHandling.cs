// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library.CommandHandling (outside host).
namespace Siemens.Automation.CommonServices.Library.CommandHandling
{
    public partial class ByRefCreateTypePredefinedValuesCommandData { }
}
