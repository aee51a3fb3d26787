namespace Siemens.Welrator.FunctionCharts.CoreModel
{
    using System;
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Private;
	using Siemens.Automation.ObjectFrame.Meta;
	/// <summary>
	///	Code Generator Helper class for type SequencerData
	/// </summary>
	[GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code")]
	[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Generated code")]
	internal static class SequencerData
	{

        #region Factory Methods
        public static ICoreObject CreateInstance(ICoreContext context)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        {
            return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }
        #endregion


		#region Field Constants

		/// <summary> The universally unique ID of the cooresponding type <see cref="!:SequencerData"/>.</summary>
		public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247034);


		/// <summary>The unversally unique ID of the cooresponding relation Children.</summary>
		public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);

		/// <summary>The unversally unique ID of the cooresponding relation Comment.</summary>
        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);

		/// <summary>The unversally unique ID of the cooresponding relation DerivesTo.</summary>
		public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);

		/// <summary>The unversally unique ID of the cooresponding relation Environment.</summary>
		public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);

		/// <summary>The unversally unique ID of the cooresponding relation InverseReferences.</summary>
		public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);

		/// <summary>The unversally unique ID of the cooresponding relation InverseResourceAllocatorObjects.</summary>
		public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);

		/// <summary>The unversally unique ID of the cooresponding relation InvisiblePartInverse.</summary>
		public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);

		/// <summary>The unversally unique ID of the cooresponding relation IsDerivedFrom.</summary>
		public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);

		/// <summary>The unversally unique ID of the cooresponding relation IsInstanceOf.</summary>
		public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);

		/// <summary>The unversally unique ID of the cooresponding relation IsTypeOf.</summary>
		public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);

		/// <summary>The unversally unique ID of the cooresponding relation Parent.</summary>
		public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);

		/// <summary>The unversally unique ID of the cooresponding relation PartInverse.</summary>
		public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);

		/// <summary>The unversally unique ID of the cooresponding relation TRefParent.</summary>
		public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);

		/// <summary>The unversally unique ID of the cooresponding relation Target.</summary>
		public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);

		/// <summary>The unversally unique ID of the cooresponding relation TextualReferences.</summary>
		public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);

		/// <summary>The unversally unique ID of the cooresponding relation VisiblePartInverse.</summary>
		public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);

		/// <summary>The unversally unique ID of the cooresponding relation Loupes.</summary>
		internal static readonly RelationId Loupes = GeneratedCodeHelper.CreateRelationId(5251169);

		/// <summary>The unversally unique ID of the cooresponding relation Sfc.</summary>
		internal static readonly RelationId Sfc = GeneratedCodeHelper.CreateRelationId(5251166);


		/// <summary> The full name of the cooresponding Class: <code>Siemens.Welrator.FunctionCharts.CoreModel.SequencerData</code>. </summary>
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.SequencerData";
		#endregion


		#region Inner class InRelations
		public static class InRelations
		{
			#region Type In Own

			/// <summary>The unversally unique ID of the cooresponding relation InvisibleParts.</summary>
			public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);

			/// <summary>The unversally unique ID of the cooresponding relation Parts.</summary>
			public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);

			/// <summary>The unversally unique ID of the cooresponding relation VisibleParts.</summary>
			public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);

			#endregion


			#region Generalized Types & Derived Types In

			/// <summary>The unversally unique ID of the cooresponding relation Children.</summary>
			public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);

			/// <summary>The unversally unique ID of the cooresponding relation DerivesTo.</summary>
			public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);

			/// <summary>The unversally unique ID of the cooresponding relation IsDerivedFrom.</summary>
			public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);

			/// <summary>The unversally unique ID of the cooresponding relation IsInstanceOf.</summary>
			public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);

			/// <summary>The unversally unique ID of the cooresponding relation IsTypeOf.</summary>
			public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);

			/// <summary>The unversally unique ID of the cooresponding relation Parent.</summary>
			public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);

			/// <summary>The unversally unique ID of the cooresponding relation TRefParent.</summary>
			public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);

			/// <summary>The unversally unique ID of the cooresponding relation TextualReferences.</summary>
			public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);

			#endregion


			#region Uses In

			/// <summary>The unversally unique ID of the cooresponding relation InverseTarget.</summary>
			public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);

			/// <summary>The unversally unique ID of the cooresponding relation InverseComment.</summary>
			public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);

			/// <summary>The unversally unique ID of the cooresponding relation References.</summary>
			public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);

			/// <summary>The unversally unique ID of the cooresponding relation ResourceAllocatorObjects.</summary>
			public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);

			#endregion


			#region Type specific Relations In

			/// <summary>The unversally unique ID of the cooresponding relation Sequencer.</summary>
			internal static readonly RelationId Sequencer = GeneratedCodeHelper.CreateRelationId(5251170);

			/// <summary>The unversally unique ID of the cooresponding relation Sequencers.</summary>
			internal static readonly RelationId Sequencers = GeneratedCodeHelper.CreateRelationId(5251165);

			#endregion
		}
		#endregion
	}
}
