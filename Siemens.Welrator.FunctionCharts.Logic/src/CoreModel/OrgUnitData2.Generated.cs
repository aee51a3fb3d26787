namespace Siemens.Welrator.FunctionCharts.CoreModel
{
    /// <summary>
    /// An organization unit to aggregate other units within a hierarchy. Organization units do not have semantic beyond that and are not used to create GUIDs unlike groups in the library or devices in the hardware catalog. Vertical and horizontal splitting of associated levels are to be possible. Vertical splitting means, that the associated level has some <see cref="T:OrgUnitData2">OrgUnitData2</see> and horizontal splitting that some levels that belong to the different <see cref="T:OrgUnitData2">OrgUnitData2</see>.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    public static class OrgUnitData2
    {
        /// <summary>
        /// Create a new instance of <see cref="T:OrgUnitData2">OrgUnitData2</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <returns>The created instance</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context)
        {
            // TypeId is read here, so the static initializer of OrgUnitData2 has finished before
            // the helper is called. With no static constructor the runtime may run that
            // initializer earlier, but never later than this first field access. The same
            // initializer evaluates every CreateRelationId call in the class. An exception from
            // any one of them, not only from CreateTypeId, therefore surfaces here as a
            // TypeInitializationException, and every later use of any member of the class throws
            // again for the rest of the application domain. The nested InRelations class has its
            // own initializer, which this call does not run. Parent and createParams are both
            // passed as null, and what a null parent means for the new object is decided by
            // GeneratedCodeHelper, not here. The result is handed back unchanged as ICoreObject,
            // because OrgUnitData2 is a static class of identifiers and cannot be instantiated.
            // Callers reach the unit's data through that object and the relation ids declared
            // below.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Create a new instance of <see cref="T:OrgUnitData2">OrgUnitData2</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instance will added in relation Containment</param>
        /// <returns>The created instance</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent)
        {
            // This overload differs from the one above only in forwarding the caller's parent,
            // while createParams stays null. Parent is passed through without a null check, so
            // passing null here makes this call identical to the single-argument overload. Whether
            // parent belongs to the same context is not checked here either; context and parent go
            // to the helper side by side. Nothing passed here refers to OrgUnitProxyData or to the
            // BrowsingProxy relation, so this call's arguments say nothing about a browsing proxy
            // for the new unit. The TypeId read here is the same static readonly value used by
            // every factory in this class, so the caller cannot choose the type of the created
            // object through this overload.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Create a new instance of <see cref="T:OrgUnitData2">OrgUnitData2</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instance will added in relation Containment</param>
        /// <param name="createParams">The create params</param>
        /// <returns>The created instance</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            // Every other CreateInstance overload is this call with some arguments fixed to null.
            // CreateInstance(context, parent) equals this call with createParams null, and
            // CreateInstance(context) equals it with parent null as well. The three share only the
            // TypeId field, not a common code path in this file, so a change to how OrgUnitData2
            // instances are created has to be made in all three alike. The createParams object is
            // forwarded as is and is not read or validated here, so any settings it carries are
            // interpreted only by the helper. Because all factories pass the same TypeId, creating
            // a different type means using that type's own factory class, for example
            // OrgUnitProxyData.CreateInstance for a browsing proxy. OrgUnitProxyData is internal
            // while this class is public, so code outside this assembly and its friend assemblies
            // can create units through these factories but not proxies.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Create a new instances of <see cref="T:OrgUnitData2">OrgUnitData2</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instances will added in relation Containment</param>
        /// <param name="count">The count of instances</param>
        /// <returns>The created instances</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count)
        {
            // The count is forwarded unchanged and this method does no range check. Zero, negative
            // or very large values therefore reach the helper as given, and the helper decides
            // what such a request returns. All instances requested in one call share the same
            // parent and a null createParams. Unlike CreateInstance, no batch overload omits the
            // parent argument, so passing null is the only way to ask for a batch without naming
            // one. The result is returned as one ICoreObjectCollection straight from the helper,
            // without checking that its size equals count. Like every factory here, this reads
            // TypeId and so triggers the class initializer. It fails with the same
            // TypeInitializationException if any CreateTypeId or CreateRelationId call in that
            // initializer throws.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Create a new instances of <see cref="T:OrgUnitData2">OrgUnitData2</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instances will added in relation Containment</param>
        /// <param name="count">The count of instances</param>
        /// <param name="createParams">The create params</param>
        /// <returns>The created instances</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            // This is the most general batch factory. The four-argument overload equals this call
            // with createParams set to null. One createParams reference is handed over for the
            // whole batch, so a count of 3 gives the helper one settings object for three
            // instances, not three objects. Instances that need different settings need separate
            // calls. Neither count nor createParams is checked here. The elements of the returned
            // collection are plain ICoreObject values, and they are identified as units only by
            // the TypeId passed in this call. This method neither catches nor undoes anything. Any
            // exception from the helper propagates unchanged to the caller, and whatever state it
            // left in the context is not rolled back here.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// TypeId of class OrgUnitData2
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5246992);

        /// <summary>
        /// The relation Children from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.Children">OrgUnitData2.InRelations.Children</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

        /// <summary>
        /// The relation Comment from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InverseComment">OrgUnitData2.InRelations.InverseComment</see>
        /// This relation is marked as obsolete and should generally no longer be used
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);

        /// <summary>
        /// The relation DerivesTo from OrgUnitData2 to an instance of type OrgUnitData2
        /// To get all OrgUnitData2 instances that point to a specific OrgUnitData2 instance use <see cref="F:InRelations.DerivesTo">OrgUnitData2.InRelations.DerivesTo</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

        /// <summary>
        /// The relation Environment from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InverseTarget">OrgUnitData2.InRelations.InverseTarget</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);

        /// <summary>
        /// The relation InverseReferences from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.References">OrgUnitData2.InRelations.References</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);

        /// <summary>
        /// The relation InverseResourceAllocatorObjects from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.ResourceAllocatorObjects">OrgUnitData2.InRelations.ResourceAllocatorObjects</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);

        /// <summary>
        /// The relation InvisiblePartInverse from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InvisibleParts">OrgUnitData2.InRelations.InvisibleParts</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);

        /// <summary>
        /// The relation IsDerivedFrom from OrgUnitData2 to an instance of type OrgUnitData2
        /// To get all OrgUnitData2 instances that point to a specific OrgUnitData2 instance use <see cref="F:InRelations.IsDerivedFrom">OrgUnitData2.InRelations.IsDerivedFrom</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

        /// <summary>
        /// The relation IsInstanceOf from OrgUnitData2 to an instance of type OrgUnitData2
        /// To get all OrgUnitData2 instances that point to a specific OrgUnitData2 instance use <see cref="F:InRelations.IsInstanceOf">OrgUnitData2.InRelations.IsInstanceOf</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

        /// <summary>
        /// The relation IsTypeOf from OrgUnitData2 to an instance of type OrgUnitData2
        /// To get all OrgUnitData2 instances that point to a specific OrgUnitData2 instance use <see cref="F:InRelations.IsTypeOf">OrgUnitData2.InRelations.IsTypeOf</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

        /// <summary>
        /// The relation Parent from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.Parent">OrgUnitData2.InRelations.Parent</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

        /// <summary>
        /// The relation PartInverse from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.Parts">OrgUnitData2.InRelations.Parts</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);

        /// <summary>
        /// The relation TRefParent from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.TRefParent">OrgUnitData2.InRelations.TRefParent</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

        /// <summary>
        /// The relation Target from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InverseTarget">OrgUnitData2.InRelations.InverseTarget</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);

        /// <summary>
        /// The relation TextualReferences from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.TextualReferences">OrgUnitData2.InRelations.TextualReferences</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

        /// <summary>
        /// The relation VisiblePartInverse from OrgUnitData2 to an instance of type ICoreObject
        /// To get all OrgUnitData2 instances that point to a specific ICoreObject instance use <see cref="F:InRelations.VisibleParts">OrgUnitData2.InRelations.VisibleParts</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);

        /// <summary>
        /// The relation IOVariables from OrgUnitData2 to an instance of type IIOVariable
        /// To get all OrgUnitData2 instances that point to a specific IIOVariable instance use <see cref="F:InRelations.IOVariableParent">OrgUnitData2.InRelations.IOVariableParent</see>
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// This relation is marked as obsolete and should generally no longer be used
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IOVariables = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251116);

        /// <summary>
        /// The relation Body from OrgUnitData2 to an instance of type ICoreObject
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// This relation is marked as obsolete and should generally no longer be used
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Body = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251099);

        /// <summary>
        /// The relation ExternalVariables from OrgUnitData2 to an instance of type IExternalVariables
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ExternalVariables = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251098);

        /// <summary>
        /// The relation InstanceVariableRoots from OrgUnitData2 to an instance of type IVariableRoot
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// This relation is marked as obsolete and should generally no longer be used
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InstanceVariableRoots = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251100);

        /// <summary>
        /// The relation Invocations from OrgUnitData2 to an instance of type IInvocation
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Invocations = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251167);

        /// <summary>
        /// The relation Resource from OrgUnitData2 to an instance of type ResourceData
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// </summary>
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Resource = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251096);

        /// <summary>
        /// The relation VariableRoots from OrgUnitData2 to an instance of type IVariableRoot
        /// This relation is marked as 'internal' and should not be used outside of the module which declares it
        /// This relation is marked as obsolete and should generally no longer be used
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VariableRoots = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251097);

        /// <summary>
        /// The relation BrowsingProxy from OrgUnitData2 to an instance of type OrgUnitProxyData
        /// To get all OrgUnitData2 instances that point to a specific OrgUnitProxyData instance use <see cref="F:InRelations.BrowsingMaster">OrgUnitData2.InRelations.BrowsingMaster</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingProxy = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251073);

        /// <summary>
        /// The relation ExternalObject from OrgUnitData2 to an instance of type FCObject
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ExternalObject = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251075);

        /// <summary>
        /// The type name of class OrgUnitData2
        /// </summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.OrgUnitData2";

        /// <summary>
        /// Contains meta data of the class OrgUnitData2. This was generated from the meta model.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
        public static class InRelations
        {
            /// <summary>
            /// The relation InvisibleParts pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at source use <see cref="F:InvisiblePartInverse">OrgUnitData2.InvisiblePartInverse</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);

            /// <summary>
            /// The relation Parts pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at source use <see cref="F:PartInverse">OrgUnitData2.PartInverse</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);

            /// <summary>
            /// The relation VisibleParts pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at source use <see cref="F:VisiblePartInverse">OrgUnitData2.VisiblePartInverse</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);

            /// <summary>
            /// The relation Children pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.Children">OrgUnitData2.Children</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

            /// <summary>
            /// The relation DerivesTo pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.DerivesTo">OrgUnitData2.DerivesTo</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

            /// <summary>
            /// The relation IsDerivedFrom pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.IsDerivedFrom">OrgUnitData2.IsDerivedFrom</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

            /// <summary>
            /// The relation IsInstanceOf pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.IsInstanceOf">OrgUnitData2.IsInstanceOf</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

            /// <summary>
            /// The relation IsTypeOf pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.IsTypeOf">OrgUnitData2.IsTypeOf</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

            /// <summary>
            /// The relation Parent pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.Parent">OrgUnitData2.Parent</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

            /// <summary>
            /// The relation TRefParent pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.TRefParent">OrgUnitData2.TRefParent</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

            /// <summary>
            /// The relation TextualReferences pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.TextualReferences">OrgUnitData2.TextualReferences</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

            /// <summary>
            /// The relation InverseTarget pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.Target">OrgUnitData2.Target</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);

            /// <summary>
            /// The relation InverseComment pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.Comment">OrgUnitData2.Comment</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);

            /// <summary>
            /// The relation References pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.InverseReferences">OrgUnitData2.InverseReferences</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);

            /// <summary>
            /// The relation ResourceAllocatorObjects pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.InverseResourceAllocatorObjects">OrgUnitData2.InverseResourceAllocatorObjects</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);

            /// <summary>
            /// The relation OrganizationUnit pointing to an instance of type OrgUnitData2
            /// This relation is marked as 'internal' and should not be used outside of the module which declares it
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId OrganizationUnit = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251144);

            /// <summary>
            /// The relation IOVariableParent pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.IOVariables">OrgUnitData2.IOVariables</see>
            /// This relation is marked as 'internal' and should not be used outside of the module which declares it
            /// This relation is marked as obsolete and should generally no longer be used
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IOVariableParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251117);

            /// <summary>
            /// The relation TypeOrganizationUnit pointing to an instance of type OrgUnitData2
            /// This relation is marked as 'internal' and should not be used outside of the module which declares it
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TypeOrganizationUnit = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251168);

            /// <summary>
            /// The relation OrganizationUnits pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.InstanceVariableRoots">OrgUnitData2.InstanceVariableRoots</see>
            /// This relation is marked as 'internal' and should not be used outside of the module which declares it
            /// </summary>
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId OrganizationUnits = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251083);

            /// <summary>
            /// The relation TypeOrganizationUnit2 pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.ExternalVariables">OrgUnitData2.ExternalVariables</see>
            /// This relation is marked as 'internal' and should not be used outside of the module which declares it
            /// This relation is marked as obsolete and should generally no longer be used
            /// </summary>
            [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
            internal static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TypeOrganizationUnit2 = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251129);

            /// <summary>
            /// The relation BrowsingMaster pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.BrowsingProxy">OrgUnitData2.BrowsingProxy</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingMaster = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251074);

            /// <summary>
            /// The relation LinkableObjects pointing to an instance of type OrgUnitData2
            /// To get all instances of <see cref="T:OrgUnitData2">OrgUnitData2</see> that point to instance at target use <see cref="F:OrgUnitData2.ExternalObject">OrgUnitData2.ExternalObject</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId LinkableObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251076);
        }
    }
}
