using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides meta information.
    /// </summary>
    public interface IMicroMetaInfo
    {
        /// <summary>
        /// Gets all packages defined in the micro frame.
        /// </summary>
        ICollection<IMicroPackageInfo> GetPackages();

        /// <summary>
        /// Gets all object types defined in the micro frame.
        /// </summary>
        ICollection<IMicroTypeInfo> GetObjectTypes();

        /// <summary>
        /// Searches a micro package by it's full name.
        /// </summary>
        IMicroPackageInfo GetPackage(string fullName);

        /// <summary>
        /// Returns the micro type info corresponding to the specified type id.
        /// </summary>
        IMicroTypeInfo GetObjectType(MicroTypeId id);

        /// <summary>
        /// Returns the micro type info corresponding to the specified type name.
        /// </summary>
        IMicroTypeInfo GetObjectType(string fullName);

        /// <summary>
        /// Returns the host type info corresponding to the specified type id.
        /// </summary>
        IHostTypeInfo GetHostType(TypeId hostTypeId);
    }
}
