#pragma warning disable
namespace Siemens.Welrator.FunctionCharts.MicroModel
{
	using Siemens.Automation.MicroFrame;

	/// <summary>
	/// Micro type description for the Type 5304833
	/// </summary>
	internal static class EnvironmentData
	{
		/// <summary>
		/// The integer passed to CreateTypeId is the whole identity of this id. Editing it silently
		/// points every user of EnvironmentData.TypeId at another type, and no compile error
		/// results.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304833);
		
		/// <summary>
		/// Only relation ids are declared for this type; there are no attribute or attribute-set
		/// ids.
		/// </summary>
		public static class Relations
		{
			/// <summary>
			/// Relation 102 is IOAssignments here and in ResourceData, but ProgramCfcData uses 102
			/// for NestedPrograms, so compare relation ids only within one owning type.
			/// </summary>
			internal static readonly MicroRelationId IOAssignments = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(102);
			
			/// <summary>
			/// Parent is public while most sibling ids are internal. The enclosing class is
			/// internal, though, so none of these members can be reached outside the assembly.
			/// </summary>
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304321
	/// </summary>
	internal static class TargetAttributeData
	{
		/// <summary>
		/// TargetAttributeData declares an attribute set and Parent, but no individual attribute
		/// ids.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304321);
		
		public static class AttributeSets
		{
			/// <summary>
			/// Set id 1 is also called TargetAttributes in CoreInputAssignmentData,
			/// CoreOutputAssignmentData and IOVariableData. Each class declares it separately, so
			/// changing the number here leaves those copies unchanged.
			/// </summary>
			internal static readonly MicroAttributeSetId TargetAttributes = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeSetId(1);
		}
		
		public static class Relations
		{
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304322
	/// </summary>
	internal static class ExtraAttributeData
	{
		/// <summary>
		/// ExtraAttributeData has the same shape as TargetAttributeData and differs only in its
		/// type id and its set.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304322);
		
		public static class AttributeSets
		{
			/// <summary>
			/// ExtraAttributes uses set id 2, the only attribute set in this file that is not 1.
			/// </summary>
			internal static readonly MicroAttributeSetId ExtraAttributes = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeSetId(2);
		}
		
		public static class Relations
		{
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304324
	/// </summary>
	internal static class ResourceData
	{
		/// <summary>
		/// ResourceData has child lists only, with no attributes.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304324);
		
		public static class Relations
		{
		
#region Child Lists
			/// <summary>
			/// Statements is 101 here and in ProgramCfcData.
			/// </summary>
			internal static readonly MicroRelationId Statements = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(101);
			
			/// <summary>
			/// IOAssignments is 102, matching EnvironmentData.IOAssignments.
			/// </summary>
			internal static readonly MicroRelationId IOAssignments = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(102);
#endregion

			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304325
	/// </summary>
	internal static class CoreInputAssignmentData
	{
		/// <summary>
		/// The attribute, set and relation ids below match CoreOutputAssignmentData one for one.
		/// Editing one class does not change the other.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304325);
		
		public static class Attributes
		{
		
#region Atomic Attributes
			/// <summary>
			/// Attribute ids 1 to 7 follow declaration order. IOVariableData reuses the same
			/// numbers for other attributes (1 is Negation here and Name there), so resolve each
			/// attribute through its owning class.
			/// </summary>
			internal static readonly MicroAttributeId Negation = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(1);
			
			internal static readonly MicroAttributeId SourceLocation = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(2);
			
			internal static readonly MicroAttributeId SourceSize = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(3);
			
			internal static readonly MicroAttributeId SinkLocation = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(4);
			
			internal static readonly MicroAttributeId SinkSize = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(5);
			
			/// <summary>
			/// Two partition id attributes, 6 for source and 7 for sink, follow the same
			/// source/sink split as the location and size pairs above them.
			/// </summary>
			internal static readonly MicroAttributeId SourcePartitionId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(6);
			
			internal static readonly MicroAttributeId SinkPartitionId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(7);
#endregion
		}
		
		public static class AttributeSets
		{
			/// <summary>
			/// This is its own copy of set id 1, separate from the TargetAttributes field in
			/// TargetAttributeData.
			/// </summary>
			internal static readonly MicroAttributeSetId TargetAttributes = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeSetId(1);
		}
		
		public static class Relations
		{
		
#region Atomic Relations
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
			
			/// <summary>
			/// Relations 1 to 4 here are the source and sink expression and chart links. In
			/// WiringChartData the numbers 1 to 4 name IOAssignments, TextBlocks and the two
			/// IOAssignments lists instead.
			/// </summary>
			internal static readonly MicroRelationId SourceExpression = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(1);
			
			internal static readonly MicroRelationId SinkExpression = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(2);
			
			internal static readonly MicroRelationId SourceChart = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(3);
			
			internal static readonly MicroRelationId SinkChart = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(4);
#endregion

		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304326
	/// </summary>
	internal static class CoreOutputAssignmentData
	{
		/// <summary>
		/// Apart from this type id, every attribute, set and relation id in this class repeats the
		/// CoreInputAssignmentData layout.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304326);
		
		public static class Attributes
		{
		
#region Atomic Attributes
			internal static readonly MicroAttributeId Negation = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(1);
			
			internal static readonly MicroAttributeId SourceLocation = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(2);
			
			internal static readonly MicroAttributeId SourceSize = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(3);
			
			internal static readonly MicroAttributeId SinkLocation = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(4);
			
			internal static readonly MicroAttributeId SinkSize = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(5);
			
			internal static readonly MicroAttributeId SourcePartitionId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(6);
			
			internal static readonly MicroAttributeId SinkPartitionId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(7);
#endregion
		}
		
		public static class AttributeSets
		{
			internal static readonly MicroAttributeSetId TargetAttributes = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeSetId(1);
		}
		
		public static class Relations
		{
		
#region Atomic Relations
			/// <summary>
			/// Parent sits here inside the Atomic Relations region, next to the four source and
			/// sink relations.
			/// </summary>
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
			
			internal static readonly MicroRelationId SourceExpression = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(1);
			
			internal static readonly MicroRelationId SinkExpression = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(2);
			
			internal static readonly MicroRelationId SourceChart = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(3);
			
			internal static readonly MicroRelationId SinkChart = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(4);
#endregion

		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304327
	/// </summary>
	internal static class OrgUnitData
	{
		/// <summary>
		/// OrgUnitData combines child lists with a hosted local type.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304327);
		
		public static class Relations
		{
		
#region Child Lists
			/// <summary>
			/// Declaration order does not set the values. ForcedExpressions is 11 but comes before
			/// IOVariables at 10, so reordering these fields changes nothing, while editing a
			/// literal does.
			/// </summary>
			internal static readonly MicroRelationId ForcedExpressions = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(11);
			
			internal static readonly MicroRelationId ReferencedExpressions = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(12);
			
			/// <summary>
			/// IOVariables is 10 in OrgUnitData, ProgramCfcData, IOVariableParentData and
			/// IOVariableData alike.
			/// </summary>
			internal static readonly MicroRelationId IOVariables = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(10);
			
			internal static readonly MicroRelationId SymbolicReferences = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(13);
			
			internal static readonly MicroRelationId WatchValues = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(14);
#endregion


#region Atomic Relations
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
#endregion
		}
		
		/// <summary>
		/// HostedTypes holds LocalTypeId values made by CreateLocalTypeId. These are a different
		/// kind of id from the MicroTypeId of the class with the same name.
		/// </summary>
		public static class HostedTypes
		{
		
#region Hosted Types
			/// <summary>
			/// Local id 1 also names IOVariableData in ProgramCfcData.HostedTypes.
			/// </summary>
			internal static readonly LocalTypeId IOVariableData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(1);
#endregion
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304328
	/// </summary>
	internal static class WiringChartData
	{
		/// <summary>
		/// WiringChartData declares only child lists and Parent.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304328);
		
		public static class Relations
		{
		
#region Child Lists
			/// <summary>
			/// The numbers are not in declaration order. TextBlocks 2, IOAssignmentsAsSource 3,
			/// IOAssignmentsAsSink 4 and IOAssignments 1 reappear with the same values in
			/// ProgramCfcData.
			/// </summary>
			internal static readonly MicroRelationId TextBlocks = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(2);
			
			internal static readonly MicroRelationId IOAssignmentsAsSource = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(3);
			
			internal static readonly MicroRelationId IOAssignmentsAsSink = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(4);
			
			internal static readonly MicroRelationId IOAssignments = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(1);
#endregion


#region Atomic Relations
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
#endregion
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304329
	/// </summary>
	internal static class ProgramCfcData
	{
		/// <summary>
		/// ProgramCfcData repeats, under the same names and numbers, the child lists of
		/// WiringChartData and OrgUnitData. It adds Partitions, Statements and NestedPrograms.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304329);
		
		public static class Relations
		{
		
#region Child Lists
			/// <summary>
			/// Partitions is 5, a number no other relation in this class uses.
			/// </summary>
			internal static readonly MicroRelationId Partitions = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(5);
			
			internal static readonly MicroRelationId Statements = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(101);
			
			/// <summary>
			/// NestedPrograms is 102, the number that ResourceData and EnvironmentData give to
			/// IOAssignments.
			/// </summary>
			internal static readonly MicroRelationId NestedPrograms = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(102);
			
			internal static readonly MicroRelationId TextBlocks = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(2);
			
			internal static readonly MicroRelationId IOAssignmentsAsSource = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(3);
			
			internal static readonly MicroRelationId IOAssignmentsAsSink = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(4);
			
			internal static readonly MicroRelationId IOAssignments = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(1);
			
			/// <summary>
			/// Ids 10 to 14, from ForcedExpressions down to IOVariables, match OrgUnitData exactly.
			/// </summary>
			internal static readonly MicroRelationId ForcedExpressions = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(11);
			
			internal static readonly MicroRelationId ReferencedExpressions = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(12);
			
			internal static readonly MicroRelationId SymbolicReferences = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(13);
			
			internal static readonly MicroRelationId WatchValues = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(14);
			
			internal static readonly MicroRelationId IOVariables = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(10);
#endregion


#region Atomic Relations
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
#endregion
		}
		
		/// <summary>
		/// Six local type ids, numbered 1 to 6 and all distinct within this class.
		/// </summary>
		public static class HostedTypes
		{
		
#region Hosted Types
			/// <summary>
			/// The local ids 2 and 3 for the assignment types differ from the MicroTypeIds of
			/// CoreInputAssignmentData and CoreOutputAssignmentData; the two kinds of id are
			/// unrelated values.
			/// </summary>
			internal static readonly LocalTypeId InputAssignmentData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(2);
			
			internal static readonly LocalTypeId OutputAssignmentData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(3);
			
			internal static readonly LocalTypeId TextBlockData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(4);
			
			internal static readonly LocalTypeId SymbolicReferenceData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(5);
			
			internal static readonly LocalTypeId CfcPartitionData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(6);
			
			/// <summary>
			/// IOVariableData has local id 1 here, as it does in OrgUnitData.
			/// </summary>
			internal static readonly LocalTypeId IOVariableData = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateLocalTypeId(1);
#endregion
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304332
	/// </summary>
	internal static class IOVariableParentData
	{
		/// <summary>
		/// IOVariableParentData declares a single child list, IOVariables.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304332);
		
		public static class Relations
		{
		
#region Child Lists
			internal static readonly MicroRelationId IOVariables = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(10);
#endregion


#region Atomic Relations
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
#endregion
		}
	}
	
	/// <summary>
	/// Micro type description for the Type 5304333
	/// </summary>
	internal static class IOVariableData
	{
		/// <summary>
		/// IOVariableData carries the largest attribute list in the file, ids 1 to 21 in
		/// declaration order, together with its own relation ids.
		/// </summary>
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5304333);
		
		public static class Attributes
		{
		
#region Atomic Attributes
			/// <summary>
			/// Name takes attribute id 1, the same number CoreInputAssignmentData uses for
			/// Negation.
			/// </summary>
			internal static readonly MicroAttributeId Name = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(1);
			
			internal static readonly MicroAttributeId Comment = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(2);
			
			internal static readonly MicroAttributeId SectionType = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(3);
			
			internal static readonly MicroAttributeId DataType = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(4);
			
			internal static readonly MicroAttributeId Bounds = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(5);
			
			internal static readonly MicroAttributeId Subrange = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(6);
			
			internal static readonly MicroAttributeId TypeName = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(7);
			
			internal static readonly MicroAttributeId Value = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(8);
			
			internal static readonly MicroAttributeId Unit = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(9);
			
			internal static readonly MicroAttributeId Invisible = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(10);
			
			internal static readonly MicroAttributeId ForTest = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(11);
			
			internal static readonly MicroAttributeId Assignable = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(12);
			
			internal static readonly MicroAttributeId Parameterizable = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(13);
			
			internal static readonly MicroAttributeId Kind = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(14);
			
			internal static readonly MicroAttributeId Flags = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(15);
			
			/// <summary>
			/// MinInstances and MaxInstances are separate attributes, 16 and 17.
			/// </summary>
			internal static readonly MicroAttributeId MinInstances = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(16);
			
			internal static readonly MicroAttributeId MaxInstances = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(17);
			
			internal static readonly MicroAttributeId FirstNumber = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(18);
			
			internal static readonly MicroAttributeId Location = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(19);
			
			internal static readonly MicroAttributeId Size = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(20);
			
			internal static readonly MicroAttributeId BaseDataType = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeId(21);
#endregion
		}
		
		public static class AttributeSets
		{
			/// <summary>
			/// This is another separate copy of set id 1 named TargetAttributes.
			/// </summary>
			internal static readonly MicroAttributeSetId TargetAttributes = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateAttributeSetId(1);
		}
		
		public static class Relations
		{
		
#region Atomic Relations
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
			
			/// <summary>
			/// IOAssignmentsAsSource and IOAssignmentsAsSink are 11 and 12 here, while
			/// WiringChartData and ProgramCfcData use 3 and 4 for the same names. In those
			/// container types, 11 and 12 are ForcedExpressions and ReferencedExpressions.
			/// </summary>
			internal static readonly MicroRelationId IOAssignmentsAsSource = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(11);
			
			internal static readonly MicroRelationId IOAssignmentsAsSink = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(12);
			
			/// <summary>
			/// ForcedUnit 13 and ReferencedUnit 14 share numbers with SymbolicReferences and
			/// WatchValues in OrgUnitData and ProgramCfcData.
			/// </summary>
			internal static readonly MicroRelationId ForcedUnit = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(13);

			internal static readonly MicroRelationId ReferencedUnit = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(14);

			/// <summary>
			/// HardReferences is 15, a number no other class in this file uses for a relation.
			/// </summary>
			internal static readonly MicroRelationId HardReferences = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(15);

			/// <summary>
			/// IOVariables is declared on IOVariableData itself with id 10, the same number its
			/// container types use for their IOVariables lists.
			/// </summary>
			internal static readonly MicroRelationId IOVariables = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(10);
#endregion
		}
	}
}
