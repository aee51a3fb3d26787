/*
 * Exposes a chart's name as the writable property "Name". Get and set pass straight to the chart
 * object held by the owning role, and no check on the name is made here.
 */
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ChartNameAdapter : DriveControlChartRolePropertyAdapter<string>
    {
        public const string s_PropertyName = "Name";

        public ChartNameAdapter(DccObjectRole<DccLogic.Common.IChart> propertyOwner)
            : base(propertyOwner) { }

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
