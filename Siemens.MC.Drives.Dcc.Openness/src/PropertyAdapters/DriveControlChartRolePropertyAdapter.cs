/*
 * Base for chart property adapters: it fixes the object type to IChart and takes any DccObjectRole
 * over IChart, which ChartRoleBase passes in as itself.
 */
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.MC.Drives.Dcc.DccLogic.Common;


namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal abstract class DriveControlChartRolePropertyAdapter<TPropertyType> : OpennessDccObjectPropertyAdapter<IChart, TPropertyType>
    {
        protected DriveControlChartRolePropertyAdapter(DccObjectRole<IChart> propertyOwner)
            : base(propertyOwner) { }
    }
}
