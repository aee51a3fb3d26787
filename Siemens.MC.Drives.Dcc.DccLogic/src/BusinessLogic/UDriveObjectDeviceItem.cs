/*
 * Wraps a rack core object and gives access to the drive object that belongs to it. The
 * constructor checks the rack once; DriveObject is looked up through the rack helper on each
 * access, while CoreObject returns the stored rack unchanged.
 */
using System;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using Siemens.Automation.ObjectFrame;
    using CoreObjectHelpers = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;

    /// <summary>
    /// Wraps the rack core object that holds a drive object's hardware.
    /// </summary>
    internal struct UDriveObjectDeviceItem
    {
        #region Members

        /// <summary>
        /// Set only by the constructor; default(UDriveObjectDeviceItem) skips that check and holds
        /// null.
        /// </summary>
        private readonly ICoreObject m_DriveObjectHardwareObject;

        #endregion

        #region Constructors

        #region Public

        public UDriveObjectDeviceItem(ICoreObject driveObjectHardwareObject)
        {
            // Null is rejected with ArgumentException too, not ArgumentNullException.
            if (driveObjectHardwareObject == null || !CoreObjectHelpers.RackCoreObjHelper.IsRack(driveObjectHardwareObject))
            {
                // The message names the expected rack type and the rejected object; no parameter
                // name is passed.
                throw new ArgumentException(string.Format("ICoreObject must be {0}, but was {1}!", CoreObjectHelpers.RackCoreObjHelper.FullName(false), driveObjectHardwareObject));
            }
            m_DriveObjectHardwareObject = driveObjectHardwareObject;
        }

        #endregion

        #endregion

        #region Properties

        #region Public

        public ICoreObject DriveObject
        {
            // Resolved from the rack on every access.
            get { return CoreObjectHelpers.RackCoreObjHelper.GetDriveObjectCoreObj(m_DriveObjectHardwareObject); }
        }

        /// <summary>
        /// Returns the rack itself, not the drive object it resolves to.
        /// </summary>
        public ICoreObject CoreObject
        {
            get { return m_DriveObjectHardwareObject; }
        }
        #endregion

        #endregion
    }
}
