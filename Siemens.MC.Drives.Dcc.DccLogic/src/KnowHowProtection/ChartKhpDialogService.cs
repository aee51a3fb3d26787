/*
 * Opens the platform protection dialogs with property adapters that collect and validate the
 * password, and hands the filled adapter back in a ChartKhpDialogResponse for the caller to read.
 * The remove dialog validates with isNewPassword false, so passwords set before the non-ASCII rule
 * still pass. The define dialog uses the stricter validator and, after OK, also checks that both
 * entries match, showing a message box when they differ.
 */
using System.Security;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication.Protection;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.DialogPropertyAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    /// <summary>
    /// Shows the know-how protection password dialogs and turns the clicked button into a
    /// ChartKhpDialogResult. The define dialog's property adapters share one validator
    /// instance.
    /// </summary>
    internal class ChartKhpDialogService : IChartKhpDialogService
    {
        private readonly IWorkingContext m_WorkingContext;
        private readonly IProtectionDialogs m_KnowHowProtectionDialogs;
        private readonly ChartKhpDialogPropertyAdapterValidator m_Validator;

        internal ChartKhpDialogService(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            // Created once per service from the working context and reused by every Show call.
            m_KnowHowProtectionDialogs = ProtectionDialogsFactory.CreateProtectionDialogs(m_WorkingContext);
            // The validator keeps only its flag, so both define-dialog adapters can share this one
            // instance.
            m_Validator = new ChartKhpDialogPropertyAdapterValidator(isNewPassword: true);
        }

        public ChartKhpDialogResponse ShowRemovePasswordDialog()
        {
            // Starts as Okay; only a button other than OK below turns it into Canceled.
            var response = new ChartKhpDialogResponse() {Result = ChartKhpDialogResult.Okay};

            // A separate validator with isNewPassword false, which reads non-ASCII characters as
            // '?' and so does not block removal.
            var propertyAdapter = new ChartKhpDialogPropertyAdapter(new ChartKhpDialogPropertyAdapterValidator(isNewPassword: false));

            var showDialogParams = new ShowAccessPasswordDialogParams()
            {
                AccessPasswordPropertyAdapter = propertyAdapter,
                // Texts
                DialogTitle = ChartKhpResources.PasswordDialog_Deactivation_Title,
                InnerDialogText = ChartKhpResources.PasswordDialog_Deactivation_InnerText,
                // unused
                ToolTipHelpId = null,
                ToolTipText = null
            };

            var dialogResponse = m_KnowHowProtectionDialogs.ShowAccessPasswordDialog(showDialogParams);

            if (dialogResponse != ProtectionDialogButtons.OK)
            {
                response.Result = ChartKhpDialogResult.Canceled;
            }

            // The adapter is handed back on cancel too, so callers must check Result before
            // reading the password.
            response.PasswordPropertyAdapter = propertyAdapter;
            return response;
        }

        public ChartKhpDialogResponse ShowDefinePasswordDialog()
        {
            var response = new ChartKhpDialogResponse();

            var assignedPasswordPropertyAdapter = new ChartKhpDialogPropertyAdapter(m_Validator);
            var confirmPasswordPropertyAdapter = new ChartKhpDialogPropertyAdapter(m_Validator);

            var showDialogParams = new ShowDefinePasswordDialogParams()
            {
                NewPasswordPropertyAdapter = assignedPasswordPropertyAdapter,
                ConfirmPasswordPropertyAdapter = confirmPasswordPropertyAdapter,
                // Texts
                DialogTitle = ChartKhpResources.PasswordDialog_Activation_Title,
                InnerDialogText = ChartKhpResources.PasswordDialog_Activation_InnerText,
                ConfirmPasswordToolTipHelpId = null,
                ConfirmPasswordToolTipText = null,
                NewPasswordToolTipHelpId = null,
                NewPasswordToolTipText = null
            };

            var dialogResponse = m_KnowHowProtectionDialogs.ShowDefinePasswordDialog(showDialogParams);

            if (dialogResponse != ProtectionDialogButtons.OK)
            {
                response.Result = ChartKhpDialogResult.Canceled;
                return response;
            }

            // Checked only after OK, since each adapter's validator looks at one field alone and
            // never compares the two.
            if (!DoPasswordsMatch(assignedPasswordPropertyAdapter, confirmPasswordPropertyAdapter))
            {
                var feedback = new FeedbackDialogHelper();
                feedback.DisplayMessageBox(m_WorkingContext,
                    SinamicsResultCode.ChartKhp_Error_PasswordsDoNotMatch,
                    null);

                // On mismatch PasswordPropertyAdapter stays unset, so no password leaves this
                // method.
                response.Result = ChartKhpDialogResult.PasswordMismatch;
                return response;
            }

            response.PasswordPropertyAdapter = assignedPasswordPropertyAdapter;
            response.Result = ChartKhpDialogResult.Okay;
            return response;
        }

        private bool DoPasswordsMatch(
            ChartKhpDialogPropertyAdapter newPasswordPropertyAdapter,
            ChartKhpDialogPropertyAdapter confirmPasswordPropertyAdapter)
        {
            var newPassword = (SecurePassword) newPasswordPropertyAdapter.PropertyValue;
            var confirmPassword = (SecurePassword) confirmPasswordPropertyAdapter.PropertyValue;

            // Compares plain text; two null values count as a match, and a PropertyValue of a type
            // other than SecurePassword throws InvalidCastException in the casts above.
            return string.Equals(newPassword?.GetPlain(), confirmPassword?.GetPlain());
        }

        public ChartKhpDialogResponse ShowChangePasswordDialog()
        {
            return new ChartKhpDialogResponse() {Result = ChartKhpDialogResult.None};
        }
    }
}
