using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// Helper for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    static class DcbBlockTypeObjectData
    {
        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Get new instances of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Get new instances of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// The type id for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObject
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(0xA30560);

        /// <summary>
        /// The relation id for the relation 'TypeObjectToVersionObject'
        /// </summary>
        public static readonly RelationId TypeObjectToVersionObject = GeneratedCodeHelper.CreateRelationId(0x62007);

        /// <summary>
        /// The relation id for the relation 'AggregatingFolder'
        /// </summary>
        public static readonly RelationId AggregatingFolder = GeneratedCodeHelper.CreateRelationId(0x22010);

        /// <summary>
        /// The relation id for the relation 'Children'
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(0x12001);

        /// <summary>
        /// The relation id for the relation 'Comment'
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(0x1200F);

        /// <summary>
        /// The relation id for the relation 'DerivesTo'
        /// </summary>
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(0x1200B);

        /// <summary>
        /// The relation id for the relation 'Environment'
        /// </summary>
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(0x1200C);

        /// <summary>
        /// The relation id for the relation 'InverseEntry'
        /// </summary>
        public static readonly RelationId InverseEntry = GeneratedCodeHelper.CreateRelationId(0x2A202);

        /// <summary>
        /// The relation id for the relation 'InverseInterfaceItems'
        /// </summary>
        public static readonly RelationId InverseInterfaceItems = GeneratedCodeHelper.CreateRelationId(0x3920E);

        /// <summary>
        /// The relation id for the relation 'InverseReferences'
        /// </summary>
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(0x1202B);

        /// <summary>
        /// The relation id for the relation 'InverseResourceAllocatorObjects'
        /// </summary>
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(0x12037);

        /// <summary>
        /// The relation id for the relation 'InvisiblePartInverse'
        /// </summary>
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(0x12033);

        /// <summary>
        /// The relation id for the relation 'IsDerivedFrom'
        /// </summary>
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(0x1200A);

        /// <summary>
        /// The relation id for the relation 'IsInstanceOf'
        /// </summary>
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(0x12008);

        /// <summary>
        /// The relation id for the relation 'IsTypeOf'
        /// </summary>
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(0x12009);

        /// <summary>
        /// The relation id for the relation 'Parent'
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(0x12002);

        /// <summary>
        /// The relation id for the relation 'PartInverse'
        /// </summary>
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(0x1202F);

        /// <summary>
        /// The relation id for the relation 'TRefParent'
        /// </summary>
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(0x12012);

        /// <summary>
        /// The relation id for the relation 'Target'
        /// </summary>
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(0x12003);

        /// <summary>
        /// The relation id for the relation 'TextualReferences'
        /// </summary>
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(0x12011);

        /// <summary>
        /// The relation id for the relation 'VisiblePartInverse'
        /// </summary>
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(0x12031);

        /// <summary>
        /// The full (namespace + name) of the type
        /// </summary>
        public static readonly string FullName = "Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockTypeObjectData";

        public static class InRelations
        {
            /// <summary>
            /// The relation id for the relation 'InterfaceItems'
            /// </summary>
            public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(0x3920D);

            /// <summary>
            /// The relation id for the relation 'VersionObjectToTypeObject'
            /// </summary>
            public static readonly RelationId VersionObjectToTypeObject = GeneratedCodeHelper.CreateRelationId(0x62008);

            /// <summary>
            /// The relation id for the relation 'AggregatedElements'
            /// </summary>
            public static readonly RelationId AggregatedElements = GeneratedCodeHelper.CreateRelationId(0x22013);

            /// <summary>
            /// The relation id for the relation 'Entry'
            /// </summary>
            public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(0x2A201);

            /// <summary>
            /// The relation id for the relation 'InvisibleParts'
            /// </summary>
            public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(0x12032);

            /// <summary>
            /// The relation id for the relation 'Parts'
            /// </summary>
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(0x1202E);

            /// <summary>
            /// The relation id for the relation 'VisibleParts'
            /// </summary>
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(0x12030);

            /// <summary>
            /// The relation id for the relation 'Children'
            /// </summary>
            public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(0x12001);

            /// <summary>
            /// The relation id for the relation 'DerivesTo'
            /// </summary>
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(0x1200B);

            /// <summary>
            /// The relation id for the relation 'IsDerivedFrom'
            /// </summary>
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(0x1200A);

            /// <summary>
            /// The relation id for the relation 'IsInstanceOf'
            /// </summary>
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(0x12008);

            /// <summary>
            /// The relation id for the relation 'IsTypeOf'
            /// </summary>
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(0x12009);

            /// <summary>
            /// The relation id for the relation 'Parent'
            /// </summary>
            public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(0x12002);

            /// <summary>
            /// The relation id for the relation 'TRefParent'
            /// </summary>
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(0x12012);

            /// <summary>
            /// The relation id for the relation 'TextualReferences'
            /// </summary>
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(0x12011);

            /// <summary>
            /// The relation id for the relation 'InverseTarget'
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(0x1201C);

            /// <summary>
            /// The relation id for the relation 'InverseComment'
            /// </summary>
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(0x12010);

            /// <summary>
            /// The relation id for the relation 'References'
            /// </summary>
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(0x1202A);

            /// <summary>
            /// The relation id for the relation 'ResourceAllocatorObjects'
            /// </summary>
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(0x12036);
        }
    }
}
