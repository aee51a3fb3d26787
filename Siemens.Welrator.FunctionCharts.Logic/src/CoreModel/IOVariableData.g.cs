namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.Runtime.CompilerServices;
	
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Attributes;
	using Siemens.Automation.ObjectFrame.Expressions;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Automation.ObjectFrame.Monitoring;
	using Siemens.Automation.ObjectFrame.Multiuser;
	using Siemens.Automation.ObjectFrame.OoModel;
	using Siemens.Automation.ObjectFrame.Persistence;
	using Siemens.Automation.ObjectFrame.Private;
	using Siemens.Automation.ObjectFrame.Queries;

	/// <summary>
	/// This class contains all type id(s), relation id(s) and a method to call the CreateInstance() function of a generated
	/// type without explicitly referencing its strongly typed class. This class is marked as 'obsolete' in the meta model
	/// and is about to be removed later on, its use should be avoided.
	/// </summary>
	[System.Obsolete("The object type is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
	[global::System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal static class IOVariableData
	{

		/// <summary>
		/// Generic way to call the CreateInstance() method of a strongly typed class without explicitly referencing it.
		/// </summary>
		/// <param name="context">The context in which the object should be created.</param>
		/// <returns>The newly created instance of type <see cref="IOVariableData"/>.</returns>
		public static ICoreObject CreateInstance(ICoreContext context)
		{
			return GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
		}

		/// <summary>
		/// Generic way to call the CreateInstance() method of a strongly typed class without explicitly referencing it.
		/// </summary>
		/// <param name="context">The context in which the object should be created.</param>
		/// <param name="parent">The parent object in which the object should be created.</param>
		/// <returns>The newly created instance of type <see cref="IOVariableData"/>.</returns>
		public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
		{
			return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
		}

		/// <summary>
		/// Generic way to call the CreateInstance() method of a strongly typed class without explicitly referencing it.
		/// </summary>
		/// <param name="context">The context in which the object should be created.</param>
		/// <param name="parent">The parent object in which the object should be created.</param>
		/// <param name="createParams">May include type specific initial data.</param>
		/// <returns>The newly created instance of type <see cref="IOVariableData"/>.</returns>
		public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
		{
			return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
		}

		/// <summary>
		/// Generic way to call the CreateInstances() method of a strongly typed class without explicitly referencing it.
		/// </summary>
		/// <param name="context">The context in which the instances should be created.</param>
		/// <param name="parent">The parent object in which the instances should be created.</param>
		/// <param name="count">The number of instances to create.</param>
		/// <returns>The collection of newly created instances of type <see cref="IOVariableData"/>.</returns>
		public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
		{
			return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
		}

		/// <summary>
		/// Generic way to call the CreateInstances() method of a strongly typed class without explicitly referencing it.
		/// </summary>
		/// <param name="context">The context in which the instances should be created.</param>
		/// <param name="parent">The parent object in which the instances should be created.</param>
		/// <param name="count">The number of instances to create.</param>
		/// <param name="createParams">May include type specific initial data.</param>
		/// <returns>The collection of newly created instances of type <see cref="IOVariableData"/>.</returns>
		public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
		{
			return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
		}

		/// <summary>
		/// Id for type IOVariable
		/// </summary>
		public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247003);
		public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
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
		public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
		public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
		public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		internal static readonly RelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(5251115);
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		internal static readonly RelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(5251114);
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		internal static readonly RelationId IOVariableParent = GeneratedCodeHelper.CreateRelationId(5251117);
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		internal static readonly RelationId IOVariables = GeneratedCodeHelper.CreateRelationId(5251116);

		/// <summary>
		/// Type full name
		/// </summary>
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.IOVariableData";

		public static class InRelations
		{
			public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
			public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
			public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
			public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
			public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
			public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
			public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
			public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
			public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
			public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
			public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
			public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
			public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
			public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
			public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly RelationId SinkExpression = GeneratedCodeHelper.CreateRelationId(5251121);
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly RelationId SourceExpression = GeneratedCodeHelper.CreateRelationId(5251120);
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly RelationId IOVariableParent = GeneratedCodeHelper.CreateRelationId(5251117);
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly RelationId IOVariables = GeneratedCodeHelper.CreateRelationId(5251116);
		}
	}
}
