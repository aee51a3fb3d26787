using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Defines the different property mapping which an adapter should contain.
    /// </summary>
    internal abstract class PinRolePropertyAdapter<TPropertyType> 
        : OpennessDccObjectPropertyAdapter<IPin, TPropertyType>
    {
        /// <summary>
        /// IPin as the first type argument fixes the business object type that all pin adapters
        /// work on.
        /// </summary>
        protected PinRolePropertyAdapter(DccPinRole propertyOwner): base (propertyOwner)
        { }
    }
}
