using System;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.CoreModel {
[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
internal static class FunctionBlockData2 {

    // Factory methods
    #region Create object methods

    /// <summary>
    /// Creates a new FunctionBlockData2 object instance
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instance will be created
    /// </param>
    /// <returns>
    /// The newly created object instance
    /// </returns>
    public static ICoreObject CreateInstance(ICoreContext context) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
    }

    /// <summary>
    /// Creates a new FunctionBlockData2 object instance
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instance will be created
    /// </param>
    /// <param name="parent">
    /// Core object being the parent of the object instance to be created. parent must not be null and must be in context.
    /// </param>
    public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
    }

    /// <summary>
    /// Creates a new FunctionBlockData2 object instance
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instance will be created
    /// </param>
    /// <param name="parent">
    /// Specifies where the object is inserted.
    /// Core object being the parent of the object instance to be created. parent must not be null and must be in context.
    /// </param>
    /// <param name="createParams">
    /// Core object creation specification.
    /// If createParams is null, the created object is inserted at the last position within the 
    /// context returned by the parents GetContext method
    /// </param>
    public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
    }

    /// <summary>
    /// Creates a number of new FunctionBlockData2 object instances
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instances will be created
    /// </param>
    /// <param name="parent">
    /// Core object being the parent of the object instances to be created. parent must not be null and must be in context.
    /// </param>
    /// <param name="count">
    /// The number of FunctionBlockData2 objects to be created
    /// </param>
    /// <returns>
    /// An ObjectCollection-object containing the newly created FunctionBlockData2 objects.
    /// </returns>
    public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
    }

    /// <summary>
    /// Creates a number of new FunctionBlockData2 object instances
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instances will be created
    /// </param>
    /// <param name="parent">
    /// Core object being the parent of the object instances to be created. parent must not be null and must be in context.
    /// </param>
    /// <param name="count">
    /// The number of FunctionBlockData2 objects to be created
    /// </param>
    /// <param name="createParams">
    /// Core object creation specification.
    /// If createParams is null, the created object is inserted at the last position within the 
    /// context returned by the parents GetContext method
    /// </param>
    /// <returns>
    /// An ObjectCollection-object containing the newly created FunctionBlockData2 objects.
    /// </returns>
    public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
    }
    #endregion

    // class constants

    /// <summary>
    /// Numeric ID of the generated C#-class
    /// </summary>
    public static readonly TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(
        5246996);

    // relations

    /// <summary>
    /// Relation 'Children' derived from the 'FolderComponent' type
    /// </summary>
    public static readonly RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73729);

    /// <summary>
    /// Relation 'Comment' derived from the 'CommentHandling' type
    /// </summary>
    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    public static readonly RelationId Comment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73743);

    /// <summary>
    /// Relation 'DerivesTo' derived from the 'TypeBase' type
    /// </summary>
    public static readonly RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73739);

    /// <summary>
    /// Relation 'Environment' derived from the 'TypeBase' type
    /// </summary>
    public static readonly RelationId Environment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73740);

    /// <summary>
    /// Relation 'InverseReferences' derived from the 'InstanceReferences' type
    /// </summary>
    public static readonly RelationId InverseReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73771);

    public static readonly RelationId InverseResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73783);

    /// <summary>
    /// Relation 'InvisiblePartInverse' derived from the 'InvisibleParts' inverse type
    /// </summary>
    public static readonly RelationId InvisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73779);

    /// <summary>
    /// Relation 'IsDerivedFrom' derived from the 'TypeBase' type
    /// </summary>
    public static readonly RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73738);

    /// <summary>
    /// Relation 'IsInstanceOf' derived from the 'InstanceBase' type
    /// </summary>
    public static readonly RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73736);

    /// <summary>
    /// Relation 'IsTypeOf' derived from the 'InstanceBase' type
    /// </summary>
    public static readonly RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73737);

    /// <summary>
    /// Relation 'Parent' derived from the 'Node' type
    /// </summary>
    public static readonly RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73730);

    /// <summary>
    /// Relation 'PartInverse' derived from the 'Parts' inverse type
    /// </summary>
    public static readonly RelationId PartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73775);

    /// <summary>
    /// Relation 'TRefParent' derived from the 'ParentingRelation' type
    /// </summary>
    public static readonly RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73746);

    /// <summary>
    /// Relation 'Target' derived from the 'DerivesTo' inverse type
    /// </summary>
    public static readonly RelationId Target = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73731);

    /// <summary>
    /// Relation 'TextualReferences' derived from the 'InstanceReferences' type
    /// </summary>
    public static readonly RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73745);

    /// <summary>
    /// Relation 'VisiblePartInverse' derived from the 'VisibleParts' inverse type
    /// </summary>
    public static readonly RelationId VisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73777);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId IOVariables = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251116);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId Body = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251099);

    internal static readonly RelationId ExternalVariables = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251098);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId InstanceVariableRoots = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251100);

    internal static readonly RelationId Invocations = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251167);

    internal static readonly RelationId Resource = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251096);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId VariableRoots = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251097);

    /// <summary>
    /// Relation 'BrowsingProxy' derived from the 'BrowsingInformation' type
    /// </summary>
    public static readonly RelationId BrowsingProxy = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251073);

    /// <summary>
    /// Relation 'ExternalObject' derived from the 'LinkableObjectInformation' type
    /// </summary>
    public static readonly RelationId ExternalObject = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251075);

    // class constants

    /// <summary>
    /// The full name of the generated C#-class
    /// </summary>
    public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.FunctionBlockData2";

    // inverse relations
    #region InRelations class
    public static class InRelations {
        /// <summary>
        /// Inverse relation 'InvisibleParts' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId InvisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73778);

        /// <summary>
        /// Inverse relation 'Parts' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId Parts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73774);

        /// <summary>
        /// Inverse relation 'VisibleParts' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId VisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73776);

        /// <summary>
        /// Inverse relation 'Children' derived from the 'FolderComponent' type
        /// </summary>
        public static readonly RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73729);

        /// <summary>
        /// Inverse relation 'DerivesTo' derived from the 'TypeBase' type
        /// </summary>
        public static readonly RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73739);

        /// <summary>
        /// Inverse relation 'IsDerivedFrom' derived from the 'TypeBase' type
        /// </summary>
        public static readonly RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73738);

        /// <summary>
        /// Inverse relation 'IsInstanceOf' derived from the 'InstanceBase' type
        /// </summary>
        public static readonly RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73736);

        /// <summary>
        /// Inverse relation 'IsTypeOf' derived from the 'InstanceBase' type
        /// </summary>
        public static readonly RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73737);

        /// <summary>
        /// Inverse relation 'Parent' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73730);

        /// <summary>
        /// Inverse relation 'TRefParent' derived from the 'ParentingRelation' type
        /// </summary>
        public static readonly RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73746);

        /// <summary>
        /// Inverse relation 'TextualReferences' derived from the 'InstanceReferences' type
        /// </summary>
        public static readonly RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73745);

        public static readonly RelationId InverseTarget = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73756);

        public static readonly RelationId InverseComment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73744);

        public static readonly RelationId References = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73770);

        public static readonly RelationId ResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73782);

        internal static readonly RelationId OrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251144);

        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly RelationId IOVariableParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251117);

        internal static readonly RelationId TypeOrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251168);

        internal static readonly RelationId OrganizationUnits = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251083);

        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly RelationId TypeOrganizationUnit2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251129);

        /// <summary>
        /// Inverse relation 'BrowsingMaster' derived from the 'BrowsingInformation' type
        /// </summary>
        public static readonly RelationId BrowsingMaster = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251074);

        /// <summary>
        /// Inverse relation 'LinkableObjects' derived from the 'LinkableObjectInformation' type
        /// </summary>
        public static readonly RelationId LinkableObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251076);
    }
    #endregion
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
internal static class FunctionData2 {

    // Factory methods
    #region Create object methods

    /// <summary>
    /// Creates a new FunctionData2 object instance
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instance will be created
    /// </param>
    /// <returns>
    /// The newly created object instance
    /// </returns>
    public static ICoreObject CreateInstance(ICoreContext context) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
    }

    /// <summary>
    /// Creates a new FunctionData2 object instance
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instance will be created
    /// </param>
    /// <param name="parent">
    /// Core object being the parent of the object instance to be created. parent must not be null and must be in context.
    /// </param>
    public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
    }

    /// <summary>
    /// Creates a new FunctionData2 object instance
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instance will be created
    /// </param>
    /// <param name="parent">
    /// Specifies where the object is inserted.
    /// Core object being the parent of the object instance to be created. parent must not be null and must be in context.
    /// </param>
    /// <param name="createParams">
    /// Core object creation specification.
    /// If createParams is null, the created object is inserted at the last position within the 
    /// context returned by the parents GetContext method
    /// </param>
    public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
    }

    /// <summary>
    /// Creates a number of new FunctionData2 object instances
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instances will be created
    /// </param>
    /// <param name="parent">
    /// Core object being the parent of the object instances to be created. parent must not be null and must be in context.
    /// </param>
    /// <param name="count">
    /// The number of FunctionData2 objects to be created
    /// </param>
    /// <returns>
    /// An ObjectCollection-object containing the newly created FunctionData2 objects.
    /// </returns>
    public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
    }

    /// <summary>
    /// Creates a number of new FunctionData2 object instances
    /// </summary>
    /// <param name="context">
    /// The context in which the new object instances will be created
    /// </param>
    /// <param name="parent">
    /// Core object being the parent of the object instances to be created. parent must not be null and must be in context.
    /// </param>
    /// <param name="count">
    /// The number of FunctionData2 objects to be created
    /// </param>
    /// <param name="createParams">
    /// Core object creation specification.
    /// If createParams is null, the created object is inserted at the last position within the 
    /// context returned by the parents GetContext method
    /// </param>
    /// <returns>
    /// An ObjectCollection-object containing the newly created FunctionData2 objects.
    /// </returns>
    public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams) {
        return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
    }
    #endregion

    // class constants

    /// <summary>
    /// Numeric ID of the generated C#-class
    /// </summary>
    public static readonly TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(
        5246998);

    // relations

    /// <summary>
    /// Relation 'Children' derived from the 'FolderComponent' type
    /// </summary>
    public static readonly RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73729);

    /// <summary>
    /// Relation 'Comment' derived from the 'CommentHandling' type
    /// </summary>
    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    public static readonly RelationId Comment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73743);

    /// <summary>
    /// Relation 'DerivesTo' derived from the 'TypeBase' type
    /// </summary>
    public static readonly RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73739);

    /// <summary>
    /// Relation 'Environment' derived from the 'TypeBase' type
    /// </summary>
    public static readonly RelationId Environment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73740);

    /// <summary>
    /// Relation 'InverseReferences' derived from the 'InstanceReferences' type
    /// </summary>
    public static readonly RelationId InverseReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73771);

    public static readonly RelationId InverseResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73783);

    /// <summary>
    /// Relation 'InvisiblePartInverse' derived from the 'InvisibleParts' inverse type
    /// </summary>
    public static readonly RelationId InvisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73779);

    /// <summary>
    /// Relation 'IsDerivedFrom' derived from the 'TypeBase' type
    /// </summary>
    public static readonly RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73738);

    /// <summary>
    /// Relation 'IsInstanceOf' derived from the 'InstanceBase' type
    /// </summary>
    public static readonly RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73736);

    /// <summary>
    /// Relation 'IsTypeOf' derived from the 'InstanceBase' type
    /// </summary>
    public static readonly RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73737);

    /// <summary>
    /// Relation 'Parent' derived from the 'Node' type
    /// </summary>
    public static readonly RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73730);

    /// <summary>
    /// Relation 'PartInverse' derived from the 'Parts' inverse type
    /// </summary>
    public static readonly RelationId PartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73775);

    /// <summary>
    /// Relation 'TRefParent' derived from the 'ParentingRelation' type
    /// </summary>
    public static readonly RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73746);

    /// <summary>
    /// Relation 'Target' derived from the 'DerivesTo' inverse type
    /// </summary>
    public static readonly RelationId Target = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73731);

    /// <summary>
    /// Relation 'TextualReferences' derived from the 'InstanceReferences' type
    /// </summary>
    public static readonly RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73745);

    /// <summary>
    /// Relation 'VisiblePartInverse' derived from the 'VisibleParts' inverse type
    /// </summary>
    public static readonly RelationId VisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        73777);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId IOVariables = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251116);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId Body = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251099);

    internal static readonly RelationId ExternalVariables = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251098);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId InstanceVariableRoots = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251100);

    internal static readonly RelationId Invocations = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251167);

    internal static readonly RelationId Resource = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251096);

    [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
    internal static readonly RelationId VariableRoots = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251097);

    /// <summary>
    /// Relation 'BrowsingProxy' derived from the 'BrowsingInformation' type
    /// </summary>
    public static readonly RelationId BrowsingProxy = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251073);

    /// <summary>
    /// Relation 'ExternalObject' derived from the 'LinkableObjectInformation' type
    /// </summary>
    public static readonly RelationId ExternalObject = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
        5251075);

    // class constants

    /// <summary>
    /// The full name of the generated C#-class
    /// </summary>
    public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.FunctionData2";

    // inverse relations
    #region InRelations class
    public static class InRelations {
        /// <summary>
        /// Inverse relation 'InvisibleParts' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId InvisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73778);

        /// <summary>
        /// Inverse relation 'Parts' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId Parts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73774);

        /// <summary>
        /// Inverse relation 'VisibleParts' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId VisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73776);

        /// <summary>
        /// Inverse relation 'Children' derived from the 'FolderComponent' type
        /// </summary>
        public static readonly RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73729);

        /// <summary>
        /// Inverse relation 'DerivesTo' derived from the 'TypeBase' type
        /// </summary>
        public static readonly RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73739);

        /// <summary>
        /// Inverse relation 'IsDerivedFrom' derived from the 'TypeBase' type
        /// </summary>
        public static readonly RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73738);

        /// <summary>
        /// Inverse relation 'IsInstanceOf' derived from the 'InstanceBase' type
        /// </summary>
        public static readonly RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73736);

        /// <summary>
        /// Inverse relation 'IsTypeOf' derived from the 'InstanceBase' type
        /// </summary>
        public static readonly RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73737);

        /// <summary>
        /// Inverse relation 'Parent' derived from the 'Node' type
        /// </summary>
        public static readonly RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73730);

        /// <summary>
        /// Inverse relation 'TRefParent' derived from the 'ParentingRelation' type
        /// </summary>
        public static readonly RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73746);

        /// <summary>
        /// Inverse relation 'TextualReferences' derived from the 'InstanceReferences' type
        /// </summary>
        public static readonly RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73745);

        public static readonly RelationId InverseTarget = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73756);

        public static readonly RelationId InverseComment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73744);

        public static readonly RelationId References = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73770);

        public static readonly RelationId ResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            73782);

        internal static readonly RelationId OrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251144);

        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly RelationId IOVariableParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251117);

        internal static readonly RelationId TypeOrganizationUnit = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251168);

        internal static readonly RelationId OrganizationUnits = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251083);

        [Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly RelationId TypeOrganizationUnit2 = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251129);

        /// <summary>
        /// Inverse relation 'BrowsingMaster' derived from the 'BrowsingInformation' type
        /// </summary>
        public static readonly RelationId BrowsingMaster = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251074);

        /// <summary>
        /// Inverse relation 'LinkableObjects' derived from the 'LinkableObjectInformation' type
        /// </summary>
        public static readonly RelationId LinkableObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(
            5251076);
    }
    #endregion
}

}
