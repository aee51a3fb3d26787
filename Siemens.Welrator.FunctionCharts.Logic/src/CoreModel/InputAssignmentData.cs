namespace Siemens.Welrator.FunctionCharts.CoreModel {
    
    
    /// <summary>Class containing the TypeId and RelationIds of the meta type 'InputAssignmentData'.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    internal static class InputAssignmentData {
        
        /// <summary>Create a new instance of CoreModel.InputAssignmentData in the specified context (container).</summary>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context) {
            // The TypeId read here is a static readonly field declared further down. C# runs the
            // class's field initializers before this method can read it, so declaration order does
            // not matter. If any CreateTypeId or CreateRelationId call in those initializers
            // throws, the class fails to initialise. From then on every member, this one included,
            // throws TypeInitializationException.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }
        
        /// <summary>Create a new instance of CoreModel.InputAssignmentData in the specified context (container), embedded in a parent object.</summary>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent) {
            // Same call as the overload that takes createParams, with createParams passed as null.
            // Null is therefore a value the helper is already given for createParams.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }
        
        /// <summary>Create a new instance of CoreModel.InputAssignmentData in the specified context (container), embedded in a parent object.</summary>
        /// <param name="createParams">Optional instance creation parameters</param>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
            // All three single-instance overloads end in this one helper call, and they differ
            // only in which arguments are null. Each passes this class's own TypeId, so the type
            // requested is always CoreModel.InputAssignmentData, whatever parent or createParams
            // are given.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }
        
        /// <summary>Create a set of new instances of CoreModel.InputAssignmentData in the specified context (container).</summary>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count) {
            // The count is passed through without any check here, so what a zero or negative count
            // produces is decided by the helper alone. Parent is required by the signature, yet
            // the summary describes the non-embedded form. Callers pass null for parent when
            // nothing should own the new instances.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }
        
        /// <summary>Create a set of new instances of CoreModel.InputAssignmentData in the specified context (container), embedded in a parent object.</summary>
        /// <param name="createParams">Optional instance creation parameters</param>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
            // This is the only place the bulk path receives createParams. The shorter overload
            // supplies null, so null counts as "no parameters" here too.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }
        
        /// <summary>The unique TypeId of CoreModel.InputAssignmentData</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5247027);
        /// <summary>Ownership relation: InputAssignmentData.Children (one-to-many) -&gt; CoreModel.Resource</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>Ownership relation: InputAssignmentData.Comment (one-to-one) -&gt; CoreModel.TextualInfo</summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>Inheritance relation: InputAssignmentData.DerivesTo (many-to-many) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);
        /// <summary>Ownership relation: InputAssignmentData.Environment (one-to-many) -&gt; CoreModel.TextEnvironment</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);
        /// <summary>Reference relation (container): InputAssignmentData.InverseReferences (one-to-many) -&gt; CoreModel.TextRef</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);
        /// <summary>Reference relation (container): InputAssignmentData.InverseResourceAllocatorObjects (one-to-many) -&gt; CoreModel.ResourceAllocator</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);
        /// <summary>Container relation: InputAssignmentData.InvisiblePartInverse (one-to-many) -&gt; Universal.Part</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);
        /// <summary>Inheritance relation: InputAssignmentData.IsDerivedFrom (many-to-many) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);
        /// <summary>Ownership relation: InputAssignmentData.IsInstanceOf (many-to-one) -&gt; CoreModel.DataType</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);
        /// <summary>Inheritance relation: InputAssignmentData.IsTypeOf (many-to-many) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>Ownership relation: InputAssignmentData.Parent (one-to-one) -&gt; Universal.Data</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);
        /// <summary>Reference relation (container): InputAssignmentData.PartInverse (one-to-many) -&gt; Universal.Part</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);
        /// <summary>Ownership relation: InputAssignmentData.TRefParent (one-to-many) -&gt; CoreModel.TextRef</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>Container relation: InputAssignmentData.Target (one-to-one) -&gt; CoreModel.LogicTarget</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);
        /// <summary>Reference relation (container): InputAssignmentData.TextualReferences (one-to-many) -&gt; CoreModel.TextRef</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);
        /// <summary>Container relation: InputAssignmentData.VisiblePartInverse (one-to-many) -&gt; Universal.Part</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);
        
        /// <summary>
        /// Internal and without a summary, so only code in this assembly, or a friend assembly, can
        /// name it. Unlike the four relations below it, it carries no Obsolete attribute and can be
        /// used without a compiler warning.
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251158);
        
        /// <summary>
        /// ObsoleteAttribute is given only a message and no error flag, so each use compiles with
        /// warning CS0618 rather than failing. Existing callers keep building, and the field is
        /// still initialised like every other relation id.
        /// </summary>
        [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SinkCfc2 = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251160);
        
        /// <summary>
        /// Obsolete in the same way as SinkCfc2, so uses cause only a warning. Deleting the field
        /// instead would turn every remaining use into a compile error.
        /// </summary>
        [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SinkExpression = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251121);
        
        /// <summary>
        /// Marked obsolete with the same message; the id is still created at type initialisation
        /// even if nothing reads it.
        /// </summary>
        [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SourceCfc = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251118);
        
        /// <summary>
        /// Last of the obsolete internal relations on the outgoing side; the same warning-only rule
        /// applies.
        /// </summary>
        [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
            "s use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SourceExpression = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251120);
        /// <summary>All relations where InputAssignmentData can play the input role.</summary>
        public static class InRelations {
            /// <summary>Container relation: InputAssignmentData.InvisibleParts (many-to-one) &lt;- Universal.PartInfo in derivatives: PartInfo (inverse of InvisiblePartInverse relation).</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);
            /// <summary>Container relation: InputAssignmentData.Parts (many-to-one) &lt;- Universal.PartInfo in derivatives: PartInfo (inverse of PartInverse relation).</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);
            /// <summary>Container relation: InputAssignmentData.VisibleParts (many-to-one) &lt;- Universal.Part in derivatives: Part, Universal.PartInfo (inverse of VisiblePartInverse relation).</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>Ownership relation: InputAssignmentData.Children (one-to-many) -&gt; CoreModel.Resource</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);
            /// <summary>Inheritance relation: InputAssignmentData.DerivesTo (many-to-many) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);
            /// <summary>Inheritance relation: InputAssignmentData.IsDerivedFrom (many-to-many) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);
            /// <summary>Ownership relation: InputAssignmentData.IsInstanceOf (many-to-one) -&gt; CoreModel.DataType</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);
            /// <summary>Inheritance relation: InputAssignmentData.IsTypeOf (many-to-many) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);
            /// <summary>Ownership relation: InputAssignmentData.Parent (one-to-one) -&gt; Universal.Data</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);
            /// <summary>Ownership relation: InputAssignmentData.TRefParent (one-to-many) -&gt; CoreModel.TextRef</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);
            /// <summary>Reference relation (container): InputAssignmentData.TextualReferences (one-to-many) -&gt; CoreModel.TextRef</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);
            /// <summary>Ownership relation: InputAssignmentData.Target (one-to-one) -&gt; CoreModel.LogicTarget</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);
            /// <summary>Ownership relation: InputAssignmentData.Comment (one-to-one) -&gt; CoreModel.TextualInfo</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);
            /// <summary>Reference relation: InputAssignmentData.References (many-to-many) -&gt; Universal.NamedElement in derivatives: Universal.Data.</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);
            /// <summary>Reference relation: InputAssignmentData.ResourceAllocatorObjects (many-to-many) -&gt; CoreModel.ResourceAllocator</summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);
            
            /// <summary>
            /// Internal entries of InRelations have no summary. This one, like IOAssignmentsAsSink
            /// below, is obsolete, so reading it produces a compiler warning.
            /// </summary>
            [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
                "s use should be avoided")]
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentsAsSink2 = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251159);
            
            /// <summary>
            /// Obsolete with the same message as IOAssignmentsAsSink2; uses compile with a warning,
            /// not an error.
            /// </summary>
            [System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, it" +
                "s use should be avoided")]
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentsAsSink = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251115);
            
            /// <summary>
            /// The only internal entry of InRelations without the Obsolete attribute. Code that
            /// needs this relation without warnings has to use this field.
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignments = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251157);
        }
        
        /// <summary>The fully qualified name of the interface</summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.InputAssignmentData";
    }
}
