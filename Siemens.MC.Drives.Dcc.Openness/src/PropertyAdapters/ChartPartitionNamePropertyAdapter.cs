/*
 * Exposes a chart partition's name as the writable property "Name". Each access reads or writes
 * the partition object held by the owning DccChartPartitionRole, so the adapter never caches the
 * value.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ChartPartitionNamePropertyAdapter : ChartPartitionRolePropertyAdapter<string>
    {
        internal const string s_PropertyName = "Name";

        public ChartPartitionNamePropertyAdapter(DccChartPartitionRole propertyOwner)
            : base(propertyOwner)
        {
        }

        public override string PropertyValue
        {
            get
            {
                return DccObject.Name;
            }
            set
            {
                DccObject.Name = value;
            }
        }

        public override string PropertyName => s_PropertyName;

        public override bool ReadOnly => false;
    }
}
