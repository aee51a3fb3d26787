using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
    /// <summary>
    /// A table of variable values.
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
    public static class SimTable
    {
        /// <summary>
        /// The type id of <see cref="SimTable" />.
        /// </summary>
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(33554444);

        /// <summary>
        /// The target of the aggregating folder relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId AggregatingFolder = GeneratedCodeHelper.CreateRelationId(139280);

        /// <summary>
        /// The target of the `TraceScopeCombinedRecords` inheritance relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TraceScopeCombinedRecords = GeneratedCodeHelper.CreateRelationId(4129157);

        /// <summary>
        /// The target of the `TraceScopeConfigurations` inheritance relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TraceScopeConfigurations = GeneratedCodeHelper.CreateRelationId(4129153);

        /// <summary>
        /// The target of the `TraceScopeJobs` inheritance relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TraceScopeJobs = GeneratedCodeHelper.CreateRelationId(4129155);

        /// <summary>
        /// The target of the `TraceScopeMeasurements` inheritance relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TraceScopeMeasurements = GeneratedCodeHelper.CreateRelationId(4129156);

        /// <summary>
        /// The target of the `TraceScopeRecords` inheritance relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TraceScopeRecords = GeneratedCodeHelper.CreateRelationId(4129154);

        /// <summary>
        /// The target of the `Children` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);

        /// <summary>
        /// The target of the comment relationship for `SimTable`.
        /// 
        /// This feature is marked as obsolete and is scheduled to be removed later on. 
        /// Its use should be avoided.
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);

        /// <summary>
        /// The target of the `DerivesTo` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);

        /// <summary>
        /// The target of the `Environment` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);

        /// <summary>
        /// The target of the `InverseConsumer` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InverseConsumer = GeneratedCodeHelper.CreateRelationId(151589);

        /// <summary>
        /// The target of the `InverseEntry` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InverseEntry = GeneratedCodeHelper.CreateRelationId(172546);

        /// <summary>
        /// The target of the `InverseInterfaceItems` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InverseInterfaceItems = GeneratedCodeHelper.CreateRelationId(233998);

        /// <summary>
        /// The target of the `InverseProvider` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InverseProvider = GeneratedCodeHelper.CreateRelationId(151587);

        /// <summary>
        /// The target of the `InverseReferences` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);

        /// <summary>
        /// The target of the `InverseResourceAllocatorObjects` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);

        /// <summary>
        /// The target of the invisible part inverse relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);

        /// <summary>
        /// The target of the `IsDerivedFrom` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);

        /// <summary>
        /// The target of the `IsInstanceOf` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);

        /// <summary>
        /// The target of the `IsTypeOf` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);

        /// <summary>
        /// The target of the `Parent` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);

        /// <summary>
        /// The target of the part inverse relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);

        /// <summary>
        /// The target of the `RelatedPackage` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId RelatedPackage = GeneratedCodeHelper.CreateRelationId(270340);

        /// <summary>
        /// The target of the `ScopedLinkMaintainer` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId ScopedLinkMaintainer = GeneratedCodeHelper.CreateRelationId(151598);

        /// <summary>
        /// The target of the `TRefParent` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);

        /// <summary>
        /// The target of the `Target` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);

        /// <summary>
        /// The target of the `Textlists` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId Textlists = GeneratedCodeHelper.CreateRelationId(4268036);

        /// <summary>
        /// The target of the `TextualReferences` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);

        /// <summary>
        /// The target of the visible part inverse relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);

        /// <summary>
        /// The target of the `Rows` relationship for `SimTable`.
        /// </summary>
        public static readonly RelationId Rows = GeneratedCodeHelper.CreateRelationId(33554445);

        /// <summary>
        /// The full name of `SimTable`.
        /// </summary>
        public static readonly string FullName = "Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTable";

        /// <summary>
        /// Creates a new instance of <see cref="SimTable" />.
        /// 
        /// No parent object is set and the instance is hence orphaned initially. 
        /// The caller must explicitly handle the root case to prevent memory leaks.
        /// </summary>
        /// <param name="context">
        /// The context to create the new instance in.
        /// </param>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Creates a new instance of <see cref="SimTable" /> and sets the given `parent` object as its owner.
        /// </summary>
        /// <param name="context">
        /// The context to create the new instance in.
        /// </param>
        /// <param name="parent">
        /// The container/parent of the newly created instance.
        /// </param>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Creates a new instance of <see cref="SimTable" /> and sets the given `parent` object as its owner.
        /// </summary>
        /// <param name="context">
        /// The context to create the new instance in.
        /// </param>
        /// <param name="parent">
        /// The container/parent of the newly created instance.
        /// </param>
        /// <param name="createParams">
        /// The additional parameters to consider during creation.
        /// </param>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Creates multiple new instances of <see cref="SimTable" /> and sets the given `parent` object as their owner.
        /// </summary>
        /// <param name="context">
        /// The context to create the new instance in.
        /// </param>
        /// <param name="parent">
        /// The container/parent of the newly created instances.
        /// </param>
        /// <param name="count">
        /// The count of new instances to create.
        /// </param>
        /// <returns>
        /// A collection with the newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Creates multiple new instances of <see cref="SimTable" /> and sets the given `parent` object as their owner.
        /// </summary>
        /// <param name="context">
        /// The context to create the new instance in.
        /// </param>
        /// <param name="parent">
        /// The container/parent of the newly created instances.
        /// </param>
        /// <param name="count">
        /// The count of new instances to create.
        /// </param>
        /// <param name="createParams">
        /// The additional parameters to consider during creation.
        /// </param>
        /// <returns>
        /// A collection with the newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// Contains the ids of the relation ids, of which `SimTable` is the target.
        /// </summary>
        public static class InRelations
        {
            /// <summary>
            /// The related object relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId RelatedObject = GeneratedCodeHelper.CreateRelationId(270339);

            /// <summary>
            /// The `InterfaceItems` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(233997);

            /// <summary>
            /// The `AggregatedElements` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId AggregatedElements = GeneratedCodeHelper.CreateRelationId(139283);

            /// <summary>
            /// The `Consumer` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId Consumer = GeneratedCodeHelper.CreateRelationId(151588);

            /// <summary>
            /// The `InverseScopedLinkMaintainer` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId InverseScopedLinkMaintainer = GeneratedCodeHelper.CreateRelationId(151597);

            /// <summary>
            /// The `Provider` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId Provider = GeneratedCodeHelper.CreateRelationId(151586);

            /// <summary>
            /// The `Entry` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(172545);

            /// <summary>
            /// The invisible parts relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);

            /// <summary>
            /// The parts relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);

            /// <summary>
            /// The visible parts relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);

            /// <summary>
            /// The `Children` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);

            /// <summary>
            /// The `DerivesTo` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);

            /// <summary>
            /// The `IsDerivedFrom` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);

            /// <summary>
            /// The `IsInstanceOf` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);

            /// <summary>
            /// The `IsTypeOf` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);

            /// <summary>
            /// The `Parent` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);

            /// <summary>
            /// The `TRefParent` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);

            /// <summary>
            /// The `TextualReferences` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);

            /// <summary>
            /// The `InverseTarget` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);

            /// <summary>
            /// The `InverseComment` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);

            /// <summary>
            /// The `References` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);

            /// <summary>
            /// The `ResourceAllocatorObjects` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);

            /// <summary>
            /// The `Table` relationship for `SimTable`.
            /// </summary>
            internal static readonly RelationId Table = GeneratedCodeHelper.CreateRelationId(33554447);

            /// <summary>
            /// The `TextlistParent` relationship for `SimTable`.
            /// </summary>
            public static readonly RelationId TextlistParent = GeneratedCodeHelper.CreateRelationId(4268035);
        }
    }
}
