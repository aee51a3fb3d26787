/*
 * Wraps a validated device core object and answers questions about it by walking its drive
 * objects: which one is the control unit, which has a given id, which id is free, and what
 * firmware version and chart containers they carry. Online questions go through an online service
 * loaded from the device's working context. Offline state is read from the main non-programmable
 * target. Protection states are read from the online counterpart of the control unit. Drive object
 * wrappers are rebuilt on every access to DriveObjects, so each lookup rescans the device.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using CoreObjectHelpers = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Because this is a struct, a default instance skips the constructor and holds a null device.
    /// </summary>
    internal struct UDevice
    {
        #region Members

        private readonly ICoreObject m_Device;

        #endregion

        #region Constructors

        #region Public

        /// <summary>
        /// Rejects null and any object the device helper does not recognise as a device, so every
        /// constructed instance wraps a real device.
        /// </summary>
        public UDevice(ICoreObject device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device", "Probably accessing dev of a deleted object.");
            }
            if (!CoreObjectHelpers.DeviceCoreObjHelper.IsDevice(device))
            {
                throw new ArgumentException("ICoreObject must be " + CoreObjectHelpers.DeviceCoreObjHelper.FullName(false) + ", but was " + device.GetObjectType().FullName + "!", "device");
            }
            m_Device = device;
        }

        #endregion

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// True only when the hardware subtype begins with the fixed prefix tested here; any other
        /// subtype reports no support.
        /// </summary>
        public bool SupportsDcc
        {
            get
            {
                if (CoreObjectHelpers.HwCoreObjHelper.GetSubtype(m_Device).StartsWith("AcxSinamics"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a new list of wrappers on each read, so loops that call this repeatedly also
        /// repeat the navigation.
        /// </summary>
        public List<UDriveObject> DriveObjects
        {
            get
            {
                List<UDriveObject> result = new List<UDriveObject>();
                foreach (ICoreObject driveObject in GetDriveObjects())
                {
                    UDriveObject uDriveObject = new UDriveObject(driveObject);
                    result.Add(uDriveObject);
                }
                return result;
            }
        }

        public ICoreObject Device
        {
            get
            {
                return m_Device;
            }
        }

        public UMainNonProgramableTarget MainNonProgramableTarget
        {
            get
            {
                return new UMainNonProgramableTarget(DccDeviceNavigation.GetMainNonProgrammableTargetData(m_Device));
            }
        }

        /// <summary>
        /// Returns null when there is no online service, the device is offline, or no online
        /// counterpart of the control unit is found; otherwise it returns the handler's answer.
        /// </summary>
        public bool? IsKnowHowProtected
        {
            get
            {
                IOnlineService onlineService = GetOnlineService();
                if (onlineService != null && IsOnline(onlineService))
                {
                    var driveCco = GetControlUnit().CoreObject;
                    var onlineDev = onlineService.FindOnlineObject(driveCco);

                    if (onlineDev != null)
                    {
                        return DeviceKnowHowProtectionStateHandler.IsDeviceKnowHowProtected(onlineDev);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Same three-way result as IsKnowHowProtected, but it asks the write protection handler
        /// instead.
        /// </summary>
        public bool? IsWriteProtected
        {
            get
            {
                IOnlineService onlineService = GetOnlineService();
                if (onlineService != null && IsOnline(onlineService))
                {
                    var driveCco = GetControlUnit().CoreObject;
                    var onlineDev = onlineService.FindOnlineObject(driveCco);

                    if (onlineDev != null)
                    {
                        return DeviceWriteProtectionStateHandler.IsDeviceWriteProtected(onlineDev);
                    }
                }

                return null;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        public List<ICoreObject> GetDriveObjects()
        {
            return DccDeviceNavigation.GetAllDriveObjects(m_Device);
        }

        /// <summary>
        /// Lazily yields only drive objects whose resource lookup gives a non-null container;
        /// drives without one are skipped.
        /// </summary>
        public IEnumerable<UChartContainer> GetChartContainers(IWorkingContext workingContext)
        {
            foreach (UDriveObject drive in DriveObjects)
            {
                UChartContainer res = drive.GetUResource(workingContext);
                if (res != null)
                {
                    yield return res;
                }
            }
        }

        /// <summary>
        /// A given local drive short-circuits the scan when doId is 63 or equals its own id. For
        /// example, doId 63 with a local drive of id 4 returns that drive, while doId 63 without
        /// one scans the list for an actual id 63.
        /// </summary>
        public UDriveObject GetDriveObjectById(ushort doId, UDriveObject localDrive = null)
        {
            if (localDrive != null)
            {
                if (doId == 63 || doId == localDrive.DriveObjectId)
                {
                    return localDrive;
                }
            }

            foreach (var drive in DriveObjects)
            {
                if (drive.DriveObjectId == doId)
                {
                    return drive;
                }
            }

            return null;
        }

        public UDriveObject GetControlUnit()
        {
            foreach (var drive in DriveObjects)
            {
                if (drive.IsControlUnit)
                {
                    return drive;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the device has no control unit. The version's major, minor and service
        /// pack fill the Version's major, minor and build fields.
        /// </summary>
        public Version GetFirmwareVersion(IWorkingContext workingContext)
        {
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");
            UDriveObject controlUnit = GetControlUnit();
            if (controlUnit == null)
            {
                return null;
            }

            IDriveObjectServiceResolver driveObjServiceResolver = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IDriveObjectServiceResolver>(workingContext);
            DccVersion driveObjectVersion = driveObjServiceResolver.GetDriveObjectAs<IDccChartDoPartManager>(controlUnit.CoreObject).GetDriveObjectVersion();
            return new Version(driveObjectVersion.Major, driveObjectVersion.Minor, driveObjectVersion.ServicePack);
        }

        /// <summary>
        /// Flags are indexed 0 to 62 by drive object id; the scan returns the highest unused id.
        /// For example, with ids 1, 2 and 62 used, it returns 61.
        /// </summary>
        public ushort? GetLastFreeDriveObjectId()
        {
            //find last free driveobject id
            //check drive 62 downto drive 1
            //63 is our parent 

            bool[] driveIds = new bool[63];
            foreach (var dO in DriveObjects)
            {
                driveIds[dO.DriveObjectId] = true;
            }

            // The loop stops before 0, so id 0 is never offered; if ids 1 to 62 are all taken, the
            // result is null.
            for (ushort idx = 62; idx >= 1; --idx)
            {
                if (!driveIds[idx])
                {
                    return idx;
                }
            }

            return null;
        }

        public bool IsOnline(IOnlineService onlineService = null)
        {
            return !IsOffline(onlineService);
        }

        /// <summary>
        /// If no service is passed, one is loaded; having no service at all counts as offline. Only
        /// the Offline and Disconnected states count as offline; every other state counts as
        /// online.
        /// </summary>
        public bool IsOffline(IOnlineService onlineService = null)
        {
            if (onlineService == null)
            {
                onlineService = GetOnlineService();
            }

            if (onlineService == null)
            {
                return true;
            }

            ICoreObject devCco = MainNonProgramableTarget.CoreObject;
            TargetOnlineState onlineState = onlineService.GetOnlineState(devCco);

            if (onlineState == TargetOnlineState.Offline || onlineState == TargetOnlineState.Disconnected)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Static methods

        #region Public

        /// <summary>
        /// Resolves the device through the chart container of any domain object and then that
        /// container's drive object.
        /// </summary>
        public static ICoreObject GetDevice(IDomainObject anyDomainObject)
        {
            UChartContainer container = UChartContainer.GetUChartContainer(anyDomainObject);
            return container.DriveObject.Device;
        }

        #endregion

        #region Internal

        /// <summary>
        /// True only for a drive object whose device is offline and also passes the SupportsDcc
        /// check; null or non-drive objects give false.
        /// </summary>
        internal static bool IsDeviceOfflineSinamicsSupportingDcc(ICoreObject driveObject)
        {
            if (driveObject == null || !CoreObjectHelpers.DriveObjectCoreObjHelper.IsDriveObject(driveObject))
            {
                return false;
            }

            UDriveObject uDriveObject = new UDriveObject(driveObject);
            UDevice uDevice = uDriveObject.UDevice;

            if (uDevice.IsOffline() && uDevice.SupportsDcc)
            {
                return true;
            }

            return false;
        }

        internal static bool IsDevice(ICoreObject coreObject)
        {
            return CoreObjectHelpers.DeviceCoreObjHelper.IsDevice(coreObject);
        }

        #endregion

        #region Private

        /// <summary>
        /// Yields null when the device has no working context, or when the loaded service is not an
        /// IOnlineService.
        /// </summary>
        private Siemens.Automation.DomainServices.IOnlineService GetOnlineService()
        {
            IWorkingContext wc = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetWorkingContextOfCoreObject(m_Device);

            if (wc == null)
            {
                return null;
            }

            return wc.DlcManager.Load(Siemens.MC.Drives.Dcc.DccLogic.Common.DlcServiceIds.s_OnlineService) as IOnlineService;
        }

        #endregion

        #endregion

        #endregion
    }
}
