/*
 * Checks whether the module license is granted by calling a license manager service that is loaded
 * on first use from the working context's DLC manager. GrantLicense always asks for a trial check
 * without confirmation. It counts as success only when the returned code is zero and the
 * restrictions byte is zero. Otherwise it returns false and, unless silent is set, shows feedback
 * through the same license manager.
 */
using System.Globalization;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Licensing;
using Siemens.MC.Drives.Dcc.DccLogic;


namespace Siemens.MC.Drives.Dcc.DccLogic.LicenseManagement
{
    internal class DccLicenseManager : IDccLicenseManager
    {
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// Null until the LicenseManager property first loads the service.
        /// </summary>
        private Siemens.Automation.Basics.Licensing.ILicenseManager m_LicManager;

        private const string s_LicenseModuleId = "SNDCCB";
        private const string s_LicenseVersion = "1800";
        private const string s_LicenseManagerDlc = ("Siemens.Automation.Basics.LicenseManager");

        private Siemens.Automation.Basics.Licensing.ILicenseManager LicenseManager
        {
            // Loads and caches the service on first access. If Load returns something that is not
            // an ILicenseManager, the cast gives null and the load is tried again on the next
            // access.
            get { return m_LicManager ?? (m_LicManager = m_WorkingContext.DlcManager.Load(s_LicenseManagerDlc) as Siemens.Automation.Basics.Licensing.ILicenseManager); }

        }


        public DccLicenseManager(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// The public path always includes the trial check; silent only suppresses feedback
        /// dialogs, not the false result.
        /// </summary>
        public bool GrantLicense(bool silent = false)
        {
            return TryGrantLicense(isTrialCheckToBeDone: true, silent: silent);
        }

        private bool TryGrantLicense(bool isTrialCheckToBeDone, bool silent)
        {
            CultureInfo uiCulture = Thread.CurrentThread.CurrentCulture;

            // NoConfirmation is combined with exactly one of TrialCheck or TrialCheckIgnore,
            // chosen by the flag.
            LicenseGrantModes requestMode =
            LicenseGrantModes.NoConfirmation;
            if (isTrialCheckToBeDone)
            {
                requestMode |= LicenseGrantModes.TrialCheck;
            }
            else
            {
                requestMode |= LicenseGrantModes.TrialCheckIgnore;
            }

            byte restrictions;
            int result = LicenseManager.GrantLicense(uiCulture, s_LicenseModuleId, s_LicenseVersion
                                      , null, null, null, null, requestMode, out restrictions);

            // Any non-zero code is a failure, and that code is passed on to ShowLicenseFeedback.
            bool isGrantResultOk = result == 0;
            if(!isGrantResultOk)
            {
                if (!silent)
                {
                    LicenseManager.ShowLicenseFeedback("SINAMICS DCC", result);
                }

                return false;
            }

            // if failed by some reasons
            if (restrictions != 0)
            {
                // Reached only after a zero result code, so this feedback covers a granted call
                // that still reported restrictions.
                if (!silent)
                {
                    LicenseManager.ShowMissingLicenseFeedback("SINAMICS DCC");
                }
                return false;
            }

            return true;
        }
    }
}
