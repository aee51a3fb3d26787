/*
 * Provides the type id and relation ids for CommentTextCategory objects in the ObjectFrame core
 * model, and factory methods that create instances of that type. The class is not marked obsolete
 * as a whole; only its Comment relation is. Beyond the shared set, it adds the public CoreTarget
 * and DataContainer ids on the class itself and Categories and TextCategories in InRelations.
 * Every id is built once at type initialization from a fixed integer via GeneratedCodeHelper. Each
 * factory overload forwards to GeneratedCodeHelper with this TypeId and fills omitted parent or
 * create parameters with null.
 */
namespace Siemens.Welrator.FunctionCharts.CoreModel {
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Reflection;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::Siemens.Automation.ObjectFrame;
    using global::Siemens.Automation.ObjectFrame.Meta;
    using global::Siemens.Automation.ObjectFrame.Private;
    using global::Siemens.Automation.ObjectFrame.Core;
    using global::Siemens.Welrator.Dcs.Common.Tracing;
    using global::Siemens.Welrator.Dcs.Common.Tracing.Managed.API;
    using global::Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    
    #pragma warning disable 219, 1591
    
    /// <summary>
    /// Module defining Relations and static methods to create instances for the model
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    static class CommentTextCategory {
    
        /// <summary>
        /// Static reference to TypeId of the structural type CommentTextCategory,
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246982);
    
        /// <summary>
        /// All ids here are static readonly and created during type initialization. An exception
        /// from any CreateRelationId call leaves the whole class unusable via
        /// TypeInitializationException.
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>
        ///  Comment
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
            "ter on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>
        /// Parent, Children and the other shared relations take the same integers as in BodyData
        /// and CfcData, so one relation id serves all three types.
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        /// <summary>
        ///  Connection to CoreTarget of textual references
        /// </summary>
        public static readonly RelationId CoreTarget = GeneratedCodeHelper.CreateRelationId(73767);
        /// <summary>
        ///  Connection to the container DataContainer containing the necessary resources to resolve the
        ///             targets of textual references in the transport process.
        ///             This is necessary because unlike normal new references, textual references are resolved
        ///             by a different mechanism not using the Container metadata attribute, see
        ///             Bug 230715; ReferenceResolveVisitor and others must work when moving into a different context
        /// </summary>
        public static readonly RelationId DataContainer = GeneratedCodeHelper.CreateRelationId(73755);
    
        /// <summary>
        /// FullName is a literal string and must be kept in step by hand with the namespace and
        /// class name.
        /// </summary>
        public static readonly string FullName ="Siemens.Welrator.FunctionCharts.CoreModel.CommentTextCategory";
    
        /// <summary>
        /// Parent and create parameters are both passed as null, so only the context and TypeId
        /// reach the helper.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, default(ICoreObject), default(ICreateParams));
        }
    
        /// <summary>
        /// No null check on parent; passing null here makes the same helper call as the
        /// context-only overload.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, default(ICreateParams));
        }
    
        /// <summary>
        /// The shorter single-instance overloads end up making this call, with createParams
        /// forwarded as given.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }
    
        /// <summary>
        /// count is forwarded unchecked, so the result for zero or negative values depends solely
        /// on GeneratedCodeHelper.CreateInstances.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, default(ICreateParams));
        }
    
        /// <summary>
        /// Same bulk call with caller-supplied createParams instead of null.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }
    
        /// <summary>
        /// Categories and TextCategories appear in no other InRelations set in these types. The
        /// remaining entries repeat integers used by BodyData.InRelations and CfcData.InRelations.
        /// </summary>
        public static class InRelations {
            /// <summary>
            /// Categories uses a different integer from both outer CoreTarget and DataContainer, so
            /// it is not an alias for either.
            /// </summary>
            public static readonly RelationId Categories = GeneratedCodeHelper.CreateRelationId(73754);
            public static readonly RelationId InvisibleParts  = GeneratedCodeHelper.CreateRelationId(73778);
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            public static readonly RelationId Children  = GeneratedCodeHelper.CreateRelationId(73729);
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            public static readonly RelationId Parent  = GeneratedCodeHelper.CreateRelationId(73730);
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            public static readonly RelationId TextCategories = GeneratedCodeHelper.CreateRelationId(73763);
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
        }
    }
}
#pragma warning restore 219, 1591
