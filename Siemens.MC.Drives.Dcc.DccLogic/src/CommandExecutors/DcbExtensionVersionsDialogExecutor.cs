using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.DomainObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.UI;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Windows.Forms;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    /// <summary>
    /// Shows the versions of chart extension libraries in use, only for an online device whose
    /// drive object supports DCC.
    /// </summary>
    class DcbExtensionVersionsDialogExecutor : CommandExecutorBase
    {
        /// <summary>
        /// Executes the command to open the dialog for showing used extension dll versions.
        /// </summary>
        /// <param name="command">The command to execute. The first command object must be a chart folder.</param>
        /// <returns>The result of the execution.</returns>
        public override CommandResult Execute(ICommand command)
        {
            Argument.VerifyNotNull(command, "command");
            Argument.VerifyNotNull(command.CommandObjects, "CommandObjects");
            // Exactly one object is required. Both Execute and UpdateCommandUI throw on any other
            // count instead of disabling the entry.
            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("CommandObject must contain exactly one CommandObject!");
            }

            // The dialog works on the parent of the selected item, which has to be the drive
            // object.
            ICoreObject chartFolder = GetChartFolderParent(command);
            if (chartFolder == null)
            {
                throw new ArgumentException("The parent must be drive object!");
            }

            // The version list is read before the dialog opens. The dialog is modal and is
            // disposed once it closes.
            using (var dialog = new DcbExtensionVersionsDialog(DcbExtensionVersionListProvider.GetDcbExtensionVersions(command.WorkingContext, chartFolder)))
            {
                dialog.ShowDialog();
            }
            // Success is returned however the dialog was closed.
            return new CommandResult(CommandReturnCodes.Success);
        }
        
        /// <summary>
        /// Gets the description of the executor.
        /// </summary>
        /// <param name="command">The command to which this executor belongs to.</param>
        /// <param name="simpleDescription">The text displayed in the context menu.</param>
        /// <param name="detailedDescription">Not used, so null is returned.</param>
        /// <param name="tooltipText">Not used, so null is returned.</param>
        /// <returns>True, if the description can be used; otherwise false.</returns>
        public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = new MultiLanguageString(Resources.Menu_DcbExtensionVersionsDialog);
            detailedDescription = null;
            tooltipText = null;
            return true;
        }

        /// <summary>
        /// Updates the UI for the given command.
        /// </summary>
        /// <param name="command">The command for which the UI have to be updated.</param>
        /// <param name="updateUI">The UI update.</param>
        /// <returns>True, if the 'updateUI' handles the updates.</returns>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            Argument.VerifyNotNull(command, "command");
            Argument.VerifyNotNull(command.CommandObjects, "CommandObjects");
            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("CommandObject must contain exactly one CommandObject!");
            }

            Argument.VerifyNotNull(updateUI, "updateUI");

            ICoreObject chartFolder = GetChartFolderParent(command);
            if (chartFolder == null)
            {
                updateUI.Enabled = false;
                return false;
            }
            // The online check uses the main non-programmable target data, not the chart folder
            // itself.
            ICoreObject mainNonProgrammableTarget = DccDeviceNavigation.GetMainNonProgrammableTargetData(chartFolder);
            if (mainNonProgrammableTarget == null)
            {
                updateUI.Enabled = false;
                return false;
            }

            var workingContext = command.WorkingContext;
            // Both conditions must hold: DCC is supported on the drive object and the device is
            // online. Every other case disables the entry and returns false.
            if (IsDccSupported(workingContext, chartFolder) && IsDeviceOnline(workingContext, mainNonProgrammableTarget))
            {
                updateUI.Enabled = true;
                return true;
            }
            updateUI.Enabled = false;
            return false;
        }

        private bool IsDccSupported(IWorkingContext workingContext, ICoreObject parentCoreObj)
        {
            bool ret = false;
            // A deleted parent, or one that is not a drive object, counts as not supporting DCC.
            if (parentCoreObj != null && parentCoreObj.IsDeleted == false)
            {
                if (DriveObjectCoreObjHelper.IsDriveObject(parentCoreObj))
                {
                    var dccChartDoPartManager = new DccChartDoPartManager(workingContext, parentCoreObj);
                    ret = dccChartDoPartManager.IsDccSupported();
                }
            }
            return ret;
        }

        private bool IsDeviceOnline(IWorkingContext workingContext, ICoreObject mainNonProgrammableTarget)
        {
            var onlineService = workingContext.DlcResolver.Get<IOnlineService>(DlcServiceIds.s_OnlineService);
            // A target with no online counterpart counts as not online.
            ICoreObject onlineparent = onlineService.FindOnlineTarget(mainNonProgrammableTarget);
            if (onlineparent == null)
            {
                return false;
            }
            if (onlineService.GetOnlineState(onlineparent) != Siemens.Automation.DomainModel.TargetOnlineState.Online)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets the CommandObject's parent as a chart folder.
        /// </summary>
        /// <param name="command">The command which contains the selected CommandObject.</param>
        /// <returns>The CommandObject's parent if its a chart folder. Otherwise null.</returns>
        protected static ICoreObject GetChartFolderParent(ICommand command)
        {
            object commandObject = command.CommandObjects[0];
            // A domain context yields its model parent and a core object yields its parent; any
            // other object yields null.
            ICoreObject parent = (commandObject as IDomainContext)?.ModelParent as ICoreObject
                              ?? (commandObject as ICoreObject)?.GetParent();
            return parent;
        }
    }
}
