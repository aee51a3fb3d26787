/*
 * Runs when a drive object is renamed. It visits every chart and subchart of every drive object on
 * the same device and lets each external variable react to the rename. Any chart whose variables
 * report a change has its display refreshed.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
   ///<summary>
   /// This class refreshes the charts of a device when one of its drive objects is renamed.
   ///</summary>
   internal class DriveObjectChangeListener : AbstractDlcBase, IDriveObjectChangeListener
   {
        #region IDriveObjectChangeListener members

      /// <summary>
      /// The rack core object is wrapped as a device item to reach the renamed drive object. Its
      /// device then supplies all drive objects, so charts on the other drive objects are checked
      /// as well.
      /// </summary>
      public void OnDriveObjectRenamed(ICoreObject rackCorebject)
      {
         var driveObjectDeviceItem = new UDriveObjectDeviceItem(rackCorebject);
         var driveObject = new UDriveObject(driveObjectDeviceItem.DriveObject);
         var device = driveObject.UDevice;

         foreach (var driveObj in device.DriveObjects)
         {
            // Each root chart is expanded into itself plus all its subcharts before the scan, so
            // every nested chart is checked and refreshed on its own.
            var chartList = new List<UChart>();
            foreach (var chart in driveObj.GetUCharts(WorkingContext))
            {
               chartList.AddRange(chart.UChartAndAllSubCharts);
            }
            foreach (var chart in chartList)
            {
               bool ceRefreshNecessary = false;
               foreach (var variable in chart.ExternalVariables)
               {
                  // The |= operator does not short-circuit, so every external variable is notified
                  // even after an earlier one has already asked for a refresh.
                  ceRefreshNecessary |= variable.OnDriveObjectRenamed(driveObject);
               }

               if (ceRefreshNecessary)
               {
                  Utilities.LoadFunctionChartsFrame(WorkingContext).DisplayControlService.Refresh(chart.Program);   
               }
            }
         }
      }

        #endregion
    }
}
