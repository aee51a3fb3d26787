using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Defines the different property mapping which an adapter should contain.
    /// </summary>
    internal abstract class ParameterRolePropertyAdapter<TPropertyType> 
        : OpennessDccObjectPropertyAdapter<IParameter, TPropertyType>
    {
        /// <summary>
        /// IParameter as the first type argument fixes the business object type that all parameter
        /// adapters work on.
        /// </summary>
        protected ParameterRolePropertyAdapter(DccParameterRole propertyOwner): base (propertyOwner)
        { }
    }
}
