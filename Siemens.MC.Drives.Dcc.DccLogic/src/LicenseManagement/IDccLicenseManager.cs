using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.LicenseManagement
{
    /// <summary>
    /// Grants the DCC product licence; silent suppresses the licence feedback when it is refused.
    /// </summary>
    internal interface IDccLicenseManager
    {
        bool GrantLicense(bool silent = false);
    }

    /// <summary>
    /// Hands out the licence manager of a device (the DLC the chart target and the Openness roles ask).
    /// </summary>
    internal interface IDccLicenseManagerFactory
    {
        IDccLicenseManager GetDccLicenseManager(ICoreObject device);
    }
}
