/*
 * Lowest drive firmware version accepted for DCC support; each read returns a new instance.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Versioning
{
    public static class SinamicsFwVersionInfo
    {
        public static DccVersion ApprovedMinimumFwVersionForDccSupport
        {
            get { return new DccVersion(5, 2, 0, 0); }
        }
    }
}
