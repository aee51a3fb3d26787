/*
 * Declares two static classes, EventTable and ExpandedRow, that hand out a type handle and a set
 * of relation handles for creating and linking objects of those two kinds through ObjectFrame.
 * Each class has five factory overloads, and all of them forward to GeneratedCodeHelper with that
 * class's own TypeId, using null for any parent or create parameters the caller leaves out. The
 * relation fields wrap fixed numbers in RelationId values. The type initializer sets every field
 * once, and no field is written afterwards. Each class also nests an InRelations class holding a
 * second set of handles, and several of its names and numbers repeat the outer ones.
 */
namespace Siemens.Welrator.PlcSim.BL.ObjectModel {
    
    
    
    namespace Model {
        
        
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over these members. ExcludeFromCodeCoverage
        /// keeps them out of coverage results. EditorBrowsable Advanced lets IntelliSense hide the
        /// class when advanced members are filtered out. None of these attributes changes run-time
        /// behaviour. Because the class is static it is never instantiated and serves only as a
        /// holder for factories and identifiers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static class EventTable {
            
            /// <summary>
            /// Creates a new instance of type 'EventTable'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context) {
                // Passes the context and this class's TypeId to the helper, with null for both the
                // parent and the create parameters. TypeId is declared further down, but the type
                // initializer sets it before this method can read it, so declaration order does
                // not matter here.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
            }
            
            /// <summary>
            /// Creates a new instance of type 'EventTable'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent) {
                // Differs from the one-argument overload only in passing the caller's parent
                // through; create parameters stay null. All three CreateInstance overloads end in
                // the same helper call, so a change made to one must be copied to the other two to
                // keep them alike.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
            }
            
            /// <summary>
            /// Creates a new instance of type 'EventTable'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
                // Every argument goes to the helper unchanged. The returned ICoreObject is passed
                // back without any check or cast in this method.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
            }
            
            /// <summary>
            /// Creates a new instance of type 'EventTable'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count) {
                // Asks the helper for count objects of this type under the given parent, with null
                // create parameters. count is handed on without validation here, so what zero or a
                // negative number does is decided by GeneratedCodeHelper.CreateInstances.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
            }
            
            /// <summary>
            /// Creates a new instance of type 'EventTable'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
                // Identical to the three-argument CreateInstances except that the caller's create
                // parameters are forwarded instead of null.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
            }
            
            /// <summary>
            /// This is the type handle that every factory in EventTable passes on. It is built once
            /// from the fixed number given to CreateTypeId. Since the field is readonly it cannot
            /// be reassigned, so all objects created through this class are requested with this one
            /// handle. ExpandedRow builds its TypeId from a different number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(33554509L);
            
            /// <summary>
            /// Each relation field from here on wraps a fixed number through CreateRelationId. No
            /// initializer reads another field, so the fields can be reordered without changing any
            /// value. AggregatingFolder is declared only on EventTable; ExpandedRow has no field of
            /// this name.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId AggregatingFolder = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139280L);
            
            /// <summary>
            /// There are five TraceScope relations: this one and CombinedRecords' four neighbours,
            /// Configurations, Jobs, Measurements and Records. They exist on EventTable only, and
            /// each uses a distinct number. Swapping two of them would therefore link objects
            /// through a different relation without any compile-time error.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TraceScopeCombinedRecords = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4129157L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TraceScopeConfigurations = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4129153L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TraceScopeJobs = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4129155L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TraceScopeMeasurements = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4129156L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TraceScopeRecords = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4129154L);
            
            /// <summary>
            /// Children and every outer field after it down to VisiblePartInverse also appear on
            /// ExpandedRow, each built from the same number. Code that uses only these handles
            /// therefore passes the same values for either kind of object.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729L);
            
            /// <summary>
            /// This is an ObsoleteAttribute without the error flag, so code that reads Comment
            /// still compiles but gets warning CS0618. The field itself is initialized like the
            /// others.
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743L);
            
            /// <summary>
            /// DerivesTo, IsDerivedFrom, IsInstanceOf and IsTypeOf are declared both here and in
            /// InRelations, each built from the same number in both places. Either copy therefore
            /// gives a handle made from the same value.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739L);
            
            /// <summary>
            /// Environment is an outer field only; InRelations has no field with this name or
            /// number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740L);
            
            /// <summary>
            /// InverseConsumer, InverseEntry, InverseInterfaceItems, InverseProvider,
            /// InverseReferences and InverseResourceAllocatorObjects each have a namesake without
            /// the Inverse prefix in InRelations. Each namesake is built from a different number.
            /// The prefixed and unprefixed names are therefore not interchangeable.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseConsumer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151589L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseEntry = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172546L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseInterfaceItems = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233998L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseProvider = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151587L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783L);
            
            /// <summary>
            /// InvisiblePartInverse, PartInverse and VisiblePartInverse pair up by name with
            /// InvisibleParts, Parts and VisibleParts in InRelations. Each pair uses two different
            /// numbers.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737L);
            
            /// <summary>
            /// Parent and Children are built from different numbers. Each of them is repeated in
            /// InRelations with the same value as here.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775L);
            
            /// <summary>
            /// RelatedPackage has no same-named field in InRelations. That class lists
            /// RelatedObject instead, under a different number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId RelatedPackage = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(270340L);
            
            /// <summary>
            /// Here the naming runs the other way: the outer field has no Inverse prefix, while
            /// InRelations holds InverseScopedLinkMaintainer with a different number. The prefix
            /// alone does not tell which of the two sets a relation sits in.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ScopedLinkMaintainer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151598L);
            
            /// <summary>
            /// TRefParent is repeated in InRelations with the same number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746L);
            
            /// <summary>
            /// Target follows the same reversed pattern as ScopedLinkMaintainer. InRelations
            /// declares InverseTarget under a different number rather than a second Target.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731L);

            /// <summary>
            /// Textlists pairs by name with TextlistParent in InRelations, which is built from a
            /// different number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Textlists = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4268036L);
            
            /// <summary>
            /// TextualReferences is declared in both sets with the same number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777L);
            
            /// <summary>
            /// Events is declared on EventTable only. EventTable's InRelations has no field built
            /// from this number, and its internal Table field uses a different one.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Events = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(33554510L);
            
            /// <summary>
            /// The field is static readonly rather than const, so other assemblies read the string
            /// at run time instead of copying it in at compile time. Its text equals the two
            /// enclosing namespaces plus the class name. Renaming the class or a namespace without
            /// editing this string would make the two disagree.
            /// </summary>
            public static readonly string FullName = "Siemens.Welrator.PlcSim.BL.ObjectModel.Model.EventTable";
            
            /// <summary>
            /// This nested static class holds the second set of relation handles for EventTable.
            /// Nesting lets names such as Children or Parent exist in both sets without clashing,
            /// so callers must qualify with InRelations to reach this set.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
            [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
            public static class InRelations {
                
                /// <summary>
                /// RelatedObject, InterfaceItems, Consumer, InverseScopedLinkMaintainer, Provider
                /// and Entry appear in both InRelations classes with matching numbers.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId RelatedObject = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(270339L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InterfaceItems = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233997L);
                
                /// <summary>
                /// AggregatedElements exists only in EventTable's InRelations. Its number differs
                /// from the outer AggregatingFolder.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId AggregatedElements = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139283L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Consumer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151588L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseScopedLinkMaintainer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151597L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Provider = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151586L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Entry = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172545L);
                
                /// <summary>
                /// InvisibleParts, Parts and VisibleParts are the name partners of the outer
                /// InvisiblePartInverse, PartInverse and VisiblePartInverse, built from different
                /// numbers.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776L);
                
                /// <summary>
                /// Children through TextualReferences repeat outer fields of the same names, each
                /// with the same number as its outer twin.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745L);
                
                /// <summary>
                /// InverseTarget has no outer namesake; the outer set declares Target instead,
                /// under a different number.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756L);
                
                /// <summary>
                /// InverseComment carries no Obsolete attribute, unlike the outer Comment, so
                /// referring to it raises no warning. Its number differs from Comment's.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744L);
                
                /// <summary>
                /// References and ResourceAllocatorObjects are the unprefixed partners of the outer
                /// InverseReferences and InverseResourceAllocatorObjects, built from different
                /// numbers.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782L);
                
                /// <summary>
                /// Table is internal, so only code in this assembly can name it. It is the one
                /// field of this InRelations class that is not public.
                /// </summary>
                internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Table = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(33554514L);
                
                /// <summary>
                /// TextlistParent is also present in ExpandedRow's InRelations with the same
                /// number.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextlistParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4268035L);
            }
        }
        
        
        /// <summary>
        /// ExpandedRow has the same layout as EventTable: five factory overloads bound to its own
        /// TypeId, outer relation fields, FullName and an InRelations class. It lacks EventTable's
        /// AggregatingFolder, TraceScope and Events relations, and it adds the internal ByteRow
        /// relation.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static class ExpandedRow {
            
            /// <summary>
            /// Creates a new instance of type 'ExpandedRow'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context) {
                // This factory calls the same helper as EventTable's but passes
                // ExpandedRow.TypeId. That handle is the only argument that differs between the
                // two classes' factories; parent and create parameters are null.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
            }
            
            /// <summary>
            /// Creates a new instance of type 'ExpandedRow'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent) {
                // Passes the caller's parent through and leaves the create parameters null.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
            }
            
            /// <summary>
            /// Creates a new instance of type 'ExpandedRow'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
                // Forwards every argument unchanged and returns the helper's result without any
                // check.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
            }
            
            /// <summary>
            /// Creates a new instance of type 'ExpandedRow'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count) {
                // Requests count objects of this type with null create parameters. count is not
                // validated in this method.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
            }
            
            /// <summary>
            /// Creates a new instance of type 'ExpandedRow'.
            /// </summary>
            public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) {
                // Same as the three-argument overload, but the caller's create parameters are
                // forwarded.
                return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
            }
            
            /// <summary>
            /// This is the type handle for every ExpandedRow factory. It is set once by the type
            /// initializer from a number different from EventTable.TypeId.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(33554449L);
            
            /// <summary>
            /// Children through VisiblePartInverse carry the same names and numbers as the matching
            /// EventTable fields.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729L);
            
            /// <summary>
            /// Reading this field compiles with warning CS0618, because the ObsoleteAttribute has
            /// no error flag.
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740L);
            
            /// <summary>
            /// As on EventTable, each Inverse-prefixed relation here has an unprefixed namesake in
            /// InRelations with a different number.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseConsumer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151589L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseEntry = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172546L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseInterfaceItems = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233998L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseProvider = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151587L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId RelatedPackage = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(270340L);
            
            /// <summary>
            /// ScopedLinkMaintainer and Target have Inverse-prefixed partners in InRelations, the
            /// reverse of the pattern above.
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ScopedLinkMaintainer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151598L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731L);

            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Textlists = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4268036L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745L);
            
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777L);

            /// <summary>
            /// ByteRow is internal, so only code in this assembly can reach it. Unlike EventTable,
            /// whose internal field is in InRelations, this one sits among the outer relations. Its
            /// number differs from InRelations.Rows.
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ByteRow = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(33554450L);

            /// <summary>
            /// This string is read at run time because the field is static readonly. It must stay
            /// equal to the namespace path plus the class name.
            /// </summary>
            public static readonly string FullName = "Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ExpandedRow";
            
            /// <summary>
            /// This set matches EventTable.InRelations in names and numbers, except that it has no
            /// AggregatedElements and no Table and adds the internal Rows relation.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
            [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
            public static class InRelations {
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId RelatedObject = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(270339L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InterfaceItems = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233997L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Consumer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151588L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseScopedLinkMaintainer = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151597L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Provider = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151586L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Entry = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172545L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770L);
                
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782L);
                
                /// <summary>
                /// Rows is the only internal field in this InRelations class. It is built from a
                /// number distinct from the outer ByteRow.
                /// </summary>
                internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Rows = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(33554448L);
                
                /// <summary>
                /// TextlistParent is the name partner of the outer Textlists, built from a
                /// different number.
                /// </summary>
                public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextlistParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4268035L);
            }
        }
    }
}
