/*
 * Base for partition property adapters: it fixes the object type to IChartPartition and accepts
 * only a DccChartPartitionRole, so DccObject yields the partition.
 */
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.MC.Drives.Dcc.DccLogic.Common;


namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal abstract class ChartPartitionRolePropertyAdapter<TPropertyType> : OpennessDccObjectPropertyAdapter<IChartPartition, TPropertyType>
    {
        protected ChartPartitionRolePropertyAdapter(DccChartPartitionRole propertyOwner)
            : base(propertyOwner) { }
    }
}
