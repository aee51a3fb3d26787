/*
 * Finds drive object IDs of a device that were deleted or had their type changed, then removes
 * chart links that depend on them. HasDOBeenTypeChangedOrDeleted inspects the changed parameters
 * of the control unit and records affected IDs in m_ChangedDOIDs. When drive objects have
 * vanished, it uses the last known IDs held by IDriveObjectInfoCacher.
 * RefreshBicoConnectionsOnDODeletionAndTypeChange must run afterwards, because both its external
 * variable deletion and its sink reset read that list.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Each instance is bound to one device, its working context and the BicoHandler used to list
    /// parameter sinks.
    /// </summary>
    internal class DriveObjectDeletionHandler
    {
        private readonly UDevice m_Device;
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// Filled by HasDOBeenTypeChangedOrDeleted and AreDriveObjectsBeingDeletedOnDevice and read
        /// by the refresh step. Only the constructor starts it empty, so IDs recorded by earlier
        /// calls keep counting for later refreshes.
        /// </summary>
        private readonly List<ushort> m_ChangedDOIDs;
        private readonly BicoHandler m_BicoHandler;

        #region Constructor

        internal DriveObjectDeletionHandler(UDevice device, IWorkingContext workingContext, BicoHandler bicoHandler)
        {
            m_Device = device;
            m_WorkingContext = workingContext;
            m_ChangedDOIDs = new List<ushort>();
            m_BicoHandler = bicoHandler;
        }
        #endregion

        internal void RefreshBicoConnectionsOnDODeletionAndTypeChange()
        {
            var affectedExtVars = CollectAffectedExtVars(m_Device);//has to be done before deleting the extVars

            foreach (UExternalVariable extVar in affectedExtVars)
            {
                // Looks up the drive object named by MyDriveObjectId. If no drive object with that
                // ID is found, the variable is neither reported nor deleted.
                UDriveObject driveObject = m_Device.GetDriveObjectById(extVar.MyDriveObjectId, null);

                if (driveObject != null)
                {
                    StaticFeedbackMessageHelper.SendSingleFeedbackMessageConnectionDroppedDueToDODeletion(m_WorkingContext, extVar, driveObject.Name);
                    extVar.DomainObject.Delete();
                }
            }

            // The adapter service is taken from the device's control unit and then used for every
            // drive object's sinks.
            var dccBicoServerAdapter = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(m_Device.GetControlUnit().CoreObject);

            // This second pass handles parameter sinks, gathered per drive object core object. The
            // adapter receives the changed ID list and decides for each sink whether it must be
            // reset. Each matching sink gets a feedback message first and is then reset.
            foreach (var kvp in m_BicoHandler.GatherBicoSinksFromDevice(m_Device))
            {
                UDriveObject driveObject = new UDriveObject(kvp.Key);

                foreach (var parameter in kvp.Value)
                {
                    if (dccBicoServerAdapter.IsSinkReferringToADccSourceInTheDrvObjSet(driveObject, parameter, m_ChangedDOIDs))
                    {
                        StaticFeedbackMessageHelper.SendSingleFeedbackMessageParameterResetDueToDODeletion(m_WorkingContext, driveObject.Name, parameter.DccParameterDescription.Name);
                        dccBicoServerAdapter.ResetConnectionOnSink(driveObject, parameter.DccParameterIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// Only control units are inspected; any other drive object returns false. The first
        /// changed entry with parameter number 107 decides the result. If 101 also changed, the
        /// cache comparison decides. Otherwise the value of 101 at the same index is recorded as a
        /// changed ID. Example: a change to 107 at index 3 alone records the value of 101 at index
        /// 3 and returns true.
        /// </summary>
        internal bool HasDOBeenTypeChangedOrDeleted(UDriveObject driveObject, IEnumerable<DccParameterIdentifier> changedParameters)
        {
            if (driveObject.IsControlUnit)
            {
                foreach (var parameterIdentifier in changedParameters)
                {
                    if (parameterIdentifier.ParameterNumber == 107)
                    {
                        if (changedParameters.Any((p) => (p.ParameterNumber == 101)))
                        {
                            return AreDriveObjectsBeingDeletedOnDevice();
                        }

                        ParameterManager parameterManager = new ParameterManager(m_WorkingContext, driveObject.CoreObject);
                        var doIdParameter = parameterManager.GetParameter(new DccParameterIdentifier(101, parameterIdentifier.ParameterIndex));
                        // The parameter value is cast to ushort before it is stored. The method
                        // returns right after the first 107 entry, so later 107 entries in the
                        // same batch are not looked at.
                        m_ChangedDOIDs.Add(((ushort)doIdParameter.Value));

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the live drive object count with the cached last known IDs. Example: cached
        /// {1,2,3} against live {1,3} records 2. The recorded IDs are then removed from the cache,
        /// so a later call does not report them again. An equal or higher count returns false even
        /// when the IDs themselves differ.
        /// </summary>
        private bool AreDriveObjectsBeingDeletedOnDevice()
        {
            var cacher = Utilities.LoadService<IDriveObjectInfoCacher>(m_WorkingContext, DlcServiceIds.s_DriveObjectInfoCacher, true);
            var lastKnownDriveObjectIDs = cacher.GetLastKnownDriveObjectIDs(m_Device.Device);

            if (m_Device.DriveObjects.Count < lastKnownDriveObjectIDs.Count)
            {
                var doIDs = m_Device.DriveObjects.Select((x) => (x.DriveObjectId)).ToList();

                m_ChangedDOIDs.AddRange((lastKnownDriveObjectIDs.Except(doIDs)));
                cacher.RemoveDeletedDriveObjectsFromCache(m_Device.Device, m_ChangedDOIDs);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects every external variable of every chart on the device, including nested ones.
        /// Then, for each changed ID, it keeps the variables affected by that ID. With an empty
        /// m_ChangedDOIDs it returns an empty list.
        /// </summary>
        private List<UExternalVariable> CollectAffectedExtVars(UDevice uDevice)
        {
            var allExtVars = new List<UExternalVariable>();

            foreach (var driveObjectTemp in uDevice.DriveObjects)
            {
                foreach (var uChart in driveObjectTemp.GetUCharts(m_WorkingContext))
                {
                    allExtVars.AddRange(uChart.ExternalVariablesRecursive);
                }
            }

            var affectedExtVars = new List<UExternalVariable>();

            foreach (var changedDoId in m_ChangedDOIDs)
            {
                // driveObject is null when no drive object with this ID exists. The null then
                // makes every output variable that refers to the ID count as affected.
                var driveObject = uDevice.GetDriveObjectById(changedDoId, null);

                affectedExtVars.AddRange(allExtVars.FindAll((ev) => (IsExtVarAffectedByTypeChangeAndDeletion(ev, changedDoId, driveObject))));
            }

            return affectedExtVars;
        }

        /// <summary>
        /// An input variable that refers to the changed ID is always affected. An output variable
        /// is affected only when its referenced parameter can no longer be found on that drive
        /// object. Variables that refer to other IDs are never affected.
        /// </summary>
        private bool IsExtVarAffectedByTypeChangeAndDeletion(UExternalVariable extVar, ushort changedDOId, UDriveObject driveObject)
        {
            if (extVar.ReferencedParameter.DriveObjectId == changedDOId)
            {
                if (extVar.IsInput)
                {
                    return true;
                }

                return (!IsValidReferencedParameter(driveObject, extVar.ReferencedParameter.ParameterIdentifier));
            }

            return false;
        }

        /// <summary>
        /// A missing drive object counts as invalid. Otherwise the parameter is valid exactly when
        /// GetParameter finds the identifier.
        /// </summary>
        private bool IsValidReferencedParameter(UDriveObject uDriveObject, DccParameterIdentifier parameterIdentifier)
        {
            if (uDriveObject == null)
            {
                return false;
            }

            var parameterManager = new ParameterManager(m_WorkingContext, uDriveObject.CoreObject);

            return parameterManager.GetParameter(parameterIdentifier) != null;
        }
    }
}
