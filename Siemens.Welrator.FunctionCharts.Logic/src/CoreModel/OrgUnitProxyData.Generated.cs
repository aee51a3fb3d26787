namespace Siemens.Welrator.FunctionCharts.CoreModel
{
    /// <summary>
    /// This object contains the data to which all elements of a hierarchy for organizing an overall live process share access. This is only used for explorer which browses the object space containing the model.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
    internal static class OrgUnitProxyData
    {
        /// <summary>
        /// Create a new instance of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <returns>The created instance</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context)
        {
            // OrgUnitProxyData is an internal static class, so this public method is reachable
            // only from its own assembly and any friend assemblies. The public modifier on the
            // method does not widen that. Reading TypeId here forces the class initializer to
            // complete first, and that initializer also runs every CreateRelationId call of this
            // class. An exception from any of them therefore surfaces here as a
            // TypeInitializationException and keeps all later uses of the class failing in the
            // same application domain. This TypeId is a separate field from OrgUnitData2.TypeId
            // and is built from a different number. Because each factory passes only its own
            // TypeId, the proxy and unit factories never create each other's type. Parent and
            // createParams are both null, and the meaning of that is left to the helper. Nothing
            // in this call's arguments ties the returned object to any OrgUnitData2 instance.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, null, null);
        }

        /// <summary>
        /// Create a new instance of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instance will added in relation Containment</param>
        /// <returns>The created instance</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent)
        {
            // According to the parameter description, the parent given here places the proxy in
            // relation Containment. The link to the unit this proxy stands for is a relation of
            // its own. OrgUnitProxyData.BrowsingMaster is created from the same number as
            // OrgUnitData2.InRelations.BrowsingMaster, and
            // OrgUnitProxyData.InRelations.BrowsingProxy from the same number as
            // OrgUnitData2.BrowsingProxy. Both classes therefore describe one pair of relation
            // ends from opposite sides. Neither of those relation ids is passed here, so passing a
            // unit as parent is, by this call's arguments, a containment request only. No null
            // check is made on parent, so null here gives the same call as the one-argument
            // overload. The createParams argument stays null.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);
        }

        /// <summary>
        /// Create a new instance of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instance will added in relation Containment</param>
        /// <param name="createParams">The create params</param>
        /// <returns>The created instance</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObject CreateInstance(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, global::Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            // The three CreateInstance overloads differ only in which arguments are fixed to null,
            // so any change to how proxies are created needs the same change in all of them. The
            // createParams object is forwarded without being read or checked, and a null value
            // makes this call equal to the two-argument overload. Many relation ids in this class
            // are built from the same numbers as in OrgUnitData2, for example Children, Parent,
            // Target and IsTypeOf. In both classes an outgoing field and the InRelations field of
            // the same name, such as Children, also share one number. A relation id built from one
            // of these shared numbers does not by itself show whether a unit or a proxy is
            // involved. The type of the object is what tells them apart, and that type is set only
            // by the TypeId passed here.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams);
        }

        /// <summary>
        /// Create a new instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instances will added in relation Containment</param>
        /// <param name="count">The count of instances</param>
        /// <returns>The created instances</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count)
        {
            // The count is passed through unchanged with no range check here, so zero, negative or
            // very large values reach the helper as given, and the helper decides the outcome.
            // Every proxy in the batch gets the same parent and a null createParams. No batch
            // overload omits parent, so null is the way to ask for a batch without one. The
            // returned ICoreObjectCollection comes straight from the helper, and its size is not
            // compared with count. As with the single-instance factories, nothing passed here
            // names an OrgUnitData2 instance. Proxies created in a batch are therefore not matched
            // to units by this call. Reading TypeId runs the class initializer first, with the
            // same TypeInitializationException if any identifier creation in it throws.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, null);
        }

        /// <summary>
        /// Create a new instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="parent">The parent object where the new instances will added in relation Containment</param>
        /// <param name="count">The count of instances</param>
        /// <param name="createParams">The create params</param>
        /// <returns>The created instances</returns>
        public static global::Siemens.Automation.ObjectFrame.ICoreObjectCollection CreateInstances(global::Siemens.Automation.ObjectFrame.ICoreContext context, global::Siemens.Automation.ObjectFrame.ICoreObject parent, int count, global::Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            // This is the most general proxy batch factory, and the four-argument overload equals
            // it with createParams null. One createParams reference serves the whole batch, so a
            // count of 2 hands the helper one settings object for both proxies. Neither argument
            // is validated, and any exception from the helper reaches the caller unchanged, with
            // no cleanup here. Comment in this class and in OrgUnitData2 carries ObsoleteAttribute
            // without the error flag. Using it therefore compiles with a warning rather than
            // failing. OrgUnitProxyData.InRelations.InverseComment, built from the same number as
            // OrgUnitData2.InRelations.InverseComment, carries no such attribute and compiles
            // without that warning.
            return global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams);
        }

        /// <summary>
        /// TypeId of class OrgUnitProxyData
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.TypeId TypeId = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(5246987);

        /// <summary>
        /// The relation BelongsTo from OrgUnitProxyData to an instance of type IOrgUnit
        /// To get all OrgUnitProxyData instances that point to a specific IOrgUnit instance use <see cref="F:InRelations.SWObjectsBelongingToMe">OrgUnitProxyData.InRelations.SWObjectsBelongingToMe</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BelongsTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139334);

        /// <summary>
        /// The relation AggregatingFolder from OrgUnitProxyData to an instance of type Inamespace
        /// To get all OrgUnitProxyData instances that point to a specific Inamespace instance use <see cref="F:InRelations.AggregatedElements">OrgUnitProxyData.InRelations.AggregatedElements</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId AggregatingFolder = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139280);

        /// <summary>
        /// The relation DisplayName from OrgUnitProxyData to an instance of type IDisplayName
        /// To get all OrgUnitProxyData instances that point to a specific IDisplayName instance use <see cref="F:InRelations.DisplayNameInverse">OrgUnitProxyData.InRelations.DisplayNameInverse</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DisplayName = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139321);

        /// <summary>
        /// The relation IsUsing from OrgUnitProxyData to an instance of type IUnitElementAttributes
        /// To get all OrgUnitProxyData instances that point to a specific IUnitElementAttributes instance use <see cref="F:InRelations.IsUsedBy">OrgUnitProxyData.InRelations.IsUsedBy</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsUsing = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139367);

        /// <summary>
        /// The relation Namespace from OrgUnitProxyData to an instance of type SWNamespaceData
        /// To get all OrgUnitProxyData instances that point to a specific SWNamespaceData instance use <see cref="F:InRelations.NamespaceElements">OrgUnitProxyData.InRelations.NamespaceElements</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Namespace = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139365);

        /// <summary>
        /// The relation SWObjectData_IUnitElementAttributes_BaseUnitData from OrgUnitProxyData to an instance of type IUnitElementAttributes
        /// To get all OrgUnitProxyData instances that point to a specific IUnitElementAttributes instance use <see cref="F:InRelations.SWObjectData_IUnitElementAttributes_BaseUnitData_Inverse">OrgUnitProxyData.InRelations.SWObjectData_IUnitElementAttributes_BaseUnitData_Inverse</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SWObjectData_IUnitElementAttributes_BaseUnitData = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(159788);

        /// <summary>
        /// The relation Children from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.Children">OrgUnitProxyData.InRelations.Children</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

        /// <summary>
        /// The relation Comment from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InverseComment">OrgUnitProxyData.InRelations.InverseComment</see>
        /// This relation is marked as obsolete and should generally no longer be used
        /// </summary>
        [global::System.ObsoleteAttribute("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Comment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73743);

        /// <summary>
        /// The relation DerivesTo from OrgUnitProxyData to an instance of type IOrgUnit
        /// To get all OrgUnitProxyData instances that point to a specific IOrgUnit instance use <see cref="F:InRelations.DerivesTo">OrgUnitProxyData.InRelations.DerivesTo</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

        /// <summary>
        /// The relation Environment from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InverseTarget">OrgUnitProxyData.InRelations.InverseTarget</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Environment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73740);

        /// <summary>
        /// The relation InverseReferences from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.References">OrgUnitProxyData.InRelations.References</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73771);

        /// <summary>
        /// The relation InverseResourceAllocatorObjects from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.ResourceAllocatorObjects">OrgUnitProxyData.InRelations.ResourceAllocatorObjects</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73783);

        /// <summary>
        /// The relation InvisiblePartInverse from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InvisibleParts">OrgUnitProxyData.InRelations.InvisibleParts</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73779);

        /// <summary>
        /// The relation IsDerivedFrom from OrgUnitProxyData to an instance of type IOrgUnit
        /// To get all OrgUnitProxyData instances that point to a specific IOrgUnit instance use <see cref="F:InRelations.IsDerivedFrom">OrgUnitProxyData.InRelations.IsDerivedFrom</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

        /// <summary>
        /// The relation IsInstanceOf from OrgUnitProxyData to an instance of type IOrgUnit
        /// To get all OrgUnitProxyData instances that point to a specific IOrgUnit instance use <see cref="F:InRelations.IsInstanceOf">OrgUnitProxyData.InRelations.IsInstanceOf</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

        /// <summary>
        /// The relation IsTypeOf from OrgUnitProxyData to an instance of type IOrgUnit
        /// To get all OrgUnitProxyData instances that point to a specific IOrgUnit instance use <see cref="F:InRelations.IsTypeOf">OrgUnitProxyData.InRelations.IsTypeOf</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

        /// <summary>
        /// The relation Parent from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.Parent">OrgUnitProxyData.InRelations.Parent</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

        /// <summary>
        /// The relation PartInverse from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.Parts">OrgUnitProxyData.InRelations.Parts</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId PartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73775);

        /// <summary>
        /// The relation TRefParent from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.TRefParent">OrgUnitProxyData.InRelations.TRefParent</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

        /// <summary>
        /// The relation Target from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.InverseTarget">OrgUnitProxyData.InRelations.InverseTarget</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Target = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73731);

        /// <summary>
        /// The relation TextualReferences from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.TextualReferences">OrgUnitProxyData.InRelations.TextualReferences</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

        /// <summary>
        /// The relation VisiblePartInverse from OrgUnitProxyData to an instance of type ICoreObject
        /// To get all OrgUnitProxyData instances that point to a specific ICoreObject instance use <see cref="F:InRelations.VisibleParts">OrgUnitProxyData.InRelations.VisibleParts</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisiblePartInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73777);

        /// <summary>
        /// The relation BrowsingMaster from OrgUnitProxyData to an instance of type OrgUnitData2
        /// To get all OrgUnitProxyData instances that point to a specific OrgUnitData2 instance use <see cref="F:InRelations.BrowsingProxy">OrgUnitProxyData.InRelations.BrowsingProxy</see>
        /// </summary>
        public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingMaster = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251074);

        /// <summary>
        /// The type name of class OrgUnitProxyData
        /// </summary>
        public static readonly string FullName = "Siemens.Welrator.FunctionCharts.CoreModel.OrgUnitProxyData";

        /// <summary>
        /// Contains meta data of the class OrgUnitProxyData. This was generated from the meta model.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
        public static class InRelations
        {
            /// <summary>
            /// The relation IsUsedBy pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:IsUsing">OrgUnitProxyData.IsUsing</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsUsedBy = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139368);

            /// <summary>
            /// The relation NamespaceElements pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:Namespace">OrgUnitProxyData.Namespace</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId NamespaceElements = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139366);

            /// <summary>
            /// The relation SWObjectsBelongingToMe pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:BelongsTo">OrgUnitProxyData.BelongsTo</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SWObjectsBelongingToMe = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139355);

            /// <summary>
            /// The relation SWObjectData_IUnitElementAttributes_BaseUnitData_Inverse pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:SWObjectData_IUnitElementAttributes_BaseUnitData">OrgUnitProxyData.SWObjectData_IUnitElementAttributes_BaseUnitData</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId SWObjectData_IUnitElementAttributes_BaseUnitData_Inverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(159789);

            /// <summary>
            /// The relation AggregatedElements pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.AggregatingFolder">OrgUnitProxyData.AggregatingFolder</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId AggregatedElements = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139283);

            /// <summary>
            /// The relation InvisibleParts pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:InvisiblePartInverse">OrgUnitProxyData.InvisiblePartInverse</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InvisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73778);

            /// <summary>
            /// The relation Parts pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:PartInverse">OrgUnitProxyData.PartInverse</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73774);

            /// <summary>
            /// The relation VisibleParts pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at source use <see cref="F:VisiblePartInverse">OrgUnitProxyData.VisiblePartInverse</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId VisibleParts = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73776);

            /// <summary>
            /// The relation Children pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.Children">OrgUnitProxyData.Children</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Children = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73729);

            /// <summary>
            /// The relation DerivesTo pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.DerivesTo">OrgUnitProxyData.DerivesTo</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DerivesTo = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73739);

            /// <summary>
            /// The relation IsDerivedFrom pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.IsDerivedFrom">OrgUnitProxyData.IsDerivedFrom</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsDerivedFrom = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73738);

            /// <summary>
            /// The relation IsInstanceOf pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.IsInstanceOf">OrgUnitProxyData.IsInstanceOf</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73736);

            /// <summary>
            /// The relation IsTypeOf pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.IsTypeOf">OrgUnitProxyData.IsTypeOf</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId IsTypeOf = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73737);

            /// <summary>
            /// The relation Parent pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.Parent">OrgUnitProxyData.Parent</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId Parent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73730);

            /// <summary>
            /// The relation TRefParent pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.TRefParent">OrgUnitProxyData.TRefParent</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TRefParent = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73746);

            /// <summary>
            /// The relation TextualReferences pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.TextualReferences">OrgUnitProxyData.TextualReferences</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId TextualReferences = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73745);

            /// <summary>
            /// The relation InverseTarget pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.Target">OrgUnitProxyData.Target</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseTarget = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73756);

            /// <summary>
            /// The relation DisplayNameInverse pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.DisplayName">OrgUnitProxyData.DisplayName</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId DisplayNameInverse = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(139322);

            /// <summary>
            /// The relation InverseComment pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.Comment">OrgUnitProxyData.Comment</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId InverseComment = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73744);

            /// <summary>
            /// The relation References pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.InverseReferences">OrgUnitProxyData.InverseReferences</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId References = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73770);

            /// <summary>
            /// The relation ResourceAllocatorObjects pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.InverseResourceAllocatorObjects">OrgUnitProxyData.InverseResourceAllocatorObjects</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId ResourceAllocatorObjects = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(73782);

            /// <summary>
            /// The relation BrowsingProxy pointing to an instance of type OrgUnitProxyData
            /// To get all instances of <see cref="T:OrgUnitProxyData">OrgUnitProxyData</see> that point to instance at target use <see cref="F:OrgUnitProxyData.BrowsingMaster">OrgUnitProxyData.BrowsingMaster</see>
            /// </summary>
            public static readonly global::Siemens.Automation.ObjectFrame.Meta.RelationId BrowsingProxy = global::Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateRelationId(5251073);
        }
    }
}
