using System.CodeDom.Compiler;

namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// Supports creating instances of type "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData".
	/// </summary>
	[GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	static internal class FcInvocationData
	{
		#region public API
		/// <summary>
		/// Creates a new instance of type "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData".
		/// </summary>
		public static Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(Siemens.Automation.ObjectFrame.ICoreContext context)
		{
			return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
		}
		
		/// <summary>
		/// Creates a new instance of type "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData" with a parent object.
		/// </summary>
		public static Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent)
		{
			return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
		}
		
		/// <summary>
		/// Creates a new instance of type "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData" with a parent object and creation parameters.
		/// </summary>
		public static Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent, Siemens.Automation.ObjectFrame.ICreateParams createParams)
		{
			return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
		}
		
		/// <summary>
		/// Creates multiple instances of type "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData" with a parent object.
		/// </summary>
		/// <returns>The collection of created instances.</returns>
		public static Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent, int count)
		{
			return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
		}
		
		/// <summary>
		/// Creates multiple instances of type "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData" with a parent object and creation parameters.
		/// </summary>
		/// <returns>The collection of created instances.</returns>
		public static Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent, int count, Siemens.Automation.ObjectFrame.ICreateParams createParams)
		{
			return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
		}
		
		/// <summary>
		/// The 'TypeId' of the class "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5247012);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Children".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);
		
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Comment".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Comment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.DerivesTo".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Environment".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Environment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InverseReferences".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InverseResourceAllocatorObjects".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InvisiblePartInverse".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.IsDerivedFrom".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.IsInstanceOf".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.IsTypeOf".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Parent".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.PartInverse".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.TRefParent".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Target".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Target = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.TextualReferences".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.VisiblePartInverse".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.TypeOrganizationUnit".
		internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TypeOrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251168);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InsertPositionInverse".
		internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InsertPositionInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251137);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.StatementParent".
		internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId StatementParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251134);
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.TaskSubstitutes".
		internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TaskSubstitutes = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251135);
		
		[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.VariableRoot".
		internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VariableRoot = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251136);
		
		
		/// <summary>
		/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.BrowsingProxy".
		/// </summary>
		public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingProxy = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251073);
		
		/// <summary>
		/// The full name of the generated class.
		/// </summary>
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData";
		
		#endregion
		
		#region InRelations
		
		public static class InRelations
		{
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InvisibleParts".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Parts".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.VisibleParts".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Children".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.DerivesTo".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.IsDerivedFrom".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.IsInstanceOf".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.IsTypeOf".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Parent".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.TRefParent".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.TextualReferences".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InverseTarget".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InverseComment".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.References".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId References = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.ResourceAllocatorObjects".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.InsertPosition".
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InsertPosition = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251113);
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Invocations".
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Invocations = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251167);
			
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.Statement".
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Statement = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251127);
			
			
			/// <summary>
			/// The 'RelationId' of the relation "Siemens.Welrator.FunctionCharts.CoreModel.FcInvocationData.BrowsingMaster".
			/// </summary>
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingMaster = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251074);
		}
		
		#endregion
	}
}
