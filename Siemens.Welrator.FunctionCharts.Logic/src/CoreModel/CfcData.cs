/*
 * Provides the type id and relation ids for CfcData objects in the ObjectFrame core model, and
 * factory methods that create instances of that type. Unlike BodyData, the class itself is not
 * marked obsolete. Besides the shared public relation ids, it declares assembly-internal ids: some
 * are marked obsolete, while InsertPosition, IOAssignments and Statements are not. Each id is
 * computed once during type initialization from a fixed integer through GeneratedCodeHelper. The
 * factory overloads all pass the same TypeId and replace omitted parent or create parameters with
 * null.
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
    static class CfcData {
    
        /// <summary>
        /// Static reference to TypeId of the structural type CfcData,
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247000);
    
        /// <summary>
        /// Static readonly, so every id is created once when the type initializes and then only
        /// read. A failure in any CreateRelationId call makes every CfcData member unusable through
        /// a TypeInitializationException.
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>
        ///  Comment
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
            "ter on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>
        /// DerivesTo, IsDerivedFrom, IsInstanceOf, IsTypeOf, Parent, Children, TRefParent and
        /// TextualReferences use the same integers as their namesakes in InRelations and in the
        /// BodyData class.
        /// </summary>
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>
        /// Target has no namesake in InRelations; InRelations.InverseTarget is built from a
        /// different integer, so the two fields cannot be swapped.
        /// </summary>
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
        ///  internal: Connection to IOAssignmentParent for reverse transport.
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
            "ter on, its use should be avoided")]
        internal static readonly RelationId IOAssignmentsAsSink2 = GeneratedCodeHelper.CreateRelationId(5251159);
        /// <summary>
        ///  internal: Connection to SourceCfc for reverse transport.
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
            "ter on, its use should be avoided")]
        internal static readonly RelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(5251109);
        /// <summary>
        ///  internal: Connection to Statement for reverse transport.
        /// </summary>
        internal static readonly RelationId InsertPosition = GeneratedCodeHelper.CreateRelationId(5251113);
        /// <summary>
        ///  internal: TextBlocks of CfcData.
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
            "ter on, its use should be avoided")]
        internal static readonly RelationId TextBlocks = GeneratedCodeHelper.CreateRelationId(5251112);
        /// <summary>
        ///  internal: List of IOAssignments (or ContextIds) in the CfcData.
        /// </summary>
        internal static readonly RelationId IOAssignments = GeneratedCodeHelper.CreateRelationId(5251157);
        /// <summary>
        ///  internal: List of Statements in the CfcData.
        /// </summary>
        internal static readonly RelationId Statements = GeneratedCodeHelper.CreateRelationId(5251133);
    
        /// <summary>
        /// FullName is a hand-written literal of namespace and class name and does not follow a
        /// rename or move of the class.
        /// </summary>
        public static readonly string FullName ="Siemens.Welrator.FunctionCharts.CoreModel.CfcData";
    
        /// <summary>
        /// Both parent and create parameters are sent as null (default of their reference types);
        /// only context and TypeId vary the result.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, default(ICoreObject), default(ICreateParams));
        }
    
        /// <summary>
        /// parent is forwarded unchecked; a null parent produces the same helper call as the
        /// one-argument overload.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, default(ICreateParams));
        }
    
        /// <summary>
        /// This is the call the other single-instance overloads reduce to, with createParams
        /// forwarded unchanged.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }
    
        /// <summary>
        /// count goes to GeneratedCodeHelper.CreateInstances without validation, so a zero or
        /// negative count is handled, or rejected, entirely by the helper.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, default(ICreateParams));
        }
    
        /// <summary>
        /// Like the previous overload, but with caller-supplied createParams instead of null.
        /// </summary>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }
    
        /// <summary>
        /// The internal Body id here is built from the same integer as BodyData.InRelations.Body,
        /// and the outer OrganizationUnit2 matches BodyData's. Code linking the two types relies on
        /// these ids staying equal. IOAssignmentParent, InsertPositionInverse and StatementParent
        /// are the internal entries not marked obsolete.
        /// </summary>
        public static class InRelations {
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
            /// <summary>
            /// InverseTarget and InverseComment exist only in this nested set; the outer Target and
            /// Comment use different integers.
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            /// <summary>
            /// Connection to IOAssignmentsForSource
            /// </summary>
            internal static readonly RelationId IOAssignmentParent = GeneratedCodeHelper.CreateRelationId(5251158);
            /// <summary>
            /// Connection to IOAssignmentsAsSink
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            internal static readonly RelationId SinkCfc2 = GeneratedCodeHelper.CreateRelationId(5251160);
            /// <summary>
            /// Connection to Cfc of IOAssignmentsAsSource
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            internal static readonly RelationId SourceCfc = GeneratedCodeHelper.CreateRelationId(5251118);
            /// <summary>
            /// Connection to BodyData
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            internal static readonly RelationId Body = GeneratedCodeHelper.CreateRelationId(5251099);
            /// <summary>
            /// Connection to InsertPosition.
            /// </summary>
            internal static readonly RelationId InsertPositionInverse = GeneratedCodeHelper.CreateRelationId(5251137);
            /// <summary>
            /// Connection to Statement.
            /// </summary>
            internal static readonly RelationId StatementParent = GeneratedCodeHelper.CreateRelationId(5251134);
            /// <summary>
            ///  internal: Connection to the CfcData from ExternalInterface.
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as \'obsolete\' in the meta model and is about to be removed la" +
                "ter on, its use should be avoided")]
            internal static readonly RelationId Cfc = GeneratedCodeHelper.CreateRelationId(5251142);
        }
    }
}
#pragma warning restore 219, 1591
