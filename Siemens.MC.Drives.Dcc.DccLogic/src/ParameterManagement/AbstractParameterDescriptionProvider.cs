/*
 * Builds a map from parameter number to parameter description for one chart of a drive object,
 * sorted by number. GetDescriptions looks the chart up by name. It returns an empty map when the
 * chart is missing or still being copied. Know-how-protected charts are read from the descriptions
 * stored with the chart, and open charts from the parameters their block pins define. In both
 * cases the chart-local parameters of the time slice settings are added.
 * ParameterDescriptionProviderAccessor hands out a new provider on each call, bound to its own
 * working context.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    /**
 * Provides all parameters which are available in a drive chart
 * */
    internal class ParameterDescriptionProvider : IDccParameterDescriptionProvider
    {
        private readonly ICoreObject m_DriveObjectComposite;
        private readonly String m_ChartName;
        private readonly IWorkingContext m_WorkingContext;
        private readonly ParameterHandler m_ParameterHandler;
        private readonly RtgTimeSliceSettings m_RtgTimeSliceSettings;

        /// <summary>
        /// Fetches the time slice settings and the parameter handler for the drive object once, so
        /// every later GetDescriptions call on this provider uses the same instances, while the
        /// chart itself is looked up afresh by name on each call.
        /// </summary>
        internal ParameterDescriptionProvider(ICoreObject driveObjectComposite, String chartName, IWorkingContext workingContext)
        {
            m_DriveObjectComposite = driveObjectComposite;
            m_ChartName = chartName;
            m_WorkingContext = workingContext;

            m_RtgTimeSliceSettings = RtgTimeSliceSettings.GetOrCreate(driveObjectComposite, workingContext);
            m_ParameterHandler = ParameterHandler.GetInstance(m_WorkingContext, driveObjectComposite);
        }

        /// <summary>
        /// Each path builds a fresh dictionary, so a missing chart and a chart in the middle of
        /// copying both give an empty map, never null.
        /// </summary>
        public SortedDictionary<ushort, DccParameterDescriptionHolder> GetDescriptions()
        {
            RtgTimeSliceSettings.GetOrCreate(m_DriveObjectComposite, m_WorkingContext);

            var drive = new UDriveObject(m_DriveObjectComposite);
            var domainChart = drive.FindChart(m_WorkingContext, m_ChartName);

            if (domainChart == null)
            {
                return new SortedDictionary<ushort, DccParameterDescriptionHolder>();
            }
            var chart = new UChart(domainChart);

            if (chart.IsCopying)
            {
                //if this chart is a copy o another object in structure it will not be resolved for bico parameter
                //chart is copied rigth now, so all object pins are not yet defined completly.
                //chart gets resolved again when it is not a copy anymore (here)
                return new SortedDictionary<ushort, DccParameterDescriptionHolder>();
            }

            // Protected charts are resolved from the description strings stored with the chart,
            // open charts from their block pins.
            if (chart.IsChartKnowHowProtected)
            {
                return GetDescriptionsOfKnowHowProtectedChart(chart);
            }
            return GetDescriptionsOfOpenChart(chart);
        }


        /// <summary>
        /// Starts from the chart-local parameters and then adds what the importer rebuilds from the
        /// chart's stored description strings, using the handler's description factory. When the
        /// chart has no DCC chart data, only the chart-local parameters are returned.
        /// </summary>
        private SortedDictionary<ushort, DccParameterDescriptionHolder> GetDescriptionsOfKnowHowProtectedChart(UChart chart)
        {
            SortedDictionary<ushort, DccParameterDescriptionHolder> parameters = new SortedDictionary<ushort, DccParameterDescriptionHolder>();
            parameters.AddAllElements<ushort, DccParameterDescriptionHolder>(this.m_RtgTimeSliceSettings.GetChartLocalParameters(chart));

            var udccChartDataOpt = chart.UDccChartData;
            if (udccChartDataOpt.HasValue)
            {
                // The stored descriptions are copied into a SortedDictionary keyed by string
                // before import, so the importer receives them in key order.
                ParameterDescriptionImporter importer = new ParameterDescriptionImporter((new SortedDictionary<string, string>(udccChartDataOpt.Value.DccParameterDescriptions)),
                                                                                         m_ParameterHandler.ParameterDescriptionFactory);

                parameters.AddAllElements<ushort, DccParameterDescriptionHolder>(importer.Import());
            }
            return parameters;
        }

        /// <summary>
        /// Collects parameters block by block in the chart's sequence order, skipping blocks that
        /// are themselves being copied, and then appends the chart-local parameters to the same
        /// map.
        /// </summary>
        private SortedDictionary<ushort, DccParameterDescriptionHolder> GetDescriptionsOfOpenChart(UChart chart)
        {
            SortedDictionary<ushort, DccParameterDescriptionHolder> pinDefinedParameterCollection = new SortedDictionary<ushort, DccParameterDescriptionHolder>();
            chart.TraverseBlocksInSequenceOrder(
                block =>
                {
                    if (!block.IsCopying)
                    {
                        foreach (var blockPin in block.UPins)
                        {
                            var parameterOpt = m_ParameterHandler.GetParameterDefinition(blockPin, m_WorkingContext);
                            if (parameterOpt != null)
                            {
                                ParameterDefinition param = parameterOpt.Value;
                                // When several pins resolve to the same parameter number, the pin
                                // reached first in sequence order supplies the description and
                                // later ones are ignored, so Add never meets a duplicate key.
                                if (!pinDefinedParameterCollection.ContainsKey(param.ParameterNumber))
                                {
                                    pinDefinedParameterCollection.Add(param.ParameterNumber, param.DccParameter);
                                }
                            }
                        }
                    }
                    return true;
                }
                );

            SortedDictionary<ushort, DccParameterDescriptionHolder> parameters = this.m_RtgTimeSliceSettings.GetChartLocalParameters(chart);
            pinDefinedParameterCollection.AddAllElements<ushort, DccParameterDescriptionHolder>(parameters);
            return pinDefinedParameterCollection;
        }
    }

    /// <summary>
    /// Creates parameter description providers.
    /// </summary>
    internal class ParameterDescriptionProviderAccessor: AbstractDlcBase, IDccParameterDescriptionProviderAccessor
    {
        /// <summary>
        /// Each call builds a new provider, whose constructor fetches the settings and parameter
        /// handler for the given drive object with this accessor's working context.
        /// </summary>
        public IDccParameterDescriptionProvider GetProvider(ICoreObject driveObjComposite, string chartName)
        {
            return new ParameterDescriptionProvider(driveObjComposite, chartName, this.WorkingContext);
        }
    }
    
}
