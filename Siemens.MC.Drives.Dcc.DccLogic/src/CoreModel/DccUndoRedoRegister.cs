namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Private;
	using Siemens.Automation.ObjectFrame.Meta;
	
	
	

	/// <summary>
	/// Factory for <see cref="IDccUndoRedoRegister"/>.
	/// </summary>
	[GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
	internal static class DccUndoRedoRegister
	{
		/// <summary>
		/// Creates an instance of type '<see cref="IDccUndoRedoRegister"/>' (runtime type '<see cref="Siemens.MC.Drives.Dcc.DccLogic.CoreModel.RuntimeModel.DccUndoRedoRegister"/>') using the specified context.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <returns>New instance.</returns>
		
		public static ICoreObject CreateInstance(ICoreContext context)
		{
			return GeneratedCodeHelper.CreateInstance(context, TypeId);
		}

		/// <summary>
		/// Creates an instance of type '<see cref="IDccUndoRedoRegister"/>' (runtime type '<see cref="Siemens.MC.Drives.Dcc.DccLogic.CoreModel.RuntimeModel.DccUndoRedoRegister"/>') within the given parent (by instantiating given <paramref name="parent" />'s CreateChild relation target).
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="parent">New instance will be assigned to the Parent side of this parent's CreateChild relation.</param>
		/// <returns>New instance.</returns>
		
		public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
		{
			return GeneratedCodeHelper.CreateInstance(context, TypeId, parent);
		}

		/// <summary>
		/// Creates an instance of type '<see cref="IDccUndoRedoRegister"/>' (runtime type '<see cref="Siemens.MC.Drives.Dcc.DccLogic.CoreModel.RuntimeModel.DccUndoRedoRegister"/>') within the given parent (by instantiating given <paramref name="parent" />'s CreateChild relation target).
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="parent">New instance will be assigned to the 'Parent' side of this parent's CreateChild relation.</param>
		/// <param name="createParams">Create params.</param>
		/// <returns>New instance.</returns>
		
		public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
		{
			return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
		}

		/// <summary>
		/// Creates multiple instances of type '<see cref="IDccUndoRedoRegister"/>' (runtime type '<see cref="Siemens.MC.Drives.Dcc.DccLogic.CoreModel.RuntimeModel.DccUndoRedoRegister"/>') within the given parent (by instantiating given <paramref name="parent" />'s CreateChild relation target).
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="parent">New instances will be assigned to the Parent side of this parent's CreateChild relation.</param>
		/// <param name="count">The amount of instances that should be created.</param>
		/// <returns>Collection of the new instances.</returns>
		
		public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
		{
			return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count);
		}

		/// <summary>
		/// Creates multiple instances of type '<see cref="IDccUndoRedoRegister"/>' (runtime type '<see cref="Siemens.MC.Drives.Dcc.DccLogic.CoreModel.RuntimeModel.DccUndoRedoRegister"/>') within the given parent (by instantiating given <paramref name="parent" />'s CreateChild relation target).
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="parent">New instances will be assigned to the Parent side of this parent's CreateChild relation.</param>
		/// <param name="count">The amount of instances that should be created.</param>
		/// <param name="createParams">Create params.</param>
		/// <returns>Collection of the new instances.</returns>
		
		public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
		{
			return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
		}

		/// <summary>
		/// Id of type '<see cref="IDccUndoRedoRegister"/>'.
		/// </summary>
		
		public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(10683792);

		/// <summary>
		/// Id of relation 'Children'.
		/// </summary>
		
		public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);

		/// <summary>
		/// Id of relation 'Comment'.
		/// </summary>
		
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);

		/// <summary>
		/// Id of relation 'DerivesTo'.
		/// </summary>
		
		public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);

		/// <summary>
		/// Id of relation 'Environment'.
		/// </summary>
		
		public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);

		/// <summary>
		/// Id of relation 'InverseEntry'.
		/// </summary>
		
		public static readonly RelationId InverseEntry = GeneratedCodeHelper.CreateRelationId(172546);

		/// <summary>
		/// Id of relation 'InverseInterfaceItems'.
		/// </summary>
		
		public static readonly RelationId InverseInterfaceItems = GeneratedCodeHelper.CreateRelationId(233998);

		/// <summary>
		/// Id of relation 'InverseReferences'.
		/// </summary>
		
		public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);

		/// <summary>
		/// Id of relation 'InverseResourceAllocatorObjects'.
		/// </summary>
		
		public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);

		/// <summary>
		/// Id of relation 'InvisiblePartInverse'.
		/// </summary>
		
		public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);

		/// <summary>
		/// Id of relation 'IsDerivedFrom'.
		/// </summary>
		
		public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);

		/// <summary>
		/// Id of relation 'IsInstanceOf'.
		/// </summary>
		
		public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);

		/// <summary>
		/// Id of relation 'IsTypeOf'.
		/// </summary>
		
		public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);

		/// <summary>
		/// Id of relation 'Parent'.
		/// </summary>
		
		public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);

		/// <summary>
		/// Id of relation 'PartInverse'.
		/// </summary>
		
		public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);

		/// <summary>
		/// Id of relation 'TRefParent'.
		/// </summary>
		
		public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);

		/// <summary>
		/// Id of relation 'Target'.
		/// </summary>
		
		public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);

		/// <summary>
		/// Id of relation 'TextualReferences'.
		/// </summary>
		
		public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);

		/// <summary>
		/// Id of relation 'VisiblePartInverse'.
		/// </summary>
		
		public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);

		/// <summary>
		/// Id of relation 'DccUndoRedoRegister2DriveObject'.
		/// </summary>
		
		internal static readonly RelationId DccUndoRedoRegister2DriveObject = GeneratedCodeHelper.CreateRelationId(10736016);

		/// <summary>
		/// Id of relation 'LinkableObjects'.
		/// </summary>
		
		public static readonly RelationId LinkableObjects = GeneratedCodeHelper.CreateRelationId(5251076);

		/// <summary>
		/// Full name of the generated class for this type.
		/// </summary>
		
		public static readonly string FullName = @"Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DccUndoRedoRegister";

		/// <summary>
		/// Declares ids of inverse relations that anchors in target types use to refer to this type. It is for internal use only and contains the inverse relation ids of <see cref="DccUndoRedoRegister" /> in other types.
		/// </summary>
		public static class InRelations
		{
			/// <summary>
			/// Id of inverse relation 'InterfaceItems'.
			/// </summary>
			public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(233997);
			/// <summary>
			/// Id of inverse relation 'Entry'.
			/// </summary>
			public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(172545);
			/// <summary>
			/// Id of inverse relation 'InvisibleParts'.
			/// </summary>
			public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
			/// <summary>
			/// Id of inverse relation 'Parts'.
			/// </summary>
			public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
			/// <summary>
			/// Id of inverse relation 'VisibleParts'.
			/// </summary>
			public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
			/// <summary>
			/// Id of inverse relation 'Children'.
			/// </summary>
			public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
			/// <summary>
			/// Id of inverse relation 'DerivesTo'.
			/// </summary>
			public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
			/// <summary>
			/// Id of inverse relation 'IsDerivedFrom'.
			/// </summary>
			public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
			/// <summary>
			/// Id of inverse relation 'IsInstanceOf'.
			/// </summary>
			public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
			/// <summary>
			/// Id of inverse relation 'IsTypeOf'.
			/// </summary>
			public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
			/// <summary>
			/// Id of inverse relation 'Parent'.
			/// </summary>
			public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
			/// <summary>
			/// Id of inverse relation 'TRefParent'.
			/// </summary>
			public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
			/// <summary>
			/// Id of inverse relation 'TextualReferences'.
			/// </summary>
			public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
			/// <summary>
			/// Id of inverse relation 'DoPart2DccUndoRedoRegister'.
			/// </summary>
			internal static readonly RelationId DoPart2DccUndoRedoRegister = GeneratedCodeHelper.CreateRelationId(10686864);
			/// <summary>
			/// Id of inverse relation 'InverseTarget'.
			/// </summary>
			public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
			/// <summary>
			/// Id of inverse relation 'InverseComment'.
			/// </summary>
			public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);

			/// <summary>
			/// Id of inverse relation 'References'.
			/// </summary>
			public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);

			/// <summary>
			/// Id of inverse relation 'ResourceAllocatorObjects'.
			/// </summary>
			public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);

			/// <summary>
			/// Id of inverse relation 'ExternalObject'.
			/// </summary>
			public static readonly RelationId ExternalObject = GeneratedCodeHelper.CreateRelationId(5251075);
		}
	}
	
}
