using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    /// <summary>
    /// The drive objects a classic (STARTER) chart export names by role only: the control unit and
    /// the drive (motor) its chart runs on. The values are the drive object ids the internal model
    /// gives them.
    /// </summary>
    internal enum DriveType
    {
        ControlUnit = DccConstants.s_ControlUnitDriveObjectId,
        Motor = DccConstants.s_ControlUnitDriveObjectId + 1
    }
}
