namespace Siemens.Welrator.FunctionCharts.CoreModel {
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Private;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    internal static class ResourceProxyData {
        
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
        
        /// <summary>
        ///  Global unique ID of the Type
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246986);
        
        /// <summary>
        ///  Relation to folder that aggregates this element
        /// </summary>
        public static readonly RelationId AggregatingFolder = GeneratedCodeHelper.CreateRelationId(139280);
        
        /// <summary>
        ///  List of all contained objects
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        
        /// <summary>
        ///  Comment
        /// </summary>
        [System.Obsolete("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on" +
            ", its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        
        /// <summary>
        ///  Derived object
        /// </summary>
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        
        /// <summary>
        ///  Representation of the related coreobject as an environment object
        /// </summary>
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        
        /// <summary>
        ///  Inverse references to this object. (All objects can be referenced)
        /// </summary>
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        
        /// <summary>
        ///  Inverse allocation
        /// </summary>
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        
        /// <summary>
        ///  The inverse relation of invisible source elements
        /// </summary>
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        
        /// <summary>
        ///  Account from which it was derived
        /// </summary>
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        
        /// <summary>
        ///  CoreObject which is used to this one
        /// </summary>
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        
        /// <summary>
        ///  CoreObject, two from which this object is formed
        /// </summary>
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        
        /// <summary>
        ///  Relation to the parent, also defines the relation between the child and parent side
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        
        /// <summary>
        ///  The inverse relation of all source elements
        /// </summary>
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        
        /// <summary>
        ///  Textual relation to the parent
        /// </summary>
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        
        /// <summary>
        ///  Reference to the target object, only useful in relation &#39;Parent&#39;
        /// </summary>
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        
        /// <summary>
        ///  Textual references to this object. (All objects can be referenced)
        /// </summary>
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        
        /// <summary>
        ///  The inverse relation of visible source elements
        /// </summary>
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        
        /// <summary>
        ///  Controller, on which this objects is currently reflected
        /// </summary>
        public static readonly RelationId BrowsingMaster = GeneratedCodeHelper.CreateRelationId(5251074);
        
        /// <summary>
        ///  Full name of the type
        /// </summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.ResourceProxyData";
        
        public static class InRelations {
            
            /// <summary>
            ///  Folders, that refer to this element
            /// </summary>
            public static readonly RelationId AggregatedElements = GeneratedCodeHelper.CreateRelationId(139283);
            
            /// <summary>
            ///  The source elements that are shown as invisible
            /// </summary>
            public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            
            /// <summary>
            ///  The source elements
            /// </summary>
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            
            /// <summary>
            ///  The source elements that are shown as visible
            /// </summary>
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            
            /// <summary>
            ///  List of all contained objects
            /// </summary>
            public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            
            /// <summary>
            ///  Derived object
            /// </summary>
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            
            /// <summary>
            ///  Account from which it was derived
            /// </summary>
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            
            /// <summary>
            ///  CoreObject which is used to this one
            /// </summary>
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            
            /// <summary>
            ///  CoreObject, two from which this object is formed
            /// </summary>
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            
            /// <summary>
            ///  Relation to the parent, also defines the relation between the child and parent side
            /// </summary>
            public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            
            /// <summary>
            ///  Textual relation to the parent
            /// </summary>
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            
            /// <summary>
            ///  Textual references to this object. (All objects can be referenced)
            /// </summary>
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            
            /// <summary>
            ///  Inverse of the relation &#39;Target&#39;
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            
            /// <summary>
            ///  Inverse relation of the relation &#39;Comment&#39;
            /// </summary>
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            
            /// <summary>
            ///  References to this object. (All objects can be referenced)
            /// </summary>
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            
            /// <summary>
            ///  Resource
            /// </summary>
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            
            /// <summary>
            ///  Controller, on which this objects is currently reflected
            /// </summary>
            public static readonly RelationId BrowsingProxy = GeneratedCodeHelper.CreateRelationId(5251073);
        }
    }
}
