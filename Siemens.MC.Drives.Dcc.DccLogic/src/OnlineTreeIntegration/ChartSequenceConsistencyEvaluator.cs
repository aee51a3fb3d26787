/*
 * Compares the chart sequence of a single drive object as the device reports it with the one held
 * in the offline project, using fingerprints. Both fingerprints are recomputed on every comparison
 * and nothing is cached. In OnlyReadExisting mode nothing is read at all, and the result is that
 * evaluation is still running.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    class ChartSequenceConsistencyEvaluator : ConsistencyStateProviderForRealOnlineDevice
    {
        private readonly UDevice m_OfflineDev;
        private readonly ushort m_DriveObjectId;
        public ChartSequenceConsistencyEvaluator(UDevice offlineDevice, RealOnlineDeviceProxy realOnlineDeviceProxy, ushort doId)
            :base(realOnlineDeviceProxy)
        {
            m_OfflineDev = offlineDevice;
            m_DriveObjectId = doId;
        }


        protected override ConsistencyState CompareObjects(ConsistencyEvaluationMode mode)
        {
            if (mode == ConsistencyEvaluationMode.OnlyReadExisting)
            {
                return ConsistencyState.EvaluationIsStillRunning;
            }

            // Stays null when the device reports no chart sequence, and is passed to
            // CompareFingerprints as it is.
            Guid? onlineChartSeqFingerprint = null;
            var onlineChartSequence = m_RealOnlineDeviceProxy.GetChartSequence(m_DriveObjectId);
            
            if (onlineChartSequence != null)
            {
                onlineChartSeqFingerprint = ConsistencyInfo.CalculateChartSequenceGuid(onlineChartSequence);
            }

            return CompareFingerprints(GetOfflineChartSeqGuid(m_DriveObjectId),
                                       onlineChartSeqFingerprint);
        }

        /// <summary>
        /// Returns null when the drive object or its resource data is missing. Otherwise the
        /// resource data is wrapped as a chart container and fingerprinted the same way as the
        /// online sequence.
        /// </summary>
        private Guid? GetOfflineChartSeqGuid(ushort driveObjectId)
        {
            var driveObject = m_OfflineDev.GetDriveObjectById(driveObjectId, null);
            if (driveObject == null)
            {
                return null;
            }
            var workingContext = Utilities.GetWorkingContextOfCoreObject(driveObject.CoreObject);
            IDomainObject resourceData = driveObject.GetResourceData(workingContext);
            if (resourceData == null)
            {
                return null;
            }
            var uChartContainer = new UChartContainer(resourceData);
            return ConsistencyInfo.CalculateChartSequenceGuid(uChartContainer);
        }
    }
}
