namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;

    using Siemens.Welrator.ES.Interfaces;


    /// <summary>
    /// ID constants for domain objects.
    /// </summary>
    public static class DomainObjectIds
    {
      #region AlternativeBranch
      /// <summary>
      /// Every ID in this file is a const, so its value is copied into each calling assembly at
      /// compile time, and a changed number only takes effect in callers that are rebuilt. The
      /// numbers follow one scheme. A type's own attributes are Type × 1000 + n, its own relations
      /// Type × 1000 + 500 + n, and its own object infos Type × 1000 + 800 + n. Axis, for example,
      /// has Type 74, attributes 74001 to 74005 and relation 74501. Numbers below 1000 are shared
      /// by all types: attributes 1 to 24, relations 501 to 505, attribute sets 701 and 702, and
      /// object infos 801 to 809. The class-level Meta names the base kind, here TransitionElement,
      /// and AlternativeBranch's own relation is 60 × 1000 + 501 = 60501.
      /// </summary>
      [Meta(typeof(TransitionElement), true)]
      public static class AlternativeBranch
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 60;
        
         #region AttributeSets
         /// <summary>
         /// 701 is the same number in every type that lists TargetAttributes, so an attribute set
         /// ID identifies the owning type only together with that type's ID.
         /// </summary>
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Every Parent in this file carries the same Meta: no target type and cardinality 1. The
         /// parent link is therefore described identically for all types. Sequences uses -1, the
         /// cardinality given to every many-valued relation here, and it holds TransitionSequence
         /// (53) objects.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(TransitionSequence), -1, true)]
            public const Int32 Sequences = 60501;
         }
         #endregion
}
      #endregion

      #region Axis
      /// <summary>
      /// Axis (74) sits between TrendView (73) and Curve (75). TrendView holds axes through Axes
      /// (73501), and an axis holds curves through Curves (74501). Unit reuses the shared attribute
      /// 13 rather than a 74xxx number, so the same ID reads the unit on an Axis and on an
      /// Expression.
      /// </summary>
      public static class Axis
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 74;
        
         #region Attributes
         /// <summary>
         /// The summaries call Kind, Position and Mode Int32 attributes, while the Meta type names
         /// the enum whose values are stored. Minimum and Maximum are Double, and nothing in the
         /// metadata orders them.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(AxisKind))]
            public const Int32 Kind = 74001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(AxisPosition))]
            public const Int32 Position = 74002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(AxisMode))]
            public const Int32 Mode = 74003;
            /// <summary>ID of a Double attribute.</summary>
            [Meta(typeof(System.Double))]
            public const Int32 Minimum = 74004;
            /// <summary>ID of a Double attribute.</summary>
            [Meta(typeof(System.Double))]
            public const Int32 Maximum = 74005;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Unit = 13;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Curves is a child relation, so a Curve is owned by one Axis.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Curve), -1, true)]
            public const Int32 Curves = 74501;
         }
         #endregion
}
      #endregion

      #region Body
      /// <summary>
      /// Body (9) is the base kind of Sfc and WiringChart. It is also the target of relation 5504
      /// on OrganizationUnit, Function, FunctionBlock and Program. It declares only
      /// TargetAttributes and Parent; chart attributes live in the derived kinds. Its type number 9
      /// equals the shared DataType attribute number 9, so type IDs and attribute IDs must never
      /// share one lookup table.
      /// </summary>
      public static class Body
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 9;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
         }
         #endregion
}
      #endregion

      #region Cfc
      /// <summary>
      /// Cfc (10) derives from WiringChart (12), yet the attribute and relation numbers it shares
      /// with WiringChart start with its own prefix 10. Only Partitions (10505) belongs to Cfc
      /// alone. Because Cfc and WiringChart list the same numbers with the same Meta types, the two
      /// lists must change together. If they drift, the same ID would read as two different value
      /// types depending on which class a caller uses.
      /// </summary>
      [Meta(typeof(WiringChart), true)]
      public static class Cfc
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 10;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(PageSize))]
            public const Int32 PageSize = 10001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Rows = 10002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Columns = 10003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MarginMode))]
            public const Int32 MarginMode = 10004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 MarginSize = 10005;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 MarginLines = 10006;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Statement), -1, true)]
            public const Int32 Statements = 503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignments = 504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 10501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 10502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(TextBlock), -1, true)]
            public const Int32 TextBlocks = 10503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Statement), 1, true)]
            public const Int32 InsertPosition = 10504;
            /// <summary>
            /// Only Cfc declares Partitions among the chart kinds; WiringChart and LoupeChart do
            /// not. Each CfcPartition carries a Byte Id (13001), which allows at most 256 distinct
            /// partition numbers, 0 to 255.
            /// </summary>
            [Meta(DomainIdKind.ChildRelation, typeof(CfcPartition), -1, true)]
            public const Int32 Partitions = 10505;
         }
         #endregion
}
      #endregion

      #region CfcPartition
      /// <summary>
      /// CfcPartition is type 13, so its Id attribute is 13001. PartitionId (24) on statements and
      /// text blocks, and SourcePartitionId and SinkPartitionId on IOAssignment, are Byte as well.
      /// All partition numbers therefore share the range 0 to 255.
      /// </summary>
      public static class CfcPartition
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 13;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public const Int32 CommentDictionary = 3;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 Id = 13001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
         }
         #endregion
}
      #endregion

      #region Common
      /// <summary>
      /// Common has no Type constant. It holds the IDs below 1000 that many type classes repeat
      /// with identical values; Name = 1, for instance, appears in many of them. Changing a number
      /// here without changing every repeated copy would split one attribute into two IDs.
      /// </summary>
      public static class Common
      {

         #region AttributeSets
         /// <summary>
         /// SharedAttributes (702) appears only here and in Environment. Every other type lists
         /// only TargetAttributes (701).
         /// </summary>
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
            /// <summary>ID of an attribute set.</summary>
            public const Int32 SharedAttributes = 702;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// Attribute numbers 1 to 24 are contiguous and all in use, so the next shared attribute
         /// would be 25. Type-specific attributes start at Type × 1000 + 1, and with type 1 that is
         /// 1001, so the shared block has to stay below 1000. Comment holds one string and
         /// CommentDictionary holds texts keyed by CultureInfo, under separate IDs.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Version = 4;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Author = 5;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public const Int32 CreationTime = 6;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public const Int32 ModifiedTime = 7;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 LastModifiedBy = 8;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public const Int32 DataTypeBounds = 10;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SectionType))]
            public const Int32 SectionType = 11;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Invisible = 14;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForTest = 15;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Assignable = 16;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Parameterizable = 17;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public const Int32 Size = 19;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableFlags))]
            public const Int32 VariableFlags = 20;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableKind))]
            public const Int32 VariableKind = 23;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 PartitionId = 24;
         }
         #endregion
        
         #region ObjectInfo
         /// <summary>
         /// Object infos 801 to 809 are display values kept in their own band, above the relations
         /// and attribute sets. A type adds its own infos at Type × 1000 + 801, as ExternalVariable
         /// does with Address (21801) and Program does with Layout (6801).
         /// </summary>
         public static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Status = 803;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 HelpId = 805;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 TooltipHelpId = 806;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 DataType = 807;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 ExternalObject = 808;
            /// <summary>ID of a short name of the icon.</summary>
            public const Int32 IconName = 809;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Members (502) and PersistedMembers (505) have no target type here. Derived kinds narrow
         /// them while keeping the numbers: to IOVariable in IOVariable, to VariableMember in
         /// Variable and its kinds, to VariableRoot in VarDeclaration and to ExternalVariable in
         /// ExternalVarDeclaration. Statements (503) is narrowed the same way per container.
         /// Members is a child relation, while PersistedMembers is a plain relation.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, null, -1, true)]
            public const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Statement), -1, true)]
            public const Int32 Statements = 503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignments = 504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, null, -1, true)]
            public const Int32 PersistedMembers = 505;
         }
         #endregion
}
      #endregion

      #region Curve
      /// <summary>
      /// Curve (75) derives from WatchReference (70) and keeps WatchedExpression at the base's
      /// 70501 rather than taking a 75xxx number.
      /// </summary>
      [Meta(typeof(WatchReference), true)]
      public static class Curve
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 75;
        
         #region Attributes
         /// <summary>
         /// Color is declared Int32, so a System.Drawing.Color has to be converted to an Int32
         /// before it is stored. SampleTime is a plain Int32, and no unit is given for it here.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Color = 75001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(System.Boolean))]
            public const Int32 Emphasis = 75002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(CurveStyle))]
            public const Int32 Style = 75003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 SampleTime = 75004;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// WatchedExpression is a plain relation with cardinality 1: a curve refers to one
         /// Expression and does not own it.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 WatchedExpression = 70501;
         }
         #endregion
}
      #endregion

      #region Declarations
      /// <summary>
      /// Declarations (4) is held by a Resource through relation 1502 with cardinality 1. Its
      /// Statements relation reuses 503 but is narrowed to ProgramInclusion. The chart kinds
      /// instead narrow 503 to Statement or FcInvocation.
      /// </summary>
      public static class Declarations
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 4;
        
         #region Relations
         /// <summary>
         /// OrganizationUnits (4501) passes false as the last Meta argument, while Statements and
         /// OrderedPrograms pass true. OrderedPrograms is a plain relation, so the programs it
         /// lists are not owned through it.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ProgramInclusion), -1, true)]
            public const Int32 Statements = 503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(OrganizationUnit), -1, false)]
            public const Int32 OrganizationUnits = 4501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Program), -1, true)]
            public const Int32 OrderedPrograms = 4502;
         }
         #endregion
}
      #endregion

      #region Environment
      /// <summary>
      /// Environment (14) declares no Parent relation, and neither does Resource, even though
      /// Environment's Resources relation (14501) lists Resource as its child. Environment is also
      /// the only type that lists SharedAttributes (702) without TargetAttributes (701).
      /// </summary>
      public static class Environment
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 14;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 SharedAttributes = 702;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignments = 504;
            /// <summary>
            /// This relation has no summary. By the numbering rule, 14501 is Environment's first
            /// own relation. Its last Meta argument is false, as on Resource's Tasks, WatchTables
            /// and TrendViews.
            /// </summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Resource), -1, false)]
            public const Int32 Resources = 14501;
         }
         #endregion
}
      #endregion

      #region Expression
      /// <summary>
      /// Expression (15) is the base kind of Variable, ExternalVariable, IOVariable, HardReference
      /// and SymbolicReference. Each of these repeats Expression's attribute numbers 9, 10, 12, 13,
      /// 21, 22 and 15001 to 15003, and its relations 15501 to 15503, with the same values. An
      /// attribute added here has to be added to each of those lists as well, or callers naming it
      /// through a derived class will not find it.
      /// </summary>
      public static class Expression
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 15;
        
         #region Attributes
         /// <summary>
         /// The forcing attributes take Expression's 15xxx numbers. ForceValue is a String, so a
         /// forced value is kept as text whatever the DataType is.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 ForceValue = 15003;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// By name, IOAssignmentsAsSource and IOAssignmentsAsSink (15501, 15502) are the reverse
         /// side of IOAssignment's SourceExpression and SinkExpression (30503, 30504). Those have
         /// cardinality 1, while these have -1, so one expression can appear in many assignments.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
         }
         #endregion
}
      #endregion

      #region ExternalVarDeclaration
      /// <summary>
      /// Members (502, a child relation) and ExternalVariables (20501, a plain relation) both
      /// target ExternalVariable and pass false as the last Meta argument. IOVarDeclaration and
      /// VarDeclaration pass true for the same pair. HardReferences and SymbolicReferences are
      /// child relations here, so those reference objects are owned by this declaration block. On
      /// Expression, HardReferences (15503) is only a plain relation.
      /// </summary>
      public static class ExternalVarDeclaration
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 20;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ExternalVariable), -1, false)]
            public const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(ExternalVariable), -1, false)]
            public const Int32 ExternalVariables = 20501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 20502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(SymbolicReference), -1, true)]
            public const Int32 SymbolicReferences = 20503;
         }
         #endregion
}
      #endregion

      #region ExternalVariable
      /// <summary>
      /// ExternalVariable (21) lists Expression's attributes plus Name. It does not list Comment,
      /// SectionType or the variable flags that IOVariable and Variable carry.
      /// </summary>
      [Meta(typeof(Expression), true)]
      public static class ExternalVariable
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 21;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 ForceValue = 15003;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
         }
         #endregion
        
         #region ObjectInfo
         /// <summary>
         /// Address is this type's own object info, numbered 21 × 1000 + 801. Of Common's infos it
         /// lists Status and ExternalObject, but not HelpId, TooltipHelpId or IconName.
         /// </summary>
         public static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Status = 803;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 DataType = 807;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 ExternalObject = 808;
            /// <summary>ID of a string attribute.</summary>
            public const Int32 Address = 21801;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
         }
         #endregion
}
      #endregion

      #region FbInvocation
      /// <summary>
      /// FbInvocation (38) derives from Invocation (37), which derives from Statement (36). Its
      /// MainTaskMode is therefore 36001 and its relations 36501 and 36502. An inherited ID keeps
      /// the number of the type that introduced it, so the same attribute has one ID across all
      /// statement kinds.
      /// </summary>
      [Meta(typeof(Invocation), true)]
      public static class FbInvocation
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 38;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// Location and Size reuse 18 and 19 from Common. PartitionId is a Byte, so a statement's
         /// partition number lies in 0 to 255.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 PartitionId = 24;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 MainTaskMode = 36001;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// AssociatedVariable points at one VariableRoot, and by name VariableRoot's
         /// AssociatedStatement (26501) is its counterpart. AssociatedTasks allows many Task
         /// objects, and by name Task's AssociatedStatements (2503) is its counterpart.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), 1, true)]
            public const Int32 AssociatedVariable = 36501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), -1, true)]
            public const Int32 AssociatedTasks = 36502;
         }
         #endregion
}
      #endregion

      #region FcInvocation
      /// <summary>
      /// FcInvocation (39) has the same attribute and relation numbers as FbInvocation. It is the
      /// only statement kind that LoupeChart's Statements relation (503) targets.
      /// </summary>
      [Meta(typeof(Invocation), true)]
      public static class FcInvocation
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 39;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 PartitionId = 24;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 MainTaskMode = 36001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), 1, true)]
            public const Int32 AssociatedVariable = 36501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), -1, true)]
            public const Int32 AssociatedTasks = 36502;
         }
         #endregion
}
      #endregion

      #region Function
      /// <summary>
      /// Function (8), FunctionBlock (7), Program (6) and Loupe (48) all derive from
      /// OrganizationUnit (5) and repeat its 5001 to 5005 and 5501 to 5505 numbers. Their attribute
      /// numbers 1 to 8 match Common.
      /// </summary>
      [Meta(typeof(OrganizationUnit), true)]
      public static class Function
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 8;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// InitialMainTaskMode uses the same MainTaskMode enum as the statements' MainTaskMode
         /// (36001), but under its own ID. InitialTasks is a list of strings, kept apart from the
         /// Task relations.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Version = 4;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Author = 5;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public const Int32 CreationTime = 6;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public const Int32 ModifiedTime = 7;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 LastModifiedBy = 8;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Family = 5001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ReadOnly = 5002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 InitialMainTaskMode = 5003;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 InitialTasks = 5004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(OrgUnitKind))]
            public const Int32 OrgUnitKind = 5005;
         }
         #endregion
        
         #region ObjectInfo
         /// <summary>
         /// Only Name, Comment, Icon and TooltipHelpId are listed; Status (803) and HelpId (805)
         /// are not.
         /// </summary>
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 TooltipHelpId = 806;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// The four declaration and body links are child relations with cardinality 1. A Function
         /// therefore owns one IOVarDeclaration, one VarDeclaration, one ExternalVarDeclaration and
         /// one Body. InstanceVariables is a plain relation to many VariableRoot objects and passes
         /// false as its last Meta argument.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVarDeclaration), 1, true)]
            public const Int32 IOVarDeclaration = 5501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VarDeclaration), 1, true)]
            public const Int32 VarDeclaration = 5502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ExternalVarDeclaration), 1, true)]
            public const Int32 ExternalVarDeclaration = 5503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Body), 1, true)]
            public const Int32 Body = 5504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), -1, false)]
            public const Int32 InstanceVariables = 5505;
         }
         #endregion
}
      #endregion

      #region FunctionBlock
      /// <summary>
      /// FunctionBlock (7) repeats Function's lists exactly, so only the type number tells the two
      /// apart.
      /// </summary>
      [Meta(typeof(OrganizationUnit), true)]
      public static class FunctionBlock
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 7;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Version = 4;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Author = 5;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public const Int32 CreationTime = 6;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public const Int32 ModifiedTime = 7;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 LastModifiedBy = 8;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Family = 5001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ReadOnly = 5002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 InitialMainTaskMode = 5003;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 InitialTasks = 5004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(OrgUnitKind))]
            public const Int32 OrgUnitKind = 5005;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 TooltipHelpId = 806;
         }
         #endregion
        
         #region Relations
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVarDeclaration), 1, true)]
            public const Int32 IOVarDeclaration = 5501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VarDeclaration), 1, true)]
            public const Int32 VarDeclaration = 5502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ExternalVarDeclaration), 1, true)]
            public const Int32 ExternalVarDeclaration = 5503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Body), 1, true)]
            public const Int32 Body = 5504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), -1, false)]
            public const Int32 InstanceVariables = 5505;
         }
         #endregion
}
      #endregion

      #region HardReference
      /// <summary>
      /// HardReference (47) and SymbolicReference (46) are the only types whose class-level Meta
      /// passes false; the other Expression-derived kinds pass true. HardReference is itself an
      /// Expression, so its TargetExpression (47501) can point at another HardReference, and
      /// references can be chained.
      /// </summary>
      [Meta(typeof(Expression), false)]
      public static class HardReference
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 47;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 ForceValue = 15003;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 TargetExpression = 47501;
         }
         #endregion
}
      #endregion

      #region IOAssignment
      /// <summary>
      /// IOAssignment (30) is the base kind of InputAssignment (31) and OutputAssignment (32),
      /// which both repeat 30001 to 30008 and 30501 to 30504 unchanged. Each end has its own
      /// location, size, partition ID and chart link. Source and sink may therefore lie in
      /// different partitions or on different charts.
      /// </summary>
      public static class IOAssignment
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 30;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// SourcePartitionId and SinkPartitionId are Byte, matching CfcPartition.Id.
         /// SubstituteValue is a String, like Value and ForceValue.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Negation = 30001;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public const Int32 SourceLocation = 30002;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public const Int32 SourceSize = 30003;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public const Int32 SinkLocation = 30004;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public const Int32 SinkSize = 30005;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 SourcePartitionId = 30006;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 SinkPartitionId = 30007;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public const Int32 SubstituteValue = 30008;
         }
         #endregion
        
         #region ObjectInfo
         /// <summary>
         /// Status (803) is the only object info listed for assignments.
         /// </summary>
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Status = 803;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// SourceCfc and SinkCfc target WiringChart, so either end may lie on a Cfc or a
         /// LoupeChart, both WiringChart kinds. By name, WiringChart's IOAssignmentsAsSource and
         /// IOAssignmentsAsSink (10501, 10502) are their counterparts.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(WiringChart), 1, true)]
            public const Int32 SourceCfc = 30501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(WiringChart), 1, true)]
            public const Int32 SinkCfc = 30502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 SourceExpression = 30503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 SinkExpression = 30504;
         }
         #endregion
}
      #endregion

      #region IOVarDeclaration
      /// <summary>
      /// Members (502) is a child relation and IOVariables (22501) a plain relation, both to many
      /// IOVariable objects.
      /// </summary>
      public static class IOVarDeclaration
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 22;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVariable), -1, true)]
            public const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOVariable), -1, true)]
            public const Int32 IOVariables = 22501;
         }
         #endregion
}
      #endregion

      #region IOVariable
      /// <summary>
      /// IOVariable's type number 23 equals the VariableKind attribute number 23 that it declares.
      /// The two live in different ID spaces, and a bare 23 says nothing until it is known whether
      /// a type or an attribute is meant. Its own attributes run 23001 to 23004.
      /// </summary>
      [Meta(typeof(Expression), true)]
      public static class IOVariable
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 23;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// MinInstanceCount, MaxInstanceCount and FirstInstanceNumber are plain Int32 values with
         /// no range in this metadata. Any ordering between them is not enforced by these
         /// declarations. BaseDataType (23004) is a second IecDataType attribute, separate from
         /// DataType (9).
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 ForceValue = 15003;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SectionType))]
            public new const Int32 SectionType = 11;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Invisible = 14;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForTest = 15;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Assignable = 16;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Parameterizable = 17;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableFlags))]
            public new const Int32 VariableFlags = 20;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableKind))]
            public const Int32 VariableKind = 23;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 MinInstanceCount = 23001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 MaxInstanceCount = 23002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 FirstInstanceNumber = 23003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public const Int32 BaseDataType = 23004;
         }
         #endregion
        
         #region ObjectInfo
         /// <summary>
         /// Of Common's object infos, only Name and Icon are listed.
         /// </summary>
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public new const Int32 Icon = 804;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Members and PersistedMembers are narrowed to IOVariable, so the members of an
         /// IOVariable are IOVariables themselves. Variable's members are VariableMember objects
         /// instead.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVariable), -1, true)]
            public new const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOVariable), -1, true)]
            public new const Int32 PersistedMembers = 505;
         }
         #endregion
}
      #endregion

      #region InputAssignment
      /// <summary>
      /// InputAssignment (31) repeats IOAssignment's numbers and adds none, so only the type number
      /// distinguishes an input assignment from an output assignment (32).
      /// </summary>
      [Meta(typeof(IOAssignment), true)]
      public static class InputAssignment
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 31;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Negation = 30001;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 SourceLocation = 30002;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 SourceSize = 30003;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 SinkLocation = 30004;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 SinkSize = 30005;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public new const Int32 SourcePartitionId = 30006;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public new const Int32 SinkPartitionId = 30007;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public new const Int32 SubstituteValue = 30008;
         }
         #endregion
        
         #region ObjectInfo
         public static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Status = 803;
         }
         #endregion
        
         #region Relations
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(WiringChart), 1, true)]
            public const Int32 SourceCfc = 30501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(WiringChart), 1, true)]
            public const Int32 SinkCfc = 30502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 SourceExpression = 30503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 SinkExpression = 30504;
         }
         #endregion
}
      #endregion

      #region Invocation
      /// <summary>
      /// Invocation (37) sits between Statement (36) and the FbInvocation and FcInvocation kinds,
      /// and adds no number of its own.
      /// </summary>
      [Meta(typeof(Statement), true)]
      public static class Invocation
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 37;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 PartitionId = 24;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 MainTaskMode = 36001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), 1, true)]
            public const Int32 AssociatedVariable = 36501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), -1, true)]
            public const Int32 AssociatedTasks = 36502;
         }
         #endregion
}
      #endregion

      #region Jump
      /// <summary>
      /// Jump (63) owns one Transition (63501) and refers to one target Step (63502). By name,
      /// Step's TargetingJumps (57504) is the counterpart and holds every Jump aimed at that step.
      /// </summary>
      public static class Jump
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 63;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Transition), 1, true)]
            public const Int32 Transition = 63501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Step), 1, true)]
            public const Int32 TargetStep = 63502;
         }
         #endregion
}
      #endregion

      #region JumpBranch
      /// <summary>
      /// JumpBranch (62) is a StepElement that owns one Step (62501) and any number of Jumps
      /// (62502).
      /// </summary>
      [Meta(typeof(StepElement), true)]
      public static class JumpBranch
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 62;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Step), 1, true)]
            public const Int32 Step = 62501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Jump), -1, true)]
            public const Int32 Jumps = 62502;
         }
         #endregion
}
      #endregion

      #region Loop
      /// <summary>
      /// Loop (61) is a StepElement that owns one StepSequence (61501) and one Transition (61502).
      /// </summary>
      [Meta(typeof(StepElement), true)]
      public static class Loop
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 61;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(StepSequence), 1, true)]
            public const Int32 Sequence = 61501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Transition), 1, true)]
            public const Int32 Transition = 61502;
         }
         #endregion
}
      #endregion

      #region Loupe
      /// <summary>
      /// Loupe (48) is an OrganizationUnit with one own attribute, State (48001). Sequencer owns
      /// Loupes as StartCondition, Preprocessing and Postprocessing. Step owns them as
      /// Initialization, Processing and Termination, and Transition owns one as Condition. Each of
      /// these relations has cardinality 1.
      /// </summary>
      [Meta(typeof(OrganizationUnit), true)]
      public static class Loupe
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 48;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Version = 4;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Author = 5;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public new const Int32 CreationTime = 6;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public new const Int32 ModifiedTime = 7;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 LastModifiedBy = 8;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Family = 5001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ReadOnly = 5002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public new const Int32 InitialMainTaskMode = 5003;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public new const Int32 InitialTasks = 5004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(OrgUnitKind))]
            public new const Int32 OrgUnitKind = 5005;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(LoupeState))]
            public const Int32 State = 48001;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 TooltipHelpId = 806;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Body keeps OrganizationUnit's number 5504 here, but its target is narrowed to
         /// LoupeChart. LoupeChart derives from WiringChart, which derives from Body, so the
         /// narrowed target still lies within Body.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVarDeclaration), 1, true)]
            public const Int32 IOVarDeclaration = 5501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VarDeclaration), 1, true)]
            public const Int32 VarDeclaration = 5502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ExternalVarDeclaration), 1, true)]
            public const Int32 ExternalVarDeclaration = 5503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), -1, false)]
            public const Int32 InstanceVariables = 5505;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(LoupeChart), 1, true)]
            public const Int32 Body = 5504;
         }
         #endregion
}
      #endregion

      #region LoupeChart
      /// <summary>
      /// LoupeChart (49) reuses WiringChart's 10xxx numbers rather than 49xxx ones. It narrows
      /// Statements (503) to FcInvocation and, unlike Cfc, has no Partitions relation.
      /// </summary>
      [Meta(typeof(WiringChart), true)]
      public static class LoupeChart
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 49;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(PageSize))]
            public new const Int32 PageSize = 10001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public new const Int32 Rows = 10002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public new const Int32 Columns = 10003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MarginMode))]
            public new const Int32 MarginMode = 10004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public new const Int32 MarginSize = 10005;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public new const Int32 MarginLines = 10006;
         }
         #endregion
        
         #region Relations
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignments = 504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 10501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 10502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(TextBlock), -1, true)]
            public const Int32 TextBlocks = 10503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Statement), 1, true)]
            public new const Int32 InsertPosition = 10504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(FcInvocation), -1, true)]
            public const Int32 Statements = 503;
         }
         #endregion
}
      #endregion

      #region OrganizationUnit
      /// <summary>
      /// OrganizationUnit (5) defines the 5001 to 5005 attributes and the 5501 to 5505 relations
      /// that Function, FunctionBlock, Program and Loupe repeat. Static classes cannot inherit in
      /// C#, so a new ID added here is not visible through the derived classes until it is copied
      /// into each of them.
      /// </summary>
      public static class OrganizationUnit
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 5;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Version = 4;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Author = 5;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public new const Int32 CreationTime = 6;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(DateTime))]
            public new const Int32 ModifiedTime = 7;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 LastModifiedBy = 8;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Family = 5001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 ReadOnly = 5002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 InitialMainTaskMode = 5003;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public const Int32 InitialTasks = 5004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(OrgUnitKind))]
            public const Int32 OrgUnitKind = 5005;
         }
         #endregion
        
         #region ObjectInfo
         public static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 TooltipHelpId = 806;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// InstanceVariables passes false as the last Meta argument, unlike the four single child
         /// relations above it.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVarDeclaration), 1, true)]
            public const Int32 IOVarDeclaration = 5501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VarDeclaration), 1, true)]
            public const Int32 VarDeclaration = 5502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ExternalVarDeclaration), 1, true)]
            public const Int32 ExternalVarDeclaration = 5503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Body), 1, true)]
            public const Int32 Body = 5504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), -1, false)]
            public const Int32 InstanceVariables = 5505;
         }
         #endregion
}
      #endregion

      #region OutputAssignment
      [Meta(typeof(IOAssignment), true)]
      public static class OutputAssignment
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 32;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Negation = 30001;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 SourceLocation = 30002;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 SourceSize = 30003;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 SinkLocation = 30004;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 SinkSize = 30005;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public new const Int32 SourcePartitionId = 30006;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public new const Int32 SinkPartitionId = 30007;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public new const Int32 SubstituteValue = 30008;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Status = 803;
         }
         #endregion
        
         #region Relations
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(WiringChart), 1, true)]
            public const Int32 SourceCfc = 30501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(WiringChart), 1, true)]
            public const Int32 SinkCfc = 30502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 SourceExpression = 30503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 SinkExpression = 30504;
         }
         #endregion
}
      #endregion

      #region ParallelBranch
      /// <summary>
      /// ParallelBranch (59) is a StepElement that owns many StepSequences (59501).
      /// AlternativeBranch (60) is a TransitionElement that owns TransitionSequences (60501).
      /// </summary>
      [Meta(typeof(StepElement), true)]
      public static class ParallelBranch
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 59;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(StepSequence), -1, true)]
            public const Int32 Sequences = 59501;
         }
         #endregion
}
      #endregion

      #region Program
      /// <summary>
      /// Program (6) adds Optimizable, Reduction and Phase (6001 to 6003), Layout (6801) and
      /// relations 6501 to 6504. NestedPrograms is a child relation from Program to Program, so one
      /// program can own others.
      /// </summary>
      [Meta(typeof(OrganizationUnit), true)]
      public static class Program
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 6;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public new const Int32 Version = 4;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public new const Int32 Author = 5;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(System.DateTime))]
            public new const Int32 CreationTime = 6;
            /// <summary>ID of a DateTime attribute.</summary>
            [Meta(typeof(System.DateTime))]
            public new const Int32 ModifiedTime = 7;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public new const Int32 LastModifiedBy = 8;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Family = 5001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ReadOnly = 5002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public new const Int32 InitialMainTaskMode = 5003;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public new const Int32 InitialTasks = 5004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(OrgUnitKind))]
            public new const Int32 OrgUnitKind = 5005;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Optimizable = 6001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Reduction = 6002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Phase = 6003;
         }
         #endregion
        
         #region ObjectInfo
         /// <summary>
         /// Layout is numbered in type 6's object info band, 6 × 1000 + 801. VariableRoot (26801)
         /// and VariableMember (27801) follow the same pattern.
         /// </summary>
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 TooltipHelpId = 806;
            /// <summary>ID of a Auxiliary Attribute. Layout Options.</summary>
            public const Int32 Layout = 6801;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// AssociatedTask allows one Task and AdditionalTasks many. By name, Task's
         /// AssociatedPrograms and AdditionalPrograms (2501, 2502) are their counterparts.
         /// AssociatedStatement points at one ProgramInclusion, whose AssociatedProgram (40501)
         /// points back.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOVarDeclaration), 1, true)]
            public const Int32 IOVarDeclaration = 5501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VarDeclaration), 1, true)]
            public const Int32 VarDeclaration = 5502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(ExternalVarDeclaration), 1, true)]
            public const Int32 ExternalVarDeclaration = 5503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Body), 1, true)]
            public const Int32 Body = 5504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), -1, false)]
            public const Int32 InstanceVariables = 5505;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), 1, true)]
            public const Int32 AssociatedTask = 6501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), -1, false)]
            public const Int32 AdditionalTasks = 6502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(ProgramInclusion), 1, true)]
            public const Int32 AssociatedStatement = 6503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Program), -1, false)]
            public const Int32 NestedPrograms = 6504;
         }
         #endregion
}
      #endregion

      #region ProgramInclusion
      /// <summary>
      /// ProgramInclusion (40) is the only statement kind that the Declarations block holds through
      /// Statements (503). Its own relation is 40 × 1000 + 501.
      /// </summary>
      [Meta(typeof(Statement), true)]
      public static class ProgramInclusion
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 40;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 PartitionId = 24;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 MainTaskMode = 36001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), 1, true)]
            public const Int32 AssociatedVariable = 36501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), -1, true)]
            public const Int32 AssociatedTasks = 36502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Program), 1, true)]
            public const Int32 AssociatedProgram = 40501;
         }
         #endregion
}
      #endregion

      #region Resource
      /// <summary>
      /// Resource (1) has no Parent relation and no Name attribute; it lists only Comment,
      /// CommentDictionary and Author. Its relations 1501 to 1504 are the Type × 1000 + 501 rule at
      /// its smallest. Declarations (1502) is the only one of its child relations with cardinality
      /// 1, and the only one that passes true as the last Meta argument.
      /// </summary>
      public static class Resource
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 1;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Author = 5;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOAssignment), -1, false)]
            public const Int32 IOAssignments = 504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Task), -1, false)]
            public const Int32 Tasks = 1501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Declarations), 1, true)]
            public const Int32 Declarations = 1502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(WatchTable), -1, false)]
            public const Int32 WatchTables = 1503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(TrendView), -1, false)]
            public const Int32 TrendViews = 1504;
         }
         #endregion
}
      #endregion

      #region Sequence
      /// <summary>
      /// Sequence (51) defines Elements (51501). StepSequence (52) and TransitionSequence (53)
      /// repeat it with the same number and the same SequenceElement target.
      /// </summary>
      public static class Sequence
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 51;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(SequenceElement), -1, true)]
            public const Int32 Elements = 51501;
         }
         #endregion
}
      #endregion

      #region SequenceElement
      /// <summary>
      /// SequenceElement (54) is the base of StepElement (55) and TransitionElement (56). Step,
      /// Loop, JumpBranch and ParallelBranch derive from StepElement; Transition and
      /// AlternativeBranch derive from TransitionElement.
      /// </summary>
      public static class SequenceElement
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 54;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
         }
         #endregion
}
      #endregion

      #region Sequencer
      /// <summary>
      /// Sequencer (50) owns one StepSequence, any number of TextBlocks and three single Loupe
      /// children. Priority (50001) is a plain Int32.
      /// </summary>
      public static class Sequencer
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 50;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Priority = 50001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(StepSequence), 1, true)]
            public const Int32 Sequence = 50501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(TextBlock), -1, true)]
            public const Int32 TextBlocks = 50502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 StartCondition = 50503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 Preprocessing = 50504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 Postprocessing = 50505;
         }
         #endregion
}
      #endregion

      #region Sfc
      /// <summary>
      /// Sfc (11) derives from Body and owns many Sequencers (11501). Its attributes run 11001 to
      /// 11008.
      /// </summary>
      [Meta(typeof(Body), true)]
      public static class Sfc
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 11;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// OperatingMode, RestartMode and StepControlMode store enum values; the other five are
         /// Boolean flags.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SfcOperatingMode))]
            public const Int32 OperatingMode = 11001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SfcRestartMode))]
            public const Int32 RestartMode = 11002;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Autostart = 11003;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 UseDefaultsOnStart = 11004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(StepControlMode))]
            public const Int32 StepControlMode = 11005;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 CommandOutput = 11006;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 CyclicOperation = 11007;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 TimeMonitoring = 11008;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Sequencer), -1, true)]
            public const Int32 Sequencers = 11501;
         }
         #endregion
}
      #endregion

      #region Statement
      /// <summary>
      /// Statement (36) defines MainTaskMode (36001) and relations 36501 and 36502, which every
      /// statement kind repeats.
      /// </summary>
      public static class Statement
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 36;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public const Int32 PartitionId = 24;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MainTaskMode))]
            public const Int32 MainTaskMode = 36001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), 1, true)]
            public const Int32 AssociatedVariable = 36501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Task), -1, true)]
            public const Int32 AssociatedTasks = 36502;
         }
         #endregion
}
      #endregion

      #region Step
      /// <summary>
      /// Step (57) keeps MinActivityTime and MaxActivityTime as strings, so this metadata applies
      /// no numeric type to them. StepKind (57004) stores an enum value.
      /// </summary>
      [Meta(typeof(StepElement), true)]
      public static class Step
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 57;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 MinActivityTime = 57001;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 MaxActivityTime = 57002;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 AckRequest = 57003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(StepKind))]
            public const Int32 StepKind = 57004;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Initialization, Processing and Termination each own one Loupe. TargetingJumps is a
         /// plain relation, so a Step does not own the Jumps aimed at it.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 Initialization = 57501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 Processing = 57502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 Termination = 57503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Jump), -1, true)]
            public const Int32 TargetingJumps = 57504;
         }
         #endregion
}
      #endregion

      #region StepElement
      [Meta(typeof(SequenceElement), true)]
      public static class StepElement
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 55;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
         }
         #endregion
}
      #endregion

      #region StepSequence
      [Meta(typeof(Sequence), true)]
      public static class StepSequence
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 52;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(SequenceElement), -1, true)]
            public new const Int32 Elements = 51501;
         }
         #endregion
}
      #endregion

      #region SymbolicReference
      /// <summary>
      /// SymbolicReference (46) adds Path (46001) as a string. HardReference instead holds its
      /// target through the TargetExpression relation. It has no AttributeSets class.
      /// </summary>
      [Meta(typeof(Expression), false)]
      public static class SymbolicReference
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 46;
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public new const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public new const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public new const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 ForceValue = 15003;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Path = 46001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
         }
         #endregion
}
      #endregion

      #region Task
      /// <summary>
      /// Task (2) owns nothing here. Its three links to Program and Statement are plain relations
      /// that pass false as the last Meta argument. Its own attributes are 2001 and 2002.
      /// </summary>
      public static class Task
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 2;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Interval = 2001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Permanent = 2002;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Name = 801;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Comment = 802;
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public const Int32 Icon = 804;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Program), -1, false)]
            public const Int32 AssociatedPrograms = 2501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Program), -1, false)]
            public const Int32 AdditionalPrograms = 2502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Statement), -1, false)]
            public const Int32 AssociatedStatements = 2503;
         }
         #endregion
}
      #endregion

      #region TextBlock
      /// <summary>
      /// TextBlock (35) stores its three colors as Int32, so a System.Drawing.Color has to be
      /// converted to an Int32 before it is stored. Alignment stores a
      /// System.Drawing.StringAlignment value. It has no Name attribute.
      /// </summary>
      public static class TextBlock
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 35;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         /// <summary>
         /// Font and Wallpaper are strings. FontSize, LineWidth and WallpaperGamma are Int32 with
         /// no range given here.
         /// </summary>
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of a Point attribute.</summary>
            [Meta(typeof(Point))]
            public new const Int32 Location = 18;
            /// <summary>ID of a Size attribute.</summary>
            [Meta(typeof(Size))]
            public new const Int32 Size = 19;
            /// <summary>ID of a Byte attribute.</summary>
            [Meta(typeof(System.Byte))]
            public new const Int32 PartitionId = 24;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Font = 35001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 FontSize = 35002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 TextColor = 35003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 BackColor = 35004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 LineColor = 35005;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 LineWidth = 35006;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(StringAlignment))]
            public const Int32 Alignment = 35007;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 AutoWrap = 35008;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Background = 35009;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public const Int32 Wallpaper = 35010;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 WallpaperGamma = 35011;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
         }
         #endregion
}
      #endregion

      #region Transition
      /// <summary>
      /// Transition (58) owns one Loupe as its Condition (58501).
      /// </summary>
      [Meta(typeof(TransitionElement), true)]
      public static class Transition
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 58;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Loupe), 1, true)]
            public const Int32 Condition = 58501;
         }
         #endregion
}
      #endregion

      #region TransitionElement
      [Meta(typeof(SequenceElement), true)]
      public static class TransitionElement
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 56;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
         }
         #endregion
}
      #endregion

      #region TransitionSequence
      [Meta(typeof(Sequence), true)]
      public static class TransitionSequence
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 53;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(SequenceElement), -1, true)]
            public new const Int32 Elements = 51501;
         }
         #endregion
}
      #endregion

      #region TrendView
      /// <summary>
      /// TrendView (73) owns many Axes (73501), and each Axis owns many Curves. Its TimeSpan
      /// attribute is an Int32, not a System.TimeSpan.
      /// </summary>
      public static class TrendView
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 73;
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 TimeSpan = 73001;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Axis), -1, true)]
            public const Int32 Axes = 73501;
         }
         #endregion
}
      #endregion

      #region VarDeclaration
      /// <summary>
      /// Members (502) and Variables (24501) both target VariableRoot; the variables below a root
      /// are VariableMember objects.
      /// </summary>
      public static class VarDeclaration
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 24;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VariableRoot), -1, true)]
            public const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableRoot), -1, true)]
            public const Int32 Variables = 24501;
         }
         #endregion
}
      #endregion

      #region Variable
      /// <summary>
      /// Variable (25) is the base of VariableRoot (26) and VariableMember (27), which repeat its
      /// lists and add their own IDs. TypeObject (25501) names no target type.
      /// </summary>
      [Meta(typeof(Expression), true)]
      public static class Variable
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 25;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public new const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public new const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public new const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 ForceValue = 15003;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SectionType))]
            public new const Int32 SectionType = 11;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Invisible = 14;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForTest = 15;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Assignable = 16;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Parameterizable = 17;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableFlags))]
            public new const Int32 VariableFlags = 20;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public new const Int32 Icon = 804;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Members is narrowed to VariableMember, and VariableMember's own Members is narrowed the
         /// same way, so members can nest to any depth through relation 502.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VariableMember), -1, true)]
            public new const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableMember), -1, true)]
            public new const Int32 PersistedMembers = 505;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, null, 1, true)]
            public const Int32 TypeObject = 25501;
         }
         #endregion
}
      #endregion

      #region VariableMember
      /// <summary>
      /// VariableMember (27) adds Disabled (27001), Layout (27801) and TypeIOVariable (27501), a
      /// link to one IOVariable.
      /// </summary>
      [Meta(typeof(Variable), true)]
      public static class VariableMember
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public new const Int32 Type = 27;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public new const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public new const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public new const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 ForceValue = 15003;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SectionType))]
            public new const Int32 SectionType = 11;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Invisible = 14;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForTest = 15;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Assignable = 16;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Parameterizable = 17;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableFlags))]
            public new const Int32 VariableFlags = 20;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public const Int32 Disabled = 27001;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public new const Int32 Icon = 804;
            /// <summary>ID of a Auxiliary Attribute. Layout Options.</summary>
            public const Int32 Layout = 27801;
         }
         #endregion
        
         #region Relations
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VariableMember), -1, true)]
            public new const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableMember), -1, true)]
            public new const Int32 PersistedMembers = 505;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, null, 1, true)]
            public new const Int32 TypeObject = 25501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOVariable), 1, true)]
            public const Int32 TypeIOVariable = 27501;
         }
         #endregion
}
      #endregion

      #region VariableRoot
      /// <summary>
      /// VariableRoot (26) adds Layout (26801), TypeOrganizationUnit and AssociatedStatement to
      /// Variable's lists.
      /// </summary>
      [Meta(typeof(Variable), true)]
      public static class VariableRoot
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public new const Int32 Type = 26;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(IecDataType))]
            public new const Int32 DataType = 9;
            /// <summary>ID of an IList&lt;Int32&gt; attribute.</summary>
            [Meta(typeof(IList<Int32>))]
            public new const Int32 DataTypeBounds = 10;
            /// <summary>ID of an IList&lt;String&gt; attribute.</summary>
            [Meta(typeof(IList<String>))]
            public new const Int32 DataTypeSubrange = 21;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 DataTypeDisplayName = 22;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Value = 12;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Unit = 13;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingEnabled = 15001;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForcingActive = 15002;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 ForceValue = 15003;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Name = 1;
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(String))]
            public new const Int32 Comment = 2;
            /// <summary>ID of an IDictionary&lt;CultureInfo, String&gt; attribute.</summary>
            [Meta(typeof(IDictionary<CultureInfo, String>))]
            public new const Int32 CommentDictionary = 3;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(SectionType))]
            public new const Int32 SectionType = 11;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Invisible = 14;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 ForTest = 15;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Assignable = 16;
            /// <summary>ID of a Boolean attribute.</summary>
            [Meta(typeof(Boolean))]
            public new const Int32 Parameterizable = 17;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(VariableFlags))]
            public new const Int32 VariableFlags = 20;
         }
         #endregion
        
         #region ObjectInfo
         public new static class ObjectInfo
         {
            /// <summary>ID of an Object Explorer Root Info.</summary>
            public new const Int32 Icon = 804;
            /// <summary>ID of a Auxiliary Attribute. Layout Options.</summary>
            public const Int32 Layout = 26801;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// TypeOrganizationUnit is 25502, in Variable's 25xxx range rather than VariableRoot's
         /// 26xxx range, although Variable itself lists only 25501. A new relation on Variable
         /// therefore cannot take 25502. AssociatedStatement (26501) follows the 26xxx rule.
         /// </summary>
         public new static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 15501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 15502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(HardReference), -1, true)]
            public const Int32 HardReferences = 15503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(VariableMember), -1, true)]
            public new const Int32 Members = 502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(VariableMember), -1, true)]
            public new const Int32 PersistedMembers = 505;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, null, 1, true)]
            public new const Int32 TypeObject = 25501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(OrganizationUnit), 1, true)]
            public const Int32 TypeOrganizationUnit = 25502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Statement), 1, true)]
            public const Int32 AssociatedStatement = 26501;
         }
         #endregion
}
      #endregion

      #region WatchReference
      /// <summary>
      /// WatchReference (70) is the base of Curve (75) and WatchTableEntry (72), and each keeps
      /// WatchedExpression at 70501.
      /// </summary>
      public static class WatchReference
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 70;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public const Int32 WatchedExpression = 70501;
         }
         #endregion
}
      #endregion

      #region WatchTable
      /// <summary>
      /// WatchTable (71) owns many WatchTableEntry objects through Entries (71501), and a Resource
      /// holds it through WatchTables (1503).
      /// </summary>
      public static class WatchTable
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 71;
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of a string attribute.</summary>
            [Meta(typeof(System.String))]
            public new const Int32 Name = 1;
         }
         #endregion
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(WatchTableEntry), -1, true)]
            public const Int32 Entries = 71501;
         }
         #endregion
}
      #endregion

      #region WatchTableEntry
      [Meta(typeof(WatchReference), true)]
      public static class WatchTableEntry
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 72;
        
         #region Relations
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public new const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Expression), 1, true)]
            public new const Int32 WatchedExpression = 70501;
         }
         #endregion
}
      #endregion

      #region WiringChart
      /// <summary>
      /// WiringChart is type 12, but its own attribute and relation IDs carry the prefix 10, which
      /// is Cfc's type number: 10001 to 10006 and 10501 to 10504. No 12xxx ID exists. The 10xxx
      /// range is shared by WiringChart, Cfc and LoupeChart, and Cfc already takes 10505 for
      /// Partitions. A new WiringChart ID therefore has to avoid every 10xxx number used by any of
      /// the three.
      /// </summary>
      [Meta(typeof(Body), true)]
      public static class WiringChart
      {
         /// <summary>ID of a Frame Domain object type.</summary>
         public const Int32 Type = 12;
        
         #region AttributeSets
         public static class AttributeSets
         {
            /// <summary>ID of an attribute set.</summary>
            public const Int32 TargetAttributes = 701;
         }
         #endregion
        
         #region Attributes
         public static class Attributes
         {
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(PageSize))]
            public const Int32 PageSize = 10001;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Rows = 10002;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 Columns = 10003;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(MarginMode))]
            public const Int32 MarginMode = 10004;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 MarginSize = 10005;
            /// <summary>ID of an Int32 attribute.</summary>
            [Meta(typeof(System.Int32))]
            public const Int32 MarginLines = 10006;
         }
         #endregion
        
         #region Relations
         /// <summary>
         /// Statements targets Statement in general; Cfc keeps that target and LoupeChart narrows
         /// it to FcInvocation. IOAssignments (504) is a child relation, while
         /// IOAssignmentsAsSource and IOAssignmentsAsSink are plain relations. The owner of an
         /// assignment and the charts at its two ends are therefore held by different relations.
         /// </summary>
         public static class Relations
         {
            /// <summary>ID of a parent relation.</summary>
            [Meta(DomainIdKind.ParentRelation, null, 1, true)]
            public const Int32 Parent = 501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(Statement), -1, true)]
            public const Int32 Statements = 503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignments = 504;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSource = 10501;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(IOAssignment), -1, true)]
            public const Int32 IOAssignmentsAsSink = 10502;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.ChildRelation, typeof(TextBlock), -1, true)]
            public const Int32 TextBlocks = 10503;
            /// <summary>ID of a relation.</summary>
            [Meta(DomainIdKind.Relation, typeof(Statement), 1, true)]
            public const Int32 InsertPosition = 10504;
         }
         #endregion
}
      #endregion

   }

}
