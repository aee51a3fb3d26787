using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Umac;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac
{
    /// <summary>
    /// Allows changing the DCC model only if the user has the required privilege.
    /// </summary>
    internal static class DccPrivilegeChecker
    {
        /// <summary>
        /// Determines whether the User may request a change of the model.
        /// </summary>
        /// <returns></returns>
        internal static bool MayRequestChange(IWorkingContext workingContext)
        {
            // Evaluates the same role check as RequestApprovalForChange.
            return DoesUserHaveRequiredPrivilegeForDcc(workingContext);
        }

        /// <summary>
        /// Prompts the user for approval for the requested change if required. To be called in 
        /// the transaction for the actual change.
        /// </summary>
        /// <returns>Returns whether the model change has been approved.</returns>
        internal static bool RequestApprovalForChange(IWorkingContext workingContext)
        {
            // No prompt is shown here; the result is the role check alone.
            return DoesUserHaveRequiredPrivilegeForDcc(workingContext);
        }

        private static bool DoesUserHaveRequiredPrivilegeForDcc(IWorkingContext workingContext)
        {
            IDccPrivilegeChecker privilegeChecker = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IDccPrivilegeChecker>(workingContext);

            bool? specAccMatrixFeatureAvail = privilegeChecker.IsCurrentUserInRoleConfigureDrive();
            // An unknown answer (null) counts as no privilege.
            return (specAccMatrixFeatureAvail != null && specAccMatrixFeatureAvail.Value);
        }
    }
}
