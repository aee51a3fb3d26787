namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Events;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Automation.ObjectFrame.Meta.Builder;
	using Siemens.Automation.ObjectFrame.Meta.Builder.Util;
	using Siemens.Automation.ObjectFrame.Meta.Origins;
	using Siemens.Automation.ObjectFrame.Services;
	using System;
    using Siemens.Automation.ObjectFrame.Private;


    /// <summary>
    /// Identifiers and factory methods for SfcData core objects. Each id is built once, when the
    /// class is first used. The relation ids must match the meta model, so changing a number makes
    /// code read or write a different relation. Children, Parent, DerivesTo and the other
    /// structural relations have the same id in the outgoing list and in InRelations. Sequencers
    /// and InRelations.Sfc are the two relations kept internal to this assembly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
    internal static class SfcData
    {


        #region Static methods

        /// <summary>
        /// Creates a new instance of this type without parent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            // Creates an SfcData object with no parent and no create parameters. Both go to the
            // helper as null, so the caller has to place the object in a hierarchy.
            return GeneratedCodeHelper.CreateInstance(context
                                                , SfcData.TypeId
                                                , null
                                                , null);
        }

        /// <summary>
        /// Creates a new instance of this type with a given parent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            // Same as the full overload with createParams left null. The new object is created
            // under parent.
            return GeneratedCodeHelper.CreateInstance(context
                                                , SfcData.TypeId
                                                , parent
                                                , null);
        }

        /// <summary>
        /// Creates a new instance of this type with a given parent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            // Every single-instance overload ends here with TypeId fixed to SfcData, so callers
            // cannot choose a different type through this class.
            return GeneratedCodeHelper.CreateInstance(context
                                                , SfcData.TypeId
                                                , parent
                                                , createParams);
        }

        /// <summary>
        /// Creates new instances of this type with a given parent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            // Creates a batch under one parent with no create parameters. count is passed to the
            // helper unchecked, so what happens with zero or negative values is up to
            // GeneratedCodeHelper.
            return GeneratedCodeHelper.CreateInstances(context
                                                 , SfcData.TypeId
                                                 , parent
                                                 ,count
                                                 , null);
        }

        /// <summary>
        /// Creates new instances of this type with a given parent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            // One createParams value is passed for the whole batch, not one per instance.
            return GeneratedCodeHelper.CreateInstances(context
                                                 , SfcData.TypeId
                                                 , parent
                                                 ,count
                                                 , createParams);
        }

        #endregion



        /// <summary>
        /// TypeId of the CoreClass SfcData
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247032);

        #region OutgoingRelations

        /// <summary>
        /// RelationId of the outgoing relation Children
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>
        /// RelationId of the outgoing relation Comment
        /// </summary>
        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>
        /// RelationId of the outgoing relation DerivesTo
        /// </summary>
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        /// <summary>
        /// RelationId of the outgoing relation Environment
        /// </summary>
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        /// <summary>
        /// RelationId of the outgoing relation InverseReferences
        /// </summary>
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        /// <summary>
        /// RelationId of the outgoing relation InverseResourceAllocatorObjects
        /// </summary>
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        /// <summary>
        /// RelationId of the outgoing relation InvisiblePartInverse
        /// </summary>
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        /// <summary>
        /// RelationId of the outgoing relation IsDerivedFrom
        /// </summary>
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        /// <summary>
        /// RelationId of the outgoing relation IsInstanceOf
        /// </summary>
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        /// <summary>
        /// RelationId of the outgoing relation IsTypeOf
        /// </summary>
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>
        /// RelationId of the outgoing relation Parent
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        /// <summary>
        /// RelationId of the outgoing relation PartInverse
        /// </summary>
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        /// <summary>
        /// RelationId of the outgoing relation TRefParent
        /// </summary>
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>
        /// RelationId of the outgoing relation Target
        /// </summary>
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        /// <summary>
        /// RelationId of the outgoing relation TextualReferences
        /// </summary>
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        /// <summary>
        /// RelationId of the outgoing relation VisiblePartInverse
        /// </summary>
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        /// <summary>
        /// Referenced sequencers
        /// </summary>
        internal static readonly RelationId Sequencers = GeneratedCodeHelper.CreateRelationId(5251165);

        #endregion

        /// <summary>
        /// Full name of the CoreClass SfcData
        /// </summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.SfcData";

        /// <summary>
        /// Relations
        /// </summary>
        public static class InRelations
        {
            #region IncomingRelations

            /// <summary>
            /// RelationId of the incoming relation InvisibleParts
            /// </summary>
            public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            /// <summary>
            /// RelationId of the incoming relation Parts
            /// </summary>
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            /// <summary>
            /// RelationId of the incoming relation VisibleParts
            /// </summary>
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>
            /// RelationId of the incoming relation Children
            /// </summary>
            public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            /// <summary>
            /// RelationId of the incoming relation DerivesTo
            /// </summary>
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            /// <summary>
            /// RelationId of the incoming relation IsDerivedFrom
            /// </summary>
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            /// <summary>
            /// RelationId of the incoming relation IsInstanceOf
            /// </summary>
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            /// <summary>
            /// RelationId of the incoming relation IsTypeOf
            /// </summary>
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            /// <summary>
            /// RelationId of the incoming relation Parent
            /// </summary>
            public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            /// <summary>
            /// RelationId of the incoming relation TRefParent
            /// </summary>
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            /// <summary>
            /// RelationId of the incoming relation TextualReferences
            /// </summary>
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            /// <summary>
            /// RelationId of the incoming relation InverseTarget
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            /// <summary>
            /// RelationId of the incoming relation InverseComment
            /// </summary>
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            /// <summary>
            /// RelationId of the incoming relation References
            /// </summary>
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            /// <summary>
            /// RelationId of the incoming relation ResourceAllocatorObjects
            /// </summary>
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            /// <summary>
            /// Referencing SFC instances
            /// </summary>
            internal static readonly RelationId Sfc = GeneratedCodeHelper.CreateRelationId(5251166);

            #endregion
        }
    }
}
