/*
 * Offers connecting a block pin or chart interface to a chart. UpdateCommandUI wraps the selected
 * object according to its type id. It enables the entry for connectable inputs that have no source
 * and are not published, and for any connectable output. Execute creates a
 * "FunctionCharts.Editor.ConnectToChart" command that carries the original selection and runs it
 * directly on the focused component.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Bico;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.DomainObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    class ConnectToPinExecutor : NoTamperCommandExecutor
    {
        /// <summary>
        /// Type ids checked against the selected domain object; any other type leaves
        /// connectableObject null and the entry untouched.
        /// </summary>
        private const int BlockPinTypeId = 27;
        private const int ChartInterfaceTypeId = 23;

        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI, IDomainObject domainObject)
        {
            IConnectableObject connectableObject = null;
            if (DomainObjectTools.IsTypeOf(domainObject, BlockPinTypeId))
            {
                connectableObject = new UBlockPin(domainObject);
            }
            else if (DomainObjectTools.IsTypeOf(domainObject, ChartInterfaceTypeId))
            {
                connectableObject = new UChartInterface(domainObject);
            }

            if (connectableObject != null)
            {
                if (connectableObject.IsConnectable)
                {
                    // Example: an input already fed by a source, or a published input, is not
                    // enabled, whereas an output qualifies whether connected or not. Only Enabled
                    // = true is written here; this method never sets it to false.
                    if ((connectableObject.IsInput && !connectableObject.IsConnectedToSource && !connectableObject.IsPublished) || connectableObject.IsOutput)
                    {
                        updateUI.Enabled = true;
                    }
                }
            }
            // Without this, the context menu would close.
            return true;
        }

        public override CommandResult Execute(ICommand command)
        {
            Argument.VerifyNotNull(command, "command");

            var commandResult = command.CommandResult;
            var workingContext = command.WorkingContext;

            // The focused component is looked up when the command executes. That component runs
            // the forwarded command; the command processor only creates it.
            var commandRouter = (ICommandRouter)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter");
            var target = commandRouter.FocusedComponent as ICommandTarget;

            var commandProcessor = Utilities.LoadCommandProcessor(workingContext);
            var forwardableCommand = commandProcessor.CreateCommand("FunctionCharts.Editor.ConnectToChart");
            forwardableCommand.CommandObjects = command.CommandObjects;
            forwardableCommand.CommandResult = commandResult;
            forwardableCommand.Arguments = command.Arguments;
            forwardableCommand.ContextObject = command.ContextObject;
            // The forwarded command carries no CommandTarget of its own. Its result replaces the
            // result object taken from the incoming command.
            commandResult = target.Execute(forwardableCommand);
            return commandResult;
        }
    }
}
