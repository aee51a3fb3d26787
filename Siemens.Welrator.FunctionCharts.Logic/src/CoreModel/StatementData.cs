#pragma warning disable

namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	#region Statement type object
	/// <summary>
	/// Provides easy-to-use access to the type 'StatementData' instances
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "This file contains a type and its auto-generated facade")]
	internal static class StatementData
	{
		#region type meta information
		
		#region support for creating instances of the type
		/// <summary>
		/// Creates a new instance of type 'StatementData', first instantiates the object at the default location (not using outer object)
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <returns>the newly created core object, never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error.</exception>
		public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context)
		{
			// Passes null for both parent and createParams, so this call is identical to
			// CreateInstance(context, null). Where the object ends up is left entirely to the
			// helper's default handling for StatementData.TypeId. This method does no null check
			// on context, so the documented ArgumentNullException can only come from inside the
			// helper. The created type depends only on the StatementData.TypeId qualifier. Every
			// TypeId field has the same declared type, so swapping in another class's TypeId would
			// still compile and would silently create a different core type.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, StatementData.TypeId, null, null);
		}
		
		/// <summary>
		/// Creates a new instance of type 'StatementData', first instantiates the object with the given parent
		/// </summary>
		/// <param name="context">context the core object is to be instantiated in, not <code>null</code></param>
		/// <param name="parent">parent of the new object to be created, can be <code>null</code></param>
		/// <returns>the newly created core object, never <code>null</code></returns>
		/// <exception cref="global::System.ArgumentNullException">thrown if <code>context</code> is <code>null</code></exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">MetaVersionMismatch, thrown if the Meta Model information does not match the running program </exception>
		/// <exception cref="global::Siemens.Automation.ObjectFrame.ObjectFrameException">InstantiationError: thrown when the core object could not be instantiated. The inner exception contains the actual error</exception>
		public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent)
		{
			// A null parent is forwarded as is, which makes this overload behave exactly like the
			// single-argument one. createParams is always null on this path, so no start data can
			// be overridden here. Callers that need overrides must use the three-argument form.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, StatementData.TypeId, parent, null);
		}
		
		/// <summary>
		/// Creates a new instance of type 'StatementData', first instantiates the object with the createParams.Parent, 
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
			// Both parent and createParams reach the helper unchanged. This method never chooses
			// between the explicit parent and createParams.Parent, so which one wins when both are
			// set is decided inside the helper. The summary above describes only createParams, but
			// the parent argument is passed through as well.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, StatementData.TypeId, parent, createParams);
		}
		
		/// <summary>
		/// Creates a new array of identical core instances of type 'StatementData' (batch construction), using the statement's default location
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
			// count is forwarded without a range check, so what happens for zero or negative
			// values rests with the helper. The documented empty result is the only shown contract
			// for that case. Every instance gets the same parent and no createParams, so they
			// start out identical. For example, count 3 with parent P requests three StatementData
			// objects, each created with parent P.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, StatementData.TypeId, parent, count, null);
		}
		
		/// <summary>
		/// Creates a new array of identical core instances of type 'StatementData' (batch construction), using the statement's default locations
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
			// One createParams reference is handed over once for the whole batch, so every
			// instance in the collection is created from the same start data. Any per-instance
			// differences have to be applied after this call returns. count is forwarded unchecked
			// here, just as in the overload without createParams.
			return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, StatementData.TypeId, parent, count, createParams);
		}
		#endregion // support for creating instances
		
		/// <summary>
		/// TypeId of the type.
		/// </summary>
		public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5247010);
		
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
		/// RelationId of relation InsertPositionInverse
		/// </summary>
		internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InsertPositionInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251137);

		/// <summary>
		/// RelationId of relation StatementParent
		/// </summary>
		internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId StatementParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251134);

		/// <summary>
		/// RelationId of relation TaskSubstitutes
		/// </summary>
		internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TaskSubstitutes = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251135);

		/// <summary>
		/// RelationId of relation VariableRoot
		/// </summary>
		[global::System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VariableRoot = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251136);

		/// <summary>
		/// Full name of the type
		/// </summary>
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.StatementData";
		#endregion // type meta information

		/// <summary>
		/// Provide easy-to-use access to the different relations of instances of type 'StatementData'.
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
			/// InRelations of relation InsertPosition
			/// </summary>
			internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InsertPosition = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251113);

			/// <summary>
			/// InRelations of relation Statement
			/// </summary>
			[global::System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Statement = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251127);
		}
	}
	#endregion // Statement type object
}
