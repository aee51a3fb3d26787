/*
 * Holds the DCC versions of this engineering build; uploaded data is checked against the external
 * version.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Versioning
{
    public static class DccEngineeringVersion
    {
        public static DccVersion CurrentExternalVersion { get; } = new DccVersion(17, 0, 0, 0);

        public static DccVersion CurrentOnlineDataFormatVersion { get; } = new DccVersion(17, 0, 0, 0);
    }
}
