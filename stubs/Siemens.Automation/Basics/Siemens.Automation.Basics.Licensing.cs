// Stand-in for the engineering platform's Siemens.Automation.Basics.Licensing (outside host).
namespace Siemens.Automation.Basics.Licensing
{
    public partial interface ILicenseManager { }
    [System.Flags]
    public enum LicenseGrantModes { LICENSE_GRANT_BYPASS_SERVER = 1 << 0, LICENSE_GRANT_MODE_NON_INTERACTIVE = 1 << 1, LICENSE_GRANT_NO_LOCAL_START_TRIAL = 1 << 2, NoConfirmation = 1 << 3, TrialCheck = 1 << 4, TrialCheckIgnore = 1 << 5 }
}
