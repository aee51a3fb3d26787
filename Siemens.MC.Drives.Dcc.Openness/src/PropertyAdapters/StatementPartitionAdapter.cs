using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "Partition".
    /// </summary>
    internal class StatementPartitionAdapter : StatementPropertyAdapter<IDccObjectRole<IChartPartition>>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "Partition";

        /// <summary>
        /// Initializes a new instance of the <see cref="StatementPartitionAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The statement instance whose property is accessed.
        /// </param>
        public StatementPartitionAdapter(IDccObjectRole<IDccStatement> propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets or sets the statement's partition.
        /// </summary>
        public override IDccObjectRole<IChartPartition> PropertyValue
        {
            get
            {
                IChart chart = DccObject.Chart;
                // A statement that is not in a chart has no partition to report.
                if (chart == null) return null;

                // First throws InvalidOperationException if no partition of the chart has the
                // statement's PartitionId. A new role object is built on every read.
                return new DccChartPartitionRole(
                    chart.ChartPartitions.First(partition => partition.Id == DccObject.PartitionId),
                    m_PropertyOwner.WorkingContext,
                    null);
            }
            set
            {
                // Null, and a partition from a different chart, are both refused. Limiting the
                // value to the statement's own chart keeps the stored id findable by the getter,
                // which searches only that chart's partitions.
                if (value == null || !value.DccObject.Chart.Equals(DccObject.Chart))
                {
                    throw new FailedResultException(new SinamicsResult(SinamicsResultCode._4363));
                }
                // Only the partition's id is stored on the statement.
                DccObject.PartitionId = value.DccObject.Id;
            }
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => s_PropertyName;
    }
}
