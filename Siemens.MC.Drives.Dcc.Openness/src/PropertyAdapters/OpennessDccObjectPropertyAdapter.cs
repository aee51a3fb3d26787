/*
 * Generic base that binds a property adapter to a role over one DCC object type. It gives
 * subclasses the role and its object through two typed properties.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;


namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal abstract class OpennessDccObjectPropertyAdapter<TDccObject,TPropertyType>: OpennessPropertyAdapterBase<TPropertyType> where TDccObject : class, IDccObject
    {
        #region Fields

        /// <summary>
        /// Re-casts the base's untyped PropertyOwner on every access; an owner that is not an
        /// IDccObjectRole over TDccObject makes this throw InvalidCastException.
        /// </summary>
        protected IDccObjectRole<TDccObject> m_PropertyOwner => (IDccObjectRole<TDccObject>)PropertyOwner;
        /// <summary>
        /// Read through the role on every access, so adapters always act on the object the role
        /// currently holds.
        /// </summary>
        protected TDccObject DccObject => m_PropertyOwner.DccObject;

        #endregion

        protected OpennessDccObjectPropertyAdapter(IDccObjectRole<TDccObject> propertyOwner) : base(propertyOwner) { }
    }
}
