// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Printing.Content (outside host).
namespace Siemens.Automation.CommonServices.Printing.Content
{
    public partial class ClientSubsection { }
    public partial interface IClientContentDocument { }
}
