/*
 * Works out which paper licence types the DCB extension libraries need, both for the whole project
 * and for single control-unit drive objects, and reports changes. DlcPostAttach installs a
 * project-wide repository, a factory for per-device repositories and a change watcher, in that
 * order. Per-device answers are cached in m_knownLicenceNeeds, filled on first query and
 * overwritten whenever the watcher reports that library types became used or unused. Library
 * installs and uninstalls only raise AvailableDccLicenceTypesChangedEvent. Licence ids and enum
 * members convert by a plain numeric cast in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.PaperLicenceHandling;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.Online;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    /// <summary>
    /// Offers Paper LIcences related to DccExtensionLibs.
    /// </summary>
    internal class DccPaperLicenceInfoProvider : AbstractDlcBase, IDccPaperLicenceProvider
    {
        /// <summary>
        /// Project-wide library source read by GetPaperLicenceTypeIds; it must be set, normally by
        /// DlcPostAttach, before that call.
        /// </summary>
        private IPaperLicenceProjectDcbLibraryRepository m_LibProjectRepository;
        /// <summary>
        /// Builds a library repository for one control-unit drive object; CalculateUsedLicenceTypes
        /// calls it, so it must be set first or that call throws a NullReferenceException.
        /// </summary>
        private Func<ICoreObject, IPaperLicenceProjectDcbLibraryRepository> m_DcbLibRepoGetterForControlUnitDriveObjFunc;
        private IDcbExtLibUsageChangeWatcher m_dcbExtLibChangeWatcher;
        /// <summary>
        /// Cache of the licence types each control-unit drive object needs, keyed by its core
        /// object; the stored sets are handed out directly, not copied.
        /// </summary>
        private readonly Dictionary<ICoreObject, HashSet<DccPaperLicenceTypes>> m_knownLicenceNeeds = new Dictionary<ICoreObject, HashSet<DccPaperLicenceTypes>>();

        internal void ConnectToRepository(IPaperLicenceProjectDcbLibraryRepository repo)
        {
            m_LibProjectRepository = repo;
        }

        internal void SetupDeviceDcbLibRepoGetterFunc(Func<ICoreObject, IPaperLicenceProjectDcbLibraryRepository> repoGetterFunc)
        {
            m_DcbLibRepoGetterForControlUnitDriveObjFunc = repoGetterFunc;
        }

        public event EventHandler AvailableDccLicenceTypesChangedEvent;

        public event EventHandler<DccLicenceUsageChangedEventArgs> LicenceUsageChangedOnDeviceEvent;

        /// <summary>
        /// Only id 100 and ids 101 to 120 can yield a name. Ids in that range with no named member,
        /// and every other id, yield an empty string.
        /// </summary>
        string IDccPaperLicenceProvider.GetNameForLicenceTypeId(uint licenceTypeId)
        {
            if (licenceTypeId == 100u)
            {
                return PaperLicenceResources.LincenceNameExecuteDcbExtensionLibraryLicence;
            }

            if (101u <= licenceTypeId && licenceTypeId <= 120u)
            {
                // The id is cast straight to the enum, so the switch compares numeric values; an
                // id in range whose value is none of the ten crane members falls to the default
                // case.
                switch (SdrLicToDccLic(licenceTypeId))
                {
                    case DccPaperLicenceTypes.Cranes_01: return PaperLicenceResources.LicenceNameCranes1;
                    case DccPaperLicenceTypes.Cranes_02: return PaperLicenceResources.LicenceNameCranes2;
                    case DccPaperLicenceTypes.Cranes_03: return PaperLicenceResources.LicenceNameCranes3;
                    case DccPaperLicenceTypes.Cranes_04: return PaperLicenceResources.LicenceNameCranes4;
                    case DccPaperLicenceTypes.Cranes_05: return PaperLicenceResources.LicenceNameCranes5;
                    case DccPaperLicenceTypes.Cranes_06: return PaperLicenceResources.LicenceNameCranes6;
                    case DccPaperLicenceTypes.Cranes_07: return PaperLicenceResources.LicenceNameCranes7;
                    case DccPaperLicenceTypes.Cranes_08: return PaperLicenceResources.LicenceNameCranes8;
                    case DccPaperLicenceTypes.Cranes_09: return PaperLicenceResources.LicenceNameCranes9;
                    case DccPaperLicenceTypes.Cranes_10: return PaperLicenceResources.LicenceNameCranes10;
                    default: return String.Empty;
                }
            }

            return String.Empty;
        }

        List<uint> IDccPaperLicenceProvider.GetPaperLicenceTypeIds()
        {
             // Not cached: every call asks the project repository again and rebuilds the list.
             return GetPaperLicenceTypeIdsForImportedDcbLibs();
        }

        bool IDccPaperLicenceProvider.IsLicenceUsedInDevice(uint licenceTypeId, ICoreObject cuDriveObject)
        {
            // Null, deleting and deleted objects answer false before the cache is touched, so they
            // never get an entry.
            if (cuDriveObject == null || cuDriveObject.IsDeleting || cuDriveObject.IsDeleted)
            {
                return false;
            }

            HashSet<DccPaperLicenceTypes> usedLicenceTypes = DetermineUsedLicenceTypes(cuDriveObject);
            if (usedLicenceTypes == null)
            {
                return false;
            }

            // The requested id is cast to the enum and looked up by numeric value in the cached
            // set.
            return usedLicenceTypes.Contains((DccPaperLicenceTypes)licenceTypeId);
        }

        /// <summary>
        /// The first query for a device computes and stores its set; later queries return the
        /// stored set until a used or unused event recomputes it through
        /// UpdateLicenceCacheForDevicesAndNotify.
        /// </summary>
        private HashSet<DccPaperLicenceTypes> DetermineUsedLicenceTypes(ICoreObject cuDriveObject)
        {
            HashSet<DccPaperLicenceTypes> knownLicences;
            if (!m_knownLicenceNeeds.TryGetValue(cuDriveObject, out knownLicences))
            {
                knownLicences = CalculateUsedLicenceTypes(cuDriveObject);
                m_knownLicenceNeeds[cuDriveObject] = knownLicences;
            }

            return knownLicences;
        }

        private HashSet<DccPaperLicenceTypes> CalculateUsedLicenceTypes(ICoreObject cuDriveObject)
        {
            // The capacity is only an initial size; the set grows as needed.
            HashSet<DccPaperLicenceTypes> licenceNeed = new HashSet<DccPaperLicenceTypes>(3);
            List<IDcbLibrary> devicesImportedLibs = m_DcbLibRepoGetterForControlUnitDriveObjFunc(cuDriveObject).GetImportedDcbLibs();

            // Duplicates across libraries collapse in the set, so a type needed by several
            // libraries appears once.
            foreach (IDcbLibrary devicesImportedLib in devicesImportedLibs)
            {
                List<DccPaperLicenceTypes> requiredPaperLicences = devicesImportedLib.GetRequiredPaperLicences();
                licenceNeed.UnionWith(requiredPaperLicences);
            }

            //avoid overflow of license tracking because DcbExtensionLib license will be present in each DCB-Library!
            if (licenceNeed.Contains(DccPaperLicenceTypes.ExecuteDcbExtensionLib) && licenceNeed.Count >= 2)
            {
                // The generic type is dropped only when at least one other type is present.
                // Example: a library with no licences contributes ExecuteDcbExtensionLib and
                // another contributes Cranes_01, giving a count of 2, so only Cranes_01 remains; a
                // device whose libraries all lack licences keeps ExecuteDcbExtensionLib alone.
                licenceNeed.Remove(DccPaperLicenceTypes.ExecuteDcbExtensionLib);
            }

            return licenceNeed;
        }

        protected override void DlcPostAttach()
        {
            // Both repository sources are installed before the watcher is created, so any watcher
            // event handled afterwards finds them in place.
            ConnectToRepository(new ProjectDcbLibRepository(WorkingContext));
            SetupDeviceDcbLibRepoGetterFunc(DeviceDcbExtLibRepositoryGetterFunc);
            SubscribeForObjectFrameNotifications();
        }

        protected override void DlcPreDetach()
        {
            // External subscribers of both events are dropped first, then the watcher is released
            // and unhooked.
            DisconnectListeners();
            UnsubscribeFromObjectFrameNotifications();
        }

        private void SubscribeForObjectFrameNotifications()
        {
            // A new watcher is created on each attach, bound to this working context.
            m_dcbExtLibChangeWatcher = new DcbExtLibUsageChangeWatcher(WorkingContext);
            m_dcbExtLibChangeWatcher.DcbExtLibInstalledEvent += OnLibInstalled;
            m_dcbExtLibChangeWatcher.DcbExtLibUninstalledEvent += OnLibUninstalled;
            m_dcbExtLibChangeWatcher.SomeDcbExtLibTypeGotUsedEvent += OnLibTypeGotUsed;
            m_dcbExtLibChangeWatcher.SomeDcbExtLibTypeGotUnusedEvent += OnLibTypeGotUnused;
        }

        private void UnsubscribeFromObjectFrameNotifications()
        {
            // The null check covers a detach without a preceding attach.
            if (m_dcbExtLibChangeWatcher != null)
            {
                m_dcbExtLibChangeWatcher.Release();
                m_dcbExtLibChangeWatcher.DcbExtLibInstalledEvent -= OnLibInstalled;
                m_dcbExtLibChangeWatcher.DcbExtLibUninstalledEvent -= OnLibUninstalled;
                m_dcbExtLibChangeWatcher.SomeDcbExtLibTypeGotUsedEvent -= OnLibTypeGotUsed;
                m_dcbExtLibChangeWatcher.SomeDcbExtLibTypeGotUnusedEvent -= OnLibTypeGotUnused;
            }
        }

        private void OnLibUninstalled(object sender, EventArgs e)
        {
            // Install and uninstall only signal that the overall list of licence types changed;
            // the per-device cache is left as it is.
            RefreshPaperLicenceGridTotally();
        }

        private void OnLibInstalled(object sender, EventArgs e)
        {
            RefreshPaperLicenceGridTotally();
        }

        private void OnLibTypeGotUsed(object sender, SomeDcbExtLibTypeUseChangedEventArgs e)
        {
            // Used and unused events are handled the same way: recompute the affected devices and
            // report the differences.
            UpdateLicenceCacheForDevicesAndNotify(e.NonProgrammableTargets);
        }

        private void OnLibTypeGotUnused(object sender, SomeDcbExtLibTypeUseChangedEventArgs e)
        {
            UpdateLicenceCacheForDevicesAndNotify(e.NonProgrammableTargets);
        }

        private void DisconnectListeners()
        {
            // Assigning null inside the class removes every subscriber at once.
            AvailableDccLicenceTypesChangedEvent = null;
            LicenceUsageChangedOnDeviceEvent = null;
        }

        private void RefreshPaperLicenceGridTotally()
        {
            AvailableDccLicenceTypesChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private List<uint> GetPaperLicenceTypeIdsForImportedDcbLibs()
        {
            // Unlike CalculateUsedLicenceTypes, ExecuteDcbExtensionLib is not removed here, and
            // the list order follows HashSet enumeration.
            HashSet<DccPaperLicenceTypes> collectedLicenceNeeds = new HashSet<DccPaperLicenceTypes>();

            foreach (IDcbLibrary importedDcbLib in GetAllImportedDcbProjectLibraries())
            {
                List<DccPaperLicenceTypes> requiredPaperLicences = importedDcbLib.GetRequiredPaperLicences();
                collectedLicenceNeeds.UnionWith(requiredPaperLicences);
            }

            return collectedLicenceNeeds
                .Select(lic => DccLicTypeToSdrType(lic))
                .ToList();
        }

        /// <summary>
        /// Just welrator dc devices with integrated drive could be affected by
        /// OM dcb events.
        /// This method selects exactly these devices.
        /// </summary>
        private IEnumerable<ICoreObject> SelectAllSinamicsIntegratedForWelratorDcDevices(
            IEnumerable<UMainNonProgramableTarget> mainNonProgrammableTargets)
        {
            // Lazily evaluated: each target is resolved only while the caller iterates, and
            // targets without a matching control unit are skipped.
            foreach (UMainNonProgramableTarget mainNonProgrammableTarget in mainNonProgrammableTargets)
            {
                var cuDriveObjectCoreObj = GetCuOfSinamicsIntegrated(mainNonProgrammableTarget.CoreObject);
                if (cuDriveObjectCoreObj != null)
                {
                    yield return cuDriveObjectCoreObj;
                }
            }
        }

        private static IPaperLicenceProjectDcbLibraryRepository DeviceDcbExtLibRepositoryGetterFunc(ICoreObject device)
        {
            // A fresh repository is created on every call, bound to the given device.
            return new DeviceDcbExtensionLibRepository(device);
        }

        private List<IDcbLibrary> GetAllImportedDcbProjectLibraries()
        {
            //caution: this methods have side effects!
            return m_LibProjectRepository.GetImportedDcbLibs();
        }

        /// <summary>
        /// Returns the control unit core object only when its node type id equals 88; any other
        /// type id, or a missing control unit drive object, gives null.
        /// </summary>
        private ICoreObject GetCuOfSinamicsIntegrated(ICoreObject mnptCore)
        {
            UDriveObject drive = GetCuDriveObject(mnptCore);
            if (drive == null)
            {
                return null;
            }

            ICoreObject cuDriveObject = drive.CoreObject;
            long driveUnitTypeId = UMainNonProgramableTarget.GetNodeTypeId(WorkingContext, cuDriveObject);
            if (driveUnitTypeId != 88)
            {
                return null;
            }

            return cuDriveObject;
        }

        /// <summary>
        /// Returns null for a null, deleting or deleted target, and for a target whose parent is
        /// null, deleting or deleted; otherwise it returns the control unit of the target's device.
        /// </summary>
        private static UDriveObject GetCuDriveObject(ICoreObject mnptCore)
        {
            if (mnptCore == null)
            {
                return null;
            }

            if (mnptCore.IsDeleting || mnptCore.IsDeleted)
            {
                return null;
            }

            ICoreObject deviceCoreObject = mnptCore.GetParent();
            if (deviceCoreObject == null)
            {
                return null;
            }

            if (deviceCoreObject.IsDeleting || deviceCoreObject.IsDeleted)
            {
                return null;
            }

            UMainNonProgramableTarget mainNonProgrammableTarget = new UMainNonProgramableTarget(mnptCore);
            UDevice uDevice = mainNonProgrammableTarget.GetDevice();
            return uDevice.GetControlUnit();
        }

        /// <summary>
        /// For each affected control unit the previous set is read before the new one is stored;
        /// reversing that order would compare the new set with itself and always report nothing.
        /// Example: last {Cranes_01, Cranes_02}, actual {Cranes_02, Cranes_03} gives new
        /// {Cranes_03} and obsolete {Cranes_01}, so the event carries both. A device with no cached
        /// entry compares against an empty set, so every current type is reported. The event is
        /// raised even when nothing changed.
        /// </summary>
        private void UpdateLicenceCacheForDevicesAndNotify(IEnumerable<UMainNonProgramableTarget> integrateds)
        {
            var cuDriveObjects = SelectAllSinamicsIntegratedForWelratorDcDevices(integrateds);
            foreach (var cuDriveObjectCoreObj in cuDriveObjects)
            {
                var lastUsedLicences = GetLastKnownUsedLicences(cuDriveObjectCoreObj);
                var actuallyUsedLicences = CalculateUsedLicenceTypes(cuDriveObjectCoreObj);

                HashSet<DccPaperLicenceTypes> newLicReqs;
                HashSet<DccPaperLicenceTypes> obsoleteLicReqs;
                CalculatedLicenceChanges(lastUsedLicences, actuallyUsedLicences, out newLicReqs, out obsoleteLicReqs);
                StoreUsedLicences(cuDriveObjectCoreObj, actuallyUsedLicences);

                var changedLicenceUsage = new HashSet<DccPaperLicenceTypes>(newLicReqs);
                changedLicenceUsage.UnionWith(obsoleteLicReqs);

                var changedLicenceUsageInSdrFormat = TransformToSdrFormat(changedLicenceUsage);
                LicenceUsageChangedOnDeviceEvent?.Invoke(
                    this,
                    new DccLicenceUsageChangedEventArgs(cuDriveObjectCoreObj, changedLicenceUsageInSdrFormat));
            }

            // Converts each changed enum member to its numeric id for the event arguments.
            HashSet<uint> TransformToSdrFormat(HashSet<DccPaperLicenceTypes> changedLicenceUsage)
            {
                return new HashSet<uint>(changedLicenceUsage.Select(lic => DccLicTypeToSdrType(lic)));
            }
        }

        private HashSet<DccPaperLicenceTypes> GetLastKnownUsedLicences(ICoreObject cuDriveObjectCoreObj)
        {
            HashSet<DccPaperLicenceTypes> knownLicences;
            if (m_knownLicenceNeeds.TryGetValue(cuDriveObjectCoreObj, out knownLicences))
            {
                return knownLicences;
            }

            // A device never cached yields a new empty set, which is not stored here.
            return new HashSet<DccPaperLicenceTypes>();
        }

        private void StoreUsedLicences(ICoreObject cuDriveObjectCoreObj, HashSet<DccPaperLicenceTypes> lastUsedLicences)
        {
            m_knownLicenceNeeds[cuDriveObjectCoreObj] = lastUsedLicences;
        }

        /// <summary>
        /// Both outputs are new sets: new = actual minus last, obsolete = last minus actual;
        /// neither input is modified.
        /// </summary>
        private static void CalculatedLicenceChanges(HashSet<DccPaperLicenceTypes> lastUsedLicences,
            HashSet<DccPaperLicenceTypes> licenceNeedActual, out HashSet<DccPaperLicenceTypes> newLicRequests,
            out HashSet<DccPaperLicenceTypes> obsoleteLicRequests)
        {
            var newLics = new HashSet<DccPaperLicenceTypes>(licenceNeedActual);
            newLics.ExceptWith(lastUsedLicences);
            newLicRequests = newLics;

            var deprecatedLics = new HashSet<DccPaperLicenceTypes>(lastUsedLicences);
            deprecatedLics.ExceptWith(licenceNeedActual);
            obsoleteLicRequests = deprecatedLics;
        }

        private uint DccLicTypeToSdrType(DccPaperLicenceTypes dccPaperLicence)
        {
            // Plain numeric cast with no range check; SdrLicToDccLic reverses it exactly.
            return (uint)dccPaperLicence;
        }

        private DccPaperLicenceTypes SdrLicToDccLic(uint licenceTypeId)
        {
            return (DccPaperLicenceTypes)licenceTypeId;
        }
    }
}
