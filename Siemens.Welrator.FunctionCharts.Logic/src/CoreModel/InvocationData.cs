namespace Siemens.Welrator.FunctionCharts.CoreModel {
    
    
    /// <summary>Class containing the TypeId and RelationIds of the meta type 'InvocationData'.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    internal static class InvocationData {
        
        /// <summary>Create a new instance of CoreModel.InvocationData in the specified context (container).</summary>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context) {
            // Passes null for parent and createParams, matching the summary's form without a
            // parent object. The TypeId it reads is initialised before first use even though it is
            // declared later in the class. A failure in any relation or type id initialiser makes
            // every member of this class throw TypeInitializationException.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }
        
        /// <summary>Create a new instance of CoreModel.InvocationData in the specified context (container), embedded in a parent object.</summary>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent) {
            // Same as the overload with createParams, with createParams given as null. Null is
            // therefore already a value the helper receives for it.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }
        
        /// <summary>Create a new instance of CoreModel.InvocationData in the specified context (container), embedded in a parent object.</summary>
        /// <param name="createParams">Optional instance creation parameters</param>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
            // Every single-instance overload funnels into this call with this class's TypeId. Only
            // the requested type differs from InputAssignmentData.CreateInstance, because the two
            // TypeIds differ.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }
        
        /// <summary>Create a set of new instances of CoreModel.InvocationData in the specified context (container).</summary>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count) {
            // The count goes to the helper unchecked, so the helper alone decides what happens
            // with zero or a negative value. Parent may be null for instances that should not be
            // embedded.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }
        
        /// <summary>Create a set of new instances of CoreModel.InvocationData in the specified context (container), embedded in a parent object.</summary>
        /// <param name="createParams">Optional instance creation parameters</param>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
            // The only bulk path that forwards createParams. The four-argument form passes null
            // here, so null means no parameters.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }
        
        /// <summary>The unique TypeId of CoreModel.InvocationData</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5247031);
        /// <summary>Ownership relation: InvocationData.Children (one-to-many) -&gt; CoreModel.Resource</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>Ownership relation: InvocationData.Comment (one-to-one) -&gt; CoreModel.TextualInfo</summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>Inheritance relation: InvocationData.DerivesTo (many-to-many) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);
        /// <summary>Ownership relation: InvocationData.Environment (one-to-many) -&gt; CoreModel.TextEnvironment</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);
        /// <summary>Reference relation (container): InvocationData.InverseReferences (one-to-many) -&gt; CoreModel.TextRef</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);
        /// <summary>Reference relation (container): InvocationData.InverseResourceAllocatorObjects (one-to-many) -&gt; CoreModel.ResourceAllocator</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);
        /// <summary>Container relation: InvocationData.InvisiblePartInverse (one-to-many) -&gt; Universal.Part</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);
        /// <summary>Inheritance relation: InvocationData.IsDerivedFrom (many-to-many) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);
        /// <summary>Ownership relation: InvocationData.IsInstanceOf (many-to-one) -&gt; CoreModel.DataType</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);
        /// <summary>Inheritance relation: InvocationData.IsTypeOf (many-to-many) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>Ownership relation: InvocationData.Parent (one-to-one) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);
        /// <summary>Reference relation (container): InvocationData.PartInverse (one-to-many) -&gt; Universal.Part</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);
        /// <summary>Ownership relation: InvocationData.TRefParent (one-to-many) -&gt; CoreModel.TextRef</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>Container relation: InvocationData.Target (one-to-one) -&gt; CoreModel.LogicTarget</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);
        /// <summary>Reference relation (container): InvocationData.TextualReferences (one-to-many) -&gt; CoreModel.TextRef</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);
        /// <summary>Container relation: InvocationData.VisiblePartInverse (one-to-many) -&gt; Universal.Part</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);
        
        /// <summary>
        /// The public relations above use the same ids as the matching ones in InputAssignmentData,
        /// for example Children 73729 and Target 73731. A relation constant from either class
        /// therefore names the same relation, and only TypeId tells the two types apart. This and
        /// the following internal relations have no summary and are visible only within this
        /// assembly or a friend assembly.
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TypeOrganizationUnit = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251168);
        
        /// <summary>
        /// Internal relation without the Obsolete attribute; uses compile cleanly.
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InsertPositionInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251137);
        
        /// <summary>
        /// Internal relation with no summary and no Obsolete attribute.
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId StatementParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251134);
        
        /// <summary>
        /// Internal relation with no summary and no Obsolete attribute.
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TaskSubstitutes = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251135);
        
        /// <summary>
        /// The only obsolete relation among the internal ones on the outgoing side. The attribute
        /// has no error flag, so uses compile with warning CS0618 and the id is still initialised.
        /// </summary>
        [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VariableRoot = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251136);
        
        /// <summary>
        /// Declared public, but the class is internal, so code outside this assembly or its friend
        /// assemblies still cannot reach it. It carries no summary and no Obsolete attribute.
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingProxy = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251073);
        /// <summary>All relations where InvocationData can play the input role.</summary>
        public static class InRelations {
            /// <summary>Container relation: InvocationData.InvisibleParts (many-to-one) &lt;- Universal.PartInfo in derivatives: PartInfo (inverse of InvisiblePartInverse relation).</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);
            /// <summary>Container relation: InvocationData.Parts (many-to-one) &lt;- Universal.PartInfo in derivatives: PartInfo (inverse of PartInverse relation).</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);
            /// <summary>Container relation: InvocationData.VisibleParts (many-to-one) &lt;- Universal.Part in derivatives: Part, Universal.PartInfo (inverse of VisiblePartInverse relation).</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>Ownership relation: InvocationData.Children (one-to-many) -&gt; CoreModel.Resource</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);
            /// <summary>Inheritance relation: InvocationData.DerivesTo (many-to-many) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);
            /// <summary>Inheritance relation: InvocationData.IsDerivedFrom (many-to-many) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);
            /// <summary>Ownership relation: InvocationData.IsInstanceOf (many-to-one) -&gt; CoreModel.DataType</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);
            /// <summary>Inheritance relation: InvocationData.IsTypeOf (many-to-many) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);
            /// <summary>Ownership relation: InvocationData.Parent (one-to-one) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);
            /// <summary>Ownership relation: InvocationData.TRefParent (one-to-many) -&gt; CoreModel.TextRef</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);
            /// <summary>Reference relation (container): InvocationData.TextualReferences (one-to-many) -&gt; CoreModel.TextRef</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);
            /// <summary>Ownership relation: InvocationData.Target (one-to-one) -&gt; CoreModel.LogicTarget</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);
            /// <summary>Ownership relation: InvocationData.Comment (one-to-one) -&gt; CoreModel.TextualInfo</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);
            /// <summary>Reference relation: InvocationData.References (many-to-many) -&gt; Universal.NamedElement in derivatives: Universal.Data.</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);
            /// <summary>Reference relation: InvocationData.ResourceAllocatorObjects (many-to-many) -&gt; CoreModel.ResourceAllocator</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);
            
            /// <summary>
            /// Internal entry of InRelations without a summary and without the Obsolete attribute.
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InsertPosition = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251113);
            
            /// <summary>
            /// Internal entry of InRelations without a summary and without the Obsolete attribute.
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Invocations = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251167);
            
            /// <summary>
            /// Obsolete with the shared message, so uses compile with a warning and the field still
            /// holds its id at runtime.
            /// </summary>
            [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
                "s use should be avoided")]
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Statement = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251127);
            
            /// <summary>
            /// Public like BrowsingProxy, yet limited by the internal outer class and the nested
            /// InRelations class to this assembly and its friend assemblies. It is not obsolete.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingMaster = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251074);
        }
        
        /// <summary>The fully qualified name of the interface</summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.InvocationData";
    }
}
