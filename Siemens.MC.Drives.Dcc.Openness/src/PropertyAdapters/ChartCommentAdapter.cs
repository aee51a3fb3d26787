/*
 * Exposes a chart's comment as the writable property "Comment". The owner is a DccObjectRole over
 * IChart, and get and set pass straight through to that chart's Comment with no validation.
 */
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ChartCommentAdapter : DriveControlChartRolePropertyAdapter<string>
    {
        public const string s_PropertyName = "Comment";

        public ChartCommentAdapter(DccObjectRole<DccLogic.Common.IChart> propertyOwner)
            : base(propertyOwner) { }

        public override string PropertyValue
        {
            get
            {
                return DccObject.Comment;
            }

            set
            {
                DccObject.Comment = value;
            }
        }

        public override bool ReadOnly => false;

        public override string PropertyName => s_PropertyName;
    }
}
