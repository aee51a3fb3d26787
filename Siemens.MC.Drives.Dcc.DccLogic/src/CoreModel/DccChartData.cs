namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    using System.CodeDom.Compiler;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Private;
    
    [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    internal static class DccChartData
    {
        public static ICoreObject CreateInstance(ICoreContext context)
        { return GeneratedCodeHelper.CreateInstance(context, TypeId, (ICoreObject)null, (ICreateParams)null); }
        
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
        { return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, (ICreateParams)null); }
        
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        { return GeneratedCodeHelper.CreateInstance(context, TypeId, parent, createParams); }
        
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count)
        { return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, (ICreateParams)null); }
        
        public static ICoreObjectCollection CreateInstances(ICoreContext context, ICoreObject parent, int count, ICreateParams createParams)
        { return GeneratedCodeHelper.CreateInstances(context, TypeId, parent, count, createParams); }
        
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(10686466);
        
        #region out relation declarations
        public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
        
        /// <summary>The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided</summary>
        [System.Obsolete("The relation is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided")]
        public static readonly RelationId Comment = GeneratedCodeHelper.CreateRelationId(73743);
        
        public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
        
        public static readonly RelationId Environment = GeneratedCodeHelper.CreateRelationId(73740);
        
        public static readonly RelationId InverseEntry = GeneratedCodeHelper.CreateRelationId(172546);
        
        public static readonly RelationId InverseInterfaceItems = GeneratedCodeHelper.CreateRelationId(233998);
        
        public static readonly RelationId InverseReferences = GeneratedCodeHelper.CreateRelationId(73771);
        
        public static readonly RelationId InverseResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73783);
        
        public static readonly RelationId InvisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73779);
        
        public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
        
        public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
        
        public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
        
        public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
        
        public static readonly RelationId PartInverse = GeneratedCodeHelper.CreateRelationId(73775);
        
        public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
        
        public static readonly RelationId Target = GeneratedCodeHelper.CreateRelationId(73731);
        
        public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
        
        public static readonly RelationId VisiblePartInverse = GeneratedCodeHelper.CreateRelationId(73777);

        internal static readonly RelationId DccChart2DccChartAdjustment = GeneratedCodeHelper.CreateRelationId(10739971);

        internal static readonly RelationId DccChart2DccChartContainer = GeneratedCodeHelper.CreateRelationId(10735874);

        public static readonly RelationId LinkableObjects = GeneratedCodeHelper.CreateRelationId(5251076);
        
        #endregion
        
        public static class InRelations
        {
            #region in relation declarations
            public static readonly RelationId InterfaceItems = GeneratedCodeHelper.CreateRelationId(233997);
            
            public static readonly RelationId Entry = GeneratedCodeHelper.CreateRelationId(172545);
            
            public static readonly RelationId InvisibleParts = GeneratedCodeHelper.CreateRelationId(73778);
            
            public static readonly RelationId Parts = GeneratedCodeHelper.CreateRelationId(73774);
            
            public static readonly RelationId VisibleParts = GeneratedCodeHelper.CreateRelationId(73776);
            
            public static readonly RelationId Children = GeneratedCodeHelper.CreateRelationId(73729);
            
            public static readonly RelationId DerivesTo = GeneratedCodeHelper.CreateRelationId(73739);
            
            public static readonly RelationId IsDerivedFrom = GeneratedCodeHelper.CreateRelationId(73738);
            
            public static readonly RelationId IsInstanceOf = GeneratedCodeHelper.CreateRelationId(73736);
            
            public static readonly RelationId IsTypeOf = GeneratedCodeHelper.CreateRelationId(73737);
            
            public static readonly RelationId Parent = GeneratedCodeHelper.CreateRelationId(73730);
            
            public static readonly RelationId TRefParent = GeneratedCodeHelper.CreateRelationId(73746);
            
            public static readonly RelationId TextualReferences = GeneratedCodeHelper.CreateRelationId(73745);
            
            public static readonly RelationId InverseTarget = GeneratedCodeHelper.CreateRelationId(73756);
            
            public static readonly RelationId InverseComment = GeneratedCodeHelper.CreateRelationId(73744);
            
            public static readonly RelationId References = GeneratedCodeHelper.CreateRelationId(73770);
            
            public static readonly RelationId ResourceAllocatorObjects = GeneratedCodeHelper.CreateRelationId(73782);

            internal static readonly RelationId DccChartAdjustment2DccChart = GeneratedCodeHelper.CreateRelationId(10735875);

            internal static readonly RelationId DccChartContainer2DccChart = GeneratedCodeHelper.CreateRelationId(10739970);

            public static readonly RelationId ExternalObject = GeneratedCodeHelper.CreateRelationId(5251075);
            
            #endregion
        }
        
        public static readonly string FullName = "Siemens.MC.Drives.Dcc.DccLogic.CoreModel.DccChartData";
    }
}
