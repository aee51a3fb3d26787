/*
 * Provides the type id and relation ids for BodyData objects in the ObjectFrame core model, and
 * factory methods that create instances of that type. Each id is a static readonly field built
 * once, during type initialization, by passing a fixed integer to GeneratedCodeHelper. One set of
 * ids sits on the class itself and a second set sits in the nested InRelations class. Every
 * CreateInstance and CreateInstances overload forwards to GeneratedCodeHelper with the same
 * TypeId, using null for any parent or create parameters the caller leaves out. The whole class
 * carries ObsoleteAttribute, so every reference to it draws an obsolete warning.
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
    [global::System.ObsoleteAttribute("The object type is marked as \'obsolete\' in the meta model and is about to be removed la" +
        "ter on, its use should be avoided")]
    static class BodyData {
    
        /// <summary>
        /// Static reference to TypeId of the structural type BodyData,
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246999);
    
        /// <summary>
        /// These ids are fixed after the type initializer runs and are shared by every caller. If
        /// any CreateRelationId call throws during that run, every later access to any BodyData
        /// member fails with a TypeInitializationException.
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
        /// Parent and Children here are built from the same integers as the same-named fields in
        /// InRelations, so the two sets overlap and code comparing ids cannot treat them as
        /// disjoint.
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        /// <summary>
        ///  internal: Connection to Parent OrganizationUnit for reverse transport.
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
            "ter on, its use should be avoided")]
        internal static readonly RelationId OrganizationUnit2 = GeneratedCodeHelper.CreateRelationId(5251107);
    
        /// <summary>
        /// FullName is a plain string literal that matches the namespace plus the class name;
        /// renaming or moving the class leaves it unchanged unless it is edited by hand.
        /// </summary>
        public static readonly string FullName ="Siemens.Welrator.FunctionCharts.CoreModel.BodyData";
    
        /// <summary>
        /// default(ICoreObject) and default(ICreateParams) are both null, so the helper receives
        /// only the context and TypeId when it creates one parentless object.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, default(ICoreObject), default(ICreateParams));
        }
    
        /// <summary>
        /// The parent is passed through without a null check, so calling this with a null parent
        /// makes exactly the same helper call as the context-only overload.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, default(ICreateParams));
        }
    
        /// <summary>
        /// The two shorter single-instance overloads reduce to this call; createParams reaches the
        /// helper unchanged.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }
    
        /// <summary>
        /// Creates count objects under one parent in a single helper call. count is not checked
        /// here, so zero or negative values reach GeneratedCodeHelper.CreateInstances as given.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, default(ICreateParams));
        }
    
        /// <summary>
        /// Same bulk call as the overload above, but forwards caller-supplied createParams instead
        /// of null.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }
    
        /// <summary>
        /// Eight of these fields (Children, DerivesTo, IsDerivedFrom, IsInstanceOf, IsTypeOf,
        /// Parent, TRefParent, TextualReferences) reuse the integers of the same-named fields on
        /// BodyData. The rest, including the internal Body id, appear only here.
        /// </summary>
        public static class InRelations {
            public static readonly RelationId InvisibleParts  = GeneratedCodeHelper.CreateRelationId(73778);
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>
            /// Because BodyData.Children and BodyData.InRelations.Children both exist, unqualified
            /// use inside this nested class binds to this field, not the outer one.
            /// </summary>
            public static readonly RelationId Children  = GeneratedCodeHelper.CreateRelationId(73729);
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            public static readonly RelationId Parent  = GeneratedCodeHelper.CreateRelationId(73730);
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            /// <summary>
            /// Connection to BodyData of StructInstance or TypeInstance
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            internal static readonly RelationId Body = GeneratedCodeHelper.CreateRelationId(5251099);
        }
    }
}
#pragma warning restore 219, 1591
