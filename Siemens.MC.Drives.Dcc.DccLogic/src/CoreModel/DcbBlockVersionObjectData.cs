using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// Helper for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    static class DcbBlockVersionObjectData
    {
        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Get a new instance of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Get new instances of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Get new instances of the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// The type id for the type Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObject
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(0xA30540);

        /// <summary>
        /// The relation id for the relation 'DependsOn'
        /// </summary>
        public static readonly RelationId DependsOn = GeneratedCodeHelper.CreateRelationId(0x62001);

        /// <summary>
        /// The relation id for the relation 'DependsOnInverse'
        /// </summary>
        public static readonly RelationId DependsOnInverse = GeneratedCodeHelper.CreateRelationId(0x62002);

        /// <summary>
        /// The relation id for the relation 'Next'
        /// </summary>
        public static readonly RelationId Next = GeneratedCodeHelper.CreateRelationId(0x62004);

        /// <summary>
        /// The relation id for the relation 'Previous'
        /// </summary>
        public static readonly RelationId Previous = GeneratedCodeHelper.CreateRelationId(0x62003);

        /// <summary>
        /// The relation id for the relation 'VersionObjectToTypeObject'
        /// </summary>
        public static readonly RelationId VersionObjectToTypeObject = GeneratedCodeHelper.CreateRelationId(0x62008);

        /// <summary>
        /// The relation id for the relation 'Devices'
        /// </summary>
        public static readonly RelationId Devices = GeneratedCodeHelper.CreateRelationId(0x2203B);

        /// <summary>
        /// The relation id for the relation 'NotAssignedObjectsObject'
        /// </summary>
        public static readonly RelationId NotAssignedObjectsObject = GeneratedCodeHelper.CreateRelationId(0x102060);

        /// <summary>
        /// The relation id for the relation 'ProjectToHwcnProject'
        /// </summary>
        public static readonly RelationId ProjectToHwcnProject = GeneratedCodeHelper.CreateRelationId(0x1020AB);

        /// <summary>
        /// The relation id for the relation 'AlarmClasses'
        /// </summary>
        public static readonly RelationId AlarmClasses = GeneratedCodeHelper.CreateRelationId(0x402010);

        /// <summary>
        /// The relation id for the relation 'AsomAdapters'
        /// </summary>
        public static readonly RelationId AsomAdapters = GeneratedCodeHelper.CreateRelationId(0x10206C);

        /// <summary>
        /// The relation id for the relation 'ProjectSubnets'
        /// </summary>
        public static readonly RelationId ProjectSubnets = GeneratedCodeHelper.CreateRelationId(0x10204A);

        /// <summary>
        /// The relation id for the relation 'TextLists'
        /// </summary>
        public static readonly RelationId TextLists = GeneratedCodeHelper.CreateRelationId(0x2205D);

        /// <summary>
        /// The relation id for the relation 'Folders'
        /// </summary>
        public static readonly RelationId Folders = GeneratedCodeHelper.CreateRelationId(0x22011);

        /// <summary>
        /// The relation id for the relation 'DisplayName'
        /// </summary>
        public static readonly RelationId DisplayName = GeneratedCodeHelper.CreateRelationId(0x22039);

        /// <summary>
        /// The relation id for the relation 'Categories'
        /// </summary>
        public static readonly RelationId Categories = GeneratedCodeHelper.CreateRelationId(0x1201A);

        /// <summary>
        /// The relation id for the relation 'Cultures'
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Cultures = GeneratedCodeHelper.CreateRelationId(0x12017);

        /// <summary>
        /// The relation id for the relation 'EditingCulture'
        /// </summary>
        public static readonly RelationId EditingCulture = GeneratedCodeHelper.CreateRelationId(0x1203E);

        /// <summary>
        /// The relation id for the relation 'ReferenceCulture'
        /// </summary>
        public static readonly RelationId ReferenceCulture = GeneratedCodeHelper.CreateRelationId(0x12040);

        /// <summary>
        /// The relation id for the relation 'UsedCultures'
        /// </summary>
        public static readonly RelationId UsedCultures = GeneratedCodeHelper.CreateRelationId(0x12018);

        /// <summary>
        /// The relation id for the relation 'Container'
        /// </summary>
        public static readonly RelationId Container = GeneratedCodeHelper.CreateRelationId(0x12016);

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
        /// The relation id for the relation 'DcbDependsOn'
        /// </summary>
        internal static readonly RelationId DcbDependsOn = GeneratedCodeHelper.CreateRelationId(0xA30541);

        /// <summary>
        /// The full (namespace + name) of the type
        /// </summary>
        public static readonly string FullName = "Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockVersionObjectData";

        public static class InRelations
        {
            /// <summary>
            /// The relation id for the relation 'InterfaceItems'
            /// </summary>
            public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(0x3920D);

            /// <summary>
            /// The relation id for the relation 'TypeObjectToVersionObject'
            /// </summary>
            public static readonly RelationId TypeObjectToVersionObject = GeneratedCodeHelper.CreateRelationId(0x62007);

            /// <summary>
            /// The relation id for the relation 'DependsOn'
            /// </summary>
            public static readonly RelationId DependsOn = GeneratedCodeHelper.CreateRelationId(0x62001);

            /// <summary>
            /// The relation id for the relation 'DependsOnInverse'
            /// </summary>
            public static readonly RelationId DependsOnInverse = GeneratedCodeHelper.CreateRelationId(0x62002);

            /// <summary>
            /// The relation id for the relation 'Next'
            /// </summary>
            public static readonly RelationId Next = GeneratedCodeHelper.CreateRelationId(0x62004);

            /// <summary>
            /// The relation id for the relation 'Previous'
            /// </summary>
            public static readonly RelationId Previous = GeneratedCodeHelper.CreateRelationId(0x62003);

            /// <summary>
            /// The relation id for the relation 'FolderParent'
            /// </summary>
            public static readonly RelationId FolderParent = GeneratedCodeHelper.CreateRelationId(0x22012);

            /// <summary>
            /// The relation id for the relation 'DataContainer'
            /// </summary>
            public static readonly RelationId DataContainer = GeneratedCodeHelper.CreateRelationId(0x2205C);

            /// <summary>
            /// The relation id for the relation 'Entry'
            /// </summary>
            public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(0x2A201);

            /// <summary>
            /// The relation id for the relation 'CultureIsUsedBy'
            /// </summary>
            public static readonly RelationId CultureIsUsedBy = GeneratedCodeHelper.CreateRelationId(0x12019);

            /// <summary>
            /// The relation id for the relation 'IsEditingCultureIn'
            /// </summary>
            public static readonly RelationId IsEditingCultureIn = GeneratedCodeHelper.CreateRelationId(0x1203F);

            /// <summary>
            /// The relation id for the relation 'IsReferenceCultureIn'
            /// </summary>
            public static readonly RelationId IsReferenceCultureIn = GeneratedCodeHelper.CreateRelationId(0x12041);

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
            /// The relation id for the relation 'Environment'
            /// </summary>
            public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(0x1200C);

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
            /// The relation id for the relation 'TextualReferences'
            /// </summary>
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(0x12011);

            /// <summary>
            /// The relation id for the relation 'VisiblePartInverse'
            /// </summary>
            public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(0x12031);

            /// <summary>
            /// The relation id for the relation 'RootObjects'
            /// </summary>
            public static readonly RelationId RootObjects = GeneratedCodeHelper.CreateRelationId(0x12015);

            /// <summary>
            /// The relation id for the relation 'InverseTarget'
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(0x1201C);

            /// <summary>
            /// The relation id for the relation 'DisplayNameInverse'
            /// </summary>
            public static readonly RelationId DisplayNameInverse = GeneratedCodeHelper.CreateRelationId(0x2203A);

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

            /// <summary>
            /// The relation id for the relation 'DcbDependsOnInverse'
            /// </summary>
            internal static readonly RelationId DcbDependsOnInverse = GeneratedCodeHelper.CreateRelationId(0xA30542);

            /// <summary>
            /// The relation id for the relation 'Project'
            /// </summary>
            public static readonly RelationId Project = GeneratedCodeHelper.CreateRelationId(0x40200F);

            /// <summary>
            /// The relation id for the relation 'AdapterParent'
            /// </summary>
            public static readonly RelationId AdapterParent = GeneratedCodeHelper.CreateRelationId(0x10206B);

            /// <summary>
            /// The relation id for the relation 'ParentProject'
            /// </summary>
            public static readonly RelationId ParentProject = GeneratedCodeHelper.CreateRelationId(0x102049);
        }
    }
}
