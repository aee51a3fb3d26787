/*
 * Writes changed drive object parameter values back into one named chart. Parameter numbers below
 * 21500 are passed to the drive object's time-slice settings. Numbers from 21500 to 25999 are
 * input/output parameters: inputs are written to the block pin assigned to that number, searched
 * in the chart and all its subcharts, unless the chart is know-how protected. Higher numbers are
 * ignored. Both lookups use the WorkingContext of the base class.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Writes changed drive object parameter values back to the charts.
    /// </summary>
    internal class DccParameterSynchronizer : AbstractDlcBase, IDccParameterSynchronizer
    {

        #region IDccParameterSynchronizer methods

        /// <summary>
        /// Returns true for a null list, for an online device, or when every input pin was found.
        /// Returns false when the chart is missing or any input pin could not be found.
        /// </summary>
        public bool UpdateParameterValue(IList<DccParameterHolder> updatedParameters, ICoreObject driveObject, string chartName)
        {
            UDriveObject doObject = new UDriveObject(driveObject);

            // Only a missing pin sets this to false, and the loop still goes on with the remaining
            // parameters.
            bool result = true;

            if (updatedParameters == null)
            {
                return true;
            }

            // Should not occur, it is covered by UC.
            if(doObject.UDevice.IsOnline(null))
            {
                // No values are written while the device is online, yet the call still reports
                // success.
                return true;
            }

            // The chart is looked up by name in the working context, not taken from the
            // parameters.
            IDomainObject chart = doObject.FindChart(WorkingContext, chartName);
            // Should not occur, because parameter interface is sync to chart interface in fsv inspector.
            // So values should be written to inspector only, if chart is in working context.
            if (chart == null)
            {
                return false;
            }
            UChart uChart = new UChart(chart);
            // Read once for the whole batch. Protected charts still pass numbers below 21500 to
            // the time-slice settings.
            bool isKnowhowProtectedChart = uChart.IsChartKnowHowProtected;
            foreach (var updatedParameter in updatedParameters)
            {
                // No direction or protection check here; GetOrCreate is called again for every
                // such parameter.
                if (updatedParameter.ParameterNumber < 21500)
                {
                    RtgTimeSliceSettings.GetOrCreate(driveObject, WorkingContext)
                        .OnDriveObjectParameterValueChanged(chartName, updatedParameter);

                }
                else if (updatedParameter.ParameterNumber <= 25999)
                {
                    // Range of input/output parameters.
                    if (updatedParameter.Description.IsInput && !isKnowhowProtectedChart)
                    {
                        // The pin search resolves the chart by name again and walks every
                        // subchart.
                        IDomainObject domainObject = FindPinByAssignedParameterNumber(chartName, doObject, updatedParameter);
                        if (domainObject == null)
                        {
                            result = false;
                            //ignore silently
                        }
                        else
                        {
                            UBlockPin pin = new UBlockPin(domainObject);
                            // The value is converted to the CFC string storage format before the
                            // pin stores it.
                            pin.SetValueWithoutHook(DataTypeHelper.GetCFCStringStorageFormat(updatedParameter.Value));
                        }
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Returns the first pin assigned to the parameter number, in UChartAndAllSubCharts order.
        /// Returns null when the chart or the pin cannot be found.
        /// </summary>
        private IDomainObject FindPinByAssignedParameterNumber(string chartName, UDriveObject doObject, DccParameterHolder dccParameter)
        {
            IDomainObject chart = doObject.FindChart(WorkingContext, chartName);
            if (chart != null)
            {
                UChart uChart = new UChart(chart);
                foreach (UChart subChart in uChart.UChartAndAllSubCharts)
                {
                    IDomainObject pin = subChart.FindPinForParameter(dccParameter.ParameterNumber);
                    
                    if (pin != null)
                    {
                        return pin;
                    }
                }
            }
            return null;
        }


        #endregion
    }
}
