#pragma warning disable

namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	#region Statement type object
	/// <summary>
	/// Provides easy-to-use access to the type 'StatementParentData' instances
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "This file contains a type and its auto-generated facade")]
	internal static class StatementParentData
	{
		#region type meta information
		
		#region support for creating instances of the type
		/// <summary>
		/// Creates a new instance of type 'StatementParentData', first instantiates the object at the default location (not using outer object)
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <returns>the newly created core object, never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error.</exception>
		public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context)
		{
			// Passes null for both parent and createParams, so this call matches
			// CreateInstance(context, null) exactly. The StatementParentData.TypeId qualifier
			// alone fixes the created type. Copying this line from a sibling class without
			// changing the qualifier would still compile, but it would create that sibling's type
			// instead. This method does no null check on context, so the documented
			// ArgumentNullException can only come from the helper.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, StatementParentData.TypeId, null, null);
		}
		
		/// <summary>
		/// Creates a new instance of type 'StatementParentData', first instantiates the object with the given parent
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <param name="parent">parent of the new object to be created, can be <code>null</code></param>
		/// <returns>the newly created core object, never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error</exception>
		public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent)
		{
			// A null parent is passed straight through, so this overload then behaves like the
			// single-argument one. createParams is fixed to null, so start data cannot be
			// overridden through this path.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, StatementParentData.TypeId, parent, null);
		}
		
		/// <summary>
		/// Creates a new instance of type 'StatementParentData', first instantiates the object with the createParams.Parent, 
		/// if it is set. Else createParams.DefaultLocation determines where the object is instantiated.
		/// The CreateParams passed to the this function can be changed to include the parent that was used (especially useful if it was the default location.
		/// Note: In case the initialization of the attributes do not fit to the needs, you could overwrite them in your ctor!
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <param name="createParams">structure containing the key start data for the newly created core object. 
		/// Each of the fields is to be left null except the ones you want to override.</param>
		/// <returns>the newly created core object, never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error.</exception>
		public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams)
		{
			// parent and createParams are both forwarded without inspection. Precedence between an
			// explicit parent and createParams.Parent is therefore not decided here but in the
			// helper. The parent parameter is part of the call even though the summary mentions
			// only createParams.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, StatementParentData.TypeId, parent, createParams);
		}
		
		/// <summary>
		/// Creates a new array of identical core instances of type 'StatementParentData' (batch construction), using the statement's default location
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <param name="parent">parent of the new objects to be created, can be <code>null</code></param>
		/// <param name="count">Number of desired core object instances</param>
		/// <returns>the newly created core object array, might be empty but never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error.</exception>
		/// <seealso cref="Siemens.Automation.ObjectFrame.ICoreObject.CreateInstance"/>
		public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count)
		{
			// count goes to the helper unchecked, so zero, negative or very large values get no
			// special treatment in this method. All requested StatementParentData objects share
			// one parent and no createParams. For example, count 2 with a null parent requests two
			// objects, both relying on the helper's default placement.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, StatementParentData.TypeId, parent, count, null);
		}
		
		/// <summary>
		/// Creates a new array of identical core instances of type 'StatementParentData' (batch construction), using the statement's default locations
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <param name="parent">parent of the new objects to be created, can be <code>null</code></param>
		/// <param name="count">Number of desired core object instances</param>
		/// <param name="createParams">structure containing the key start data for the newly created core object. 
		/// Each of the fields is to be left null except the ones you want to override.</param>
		/// <returns>the newly created core object array, might be empty but never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error.</exception>
		/// <seealso cref="Siemens.Automation.ObjectFrame.ICoreObject.CreateInstance"/>
		public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams)
		{
			// The same createParams instance applies to every object in the batch. This overload
			// cannot give each object different start data; any adjustment per object must follow
			// the call. count is forwarded unchecked, as in the three-argument overload.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, StatementParentData.TypeId, parent, count, createParams);
		}
		#endregion // support for creating instances
		
		/// <summary>
		/// TypeId of the type.
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5247009);
		
		/// <summary>
		/// RelationId of relation Children
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

		/// <summary>
		/// RelationId of relation Comment
		/// </summary>
		[global::System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);

		/// <summary>
		/// RelationId of relation DerivesTo
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

		/// <summary>
		/// RelationId of relation Environment
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);

		/// <summary>
		/// RelationId of relation InverseReferences
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);

		/// <summary>
		/// RelationId of relation InverseResourceAllocatorObjects
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);

		/// <summary>
		/// RelationId of relation InvisiblePartInverse
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);

		/// <summary>
		/// RelationId of relation IsDerivedFrom
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

		/// <summary>
		/// RelationId of relation IsInstanceOf
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

		/// <summary>
		/// RelationId of relation IsTypeOf
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

		/// <summary>
		/// RelationId of relation Parent
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

		/// <summary>
		/// RelationId of relation PartInverse
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);

		/// <summary>
		/// RelationId of relation TRefParent
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

		/// <summary>
		/// RelationId of relation Target
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);

		/// <summary>
		/// RelationId of relation TextualReferences
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

		/// <summary>
		/// RelationId of relation VisiblePartInverse
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);

		/// <summary>
		/// RelationId of relation Statements
		/// </summary>
		internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Statements = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251133);

		/// <summary>
		/// Full name of the type
		/// </summary>
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.StatementParentData";
		#endregion // type meta information

		/// <summary>
		/// Provide easy-to-use access to the different relations of instances of type 'StatementParentData'.
		/// For relations navigating 'backwards' you will find an entry class InRelations
		/// </summary>
		public static class InRelations
		{
			/// <summary>
			/// InRelations of relation InvisibleParts
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);

			/// <summary>
			/// InRelations of relation Parts
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);

			/// <summary>
			/// InRelations of relation VisibleParts
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);

			/// <summary>
			/// InRelations of relation Children
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

			/// <summary>
			/// InRelations of relation DerivesTo
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

			/// <summary>
			/// InRelations of relation IsDerivedFrom
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

			/// <summary>
			/// InRelations of relation IsInstanceOf
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

			/// <summary>
			/// InRelations of relation IsTypeOf
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

			/// <summary>
			/// InRelations of relation Parent
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

			/// <summary>
			/// InRelations of relation TRefParent
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

			/// <summary>
			/// InRelations of relation TextualReferences
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

			/// <summary>
			/// InRelations of relation InverseTarget
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);

			/// <summary>
			/// InRelations of relation InverseComment
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);

			/// <summary>
			/// InRelations of relation References
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);

			/// <summary>
			/// InRelations of relation ResourceAllocatorObjects
			/// </summary>
			public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);

			/// <summary>
			/// InRelations of relation StatementParent
			/// </summary>
			internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId StatementParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251134);
		}
	}
	#endregion // Statement type object
}
