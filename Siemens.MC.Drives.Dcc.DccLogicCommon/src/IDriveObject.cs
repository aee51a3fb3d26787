namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IDriveObject : IDccObject, ILayeredLogic<IDriveObject>
    {
        /// <summary>
        /// Retrieves the drive object id
        /// </summary>
        ushort DriveObjectId { get; }

        /// <summary>
        /// Retrieves the target system internal drive object id
        /// </summary>
        ushort SysDoId { get; }
    }
}
