/*
 * Exposes a chart's vertical sheet count as the writable property "VerticalSheets", backed by the
 * UChart Rows value.
 */
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ChartVerticalSheetsPropertyAdapter : DriveControlChartRolePropertyAdapter<int>
    {
        internal const string s_PropertyName = "VerticalSheets";

        public ChartVerticalSheetsPropertyAdapter(Roles.ChartRoleBase chartRoleBase)
            : base(chartRoleBase)
        {
        }

        public override int PropertyValue
        {
            // Vertical sheets map to Rows. The chart must be a UChart; otherwise the as cast gives
            // null and either accessor throws NullReferenceException.
            get => (DccObject as UChart).Rows;
            set => (DccObject as UChart).Rows = value;
        }

        public override string PropertyName => s_PropertyName;

        public override bool ReadOnly => false;
    }
}
