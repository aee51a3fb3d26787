using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Defines the different property mapping which an adapter should contain.
    /// </summary>
    internal abstract class StatementPropertyAdapter<TPropertyType> 
        : OpennessDccObjectPropertyAdapter<IDccStatement, TPropertyType>
    {
        /// <summary>
        /// IDccStatement as the first type argument fixes the business object type that all
        /// statement adapters work on.
        /// </summary>
        protected StatementPropertyAdapter(IDccObjectRole<IDccStatement> propertyOwner)
          : base(propertyOwner)
        { 
        }
    }
}
