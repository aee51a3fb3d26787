#pragma warning disable 1591

namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Automation.ObjectFrame.Private;
	
	
	/// <summary>
	/// <para>Should not be used anymore</para>
	/// </summary>
	[System.Obsolete("The object type is marked as \'obsolete\' in the meta model and is about to be rem" +
	    "oved later on, its use should be avoided")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal static class TextBlockData
	{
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
		
		public static readonly TypeId TypeId =
				GeneratedCodeHelper.CreateTypeId(5247014);
		
		public static readonly RelationId Children =
				GeneratedCodeHelper.CreateRelationId(73729);
		
		[System.Obsolete("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, its use should be avoided")]
		public static readonly RelationId Comment =
				GeneratedCodeHelper.CreateRelationId(73743);
		
		public static readonly RelationId DerivesTo =
				GeneratedCodeHelper.CreateRelationId(73739);
		
		public static readonly RelationId Environment =
				GeneratedCodeHelper.CreateRelationId(73740);
		
		public static readonly RelationId InverseReferences =
				GeneratedCodeHelper.CreateRelationId(73771);
		
		public static readonly RelationId InverseResourceAllocatorObjects =
				GeneratedCodeHelper.CreateRelationId(73783);
		
		public static readonly RelationId InvisiblePartInverse =
				GeneratedCodeHelper.CreateRelationId(73779);
		
		public static readonly RelationId IsDerivedFrom =
				GeneratedCodeHelper.CreateRelationId(73738);
		
		public static readonly RelationId IsInstanceOf =
				GeneratedCodeHelper.CreateRelationId(73736);
		
		public static readonly RelationId IsTypeOf =
				GeneratedCodeHelper.CreateRelationId(73737);
		
		public static readonly RelationId Parent =
				GeneratedCodeHelper.CreateRelationId(73730);
		
		public static readonly RelationId PartInverse =
				GeneratedCodeHelper.CreateRelationId(73775);
		
		public static readonly RelationId TRefParent =
				GeneratedCodeHelper.CreateRelationId(73746);
		
		public static readonly RelationId Target =
				GeneratedCodeHelper.CreateRelationId(73731);
		
		public static readonly RelationId TextualReferences =
				GeneratedCodeHelper.CreateRelationId(73745);
		
		public static readonly RelationId VisiblePartInverse =
				GeneratedCodeHelper.CreateRelationId(73777);
		
		[System.Obsolete("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, its use should be avoided")]
		internal static readonly RelationId Cfc =
				GeneratedCodeHelper.CreateRelationId(5251142);
		
		public static readonly string FullName =
				"Siemens.Welrator.FunctionCharts.CoreModel.TextBlockData";
		
		public static class InRelations
		{
			
			public static readonly RelationId InvisibleParts =
					GeneratedCodeHelper.CreateRelationId(73778);
			
			public static readonly RelationId Parts =
					GeneratedCodeHelper.CreateRelationId(73774);
			
			public static readonly RelationId VisibleParts =
					GeneratedCodeHelper.CreateRelationId(73776);
			
			public static readonly RelationId Children =
					GeneratedCodeHelper.CreateRelationId(73729);
			
			public static readonly RelationId DerivesTo =
					GeneratedCodeHelper.CreateRelationId(73739);
			
			public static readonly RelationId IsDerivedFrom =
					GeneratedCodeHelper.CreateRelationId(73738);
			
			public static readonly RelationId IsInstanceOf =
					GeneratedCodeHelper.CreateRelationId(73736);
			
			public static readonly RelationId IsTypeOf =
					GeneratedCodeHelper.CreateRelationId(73737);
			
			public static readonly RelationId Parent =
					GeneratedCodeHelper.CreateRelationId(73730);
			
			public static readonly RelationId TRefParent =
					GeneratedCodeHelper.CreateRelationId(73746);
			
			public static readonly RelationId TextualReferences =
					GeneratedCodeHelper.CreateRelationId(73745);
			
			public static readonly RelationId InverseTarget =
					GeneratedCodeHelper.CreateRelationId(73756);
			
			public static readonly RelationId InverseComment =
					GeneratedCodeHelper.CreateRelationId(73744);
			
			public static readonly RelationId References =
					GeneratedCodeHelper.CreateRelationId(73770);
			
			public static readonly RelationId ResourceAllocatorObjects =
					GeneratedCodeHelper.CreateRelationId(73782);
			
			[System.Obsolete("The relation is marked as \'obsolete\' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly RelationId TextBlocks =
					GeneratedCodeHelper.CreateRelationId(5251112);
		}
	}
}
