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
	internal static class ProgramCfcData
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObject CreateInstance( ICoreContext context )
		{
			return ( GeneratedCodeHelper.CreateInstance( context,ProgramCfcData.TypeId, parent: null, createParams: null ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObject CreateInstance( ICoreContext context, ICoreObject parent )
		{
			return ( GeneratedCodeHelper.CreateInstance( context,ProgramCfcData.TypeId, parent, createParams: null ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObject CreateInstance( ICoreContext context, ICoreObject parent, ICreateParams createParams )
		{
			return ( GeneratedCodeHelper.CreateInstance( context,ProgramCfcData.TypeId, parent, createParams ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObjectCollection CreateInstances( ICoreContext context, ICoreObject parent, int count )
		{
			return ( GeneratedCodeHelper.CreateInstances( context,ProgramCfcData.TypeId, parent, count, createParams: null ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static ICoreObjectCollection CreateInstances( ICoreContext context, ICoreObject parent, int count, ICreateParams createParams )
		{
			return ( GeneratedCodeHelper.CreateInstances( context,ProgramCfcData.TypeId, parent, count, createParams ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static readonly Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId( 5247030 );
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
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId OrganizationUnit2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251107 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentsAsSink2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251159 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignmentsAsSource = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251109 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InsertPosition = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251113 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextBlocks = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251112 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOAssignments = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251157 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOVariables = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251116 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Body = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251099 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ExternalVariables = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251098 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InstanceVariableRoots = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251100 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Invocations = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251167 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Resource = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251096 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			#pragma warning disable 0618
			[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VariableRoots = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251097 );
			#pragma warning restore 0618
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId NestedPrograms = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251153 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ParentProgram = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251154 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Statement = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251155 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Task = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251104 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TaskSubstitutes = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251106 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Statements = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251133 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingProxy = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251073 );
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
			public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ExternalObject = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251075 );
			#pragma warning restore 0618
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
		public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.ProgramCfcData";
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
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId OrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251144 );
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
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId SourceCfc = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251118 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				#pragma warning disable 0618
				[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IOVariableParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251117 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TypeOrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251168 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				#pragma warning disable 0618
				[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Body = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251099 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId NestedPrograms = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251153 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ParentProgram = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251154 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Program = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251156 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId OrganizationUnits = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251083 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InsertPositionInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251137 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId StatementParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251134 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Programs2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251089 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Program2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251139 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				#pragma warning disable 0618
				[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Cfc = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251142 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				#pragma warning disable 0618
				[System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
				internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TypeOrganizationUnit2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251129 );
				#pragma warning restore 0618
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingMaster = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251074 );
				[System.CodeDom.Compiler.GeneratedCodeAttribute( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
				public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId LinkableObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251076 );
		}
	}
}
