/*
 * Exposes a chart's horizontal sheet count as the writable property "HorizontalSheets", backed by
 * the UChart Columns value.
 */
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ChartHorizontalSheetsPropertyAdapter : DriveControlChartRolePropertyAdapter<int>
    {
        internal const string s_PropertyName = "HorizontalSheets";

        public ChartHorizontalSheetsPropertyAdapter(Roles.ChartRoleBase chartRoleBase)
            : base(chartRoleBase)
        {
        }

        public override int PropertyValue
        {
            // The chart must be a UChart; otherwise the as cast yields null and either accessor
            // throws NullReferenceException. Horizontal sheets map to Columns, not Rows.
            get => (DccObject as UChart).Columns;
            set => (DccObject as UChart).Columns = value;
        }

        public override string PropertyName => s_PropertyName;

        public override bool ReadOnly => false;
    }
}
