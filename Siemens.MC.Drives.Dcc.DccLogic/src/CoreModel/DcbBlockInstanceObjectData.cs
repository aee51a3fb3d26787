namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    /// <summary>
    /// 
    ///         The Type is used for block instances.
    ///         The real block data like logic image, help infomation, block texts etc. are
    ///         stored in the block type.
    ///       
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    internal static class DcbBlockInstanceObjectData
    {
        /// <summary>
        /// Creates a new instance of this type without a parent.
        /// </summary>
        /// <param name="context">The context the instance is created in.</param>
        /// <returns>The new instance.</returns>
        public static Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(Siemens.Automation.ObjectFrame.ICoreContext context)
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, (Siemens.Automation.ObjectFrame.ICoreObject)null, (Siemens.Automation.ObjectFrame.ICreateParams)null);
        }

        /// <summary>
        /// Creates a new instance of this type below the given parent.
        /// </summary>
        /// <param name="context">The context the instance is created in.</param>
        /// <param name="parent">The parent of the new instance.</param>
        /// <returns>The new instance.</returns>
        public static Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent)
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, (Siemens.Automation.ObjectFrame.ICreateParams)null);
        }

        /// <summary>
        /// Creates a new instance of this type below the given parent with the given creation parameters.
        /// </summary>
        /// <param name="context">The context the instance is created in.</param>
        /// <param name="parent">The parent of the new instance.</param>
        /// <param name="createParams">The creation parameters.</param>
        /// <returns>The new instance.</returns>
        public static Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent, Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Creates several new instances of this type below the given parent.
        /// </summary>
        /// <param name="context">The context the instances are created in.</param>
        /// <param name="parent">The parent of the new instances.</param>
        /// <param name="count">The number of instances to create.</param>
        /// <returns>The new instances.</returns>
        public static Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent, int count)
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, (Siemens.Automation.ObjectFrame.ICreateParams)null);
        }

        /// <summary>
        /// Creates several new instances of this type below the given parent with the given creation parameters.
        /// </summary>
        /// <param name="context">The context the instances are created in.</param>
        /// <param name="parent">The parent of the new instances.</param>
        /// <param name="count">The number of instances to create.</param>
        /// <param name="createParams">The creation parameters.</param>
        /// <returns>The new instances.</returns>
        public static Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(Siemens.Automation.ObjectFrame.ICoreContext context, Siemens.Automation.ObjectFrame.ICoreObject parent, int count, Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            return Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// 
        ///         The Type is used for block instances.
        ///         The real block data like logic image, help infomation, block texts etc. are
        ///         stored in the block type.
        ///       
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(10683776);

        /// <summary>
        ///  
        ///             These relations are used to persist/compose object hierarchies.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

        /// <summary>
        ///  
        ///             Base relation for textual relations where the target of the relation is a 'Comment'.
        ///           
        /// </summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Comment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);

        /// <summary>
        ///  
        ///             Used to derive interface compatible types from element
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

        /// <summary>
        ///  
        ///             Visible environment for sub-elements
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Environment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);

        /// <summary>
        ///  
        ///             The relation between the symbol and its entry has a relation pair.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseEntry = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172546);

        /// <summary>
        ///  
        ///             The Interfaces of a DCType can be symbolized conveniently on Symbols used by
        ///             the IC-Editor.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseInterfaceItems = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233998);

        /// <summary>
        ///  
        ///             This is the inverse of textual references.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);

        /// <summary>
        ///  
        ///             Inverse relation to get all resource allocators involved in a drive object.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);

        /// <summary>
        ///  
        ///             Inverse relation for visible parts.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);

        /// <summary>
        ///  
        ///             This relation indicates an inheritance relationship.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

        /// <summary>
        ///  
        ///             This relation indicates an instantiation relationship.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

        /// <summary>
        ///  
        ///             This relation indicates a new type relationship.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

        /// <summary>
        ///  
        ///             These relations are used to persist/compose object hierarchies.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

        /// <summary>
        ///  
        ///             This is the inverse of parts.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);

        /// <summary>
        ///  
        ///             This is used to describe objects that are connected to a certain text.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

        /// <summary>
        ///  
        ///             Base relation for textual relations where the target of the relation is the
        ///             holder of a text like 'Comment' or 'Textcontainer'.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Target = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);

        /// <summary>
        /// 
        ///             Sometimes, we just 'mention' something in the IDF specification (in the
        ///             sense of Language for Mention).
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

        /// <summary>
        ///  
        ///             Visible parts create document fragments. No actual parsing on denoted structure
        ///             necessary.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);

        /// <summary>
        ///     Relation between an instance data and its block type.
        /// </summary>
        /// <exclude />
        internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DcbBlockTypeContainer = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(10683764);

        /// <summary>
        /// 
        ///             Helper relation to check for referential integrity.
        ///           
        /// </summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId LinkableObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251076);

        /// <summary>
        /// The full name of the data type class.
        /// </summary>
        public static readonly string FullName = "Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DcbBlockInstanceObjectData";

        /// <summary>
        /// Contains type id, relations and attributes for in relations
        /// </summary>
        public static class InRelations
        {
            /// <summary>
            /// 
            ///             Reverse Entry for external symbols.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InterfaceItems = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(233997);

            /// <summary>
            ///  
            ///             Reverse relation 
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Entry = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(172545);

            /// <summary>
            ///  
            ///             This is the reverse of invisible parts.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);

            /// <summary>
            ///  
            ///             This is the reverse of parts.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);

            /// <summary>
            ///  
            ///             This is the reverse of visible parts.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);

            /// <summary>
            ///  
            ///             These relations are used to persist/compose object hierarchies.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Children = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

            /// <summary>
            ///  
            ///             Used to derive interface compatible types from element
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

            /// <summary>
            ///  
            ///             This relation indicates an inheritance relationship.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

            /// <summary>
            ///  
            ///             This relation indicates an instantiation relationship.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

            /// <summary>
            ///  
            ///             This relation indicates a new type relationship.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

            /// <summary>
            ///  
            ///             These relations are used to persist/compose object hierarchies.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId Parent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

            /// <summary>
            ///  
            ///             This is used to describe objects that are connected to a certain text.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

            /// <summary>
            /// 
            ///             Sometimes, we just 'mention' something in the IDF specification (in the
            ///             sense of Language for Mention).
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

            /// <summary>
            ///  
            ///             Inverse relation for target.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);

            /// <summary>
            ///  
            ///             The inverse relation for 'comment'.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);

            /// <summary>
            ///  
            ///             This is the reverse of textual references.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId References = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);

            /// <summary>
            ///  
            ///             Reverse relation to get all resource allocators involved in a drive object.
            ///           
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);

            /// <summary>
            ///     Relation between the block type container and its block types
            /// </summary>
            /// <exclude />
            internal static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DcbBlockTypes = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(10683763);

            /// <summary>
            /// 
            ///           Reverse mapping for DCC external symbol objects.
            ///         
            /// </summary>
            public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId ExternalObject = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251075);
        }
    }
}
