using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// Helper for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryVersionObject: a
    /// version of a block library in the project or global library; the block versions it holds
    /// depend on it.
    /// </summary>
    static class DcbLibraryVersionObjectData
    {
        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryVersionObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// The type id for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryVersionObject
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(0xA30520);

        /// <summary>
        /// The relation from a version to its type object.
        /// </summary>
        public static readonly RelationId VersionObjectToTypeObject = GeneratedCodeHelper.CreateRelationId(0x62008);

        /// <summary>
        /// The relation from an instance to what it is an instance of.
        /// </summary>
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(0x12008);

        /// <summary>
        /// The block versions that depend on this library version (inverse of the block versions'
        /// DcbDependsOn).
        /// </summary>
        public static readonly RelationId DcbDependsOnInverse = GeneratedCodeHelper.CreateRelationId(0xA30542);

        /// <summary>
        /// The full name of this type
        /// </summary>
        public static readonly string FullName = "Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryVersionObjectData";
    }
}
