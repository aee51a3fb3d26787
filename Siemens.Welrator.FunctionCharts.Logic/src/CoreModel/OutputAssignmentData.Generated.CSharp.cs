namespace Siemens.Welrator.FunctionCharts.CoreModel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Attributes;
	using Siemens.Automation.ObjectFrame.Private;
	using Siemens.Automation.ObjectFrame.Support;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Automation;
    

	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal static class OutputAssignmentData
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObject CreateInstance( ICoreContext context )
		{
			return ( GeneratedCodeHelper.CreateInstance( context,OutputAssignmentData.TypeId, parent: null, createParams: null ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObject CreateInstance( ICoreContext context, ICoreObject parent )
		{
			return ( GeneratedCodeHelper.CreateInstance( context,OutputAssignmentData.TypeId, parent, createParams: null ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObject CreateInstance( ICoreContext context, ICoreObject parent, ICreateParams createParams )
		{
			return ( GeneratedCodeHelper.CreateInstance( context,OutputAssignmentData.TypeId, parent, createParams ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObjectCollection CreateInstances( ICoreContext context, ICoreObject parent, int count )
		{
			return ( GeneratedCodeHelper.CreateInstances( context,OutputAssignmentData.TypeId, parent, count, createParams: null ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObjectCollection CreateInstances( ICoreContext context, ICoreObject parent, int count, ICreateParams createParams )
		{
			return ( GeneratedCodeHelper.CreateInstances( context,OutputAssignmentData.TypeId, parent, count, createParams ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static readonly Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId( 5247028 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73729 );
			#pragma warning disable 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Comment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73743 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73739 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Environment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73740 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73771 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73783 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73779 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73738 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73736 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73737 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73730 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73775 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73746 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Target = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73731 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73745 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73777 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251158 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId SinkCfc2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251160 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId SinkExpression = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251121 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId SourceCfc = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251118 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId SourceExpression = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251120 );
			#pragma warning restore 0618
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.OutputAssignmentData";
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static class InRelations 
		{
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73778 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73774 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73776 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73729 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73739 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73738 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73736 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73737 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73730 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73746 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73745 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73756 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73744 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId References = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73770 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73782 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				#pragma warning disable 0618
				[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentsAsSink2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251159 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				#pragma warning disable 0618
				[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentsAsSink = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251115 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignments = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251157 );
		}
	}
}
