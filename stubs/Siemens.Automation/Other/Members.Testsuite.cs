// Stand-in for the engineering platform's Openness services (outside host): the view working context the Openness
// commands of an add-in open their views and loggers in ("Siemens.Automation.Openness.Services.ViewWorkingContext",
// a DLC of the application's working context); here that working context itself.
namespace Siemens.Automation.Openness.Services
{
    public class ViewWorkingContextProvider : CommonServices.ServiceDlc, Basics.IWorkingContextProvider
    {
    }
}
