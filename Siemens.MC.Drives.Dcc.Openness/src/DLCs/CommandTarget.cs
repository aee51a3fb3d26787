using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.AccessControl;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Openness.ObjectModel;
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Argument = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument;
using Utilities = Siemens.MC.Drives.Dcc.Openness.Utilities;
using OpennessExceptionFactory = Siemens.MC.Drives.Dcc.Openness.DccExceptions.DccExceptionFactory;
using SinamicsResult = Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResult;

namespace Siemens.MC.Drives.Dcc.Openness.DLCs
{
    /// <summary>
    /// Implementation of the command target for the openness layer. 
    /// </summary>
    internal class CommandTarget : AbstractCommandTargetBase, IFindExtensionDlc
    {
        /// <inheritdoc />
        public override CommandResult Execute(ICommand command)
        {
            // A null command is a caller error and is thrown, not turned into a failed command
            // result.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The blocker check runs before any role or importer sees the command, so a modifying
            // command on an online device is refused before anything is executed. It also sits
            // outside the try block below, so an exception from it is not caught by the
            // RecoverableException handler.
            IEsResult result = CheckGenericBlockers(command);
            if (!result.IsOK)
            {
                // A blocked command returns a result built from the error instead of throwing.
                return Utilities.CreateCommandResult(result, WorkingContext);
            }

            // Starts as Success. A command that matches neither branch below is returned with this
            // value unchanged.
            CommandResult commandResult = new CommandResult(CommandReturnCodes.Success);
            try
            {
                // A role as context object takes precedence. An Openness.ImportDcbLibrary command
                // whose context is a role goes to that role, not to LibraryImportExecutor.
                if (command.ContextObject is RoleBase commandRole)
                {
                    commandResult = commandRole.Execute(command);
                }
                else if (command.CommandID == "Openness.ImportDcbLibrary")
                {
                    commandResult = LibraryImportExecutor.Execute(command);
                }
            }
            catch (RecoverableException recoverableException)
            {
                // Only RecoverableException becomes a Failure result. Any other exception leaves
                // this method.
                commandResult.Exception = recoverableException;
                commandResult.ReturnCode = CommandReturnCodes.Failure;
            }

            return commandResult;
        }

        /// <inheritdoc />
        public override bool IsResponsible(ICommand command)
        {
            Argument.VerifyNotNull(command, "command");

            // The same command IDs (and role commands) are listed in UpdateCommandUI. Keep both lists in step so
            // that every command this target accepts is also shown enabled.
            if (command.CommandID.Equals("Openness.Import")
                || command.CommandID.Equals("Openness.ImportDcbLibrary")
                || command.CommandID.Equals("Common.Delete")
                || command.CommandID.Equals("Common.SetProperty"))
            {
                return true;
            }

            // The commands a role sends on itself (export, run sequence, publish, connect, ...) are its own:
            // Execute hands them to the role.
            return command.ContextObject is RoleBase;
        }

        /// <inheritdoc />
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            Argument.VerifyNotNull(command, "command");
            Argument.VerifyNotNull(updateUi, "updateUi");
            if (command.CommandID.Equals("Openness.Import")
                || command.CommandID.Equals("Openness.ImportDcbLibrary")
                || command.CommandID.Equals("Common.Delete")
                || command.CommandID.Equals("Common.SetProperty")
                || command.ContextObject is RoleBase)
            {
                updateUi.Enabled = true;
                return true;
            }

            // Commands not in the list are shown disabled and reported as not handled.
            updateUi.Enabled = false;
            return false;
        }

        /// <inheritdoc />
        public override TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Every command, whatever its ID, is reported as undoable.
            return TargetUndoBehavior.Undoable;
        }

        /// <summary>
        /// Implementation of command target for the extension framework mechanism. It returns query
        /// results from the business layer. The resulting visual browsable items may differ from the 
        /// business objects they represent - because of disabled filtering mechanisms or other.
        /// </summary>
        /// <param name="parent">The parent object, context-object for the query operation.</param>
        /// <param name="relationName">The relation between the parent and the queried object.</param>
        /// <param name="browsingFilter">Objects may be filtered by different rules.</param>
        /// <param name="attributes">Objects queried depend on user specified attributes.</param>
        /// <param name="support">Extension frame work support used for query forwarding.</param>
        /// <returns>Results of the query operation.</returns>
        public IList<IBrowsable> Find(IBrowsable parent, string relationName, IBrowsingFilter browsingFilter, IDictionary<IAttribute, object> attributes, IFindExtensionSupport support)
        {
            Argument.VerifyNotNull(parent, "parent");
            Argument.VerifyNotNull(relationName, "relationName");
            Argument.VerifyNotNull(browsingFilter, "browsingFilter");
            Argument.VerifyNotNull(attributes, "attributes");
            Argument.VerifyNotNull(support, "support");

            // Only DCC roles answer queries. For any other parent, null is returned rather than an
            // empty list.
            if (parent is IDccRole dccRole)
            {
                // ToList runs the role's query now instead of returning a lazy sequence.
                return dccRole.Find(relationName, attributes).ToList<IBrowsable>();
            }

            return null;
        }

        /// <summary>
        /// Performs some general checks which all commands have to pass, for example,
        /// whether the command would modify an online device.
        /// </summary>
        private static IEsResult CheckGenericBlockers(ICommand command)
        {
            IEsResult result = SinamicsResult.Ok;
            // Only commands whose access right is Modify are checked against online devices.
            // Read-only commands pass without the check.
            if (IsCommandModifying(command))
            {
                result = RejectIfAffectingOnlineDevice(command);
            }
            return result;
        }

        /// <summary>
        /// Check whether the command would affect an online device, and reject it if so.
        /// </summary>
        private static IEsResult RejectIfAffectingOnlineDevice(ICommand command)
        {
            ICoreObject affectedCoreObject = GetAffectedDevice(command);
            // A command with no chart container above its context object, or whose drive object
            // has no device, is not blocked.
            if (affectedCoreObject != null && OnlineChangeGatekeeper.IsDeviceOnline(affectedCoreObject))
            {
                return SinamicsResult.ErrorOnlineEditingIsNotSupported;
            }
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Determine whether the command targets an (open) device.
        /// </summary>
        private static ICoreObject GetAffectedDevice(ICommand command)
        {
            var affectedChartContainer = FindAffectedChartContainerInHieararchy(command);
            if (affectedChartContainer == null) { return null; }
            // The device is taken from the drive object that owns the chart container.
            return affectedChartContainer.DccObject.DriveObject.PeelAs<DccLogic.BusinessLogic.UDriveObject>().Device;
        }

        /// <summary>
        /// Determine whether the command targets a chart in the hierarchy.
        /// </summary>
        private static ChartContainerRoleBase FindAffectedChartContainerInHieararchy(ICommand command)
        {
            var affectedRole = command.ContextObject as RoleBase;
            // Climbs parent links from the context object until a chart container is found. The
            // walk ends with null when a parent is not a RoleBase or the top of the tree is
            // reached.
            while (affectedRole != null && !(affectedRole is ChartContainerRoleBase))
            {
                affectedRole = affectedRole.Parent as RoleBase;
            }
            return affectedRole as ChartContainerRoleBase;
        }

        /// <summary>
        /// Determine whether the command is modifying command.
        /// </summary>
        /// <param name="command">one command object.</param>
        /// <returns>true if the command is modifying command.</returns>
        private static bool IsCommandModifying(ICommand command)
        {
            // The AccessRights argument must be an AccessControlResult; otherwise the cast throws.
            // Because this runs from CheckGenericBlockers, that exception escapes Execute
            // uncaught.
            return ((AccessControlResult)command.Arguments["AccessRights"]).Access == AccessRight.Modify;
        }
    }
}
