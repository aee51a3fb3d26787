/*
 * Chooses which evaluator to hand out from the kind of domain object. A chart container gets a
 * chart sequence evaluator, a chart gets a chart evaluator, and anything else throws
 * ArgumentException. Both paths build a SinamicsDevice from the object's device and the working
 * context, obtain the evaluator through that device's consistency services with GetOrCreate, and
 * attach the caller's handler to its ValueChangedEvent.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    static class ConsistencyEvaluatorFactory
    {
        public static IConsistencyStateProvider CreateConsistencyEvaluator(IWorkingContext workingContext, IDomainObject domainObject, EventHandler consistencyInfoArrived = null)
        {
            // The container check comes first; only objects that are not containers are tested as
            // charts.
            if (UChartContainer.IsChartContainer(domainObject))
            {
                return CreateChartSequenceConsistencyEvaluator(workingContext, domainObject, consistencyInfoArrived);
            }

           
            if (UChart.IsChart(domainObject))
            {
                return GetOrCreateChartConsistencyEvaluator(workingContext, domainObject, consistencyInfoArrived);
            }


            throw new ArgumentException("IDomainObject must be Program or Resource object!");
        }

        private static IConsistencyStateProvider GetOrCreateChartConsistencyEvaluator(IWorkingContext workingContext, IDomainObject domainObject, EventHandler consistencyInfoArrived = null)
        {
            // The evaluator is requested for the root chart, not for the chart that was passed, so
            // a subchart is evaluated through its root chart.
            var uRootChart = new UChart(domainObject).URootChart;
            var usDevice = new SinamicsDevice(uRootChart.DriveObject.UDevice.Device, workingContext);
            var chartCompareData = usDevice.GetConsistencyServices().GetOrCreateConsistencyEvaluator(uRootChart);

            // When no handler is given, the default null leaves the event unchanged.
            chartCompareData.ValueChangedEvent += consistencyInfoArrived;
            return chartCompareData;
        }

        private static IConsistencyStateProvider CreateChartSequenceConsistencyEvaluator(IWorkingContext workingContext, IDomainObject domainObject, EventHandler consistencyInfoArrived = null)
        {
            var uChartContainer = new UChartContainer(domainObject);
            var usDevice = new SinamicsDevice(uChartContainer.DriveObject.UDevice.Device, workingContext);
            var chartCompareData = usDevice.GetConsistencyServices().GetOrCreateConsistencyEvaluator(uChartContainer);

            chartCompareData.ValueChangedEvent += consistencyInfoArrived;
            return chartCompareData;
        }
    }
}
