/*
 * Wraps a chart container core object, whose type id the constructor checks. The linked drive
 * object is resolved once, at construction. Charts linked to the container are enumerated lazily
 * as UDccChartData wrappers. The container can delete itself once no chart remains linked, which
 * UDccChartData.Delete relies on after removing a chart.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Siemens.Automation.ObjectFrame;
  using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
  using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;

  /// <summary>
  /// Represents <see cref="DccChartContainerData"/>, holds the linked objects for this type
  /// and provides common access methods
  /// </summary>
  internal struct UDccChartContainerData
  {
    #region Properties

    internal UDriveObject UDriveObject
    {
      get
      {
        return new UDriveObject(this.DriveObjectCoreObject);
      }
    }

    internal ICoreObject CoreObject { get; }

    internal IEnumerable<UDccChartData> UDccChartDataObjects
    {
      get
      {
        // The linked collection is disposed when the enumeration ends or is abandoned. Each chart
        // wrapper's constructor throws when a chart has no program or several programs linked.
        using (var dccCharts = this.CoreObject.GetLinkedObjects(DccChartContainerData.DccChartContainer2DccChart))
        {
          foreach (ICoreObject dccChart in dccCharts)
          {
            yield return new UDccChartData(dccChart);
          }
        }
      }
    }

    private ICoreObject DriveObjectCoreObject { get; }

    #endregion

    #region Constructor(s)

    internal UDccChartContainerData(ICoreObject dccChartContainerData)
    {
      Argument.VerifyNotNull(dccChartContainerData, nameof(dccChartContainerData));

      if (!IsDccChartContainerData(dccChartContainerData))
      {
        throw new ArgumentException("ICoreObject must be DccChartContainerData!");
      }

      this.CoreObject = dccChartContainerData;
      // The drive object is looked up only here; UDriveObject builds a new wrapper from this
      // stored value on every get.
      this.DriveObjectCoreObject = dccChartContainerData.GetLinkedObject(DccChartContainerData.DccChartContainer2DriveObject);
    }

    #endregion

    #region Methods

    internal void Delete()
    {
      if (this.CoreObject != null)
      {
        // Objects that are already deleted, or in the middle of being deleted, are left alone, so
        // repeated calls do nothing.
        if (!this.CoreObject.IsDeleted && !this.CoreObject.IsDeleting)
        {
          this.CoreObject.Delete();
        }
      }
    }

    internal static bool IsDccChartContainerData(ICoreObject coreObject)
    {
      return coreObject.GetObjectType().Id == DccChartContainerData.TypeId;
    }

    internal void DeleteDccChartContainerDataIfEmpty()
    {
      // Any() stops at the first linked chart, so at most one chart wrapper is built just to test
      // for emptiness.
      if (!this.UDccChartDataObjects.Any())
      {
        this.Delete();
      }
    }

    #endregion
  }
}
