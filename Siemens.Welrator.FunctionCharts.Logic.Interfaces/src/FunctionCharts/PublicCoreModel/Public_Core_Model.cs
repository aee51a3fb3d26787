using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace Siemens.Welrator.FunctionCharts.PublicCoreModel
{
    /// <summary>
    /// Access to the meta model type Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData
    /// which is used to represent BrowsingProxyData objects.
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.1101.1")]
    public static class BrowsingProxyData
    {
        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData with
        /// the given context. The newly created instance is not parented under another object.
        /// </summary>
        /// <remarks>
        /// If the relation BrowsingProxyData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotIncludeTypeNames", MessageId="bool", Justification="Bool is a metamodel building-block type.")]
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData with
        /// the given context and parent object.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instance is bound under if the
        /// <c>parent</c> argument is a null reference this method behaves just like calling CreateInstance(ICoreContext).
        /// </param>
        /// <remarks>
        /// If the relation BrowsingProxyData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData with
        /// the given context, parent and creation parameters.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instance is bound under if the
        /// <c>parent</c> argument is a null reference this method behaves just like calling CreateInstance(ICoreContext).
        /// </param>
        /// <param name="createParams">
        /// Optional creation parameters which will be provided to components which are about to be created.
        /// </param>
        /// <remarks>
        /// If the relation BrowsingProxyData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Instantiate an number of new instances of
        /// Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData objects at once.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instances are bound under. If this parent
        /// object consists of multiple instances each push the specified number of instances will
        /// be created.
        /// </param>
        /// <param name="count">
        /// Number of instances to be created.
        /// </param>
        /// <remarks>
        /// If the relation BrowsingProxyData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Instantiate an number of new instances of
        /// Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData objects at once.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instances are bound under. If this parent
        /// object consists of multiple instances each push the specified number of instances will
        /// be created.
        /// </param>
        /// <param name="count">
        /// Number of instances to be created.
        /// </param>
        /// <param name="createParams">
        /// Optional creation parameters which will be provided to components which are about to be created.
        /// </param>
        /// <remarks>
        /// If the relation BrowsingProxyData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// Returns the runtime type id of the meta type.
        /// </summary>
        public readonly static TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246978);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Children.
        /// </summary>
        public readonly static RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Comment.
        /// </summary>
        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public readonly static RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.DerivesTo.
        /// </summary>
        public readonly static RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Environment.
        /// </summary>
        public readonly static RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.InverseReferences.
        /// </summary>
        public readonly static RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.InverseResourceAllocatorObjects.
        /// </summary>
        public readonly static RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.InvisiblePartInverse.
        /// </summary>
        public readonly static RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.IsDerivedFrom.
        /// </summary>
        public readonly static RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.IsInstanceOf.
        /// </summary>
        public readonly static RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.IsTypeOf.
        /// </summary>
        public readonly static RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Parent.
        /// </summary>
        public readonly static RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.PartInverse.
        /// </summary>
        public readonly static RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.TRefParent.
        /// </summary>
        public readonly static RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Target.
        /// </summary>
        public readonly static RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.TextualReferences.
        /// </summary>
        public readonly static RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.VisiblePartInverse.
        /// </summary>
        public readonly static RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.BrowsingMaster.
        /// </summary>
        public readonly static RelationId BrowsingMaster = GeneratedCodeHelper.CreateRelationId(5251074);
        /// <summary>
        /// The full name of the meta type &quot;Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData&quot;
        /// providing the namespace and name.
        /// </summary>
        public readonly static string FullName = "Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData";

        /// <summary>
        /// Contains all in-relations for the type "Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData".
        /// </summary>
        public static class InRelations
        {
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.InvisibleParts.
            /// </summary>
            public readonly static RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Parts.
            /// </summary>
            public readonly static RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.VisibleParts.
            /// </summary>
            public readonly static RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Children.
            /// </summary>
            public readonly static RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.DerivesTo.
            /// </summary>
            public readonly static RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.IsDerivedFrom.
            /// </summary>
            public readonly static RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.IsInstanceOf.
            /// </summary>
            public readonly static RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.IsTypeOf.
            /// </summary>
            public readonly static RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.Parent.
            /// </summary>
            public readonly static RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.TRefParent.
            /// </summary>
            public readonly static RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.TextualReferences.
            /// </summary>
            public readonly static RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.InverseTarget.
            /// </summary>
            public readonly static RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.InverseComment.
            /// </summary>
            public readonly static RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.References.
            /// </summary>
            public readonly static RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.ResourceAllocatorObjects.
            /// </summary>
            public readonly static RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.BrowsingProxyData.BrowsingProxy.
            /// </summary>
            public readonly static RelationId BrowsingProxy = GeneratedCodeHelper.CreateRelationId(5251073);
        }
    }

    /// <summary>
    /// Access to the meta model type Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData
    /// which is used to represent ExternalObjectData objects.
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.1101.1")]
    public static class ExternalObjectData
    {
        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData with
        /// the given context. The newly created instance is not parented under another object.
        /// </summary>
        /// <remarks>
        /// If the relation ExternalObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotIncludeTypeNames", MessageId="bool", Justification="Bool is a metamodel building-block type.")]
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData with
        /// the given context and parent object.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instance is bound under if the
        /// <c>parent</c> argument is a null reference this method behaves just like calling CreateInstance(ICoreContext).
        /// </param>
        /// <remarks>
        /// If the relation ExternalObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData with
        /// the given context, parent and creation parameters.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instance is bound under if the
        /// <c>parent</c> argument is a null reference this method behaves just like calling CreateInstance(ICoreContext).
        /// </param>
        /// <param name="createParams">
        /// Optional creation parameters which will be provided to components which are about to be created.
        /// </param>
        /// <remarks>
        /// If the relation ExternalObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Instantiate an number of new instances of
        /// Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData objects at once.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instances are bound under. If this parent
        /// object consists of multiple instances each push the specified number of instances will
        /// be created.
        /// </param>
        /// <param name="count">
        /// Number of instances to be created.
        /// </param>
        /// <remarks>
        /// If the relation ExternalObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Instantiate an number of new instances of
        /// Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData objects at once.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instances are bound under. If this parent
        /// object consists of multiple instances each push the specified number of instances will
        /// be created.
        /// </param>
        /// <param name="count">
        /// Number of instances to be created.
        /// </param>
        /// <param name="createParams">
        /// Optional creation parameters which will be provided to components which are about to be created.
        /// </param>
        /// <remarks>
        /// If the relation ExternalObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// Returns the runtime type id of the meta type.
        /// </summary>
        public readonly static TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246980);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Children.
        /// </summary>
        public readonly static RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Comment.
        /// </summary>
        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public readonly static RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.DerivesTo.
        /// </summary>
        public readonly static RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Environment.
        /// </summary>
        public readonly static RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.InverseReferences.
        /// </summary>
        public readonly static RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.InverseResourceAllocatorObjects.
        /// </summary>
        public readonly static RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.InvisiblePartInverse.
        /// </summary>
        public readonly static RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.IsDerivedFrom.
        /// </summary>
        public readonly static RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.IsInstanceOf.
        /// </summary>
        public readonly static RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.IsTypeOf.
        /// </summary>
        public readonly static RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Parent.
        /// </summary>
        public readonly static RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.PartInverse.
        /// </summary>
        public readonly static RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.TRefParent.
        /// </summary>
        public readonly static RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Target.
        /// </summary>
        public readonly static RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.TextualReferences.
        /// </summary>
        public readonly static RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.VisiblePartInverse.
        /// </summary>
        public readonly static RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.LinkableObjects.
        /// </summary>
        public readonly static RelationId LinkableObjects = GeneratedCodeHelper.CreateRelationId(5251076);
        /// <summary>
        /// The full name of the meta type &quot;Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData&quot;
        /// providing the namespace and name.
        /// </summary>
        public readonly static string FullName = "Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData";

        /// <summary>
        /// Contains all in-relations for the type "Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData".
        /// </summary>
        public static class InRelations
        {
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.InvisibleParts.
            /// </summary>
            public readonly static RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Parts.
            /// </summary>
            public readonly static RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.VisibleParts.
            /// </summary>
            public readonly static RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Children.
            /// </summary>
            public readonly static RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.DerivesTo.
            /// </summary>
            public readonly static RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.IsDerivedFrom.
            /// </summary>
            public readonly static RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.IsInstanceOf.
            /// </summary>
            public readonly static RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.IsTypeOf.
            /// </summary>
            public readonly static RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.Parent.
            /// </summary>
            public readonly static RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.TRefParent.
            /// </summary>
            public readonly static RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.TextualReferences.
            /// </summary>
            public readonly static RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.InverseTarget.
            /// </summary>
            public readonly static RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.InverseComment.
            /// </summary>
            public readonly static RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.References.
            /// </summary>
            public readonly static RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.ResourceAllocatorObjects.
            /// </summary>
            public readonly static RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.ExternalObjectData.ExternalObject.
            /// </summary>
            public readonly static RelationId ExternalObject = GeneratedCodeHelper.CreateRelationId(5251075);
        }
    }

    /// <summary>
    /// Access to the meta model type Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData
    /// which is used to represent LinkableObjectData objects.
    /// </summary>
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.1101.1")]
    public static class LinkableObjectData
    {
        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData with
        /// the given context. The newly created instance is not parented under another object.
        /// </summary>
        /// <remarks>
        /// If the relation LinkableObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotIncludeTypeNames", MessageId="bool", Justification="Bool is a metamodel building-block type.")]
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData with
        /// the given context and parent object.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instance is bound under if the
        /// <c>parent</c> argument is a null reference this method behaves just like calling CreateInstance(ICoreContext).
        /// </param>
        /// <remarks>
        /// If the relation LinkableObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Instantiate a new instance of Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData with
        /// the given context, parent and creation parameters.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instance is bound under if the
        /// <c>parent</c> argument is a null reference this method behaves just like calling CreateInstance(ICoreContext).
        /// </param>
        /// <param name="createParams">
        /// Optional creation parameters which will be provided to components which are about to be created.
        /// </param>
        /// <remarks>
        /// If the relation LinkableObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Instantiate an number of new instances of
        /// Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData objects at once.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instances are bound under. If this parent
        /// object consists of multiple instances each push the specified number of instances will
        /// be created.
        /// </param>
        /// <param name="count">
        /// Number of instances to be created.
        /// </param>
        /// <remarks>
        /// If the relation LinkableObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Instantiate an number of new instances of
        /// Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData objects at once.
        /// </summary>
        /// <param name="context">
        /// The context this new instance should be attached to.
        /// </param>
        /// <param name="parent">
        /// Optional parent object where the newly created instances are bound under. If this parent
        /// object consists of multiple instances each push the specified number of instances will
        /// be created.
        /// </param>
        /// <param name="count">
        /// Number of instances to be created.
        /// </param>
        /// <param name="createParams">
        /// Optional creation parameters which will be provided to components which are about to be created.
        /// </param>
        /// <remarks>
        /// If the relation LinkableObjectData.Children (id:73729 index:0 oriId:67) or the relation IsTypeOf (id:73737 index:8 oriId:967)
        /// will be defined during the instantiation process the validation for this relations will be delayed until the type's
        /// invariant check is invoked.
        /// </remarks>
        /// <returns>
        /// The newly created instances.
        /// </returns>
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// Returns the runtime type id of the meta type.
        /// </summary>
        public readonly static TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246979);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Children.
        /// </summary>
        public readonly static RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Comment.
        /// </summary>
        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public readonly static RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.DerivesTo.
        /// </summary>
        public readonly static RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Environment.
        /// </summary>
        public readonly static RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.InverseReferences.
        /// </summary>
        public readonly static RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.InverseResourceAllocatorObjects.
        /// </summary>
        public readonly static RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.InvisiblePartInverse.
        /// </summary>
        public readonly static RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.IsDerivedFrom.
        /// </summary>
        public readonly static RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.IsInstanceOf.
        /// </summary>
        public readonly static RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.IsTypeOf.
        /// </summary>
        public readonly static RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Parent.
        /// </summary>
        public readonly static RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.PartInverse.
        /// </summary>
        public readonly static RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.TRefParent.
        /// </summary>
        public readonly static RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Target.
        /// </summary>
        public readonly static RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.TextualReferences.
        /// </summary>
        public readonly static RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.VisiblePartInverse.
        /// </summary>
        public readonly static RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
        /// <summary>
        /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.ExternalObject.
        /// </summary>
        public readonly static RelationId ExternalObject = GeneratedCodeHelper.CreateRelationId(5251075);
        /// <summary>
        /// The full name of the meta type &quot;Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData&quot;
        /// providing the namespace and name.
        /// </summary>
        public readonly static string FullName = "Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData";

        /// <summary>
        /// Contains all in-relations for the type "Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData".
        /// </summary>
        public static class InRelations
        {
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.InvisibleParts.
            /// </summary>
            public readonly static RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Parts.
            /// </summary>
            public readonly static RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.VisibleParts.
            /// </summary>
            public readonly static RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Children.
            /// </summary>
            public readonly static RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.DerivesTo.
            /// </summary>
            public readonly static RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.IsDerivedFrom.
            /// </summary>
            public readonly static RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.IsInstanceOf.
            /// </summary>
            public readonly static RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.IsTypeOf.
            /// </summary>
            public readonly static RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.Parent.
            /// </summary>
            public readonly static RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.TRefParent.
            /// </summary>
            public readonly static RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.TextualReferences.
            /// </summary>
            public readonly static RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.InverseTarget.
            /// </summary>
            public readonly static RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.InverseComment.
            /// </summary>
            public readonly static RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.References.
            /// </summary>
            public readonly static RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.ResourceAllocatorObjects.
            /// </summary>
            public readonly static RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
            /// <summary>
            /// Returns the runtime relation id of the meta model relation Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.LinkableObjects.
            /// </summary>
            public readonly static RelationId LinkableObjects = GeneratedCodeHelper.CreateRelationId(5251076);
        }
    }
}
