using System;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Diagnostics;
using Siemens.Automation.Basics.Licensing;
using Siemens.Automation.Basics.Plug_In;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Common.Resources;


namespace Siemens.Welrator.Testsuite.Common.Licensing
{
    public class LicenseChecker : BaseDlc, ILicenseChecker, IDisposable
    {
        #region member variables

        // receive LicenseManager lazy from Platform To have one instance over all devices available
        private ILicenseManager m_licenseManager;

        // we will have more than one LicenseChecker see Siemens.Automation.Testsuite.Build.AddIn.TestExecuter -> m_licenseManager.LicenseChecker
        // therfore we need an attribute to decide whether the FreeLicense is calld
        private bool m_Disposed = false;

        #endregion

        #region constants

        // Name of assambly
        private const string LicenseManagerAssembly = "Siemens.Automation.Basics.LicenseManager";

        // Id for Testsuite Module. Dont chang this Id!
        private const string ModuleId = "TSTSUI"; // TestsuiteModuleId

        #endregion

        #region properties

        private ILicenseManager LicenseManager
        {
            get
            {
                // Loaded on first use and cached; if the load yields no ILicenseManager, the field
                // stays null and the load is retried on the next access.
                return m_licenseManager ?? (m_licenseManager = WorkingContext.DlcManager.Load(LicenseManagerAssembly) as ILicenseManager);
            }
        }

        #endregion

        #region public methods

        public bool HasValidLicense()
        {
            return GrantLicenseForVersion(GlobalInfo.ProductVersion, true);
        }

        public bool HasValidLicense_WithoutFeedback()
        {
            return GrantLicenseForVersion(GlobalInfo.ProductVersion, true, false);
        }

        #endregion

        private bool GrantLicenseForVersion(string version, bool activateTrialIfNecessary, bool displayLicenseMessage = true)
        {
            // Without a license manager no license can be checked, so the product counts as
            // unlicensed.
            if (LicenseManager == null)
            {
                return false;
            }

            // Grant without user dialogs and without contacting a license server.
            LicenseGrantModes mode = LicenseGrantModes.LICENSE_GRANT_MODE_NON_INTERACTIVE | LicenseGrantModes.LICENSE_GRANT_BYPASS_SERVER;
            if (!activateTrialIfNecessary)
            {
                // Without this flag the manager may start a local trial; both public callers allow
                // that.
                mode |= LicenseGrantModes.LICENSE_GRANT_NO_LOCAL_START_TRIAL;
            }

            byte trialExpired = 0;
            var culture = Thread.CurrentThread.CurrentCulture;
            int ret = LicenseManager.GrantLicense(culture, ModuleId, version, null, null, null, null, mode, ref trialExpired);

            if (displayLicenseMessage)
            {
                // A failed grant shows the message for its error code; a granted but expired trial
                // shows the missing-license message instead.
                if (ret != (int)eLicenseMsgError.ERR_SUCCEEDED)
                {
                    LicenseManager.ShowLicenseFeedback(GlobalInfo.ProductName, ret);
                }
                else if (trialExpired != 0)
                {
                    LicenseManager.ShowMissingLicenseFeedback(GlobalInfo.ProductName);
                }
            }
            // A granted license still counts as invalid when the trial has expired.
            return ((ret == (int)eLicenseMsgError.ERR_SUCCEEDED) && (trialExpired == 0));
        }

        #region protected methods

        protected virtual void Dispose(bool dispose)
        {
            // OnClone returns this instance, so detach and an explicit Dispose can both reach
            // here; the flag lets FreeLicense run only once.
            if (m_Disposed)
            {
                return;
            }

            var culture = Thread.CurrentThread.CurrentCulture;
            //Release License
            byte trialExpired = 0;
            LicenseManager.FreeLicense(culture, ModuleId, GlobalInfo.ProductVersion, ref trialExpired);

            m_Disposed = true;
        }
        #endregion

        #region base plugin methods

        /// <summary>
        /// Overridden for a better clone of a DLC.
        /// </summary>
        /// <param name="workingContext">The new working context for this plugin.</param>
        /// <returns>The DLC instance, may be the same, or a new one, depends of the aims of this DLC.</returns>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this; // no copy
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        protected override void OnPreDetach()
        {
            // Detaching gives the license back to the shared manager.
            Dispose();
        }
        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
