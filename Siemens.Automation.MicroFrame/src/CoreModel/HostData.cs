using System;
using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Private = Siemens.Automation.ObjectFrame.Private;

namespace Siemens.Automation.MicroFrame.CoreModel
{
    /// <summary>
    /// Static access to objects whose type is <see cref="HostData"/> .
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
    public static class HostData
    {
        #region Fields

        /// <summary>
        /// Id of the object's type 'HostData'. This can be used with meta methods in <see cref="ICoreMetaInfo"/>.
        /// </summary>
        public static readonly TypeId TypeId = Private.GeneratedCodeHelper.CreateTypeId(5378049); // TypeIndex: 12417

        /// <summary>
        /// Id of the relation 'Host'.
        /// </summary>
        internal static readonly RelationId Hosts = Private.GeneratedCodeHelper.CreateRelationId(5382145); // RelationIndex: 4353

        /// <summary>
        /// Id of the inverse relation 'Host'.
        /// </summary>
        internal static readonly RelationId HostsInverse = Private.GeneratedCodeHelper.CreateRelationId(5382146); // InverseRelationIndex: 4354

        /// <summary>
        /// Id of the relation 'Children'.
        /// </summary>
        public static readonly RelationId Children = Private.GeneratedCodeHelper.CreateRelationId(73729); // RelationIndex: 1

        /// <summary>
        /// Id of the relation 'Comment'. This relation is marked as obsolete and might be removed. <see cref="ICoreObject.CreateChild(RelationId,TypeId,ICreateParams)"/>
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = Private.GeneratedCodeHelper.CreateRelationId(73743); // RelationIndex: 15

        /// <summary>
        /// Id of the relation 'DerivesTo'.
        /// </summary>
        public static readonly RelationId DerivesTo = Private.GeneratedCodeHelper.CreateRelationId(73739); // RelationIndex: 11

        /// <summary>
        /// Id of the relation 'Environment'.
        /// </summary>
        public static readonly RelationId Environment = Private.GeneratedCodeHelper.CreateRelationId(73740); // RelationIndex: 12

        /// <summary>
        /// Id of the relation 'InverseReferences'.
        /// </summary>
        public static readonly RelationId InverseReferences = Private.GeneratedCodeHelper.CreateRelationId(73771); // RelationIndex: 43

        /// <summary>
        /// Id of the relation 'InverseResourceAllocatorObjects'.
        /// </summary>
        public static readonly RelationId InverseResourceAllocatorObjects = Private.GeneratedCodeHelper.CreateRelationId(73783); // RelationIndex: 55

        /// <summary>
        /// Id of the relation 'InvisiblePartInverse'.
        /// </summary>
        public static readonly RelationId InvisiblePartInverse = Private.GeneratedCodeHelper.CreateRelationId(73779); // RelationIndex: 51

        /// <summary>
        /// Id of the relation 'IsDerivedFrom'.
        /// </summary>
        public static readonly RelationId IsDerivedFrom = Private.GeneratedCodeHelper.CreateRelationId(73738); // RelationIndex: 10

        /// <summary>
        /// Id of the relation 'IsInstanceOf'.
        /// </summary>
        public static readonly RelationId IsInstanceOf = Private.GeneratedCodeHelper.CreateRelationId(73736); // RelationIndex: 8

        /// <summary>
        /// Id of the relation 'IsTypeOf'.
        /// </summary>
        public static readonly RelationId IsTypeOf = Private.GeneratedCodeHelper.CreateRelationId(73737); // RelationIndex: 9

        /// <summary>
        /// Id of the relation 'Parent'.
        /// </summary>
        public static readonly RelationId Parent = Private.GeneratedCodeHelper.CreateRelationId(73730); // RelationIndex: 2

        /// <summary>
        /// Id of the inverse relation 'Part'.
        /// </summary>
        public static readonly RelationId PartInverse = Private.GeneratedCodeHelper.CreateRelationId(73775); // InverseRelationIndex: 47

        /// <summary>
        /// Id of the relation 'TRefParent'.
        /// </summary>
        public static readonly RelationId TRefParent = Private.GeneratedCodeHelper.CreateRelationId(73746); // RelationIndex: 18

        /// <summary>
        /// Id of the relation 'Target'.
        /// </summary>
        public static readonly RelationId Target = Private.GeneratedCodeHelper.CreateRelationId(73731); // RelationIndex: 3

        /// <summary>
        /// Id of the relation 'TextualReferences'.
        /// </summary>
        public static readonly RelationId TextualReferences = Private.GeneratedCodeHelper.CreateRelationId(73745); // RelationIndex: 17

        /// <summary>
        /// Id of the inverse relation 'VisiblePart'.
        /// </summary>
        public static readonly RelationId VisiblePartInverse = Private.GeneratedCodeHelper.CreateRelationId(73777); // InverseRelationIndex: 49

        /// <summary>
        /// Full name of the type = "Siemens.Automation.MicroFrame.CoreModel.HostData"
        /// </summary>
        public static readonly string FullName = "Siemens.Automation.MicroFrame.CoreModel.HostData";

        #endregion

        #region Methods

        /// <summary>
        /// Creates an instance of the object's type 'HostData'.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Creates an instance of the object's type 'HostData' as a child of the specified parent.
        /// The relation is chosen automatically according the meta model definition.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Creates an instance of the object's type 'HostData' as a child of the specified parent.
        /// By using create parameters the parent relation is overridden and e.g. an id can be assigned.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Creates multiple instances of the object's type 'HostData' as children of the specified parent.
        /// The relation is chosen automatically according the meta model definition.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Creates multiple instances of the object's type 'HostData' as children of the specified parent.
        /// By using create parameters the parent relation is overridden and e.g. an id can be assigned.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Contains IDs for all inverse relations applicable for this type.
        /// </summary>
        public static class InRelations
        {
            #region Fields

            /// <summary>
            /// Id of the inverse relation 'Host'.
            /// </summary>
            internal static readonly RelationId Hosts = Private.GeneratedCodeHelper.CreateRelationId(5382145); // RelationIndex: 4353

            /// <summary>
            /// Id of the inverse relation 'Host'.
            /// </summary>
            internal static readonly RelationId HostsInverse = Private.GeneratedCodeHelper.CreateRelationId(5382146); // InverseRelationIndex: 4354

            /// <summary>
            /// Id of the relation 'InvisiblePart'.
            /// </summary>
            public static readonly RelationId InvisibleParts = Private.GeneratedCodeHelper.CreateRelationId(73778); // RelationIndex: 50

            /// <summary>
            /// Id of the relation 'Part'.
            /// </summary>
            public static readonly RelationId Parts = Private.GeneratedCodeHelper.CreateRelationId(73774); // RelationIndex: 46

            /// <summary>
            /// Id of the relation 'VisiblePart'.
            /// </summary>
            public static readonly RelationId VisibleParts = Private.GeneratedCodeHelper.CreateRelationId(73776); // RelationIndex: 48

            /// <summary>
            /// Id of the relation 'Children'.
            /// </summary>
            public static readonly RelationId Children = Private.GeneratedCodeHelper.CreateRelationId(73729); // InverseRelationIndex: 0

            /// <summary>
            /// Id of the relation 'DerivesTo'.
            /// </summary>
            public static readonly RelationId DerivesTo = Private.GeneratedCodeHelper.CreateRelationId(73739); // InverseRelationIndex: 10

            /// <summary>
            /// Id of the relation 'IsDerivedFrom'.
            /// </summary>
            public static readonly RelationId IsDerivedFrom = Private.GeneratedCodeHelper.CreateRelationId(73738); // InverseRelationIndex: 9

            /// <summary>
            /// Id of the relation 'IsInstanceOf'.
            /// </summary>
            public static readonly RelationId IsInstanceOf = Private.GeneratedCodeHelper.CreateRelationId(73736); // InverseRelationIndex: 7

            /// <summary>
            /// Id of the relation 'IsTypeOf'.
            /// </summary>
            public static readonly RelationId IsTypeOf = Private.GeneratedCodeHelper.CreateRelationId(73737); // InverseRelationIndex: 8

            /// <summary>
            /// Id of the relation 'Parent'.
            /// </summary>
            public static readonly RelationId Parent = Private.GeneratedCodeHelper.CreateRelationId(73730); // InverseRelationIndex: 1

            /// <summary>
            /// Id of the relation 'TRefParent'.
            /// </summary>
            public static readonly RelationId TRefParent = Private.GeneratedCodeHelper.CreateRelationId(73746); // InverseRelationIndex: 17

            /// <summary>
            /// Id of the relation 'TextualReferences'.
            /// </summary>
            public static readonly RelationId TextualReferences = Private.GeneratedCodeHelper.CreateRelationId(73745); // InverseRelationIndex: 16

            /// <summary>
            /// Id of the relation 'Target'.
            /// </summary>
            public static readonly RelationId InverseTarget = Private.GeneratedCodeHelper.CreateRelationId(73756); // InverseRelationIndex: 27

            /// <summary>
            /// Id of the relation 'Comment'.
            /// </summary>
            public static readonly RelationId InverseComment = Private.GeneratedCodeHelper.CreateRelationId(73744); // InverseRelationIndex: 15

            /// <summary>
            /// Id of the relation 'References'.
            /// </summary>
            public static readonly RelationId References = Private.GeneratedCodeHelper.CreateRelationId(73770); // InverseRelationIndex: 41

            /// <summary>
            /// Id of the relation 'ResourceAllocatorObjects'.
            /// </summary>
            public static readonly RelationId ResourceAllocatorObjects = Private.GeneratedCodeHelper.CreateRelationId(73782); // InverseRelationIndex: 54

            #endregion
        }

        #endregion
    }
}
