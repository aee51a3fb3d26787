/*
 * Exposes a chart partition's comment as the writable property "Comment". It is read from and
 * written to the partition object of the owning DccChartPartitionRole with no check in between.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ChartPartitionCommentPropertyAdapter : ChartPartitionRolePropertyAdapter<string>
    {
        internal const string s_PropertyName = "Comment";

        public ChartPartitionCommentPropertyAdapter(DccChartPartitionRole propertyOwner)
            : base(propertyOwner)
        {
        }
        public override string PropertyValue
        {
            get { return DccObject.Comment; }
            set { DccObject.Comment = value; }
        }

        public override string PropertyName => s_PropertyName;

        public override bool ReadOnly => false;
    }
}
