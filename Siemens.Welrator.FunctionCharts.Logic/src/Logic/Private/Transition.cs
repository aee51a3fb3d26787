/*
 * Defines the domain object for a transition: a name with the preset "Transition_1", a
 * multilingual comment, and a single condition loupe aggregation tagged with common-object-id code
 * 1. After the object is persisted, its builder fetches the condition loupe and has it create its
 * result IO variable, so the loupe must already be linked at that point. Browsing exposes the
 * sequencer's transition group as the logical parent and the condition loupe as the loupes
 * collection.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class Transition : SequenceElement
	{
		public sealed class Builder : DomainBuilder
		{
			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId, AttributeMode.Init)
			{
			}

			public override IEsResult CreateDomainObject(CreateHookContext hookContext) =>
				InitDomainObject(new Transition(), hookContext);

			/// <summary>
			/// Runs after persistence. The linked condition is cast to Loupe, and the result of
			/// CreateResultIOVariable becomes the builder's result.
			/// </summary>
			protected override IEsResult PostPersist()
			{
				var conditionLoupe = (Loupe)DomainObject.GetLinkedObject(DomainObjectIds.Transition.Relations.Condition);
				return conditionLoupe.CreateResultIOVariable();
			}
		}

		public const byte CommonObjectId_ConditionLoupe = 1;

		public Transition()
		{
		}

		public override object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
		{
			// Code 1 resolves to the condition loupe; any other code goes to the base resolver.
			if (dependentType == CommonObjectId_ConditionLoupe)
				return GetLinkedObject(DomainObjectIds.Transition.Relations.Condition);
			return base.ResolveCommonObjectId(reader, dependentType);
		}

		[Implements(DomainObjectIds.Transition.Attributes.Name)]
		private sealed class NameAttribute : NameAttributeBase
		{
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(TransitionData.Attributes.Name);

			protected override string GetPreset(AttributeContext context) => "Transition_1";
		}

		[Implements(DomainObjectIds.Transition.Attributes.CommentDictionary)]
		private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
		{
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(TransitionData.Attributes.Comment, DataHelper.MultilingualValueToCoreTextAttribute,
					DataHelper.CoreTextAttributeToMultilingualValue);
		}

		[Implements(DomainObjectIds.Transition.Relations.Condition)]
		private sealed class ConditionRelation : Loupe.Aggregation
		{
			/// <summary>
			/// Unlike the three step loupes, this aggregation passes true as its second constructor
			/// argument.
			/// </summary>
			public ConditionRelation()
				: base(TransitionData.Attributes.ConditionLoupe, true, CommonObjectId_ConditionLoupe)
			{
			}
		}

		protected override IPropertyContainer CreatePropertyContainer() => new PropertyContainerTransition(this);

		protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter,
			IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			switch (relationNames[0])
			{
				case "LogicalPathParent":
					// The logical parent is the transition group of the nearest Sequencer; if no
					// Sequencer is found, the collection is built from null.
					var parent = Find<Sequencer>(false);
					return BrowsableHelper.MakeCollection(parent?.GetTransitionGroup(), collectionBehavior);
				case "Loupes":
					// The loupes collection holds only the condition loupe.
					return new BrowsableCollection
					{
						GetLinkedObject(DomainObjectIds.Transition.Relations.Condition)
					};
			}
			return base.GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}
	}
}
