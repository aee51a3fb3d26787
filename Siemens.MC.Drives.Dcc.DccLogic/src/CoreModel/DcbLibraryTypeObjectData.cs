using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// Helper for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryTypeObject: the type
    /// object of a block library in the project or global library, holding its versions.
    /// </summary>
    static class DcbLibraryTypeObjectData
    {
        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryTypeObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// The type id for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbLibraryTypeObject
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(0xA30500);

        /// <summary>
        /// The relation from the type object to its versions.
        /// </summary>
        public static readonly RelationId TypeObjectToVersionObject = GeneratedCodeHelper.CreateRelationId(0x62007);
    }
}
