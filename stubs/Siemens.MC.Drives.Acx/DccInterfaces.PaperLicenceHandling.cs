// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.PaperLicenceHandling (which licences the charts of a device use).
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.PaperLicenceHandling
{
    /// <summary>Reports the licence types the charts of a device use (implemented by the DCC parts).</summary>
    public interface IDccPaperLicenceProvider
    {
        event EventHandler<DccLicenceUsageChangedEventArgs> LicenceUsageChangedOnDeviceEvent;

        List<uint> GetPaperLicenceTypeIds();

        string GetNameForLicenceTypeId(uint licenceTypeId);

        bool IsLicenceUsedInDevice(uint licenceTypeId, ICoreObject controlUnitDriveObject);
    }

    public class DccLicenceUsageChangedEventArgs : EventArgs
    {
        public DccLicenceUsageChangedEventArgs(ICoreObject controlUnitDriveObject, HashSet<uint> changedLicenceTypeIds)
        {
            ControlUnitDriveObject = controlUnitDriveObject;
            ChangedLicenceTypeIds = changedLicenceTypeIds ?? new HashSet<uint>();
        }

        public ICoreObject ControlUnitDriveObject { get; }

        public HashSet<uint> ChangedLicenceTypeIds { get; }
    }
}
