using System;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.PlcSim.Sequence.Model
{
	/// <summary>
	/// Generated Code
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	public static class RowState
	{
		/// <summary>
		/// Creates one RowState object in the given context, passing null for both parent and
		/// createParams. It is the same as the three-argument overload called with those two nulls.
		/// TypeId is declared further down, but static field initializers run before any static
		/// member of this class is first used, so this call always gets the initialized id and
		/// never a default one.
		/// </summary>
		public static ICoreObject CreateInstance(ICoreContext context)
			=> Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);

		/// <summary>
		/// Same as the three-argument overload with createParams set to null. The parent is handed
		/// to GeneratedCodeHelper unchecked, so whether a null parent, or a parent from another
		/// context, is accepted is up to the helper and not this class.
		/// </summary>
		public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
			=> Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);

		/// <summary>
		/// This is the most general single-object form. All three CreateInstance overloads make the
		/// same helper call with the same TypeId and differ only in which arguments are null, so a
		/// change to one should be copied to the other two.
		/// </summary>
		public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
			=> Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);

		/// <summary>
		/// Creates count RowState objects under one parent and returns them as one collection.
		/// Batch creation has no overload without a parent. count is not checked here, so
		/// GeneratedCodeHelper alone decides the result for zero or a negative count. This is the
		/// same as the next overload with createParams set to null.
		/// </summary>
		public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
			=> Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);

		/// <summary>
		/// One createParams is passed for the whole batch, so this method cannot give each new
		/// object its own parameters. To do that, call CreateInstance once per object.
		/// </summary>
		public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
			=> Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
		/// <summary>
		/// Id of the generated type
		/// </summary>
		public static readonly TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(33554475);

		/// <summary>
		/// Id of relation Children
		/// </summary>
		public static readonly RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

		/// <summary>
		/// Id of relation Comment
		/// </summary>
		[Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		public static readonly RelationId Comment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);

		/// <summary>
		/// Id of relation DerivesTo
		/// </summary>
		public static readonly RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

		/// <summary>
		/// Id of relation Environment
		/// </summary>
		public static readonly RelationId Environment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);

		/// <summary>
		/// Id of relation InverseConsumer
		/// </summary>
		public static readonly RelationId InverseConsumer = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151589);

		/// <summary>
		/// Id of relation InverseEntry
		/// </summary>
		public static readonly RelationId InverseEntry = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172546);

		/// <summary>
		/// Id of relation InverseInterfaceItems
		/// </summary>
		public static readonly RelationId InverseInterfaceItems = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233998);

		/// <summary>
		/// Id of relation InverseProvider
		/// </summary>
		public static readonly RelationId InverseProvider = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151587);

		/// <summary>
		/// Id of relation InverseReferences
		/// </summary>
		public static readonly RelationId InverseReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);

		/// <summary>
		/// Id of relation InverseResourceAllocatorObjects
		/// </summary>
		public static readonly RelationId InverseResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);

		/// <summary>
		/// Id of relation InvisiblePartInverse
		/// </summary>
		public static readonly RelationId InvisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);

		/// <summary>
		/// Id of relation IsDerivedFrom
		/// </summary>
		public static readonly RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

		/// <summary>
		/// Id of relation IsInstanceOf
		/// </summary>
		public static readonly RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

		/// <summary>
		/// Id of relation IsTypeOf
		/// </summary>
		public static readonly RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

		/// <summary>
		/// Id of relation Parent
		/// </summary>
		public static readonly RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

		/// <summary>
		/// Id of relation PartInverse
		/// </summary>
		public static readonly RelationId PartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);

		/// <summary>
		/// Id of relation RelatedPackage
		/// </summary>
		public static readonly RelationId RelatedPackage = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(270340);

		/// <summary>
		/// Id of relation ScopedLinkMaintainer
		/// </summary>
		public static readonly RelationId ScopedLinkMaintainer = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151598);

		/// <summary>
		/// Id of relation TRefParent
		/// </summary>
		public static readonly RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

		/// <summary>
		/// Id of relation Target
		/// </summary>
		public static readonly RelationId Target = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);

		/// <summary>
		/// Id of relation Textlists
		/// </summary>
		public static readonly RelationId Textlists = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4268036);

		/// <summary>
		/// Id of relation TextualReferences
		/// </summary>
		public static readonly RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

		/// <summary>
		/// Id of relation VisiblePartInverse
		/// </summary>
		public static readonly RelationId VisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);

		/// <summary>
		/// Id of relation SequenceRow
		/// </summary>
		internal static readonly RelationId SequenceRow = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(33554476);

		/// <summary>
		/// Full qualified name
		/// </summary>
		public static readonly string FullName = "Siemens.Welrator.PlcSim.Sequence.Model.RowState";
		/// <summary>
		/// A second set of relation ids, kept apart from those above. Children, DerivesTo,
		/// IsDerivedFrom, IsInstanceOf, IsTypeOf, Parent, TRefParent and TextualReferences have the
		/// same numbers as the outer fields of the same names, so an id match cannot tell which
		/// list it came from. Inside this class the simple name RowState means the internal field
		/// below, not the enclosing type, so code placed here that means the type must write it in
		/// full. That field and SequenceRow above are both internal and can be used only from this
		/// assembly.
		/// </summary>
		public static class InRelations
        {
			/// <summary>
			/// Id of the relation RelatedObject
			/// </summary>
			public static readonly RelationId RelatedObject = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(270339);

			/// <summary>
			/// Id of the relation InterfaceItems
			/// </summary>
			public static readonly RelationId InterfaceItems = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233997);

			/// <summary>
			/// Id of the relation Consumer
			/// </summary>
			public static readonly RelationId Consumer = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151588);

			/// <summary>
			/// Id of the relation InverseScopedLinkMaintainer
			/// </summary>
			public static readonly RelationId InverseScopedLinkMaintainer = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151597);

			/// <summary>
			/// Id of the relation Provider
			/// </summary>
			public static readonly RelationId Provider = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(151586);

			/// <summary>
			/// Id of the relation Entry
			/// </summary>
			public static readonly RelationId Entry = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172545);

			/// <summary>
			/// Id of the relation InvisibleParts
			/// </summary>
			public static readonly RelationId InvisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);

			/// <summary>
			/// Id of the relation Parts
			/// </summary>
			public static readonly RelationId Parts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);

			/// <summary>
			/// Id of the relation VisibleParts
			/// </summary>
			public static readonly RelationId VisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);

			/// <summary>
			/// Id of the relation Children
			/// </summary>
			public static readonly RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

			/// <summary>
			/// Id of the relation DerivesTo
			/// </summary>
			public static readonly RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

			/// <summary>
			/// Id of the relation IsDerivedFrom
			/// </summary>
			public static readonly RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

			/// <summary>
			/// Id of the relation IsInstanceOf
			/// </summary>
			public static readonly RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

			/// <summary>
			/// Id of the relation IsTypeOf
			/// </summary>
			public static readonly RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

			/// <summary>
			/// Id of the relation Parent
			/// </summary>
			public static readonly RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

			/// <summary>
			/// Id of the relation TRefParent
			/// </summary>
			public static readonly RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

			/// <summary>
			/// Id of the relation TextualReferences
			/// </summary>
			public static readonly RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

			/// <summary>
			/// Id of the relation InverseTarget
			/// </summary>
			public static readonly RelationId InverseTarget = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);

			/// <summary>
			/// Id of the relation InverseComment
			/// </summary>
			public static readonly RelationId InverseComment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);

			/// <summary>
			/// Id of the relation References
			/// </summary>
			public static readonly RelationId References = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);

			/// <summary>
			/// Id of the relation ResourceAllocatorObjects
			/// </summary>
			public static readonly RelationId ResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);

			/// <summary>
			/// Id of the relation RowState
			/// </summary>
			internal static readonly RelationId RowState = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(33554477);

			/// <summary>
			/// Id of the relation TextlistParent
			/// </summary>
			public static readonly RelationId TextlistParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(4268035);
		}
	}
}
