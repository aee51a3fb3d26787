using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides meta information related to a host type.
    /// </summary>
    public interface IHostTypeInfo : IMicroTypeInfo
    {
        /// <summary>
        /// Gets the core object type.
        /// </summary>
        IObjectTypeInfo CoreObjectType { get; }

        /// <summary>
        /// Gets meta of the hosted types.
        /// </summary>
        IEnumerable<KeyValuePair<LocalTypeId, IMicroTypeInfo>> GetHostedTypes();

        /// <summary>
        /// Gets the hosted type id associated with the specified type id.
        /// </summary>
        LocalTypeId GetHostedTypeId(MicroTypeId typeId);

        /// <summary>
        /// Gets the hosted type info associated with the specified local type id.
        /// </summary>
        IMicroTypeInfo GetHostedType(LocalTypeId hostedTypeId);
    }
}
