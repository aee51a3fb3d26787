/*
 * Defines the domain object for a sequence step. Its name, comment, activity-time, acknowledgement
 * and kind attributes each map to fields of the micro-model step data, with presets and
 * validation. Its initialization, processing and termination loupe aggregations are each tagged
 * with a small common-object-id code, which ResolveCommonObjectId maps back to the linked loupe.
 * StepKind drives the name preset and the acknowledgement check, and both declare it as a
 * dependency. Browsing exposes the sequencer's step group as the logical parent and the three
 * loupes as a collection.
 */
using System;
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
	internal class Step : SequenceElement
	{
		public sealed class Builder : DomainBuilder
		{
			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId, AttributeMode.Init)
			{
			}

			public override IEsResult CreateDomainObject(CreateHookContext hookContext) =>
				InitDomainObject(new Step(), hookContext);
		}

		/// <summary>
		/// These codes are passed to the loupe aggregations below and decoded in
		/// ResolveCommonObjectId, so the two places must stay aligned.
		/// </summary>
		public const byte CommonObjectId_InitializationLoupe = 1;
		public const byte CommonObjectId_ProcessingLoupe = 2;
		public const byte CommonObjectId_TerminationLoupe = 3;

		public Step()
		{
		}

		/// <summary>
		/// Codes 1 to 3 resolve to the matching linked loupe; any other code goes to the base
		/// resolver.
		/// </summary>
		public override object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
		{
			switch (dependentType)
			{
				case CommonObjectId_InitializationLoupe:
					return GetLinkedObject(DomainObjectIds.Step.Relations.Initialization);
				case CommonObjectId_ProcessingLoupe:
					return GetLinkedObject(DomainObjectIds.Step.Relations.Processing);
				case CommonObjectId_TerminationLoupe:
					return GetLinkedObject(DomainObjectIds.Step.Relations.Termination);
				default:
					return base.ResolveCommonObjectId(reader, dependentType);
			}
		}

		[Implements(DomainObjectIds.Step.Attributes.Name)]
		private sealed class NameAttribute : NameAttributeBase
		{
			/// <summary>
			/// Declared as depending on StepKind because the preset below is computed from it.
			/// </summary>
			public override int[] DependsOn() => new[] { DomainObjectIds.Step.Attributes.StepKind };

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(StepData.Attributes.Name);

			/// <summary>
			/// The preset is "Start" for Start steps, "End" for End steps, and "Step_1" for any
			/// other kind.
			/// </summary>
			protected override string GetPreset(AttributeContext context)
			{
				switch ((StepKind)context.GetEffectiveValue(DomainObjectIds.Step.Attributes.StepKind))
				{
					case StepKind.Start:
						return "Start";
					case StepKind.End:
						return "End";
				}
				return "Step_1";
			}
		}

		[Implements(DomainObjectIds.Step.Attributes.CommentDictionary)]
		private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
		{
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(StepData.Attributes.Comment, DataHelper.MultilingualValueToCoreTextAttribute,
					DataHelper.CoreTextAttributeToMultilingualValue);
		}

		[Implements(DomainObjectIds.Step.Attributes.MinActivityTime)]
		private sealed class MinActivityTimeAttribute : DomainAttribute
		{
			/// <summary>
			/// A null or empty input stores null. Any other input is parsed as an IEC TIME, and a
			/// parse error is returned unchanged. A result equal to the default IecTimeSpan also
			/// stores null; anything else is stored as the type's formatted text.
			/// </summary>
			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				var typeDef = TypeDef.Lookup(IecDataType.TIME);
				string newValue = null;
				string userValue = (string)value;
				if (!string.IsNullOrEmpty(userValue))
				{
					IEsResult result = typeDef.ParseValue((string)value, null, new[] { "0ms", null }, true, out object parsedValue);
					if (!result.IsOK)
						return result;
					if (!default(IecTimeSpan).Equals(parsedValue))
						newValue = typeDef.FormatValue(parsedValue);
				}
				return SetValue(context, newValue);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(StepData.Attributes.MinActivityTime);
		}

		[Implements(DomainObjectIds.Step.Attributes.MaxActivityTime)]
		private sealed class MaxActivityTimeAttribute : DomainAttribute
		{
			/// <summary>
			/// Declared as depending on MinActivityTime because both the check and the preset below
			/// read it.
			/// </summary>
			public override int[] DependsOn() => new[] { DomainObjectIds.Step.Attributes.MinActivityTime };

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				var typeDef = TypeDef.Lookup(IecDataType.TIME);
				string minTime = (string)context.GetEffectiveValue(DomainObjectIds.Step.Attributes.MinActivityTime);
				// In Adjust mode the stored maximum is not rewritten, only compared with the
				// current minimum. A maximum below the minimum returns MaxActivityTime_NotEnough.
				// The parse results are not checked, so a maximum that does not parse yields null
				// and passes.
				if (context.Mode == AttributeMode.Adjust)
				{
					string maxTime = (string)DataAccess.ReadValue(context.Object);
					if (!string.IsNullOrEmpty(maxTime))
					{
						typeDef.ParseValue(maxTime, null, null, false, out object parsedMaxTime);
						typeDef.ParseValue(minTime, null, null, false, out object parsedMinTime);
						if (parsedMaxTime != null && ((IecTimeSpan)parsedMaxTime).CompareTo(parsedMinTime) < 0)
							return new EsResult(ResultCode.MaxActivityTime_NotEnough);
					}
					return EsResult.OK;
				}
				string newValue = null;
				string userValue = (string)value;
				if (!string.IsNullOrEmpty(userValue))
				{
					// The presets use the current minimum time, or "1ms" when no minimum is set.
					string[] presets = { string.IsNullOrEmpty(minTime) ? "1ms" : minTime, null };
					IEsResult result = typeDef.ParseValue(userValue, null, presets, true, out object parsedValue);
					if (!result.IsOK)
						return result;
					// Unlike the minimum, a parsed maximum is always stored, even when it is a
					// zero span.
					newValue = typeDef.FormatValue(parsedValue);
				}
				return SetValue(context, newValue);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(StepData.Attributes.MaxActivityTime);
		}

		[Implements(DomainObjectIds.Step.Attributes.AckRequest)]
		private sealed class AckRequestAttribute : DomainAttribute
		{
			public override int[] DependsOn() => new[] { DomainObjectIds.Step.Attributes.StepKind };

			public override IEsResult ValidateValue(AttributeContext context, object value)
			{
				// A missing value is rejected only for End steps; otherwise the value is stored as
				// a bool.
				if (context.ViolatesNoValue(value, false) && StepKind.End.Equals(context.GetEffectiveValue(DomainObjectIds.Step.Attributes.StepKind)))
					return EsResult.ElementHasNoValue;
				return SetValue<bool>(context, value);
			}

			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroAttributeAccess(StepData.Attributes.AckRequest);
		}

		[Implements(DomainObjectIds.Step.Attributes.StepKind)]
		private sealed class StepKindAttribute : DomainAttribute
		{
			/// <summary>
			/// Accepts StepKind values in the range from Normal to End.
			/// </summary>
			public override IEsResult ValidateValue(AttributeContext context, object value) =>
				InitValueInRange(context, value, StepKind.Normal, StepKind.End);

			/// <summary>
			/// StepKind is stored as a byte in the micro model and converted back to StepKind when
			/// read.
			/// </summary>
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) => new MicroAttributeAccess(StepData.Attributes.Kind,
				delegate(object v) { return (byte)(StepKind)v; }, delegate(object v) { return (StepKind)(byte)v; });
		}

		[Implements(DomainObjectIds.Step.Relations.Initialization)]
		private sealed class InitializationRelation : Loupe.Aggregation
		{
			public InitializationRelation()
				: base(StepData.Attributes.InitializationLoupe, false, CommonObjectId_InitializationLoupe)
			{
			}
		}

		[Implements(DomainObjectIds.Step.Relations.Processing)]
		private sealed class ProcessingRelation : Loupe.Aggregation
		{
			public ProcessingRelation()
				: base(StepData.Attributes.ProcessingLoupe, false, CommonObjectId_ProcessingLoupe)
			{
			}
		}

		[Implements(DomainObjectIds.Step.Relations.Termination)]
		private sealed class TerminationRelation : Loupe.Aggregation
		{
			public TerminationRelation()
				: base(StepData.Attributes.TerminationLoupe, false, CommonObjectId_TerminationLoupe)
			{
			}
		}

		[Implements(DomainObjectIds.Step.Relations.TargetingJumps)]
		private sealed class TargetingJumpsRelation : DomainRelation
		{
			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroRelationAccess(StepData.Relations.TargetingJumps);
		}

		protected override IPropertyContainer CreatePropertyContainer() => new PropertyContainerStep(this);

		protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter,
			IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			switch (relationNames[0])
			{
				case "LogicalPathParent":
					// The logical parent is the step group of the nearest Sequencer; if no
					// Sequencer is found, the collection is built from null.
					var parent = Find<Sequencer>(false);
					return BrowsableHelper.MakeCollection(parent?.GetStepGroup(), collectionBehavior);
				case "Loupes":
					// Loupes are listed in a fixed order: initialization, processing, termination.
					return new BrowsableCollection
					{
						GetLinkedObject(DomainObjectIds.Step.Relations.Initialization),
						GetLinkedObject(DomainObjectIds.Step.Relations.Processing),
						GetLinkedObject(DomainObjectIds.Step.Relations.Termination)
					};
			}
			return base.GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}
	}
}
