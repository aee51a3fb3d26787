// Stand-in for the engineering platform's routing of a copy (Siemens.Automation.CommonServices, outside host): objects
// that the focused view shows as rows of its domain grid are copied by that grid (its rows and their text).
using System;
using System.Linq;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    public partial class StandardClipboardService
    {
        private static bool FocusedGridTakes(ICommand command)
        {
            var router = command.WorkingContext?.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter") as CommandRouter;
            return command.CommandObjects.Cast<object>().All(o => Service<DomainServices.IDomainGridObject>(o) != null)
                && ((router?.FocusedComponent as IServiceProvider)?.GetService(typeof(ICommandTarget)) as ICommandTarget)?.IsResponsible(command) == true;
        }
    }
}
