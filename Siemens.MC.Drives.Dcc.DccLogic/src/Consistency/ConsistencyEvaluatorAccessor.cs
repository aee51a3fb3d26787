/*
 * Hands out consistency-state providers for chart containers and single charts, each cached
 * against a domain object in one static map. A container gets a ChartSequenceConsistencyEvaluator
 * built from its drive object's device and id. A chart gets a ChartConsistencyEvaluator. Both
 * evaluators receive the online-device proxy given to this accessor's constructor.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Consistency
{
    /// <summary>
    /// Access and save the consistency evaluators
    /// </summary>
    internal class ConsistencyEvaluatorAccessor : IConsistencyServices
    {
        /// <summary>
        /// Static, so the map is shared by every accessor instance, whichever proxy each instance
        /// holds.
        /// </summary>
        private static readonly DccConditionalWeakTableHelper<IDomainObject, IConsistencyStateProvider> s_ChartToConsistencyMap = new DccConditionalWeakTableHelper<IDomainObject, IConsistencyStateProvider>();

        private readonly RealOnlineDeviceProxy m_RealOnlineDeviceProxy;

        public ConsistencyEvaluatorAccessor(RealOnlineDeviceProxy realOnlineDeviceProxy)
        {
            m_RealOnlineDeviceProxy = realOnlineDeviceProxy;
        }

        public IConsistencyStateProvider GetOrCreateConsistencyEvaluator(UChartContainer uChartContainer)
        {
            ArgumentForSQ.VerifyNotNull(uChartContainer, nameof(uChartContainer));

            return s_ChartToConsistencyMap.GetOrCreateObject(uChartContainer.DomainObject,
                () => new ChartSequenceConsistencyEvaluator(uChartContainer.DriveObject.UDevice, m_RealOnlineDeviceProxy, uChartContainer.DriveObject.DriveObjectId));
        }

        public IConsistencyStateProvider GetOrCreateConsistencyEvaluator(UChart chart)
        {
            ArgumentForSQ.VerifyNotNull(chart, nameof(chart));

            // The key is the chart's Program object, not the UChart wrapper, so two wrappers of
            // the same program lead to the same map key.
            return s_ChartToConsistencyMap.GetOrCreateObject(chart.Program, () => 
            new ChartConsistencyEvaluator(chart, m_RealOnlineDeviceProxy));
        }
    }
}
