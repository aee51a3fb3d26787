/*
 * Returns the license manager for a device object, letting the helper's GetOrCreateObject build a
 * DccLicenseManager bound to this factory's WorkingContext when needed.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;

namespace Siemens.MC.Drives.Dcc.DccLogic.LicenseManagement
{
    internal class DccLicenseManagerFactory : AbstractDlcBase, IDccLicenseManagerFactory
    {
        private readonly DccConditionalWeakTableHelper<ICoreObject, IDccLicenseManager> m_LicenseManagers =    
            new DccConditionalWeakTableHelper<ICoreObject, IDccLicenseManager>();

        public IDccLicenseManager GetDccLicenseManager(ICoreObject device)
        {
            IDccLicenseManager res = m_LicenseManagers.GetOrCreateObject(device, () => new DccLicenseManager(WorkingContext));
            return res;
        }
    }
}
