namespace Siemens.Welrator.FunctionCharts.CoreModel {
    using System;
    using System.CodeDom.Compiler;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Private;
    using A23=Siemens.Automation.ObjectFrame.Meta;


    /// <summary>
    /// Function Chart Local Storage
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.1501.1")]
    internal static class LocalStorageData {
        public static readonly A23.TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246988U); //ClassInfo
        public static ICoreObject CreateInstance(ICoreContext context) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        public static readonly A23.RelationId Children = GeneratedCodeHelper.CreateRelationId(73729U); //Children
        public static readonly A23.RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730U); //Parent
        public static readonly A23.RelationId Target = GeneratedCodeHelper.CreateRelationId(73731U); //OneWayReference1
        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly A23.RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743U); //Comment
        public static readonly A23.RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746U); //TRefParent
        public static readonly A23.RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737U); //IsTypeOf
        public static readonly A23.RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736U); //IsInstanceOf
        public static readonly A23.RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738U); //IsDerivedFrom
        public static readonly A23.RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739U); //DerivesTo
        public static readonly A23.RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771U); //InverseReferences
        public static readonly A23.RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745U); //TextualReferences
        public static readonly A23.RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740U); //Environment
        public static readonly A23.RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775U); //PartInverse
        public static readonly A23.RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779U); //InvisiblePartInverse
        public static readonly A23.RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777U); //VisiblePartInverse
        public static readonly A23.RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783U); //InverseResourceAllocatorObjects
        /// <summary>
        /// Ownership of local storage object
        /// </summary>
        internal static readonly A23.RelationId Owner = GeneratedCodeHelper.CreateRelationId(5251093U); //Owner
        internal static readonly A23.RelationId ParentEnvironment = GeneratedCodeHelper.CreateRelationId(5251091U); //ParentEnvironment
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.LocalStorageData";
        public static class InRelations {
        /// <summary>
        /// Local storage object on FC level
        /// </summary>
            internal static readonly A23.RelationId FunctionChartsLocalStorage = GeneratedCodeHelper.CreateRelationId(5251092U); //FunctionChartsLocalStorage
            public static readonly A23.RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778U); //InvisibleParts
            public static readonly A23.RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774U); //Parts
            public static readonly A23.RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776U); //VisibleParts
            public static readonly A23.RelationId Children = GeneratedCodeHelper.CreateRelationId(73729U); //Children
            public static readonly A23.RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730U); //Parent
            public static readonly A23.RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746U); //TRefParent
            public static readonly A23.RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737U); //IsTypeOf
            public static readonly A23.RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736U); //IsInstanceOf
            public static readonly A23.RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738U); //IsDerivedFrom
            public static readonly A23.RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739U); //DerivesTo
            public static readonly A23.RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745U); //TextualReferences
            public static readonly A23.RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756U); //InverseTarget
            public static readonly A23.RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744U); //InverseComment
            public static readonly A23.RelationId References = GeneratedCodeHelper.CreateRelationId(73770U); //References
            public static readonly A23.RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782U); //ResourceAllocatorObjects
        /// <summary>
        /// Environment on FC local storage level
        /// </summary>
            internal static readonly A23.RelationId LocalStorage = GeneratedCodeHelper.CreateRelationId(5251094U); //LocalStorage
        }
    }
}
