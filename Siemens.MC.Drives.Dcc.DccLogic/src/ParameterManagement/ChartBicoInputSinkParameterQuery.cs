/*
 * Lists the individual parameter identifiers of a chart's DCC parameters that are BiCo inputs,
 * leaving out array and bitfield header entries, in ascending parameter number order as delivered
 * by the description provider.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    internal class ChartBicoInputSinkParameterQuery
    {
        private readonly UChart m_Chart;
        private readonly IWorkingContext m_WorkingContext;

        internal ChartBicoInputSinkParameterQuery(UChart chart, IWorkingContext workingContext)
        {
            m_Chart = chart;
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Runs lazily as an iterator, so the provider is created and the descriptions are fetched
        /// only when enumeration starts, and again on each new enumeration. A parameter qualifies
        /// only if its number is a DCC parameter number, it is an input, and its BiCo input type is
        /// not None.
        /// </summary>
        internal IEnumerable<DccParameterIdentifier> Execute()
        {
            var descriptionProvider = new ParameterDescriptionProvider(m_Chart.DriveObject.CoreObject, m_Chart.Name, m_WorkingContext);
            foreach (var description in descriptionProvider.GetDescriptions().Values)
            {
                if (!ParameterHandler.IsDccParameterNumber(description.ParameterNumber))
                    continue;
                if (!description.IsInput || description.BicoInputType == BicoInputType.None)
                    continue;

                var parameterIdentifiers = DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(description);
                foreach (var parameterIdenitfier in parameterIdentifiers)
                {
                    if (!parameterIdenitfier.IsArrayHeader && !parameterIdenitfier.IsBitfieldHeader)
                        yield return parameterIdenitfier;
                }
            }
        }
    }
}
