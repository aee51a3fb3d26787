/*
 * Wraps a chart partition domain object and reads or writes its name, id and comment directly
 * through that object's attributes. A failed attribute write is turned into a
 * FailedResultException. The constructor accepts only an object of the partition type. The static
 * helpers either find a partition on a chart by id or create a new one as a child of the chart's
 * body object. The owning chart is reached by going up two parent levels from the partition.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
  using System;
  using System.Globalization;
  using Siemens.MC.Drives.Dcc.DccLogic.Common;
  using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
  using Siemens.Welrator.ES.ErrorHandling;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

  internal class UChartPartition : IChartPartition
  {
    /// <summary>
    /// The single wrapped object; every property reads or writes it on each access, so the wrapper
    /// caches no values.
    /// </summary>
    private readonly IDomainObject m_DomainObject;

    public string Name
    {
      get
      {
        return this.m_DomainObject.GetAttribute(DomainObjectIds.CfcPartition.Attributes.Name).ToString();
      }

      set
      {
        var result = this.m_DomainObject.SetAttribute(DomainObjectIds.CfcPartition.Attributes.Name, value);
        if (!result.IsOK)
        {
          throw new FailedResultException(result);
        }
      }
    }

    public byte Id
    {
      get
      {
        // The stored id is converted with invariant culture; Convert.ToByte throws
        // OverflowException for a value outside 0..255.
        return Convert.ToByte(this.m_DomainObject.GetAttribute(DomainObjectIds.CfcPartition.Attributes.Id), CultureInfo.InvariantCulture);
      }
    }

    public string Comment
    {
      get
      {
        return this.m_DomainObject.GetAttribute(DomainObjectIds.CfcPartition.Attributes.Comment).ToString();
      }

      set
      {
        var result = this.m_DomainObject.SetAttribute(DomainObjectIds.CfcPartition.Attributes.Comment, value);
        if (!result.IsOK)
        {
          throw new FailedResultException(result);
        }
      }
    }

    internal IDomainObject DomainObject
    {
      get { return this.m_DomainObject; }
    }

    public IChart Chart
    {
      get
      {
        // The chart sits two levels above the partition, and each call builds a new UChart wrapper
        // around it.
        return new UChart(this.m_DomainObject.GetParent().GetParent());
      }
    }

    public UChartPartition(IDomainObject domainObject)
    {
      if (domainObject == null)
      {
        throw new ArgumentNullException("domainObject");
      }

      // Rejecting other types here means that the partition attribute ids used by the properties
      // always apply to the wrapped object.
      if (!domainObject.IsTypeOf(DomainObjectIds.CfcPartition.Type))
      {
        throw new ArgumentException("DomainObject must be a CfcPartition! It was " + domainObject.GetObjectType()?.FullName);
      }

      this.m_DomainObject = domainObject;
    }

    public bool IsDeleted
    {
      get
      {
        return this.m_DomainObject.IsDeleted;
      }
    }

    public object Delete()
    {
      return this.m_DomainObject.Delete();
    }

    /// <summary>
    /// Searches the chart's partitions one by one for a matching id and renames the match only when
    /// its name differs. For example, with partition 3 named "A", calling (3, "B") renames it to
    /// "B" and returns it, while an absent id 4 creates a new partition. When that creation fails,
    /// the result is null.
    /// </summary>
    internal static UChartPartition GetOrCreatePartition(UChart chart, byte id, string name)
    {
      foreach (UChartPartition chartPartition in chart.ChartPartitions)
      {
        if (chartPartition.Id.Equals(id))
        {
          if (!chartPartition.Name.Equals(name, StringComparison.InvariantCulture))
          {
            chartPartition.Name = name;
          }

          return chartPartition;
        }
      }

      return CreateUChartPartition(chart, id, name);
    }

    /// <summary>
    /// Creates a partition with no id or name preset; chartPartition stays null unless the creation
    /// result is OK, and the caller inspects the returned result.
    /// </summary>
    internal static IEsResult CreatePartition(UChart chart, out UChartPartition chartPartition)
    {
      var objectParams = new ObjectParams(DomainObjectIds.CfcPartition.Type);
      chartPartition = null;
      var creationResult = chart.CfcBody.CreateChild(objectParams);

      if (creationResult.IsOK)
      {
        chartPartition = new UChartPartition(creationResult.Object);
      }

      return creationResult;
    }

    /// <summary>
    /// Id and name go into the creation parameters, so the partition exists with both set; a failed
    /// creation yields null instead of an exception.
    /// </summary>
    private static UChartPartition CreateUChartPartition(UChart chart, byte id, string name)
    {
      var objectParams = new ObjectParams(DomainObjectIds.CfcPartition.Type);
      objectParams.SetAttribute(DomainObjectIds.CfcPartition.Attributes.Id, id);
      objectParams.SetAttribute(DomainObjectIds.CfcPartition.Attributes.Name, name);
      var creationResult = chart.CfcBody.CreateChild(objectParams);

      if (creationResult.IsOK)
      {
        return new UChartPartition(creationResult.Object);
      }

      return null;
    }
  }
}
