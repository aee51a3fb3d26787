/*
 * Compares a chart's offline fingerprint with the one the online device reports, and turns the
 * result into a consistency state. The offline fingerprint is computed on demand and kept in a
 * single cached field. That cache is cleared whenever the device goes online, and by
 * InvalidateCache when no Guid is passed. When InvalidateCache is given a Guid, that Guid replaces
 * the cache instead. In OnlyReadExisting mode nothing new is computed, so an empty cache makes the
 * comparison report that evaluation is still running.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    class ChartConsistencyEvaluator : ConsistencyStateProviderForRealOnlineDevice, IVolatileCacher
    {
        readonly UChart m_Chart;
        /// <summary>
        /// Null means the fingerprint was never computed or has been invalidated.
        /// </summary>
        Guid? m_CachedOfflineFingerprint;


        public ChartConsistencyEvaluator(UChart chart, RealOnlineDeviceProxy realOnlineDeviceProxy)
            : base(realOnlineDeviceProxy)
        {
            m_Chart = chart;
            // Going online can change what the comparison means, so the cached offline fingerprint
            // is dropped each time that happens.
            realOnlineDeviceProxy.GoneOnlineEvent += OnDeviceGoneOnline;
        }

        protected override ConsistencyState CompareObjects(ConsistencyEvaluationMode mode)
        {
            if (m_Chart.IsDeleted)
            {
                return ConsistencyState.NotAvailable;
            }


            // Looked up by drive object id and chart name; a null result means the device has no
            // such chart.
            var onlineFingerprint = m_RealOnlineDeviceProxy.GetOnlineCharFingerprint(m_Chart.DriveObject.DriveObjectId, m_Chart.Name);

            if (onlineFingerprint == null) // Chart does not exist online
            {
                return ConsistencyState.OnlyAExists;
            }

            var offlineFingerprint = GetOfflineFingerprint(mode);
            // CalcOfflineFingerprint never returns null, so this only happens in OnlyReadExisting
            // mode when the cache is empty.
            if (offlineFingerprint == null)
            {
                return ConsistencyState.EvaluationIsStillRunning; // cancelation of comparison
            }

            return CompareFingerprints(offlineFingerprint, onlineFingerprint);
        }

        public void InvalidateCache(params object[] optionalNewCacheProposal)
        {
            // An empty argument list, or a first argument that is not a Guid, gives null here and
            // clears the cache.
            var optCachePropFingerprint = optionalNewCacheProposal.FirstOrDefault() as Guid?;
            if (optCachePropFingerprint != null)
            {
                m_CachedOfflineFingerprint = optCachePropFingerprint;
            }
            else
            {
                ClearFingerprintCache();
            }
        }

        private void OnDeviceGoneOnline(object sender, EventArgs e)
        {
            ClearFingerprintCache();
        }

        void ClearFingerprintCache()
        {
            m_CachedOfflineFingerprint = null;
        }

        private Guid? GetOfflineFingerprint(ConsistencyEvaluationMode mode = ConsistencyEvaluationMode.Normal)
        {
            // OnlyReadExisting returns whatever is cached, even null, instead of computing a new
            // value.
            if (m_CachedOfflineFingerprint == null && mode != ConsistencyEvaluationMode.OnlyReadExisting)
            {
                    m_CachedOfflineFingerprint = CalcOfflineFingerprint();
            }
            return m_CachedOfflineFingerprint;
        }

        private Guid CalcOfflineFingerprint()
        {
            return ConsistencyInfo.CalculateChartFingerprint(m_Chart);
        }
    }
}
