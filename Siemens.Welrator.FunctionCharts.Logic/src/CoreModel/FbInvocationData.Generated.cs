using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
namespace Siemens.Welrator.FunctionCharts.CoreModel
{
    /// <summary>
    /// Provides utility class for handling FB_INVOCATION_DATA object
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    internal static class FbInvocationData 
    {
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the element this class is associated to.
        /// The element is defined in the meta model using the enclosing model name, the type name, the assembly,
        /// and the namespace.
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247011);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'Children'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'Comment'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'DerivesTo'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'Environment'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'InverseReferences'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'InverseResourceAllocatorObjects'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'InvisiblePartInverse'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'IsDerivedFrom'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'IsInstanceOf'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'IsTypeOf'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'Parent'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'PartInverse'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'TRefParent'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'Target'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'TextualReferences'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'VisiblePartInverse'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'TypeOrganizationUnit'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        internal static readonly RelationId TypeOrganizationUnit = GeneratedCodeHelper.CreateRelationId(5251168);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'InsertPositionInverse'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        internal static readonly RelationId InsertPositionInverse = GeneratedCodeHelper.CreateRelationId(5251137);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'StatementParent'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        internal static readonly RelationId StatementParent = GeneratedCodeHelper.CreateRelationId(5251134);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'TaskSubstitutes'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        internal static readonly RelationId TaskSubstitutes = GeneratedCodeHelper.CreateRelationId(5251135);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'VariableRoot'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly RelationId VariableRoot = GeneratedCodeHelper.CreateRelationId(5251136);
        
        /// <summary>
        /// The structure that encapsulates the type ID corresponding to the relation 'BrowsingProxy'.
        /// The relation is defined in the meta model using the source and the target types, the
        /// name, and the enclosing model name.
        /// </summary>
        public static readonly RelationId BrowsingProxy = GeneratedCodeHelper.CreateRelationId(5251073);
        
        /// <summary>
        /// The name of the type corresponding to the element this class is associated to.
        /// </summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.FbInvocationData";
        

        /// <summary>
        /// Creates new instance of the class FB_INVOCATION_DATA in the the current object store.
        /// </summary>
        /// <param name="context">The core frame work context.</param>
        /// <returns>The created object.</returns>
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }
        
        /// <summary>
        /// Creates new instance of the class FB_INVOCATION_DATA in the the current object store.
        /// </summary>
        /// <param name="context">The core frame work context.</param>
        /// <param name="parent">The parent of the element being created.</param>
        /// <returns>The created object.</returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }
        
        /// <summary>
        /// Creates new instance of the class FB_INVOCATION_DATA in the the current object store.
        /// </summary>
        /// <param name="context">The core frame work context.</param>
        /// <param name="parent">The parent of the element being created.</param>
        /// <param name="createParams">The parameters used for object creation.</param>
        /// <returns>The created object.</returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Creates new instances of the class FB_INVOCATION_DATA in the the current object store.
        /// </summary>
        /// <param name="context">The core frame work context.</param>
        /// <param name="parent">The parent of the element being created.</param>
        /// <param name="count">The number of elements to be created.</param>
        /// <returns>The created objects.</returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }
        
        /// <summary>
        /// Creates new instances of the class FB_INVOCATION_DATA in the the current object store.
        /// </summary>
        /// <param name="context">The core frame work context.</param>
        /// <param name="parent">The parent of the element being created.</param>
        /// <param name="count">The number of elements to be created.</param>
        /// <param name="createParams">The array of creation parameters used for object creation.</param>
        /// <returns>The created objects.</returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// Class that encapsulates all in relation defined for type FB_INVOCATION_DATA.
        /// </summary>
        public static class InRelations
        {
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'InvisibleParts'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'Parts'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'VisibleParts'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'Children'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'DerivesTo'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'IsDerivedFrom'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'IsInstanceOf'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'IsTypeOf'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'Parent'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'TRefParent'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'TextualReferences'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'InverseTarget'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'InverseComment'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'References'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'ResourceAllocatorObjects'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'InsertPosition'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            internal static readonly RelationId InsertPosition = GeneratedCodeHelper.CreateRelationId(5251113);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'Invocations'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            internal static readonly RelationId Invocations = GeneratedCodeHelper.CreateRelationId(5251167);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'Statement'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
            internal static readonly RelationId Statement = GeneratedCodeHelper.CreateRelationId(5251127);
            
            /// <summary>
            /// The structure that encapsulates the type ID corresponding to the relation 'BrowsingMaster'.
            /// The relation is defined in the meta model using the source and the target types, the
            /// name, and the enclosing model name.
            /// </summary>
            public static readonly RelationId BrowsingMaster = GeneratedCodeHelper.CreateRelationId(5251074);
            
        }
    }
}
