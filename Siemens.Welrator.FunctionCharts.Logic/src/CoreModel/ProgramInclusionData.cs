#pragma warning disable 108,1591

namespace Siemens.Welrator.FunctionCharts.CoreModel
{
/// <summary>Provides access to the metatype 'ProgramInclusion'.</summary>
/// <remarks>ProgramInclusion FullName: Siemens.Welrator.FunctionCharts.CoreModel.ProgramInclusionData</remarks>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
internal static class ProgramInclusionData
{
    /// <summary>Create a new instance of the object with no parent and default params</summary>
    /// <param name="context">The context the object will belong to</param>
    public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context) { return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null); }
    /// <summary>Create a new instance of the object with specified parent and default params</summary>
    /// <param name="context">The context the object will belong to</param>
    /// <param name="parent">The parent object</param>
    public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent) { return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null); }
    /// <summary>Create a new instance of the object with specified parent and create params</summary>
    /// <param name="context">The context the object will belong to</param>
    /// <param name="parent">The parent object</param>
    /// <param name="createParams">The createing params</param>
    public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) { return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams); }
    /// <summary>Create a new set of instances of the object</summary>
    /// <param name="context">The context the object will belong to</param>
    /// <param name="parent">The parent object</param>
    /// <param name="count">The number of objects to create</param>
    public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count) { return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null); }
    /// <summary>Create a new set of instances of the object</summary>
    /// <param name="context">The context the object will belong to</param>
    /// <param name="parent">The parent object</param>
    /// <param name="count">The number of objects to create</param>
    /// <param name="createParams">The creating params</param>
    public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams) { return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams); }

    /// <summary>The TypeId defines identification of the metatype in the diagram</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId( 5247024 );

    /// <summary>Define the 'Children' role id (generic hierarchy)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73729 );

    /// <summary>Define the 'Comment' role id (generic loose end)</summary>
    [global::System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73743 );

    /// <summary>Define the 'DerivesTo' role id (type support)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73739 );

    /// <summary>Define the 'Environment' role id (Generic Environment Hierarchy)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73740 );

    /// <summary>Define the 'InverseReferences' role id (Generic UsedBy)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73771 );

    /// <summary>Define the 'InverseResourceAllocatorObjects' role id</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73783 );

    /// <summary>Define the 'InvisiblePartInverse' role id (generic backward reference to InvisiblePart)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73779 );

    /// <summary>Define the 'IsDerivedFrom' role id (type support)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73738 );

    /// <summary>Define the 'IsInstanceOf' role id (type support)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73736 );

    /// <summary>Define the 'IsTypeOf' role id (type support)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73737 );

    /// <summary>Define the 'Parent' role id (generic hierarchy)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73730 );

    /// <summary>Define the 'PartInverse' role id (generic backward reference to parts)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73775 );

    /// <summary>TRef translation roles (generic graphic features)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73746 );

    /// <summary>Define the 'Target' role id (generic reference)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73731 );

    /// <summary>Define the 'TextualReferences' role id (generic reference)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73745 );

    /// <summary>Define the 'VisiblePartInverse' role id (generic backward reference to VisiblePart)</summary>
	public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73777 );

    /// <summary>Define the 'Program' role id (assignment of the callee)</summary>
	internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Program = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251156 );

    /// <summary>Define the 'InsertPositionInverse' role id (inverse of the menu reference from Program to PIC; initiate macro insertion)</summary>
	internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InsertPositionInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251137 );

    /// <summary>Define the 'StatementParent' role id (PIComment-to-IECProgram reference used for header comments)</summary>
	internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId StatementParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251134 );

    /// <summary>Define the 'TaskSubstitutes' role id (reference to pwt associated task to feed the Program function, stub mode)</summary>
	internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TaskSubstitutes = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251135 );

    /// <summary>Define the 'VariableRoot' role id (Program-to-Variable reference used in textual language (Structured Text: reading access))</summary>
    [global::System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
	internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VariableRoot = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251136 );

    /// <summary>Define the inheritence path</summary>
    public static readonly string FullName = @"Siemens.Welrator.FunctionCharts.CoreModel.ProgramInclusionData";

    /// <summary>Provides reverse relations to all inherited relations</summary>
    public static class InRelations
    {
        /// <summary>Define the 'InvisibleParts' role id (reference from menu to macros)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73778 );

        /// <summary>Define the 'Parts' role id (generic part reference)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73774 );

        /// <summary>Define the 'VisibleParts' role id (reachabilikity through containment (inside and outside are not distinguished))</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73776 );

        /// <summary>Define the 'Children' role id (generic hierarchy)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73729 );

        /// <summary>Define the 'DerivesTo' role id (type support)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73739 );

        /// <summary>Define the 'IsDerivedFrom' role id (type support)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73738 );

        /// <summary>Define the 'IsInstanceOf' role id (type support)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73736 );

        /// <summary>Define the 'IsTypeOf' role id (type support)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73737 );

        /// <summary>Define the 'Parent' role id (generic hierarchy)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73730 );

        /// <summary>TRef translation roles (generic graphic features)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73746 );

        /// <summary>Define the 'TextualReferences' role id (generic reference)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73745 );

        /// <summary>Define the 'InverseTarget' role id (generic message)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73756 );

        /// <summary>Define the 'InverseComment' role id (generic loose end)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73744 );

        /// <summary>Define the 'References' role id (generic reference)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73770 );

        /// <summary>Define the 'ResourceAllocatorObjects' role id (shortcut to the list tagged for auto-allocation)</summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 73782 );

        /// <summary>Define the 'InsertPosition' role id (pinned down position of the menu (initiate macro insertion))</summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InsertPosition = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251113 );

        /// <summary>Define the 'Statement' role id (IECProgram-to-PIComment reference used for header comments)</summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Statement = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId( 5251155 );

    }
}
}
