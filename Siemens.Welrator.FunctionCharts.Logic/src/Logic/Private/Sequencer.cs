namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.CoreModel;
using CommonObjectIdService = Siemens.Automation.CommonServices.CommonObjectIdService;
#endregion

/// <summary>
/// The purpose of the Sequencer is to provide a complete step sequence.
/// </summary>
internal sealed class Sequencer : DomainObject, IConsistencyMaintainer
{
    #region Internal declarations

    #region IDs
    /// <summary>
    /// These bytes identify the dependent objects of a sequencer for ResolveCommonObjectId. Each
    /// must stay distinct and match the id given to the sequence constructor or to the loupe
    /// aggregation. Otherwise a stored id resolves to a different object or falls through to the
    /// base class.
    /// </summary>
    public const Byte CommonObjectId_Sequence             = 1;
    public const Byte CommonObjectId_StartConditionLoupe  = 2;
    public const Byte CommonObjectId_PreprocessingLoupe   = 3;
    public const Byte CommonObjectId_PostprocessingLoupe  = 4;

    /// <summary>
    /// Text blocks are the only children this class builds itself, and ResolveLinkTarget handles
    /// them differently from other link sources.
    /// </summary>
    private const int TypeId_TextBlock                    = 35;
    private const int RelationId_TextBlocks               = 50502;
    private const int RelationId_StartCondition           = 50503;
    private const int RelationId_Preprocessing            = 50504;
    private const int RelationId_Postprocessing           = 50505;
    #endregion


    #region Attributes

    /// <summary>
    /// The application domain specific execution order of a sequencer within an SFC chart.
    /// The smaller the number the higher is the priority.
    /// </summary>
    [DomainMeta.Implements(50001)]
    private sealed class PriorityAttribute : DomainAttribute
    {
        /// <summary>
        /// The default value of the Priority attribute.
        /// </summary>
        public override object DefaultValue { get { return 1; } }


        /// <summary>
        /// Validates and sets a value for this attribute in the supplied <paramref name="context"/>.
        /// </summary>
        /// <param name="context">The attribute context.</param>
        /// <param name="value">The new value.</param>
        /// <returns>An <see cref="IEsResult"/> instance.</returns>
        public override IEsResult ValidateValue(AttributeContext context, object value)
        {
            // Only the int type is enforced here. The value itself is not range checked, so any
            // int is accepted as a priority.
            return this.SetValue<int>(context, value);
        }


        /// <summary>
        /// Creates a data access for attribute access.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>A data access instance.</returns>
        public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return new CoreAttributeAccess(workingContext, typeof(ICoreExpandoAttributes), "Priority");
        }
    }


    /// <summary>
    /// This holds the name of a sequencer in a specific language.
    /// </summary>
    [DomainMeta.Implements(1)]
    private sealed class NameAttribute : NameAttributeBase
    {
        /// <summary>
        /// This method returns the preset to be used in case the name of the sequencer is not initialized.
        /// </summary>
        /// <param name="context">the attribute context containing the attributes of the sequencer</param>
        /// <returns>the preset name</returns>
        protected override string GetPreset(AttributeContext context)
        {
            // Attention: The preset must neither contain characters that are invalid for identifiers nor contain a leading or lagging whitespace!
            return "Sequencer_1";
        }

        public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) 
        {
            return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Name");
        }
    }


    /// <summary>
    /// This holds the (multilingual) comment of a sequencer.
    /// </summary>
    [DomainMeta.Implements(3)]
    private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
    {
		public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext) 
        {
			return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Comment", DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
		}
    }



    #endregion


    #region Relations

    /// <summary>
    /// A relation to the step sequence which is the container of all steps and transitions.
    /// </summary>
    [DomainMeta.Implements(50501)]
    private sealed class SequenceRelation : DomainRelation
    {
        public override DomainObject GetLinkedObject(DomainObject obj)
        {
            // The field is readonly and set in the constructor, so this link is never null.
            return ((Sequencer)obj).m_Sequence;
        }
    }


    /// <summary>
    /// A relation to the logic diagrams that contain comment G text and graph G text objects.
    /// </summary>
    [DomainMeta.Implements(RelationId_TextBlocks)]
    private sealed class TextBlocksRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return new MicroRelationAccess(MicroModel.SequencerData.Relations.TextBlocks);
        }
    }


    /// <summary>
    /// A relation to the start condition loupe
    /// </summary>
    [DomainMeta.Implements(RelationId_StartCondition)]
    private sealed class StartConditionRelation : Loupe.Aggregation
    {
        /// <summary>
        /// Only the start condition loupe is marked as top; the preprocessing and postprocessing
        /// loupes pass false.
        /// </summary>
        public StartConditionRelation()
            : base(MicroModel.SequencerData.Attributes.StartConditionLoupe, noWriteAccess: true, coidType: CommonObjectId_StartConditionLoupe)
        {
        }
    }


    /// <summary>
    /// The relation to the preprocessing loupe.
    /// </summary>
    [DomainMeta.Implements(RelationId_Preprocessing)]
    private sealed class PreprocessingRelation : Loupe.Aggregation
    {
        public PreprocessingRelation()
            : base(MicroModel.SequencerData.Attributes.PreprocessingLoupe, noWriteAccess: false, coidType: CommonObjectId_PreprocessingLoupe)
        {
        }
    }


    /// <summary>
    /// The relation to the postprocessing loupe.
    /// </summary>
    [DomainMeta.Implements(RelationId_Postprocessing)]
    private sealed class PostprocessingRelation : Loupe.Aggregation
    {
        public PostprocessingRelation()
            : base(MicroModel.SequencerData.Attributes.PostprocessingLoupe, noWriteAccess: false, coidType: CommonObjectId_PostprocessingLoupe)
        {
        }
    }
    #endregion


    #region Builder
    public sealed class Builder : DomainBuilder
    {
        public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId) 
            : base(objectParams, parent, aggregationId, AttributeMode.Init)
        {
        }

        public override IEsResult CreateDomainObject(CreateHookContext hookContext) 
        {
            return InitDomainObject(new Sequencer(), hookContext);
        }



        /// <summary>
        /// This runs after the sequencer has been persisted. Only the start condition loupe gets a
        /// result IO variable, and the cast throws if the relation yields something other than a
        /// Loupe.
        /// </summary>
        protected override IEsResult PostPersist()
        {
            Loupe startConditionsLoupe = (Loupe)this.DomainObject.GetLinkedObject(RelationId_StartCondition);
            return startConditionsLoupe.CreateResultIOVariable();
        }
    }
    #endregion Builder


    #endregion


    /// <summary>
    /// This method initializes a new sequencer.
    /// </summary>
    public Sequencer()
    {
        // create aggregated one-to-one dependent objects
        m_Sequence = new StepSequenceTransient(CommonObjectId_Sequence);

        //--------------------------
        // setup parent-child relations
        //--------------------------
        m_Sequence.ApplyParent(this);
    }


    #region Public members
    #region Accessors

    public StepSequence Sequence { get { return m_Sequence; } }

    public IBrowsable GetStepGroup()
    {
        // A new group object is built on every call, so two calls never return the same instance.
        return new SfcElementGroup(this, "Steps", 57);
    }

    public IBrowsable GetTransitionGroup()
    {
        return new SfcElementGroup(this, "Transitions", 58);
    }
    #endregion
    #endregion


    #region Overrides
    /// <summary>
    /// This method initializes the sequencer with the supplied data that depend on "data". 
    /// The "data" parameter is also supplied to the base class (the base class method must be called first).
    /// </summary>
    /// <param name="implementation">Domain implementation this domain object belongs to</param>
    /// <param name="data">Creation data</param>
    public override void ApplyData(DomainImplementation implementation, object data)
    {
        // The base class must see the data first. The aggregated sequence is then synchronized
        // from the same data so it is initialized together with its parent.
        base.ApplyData(implementation, data);
        DomainFactory.SyncDependentObject(this, m_Sequence, data);
    }

    /// <summary>
    /// Maps the dependent-type bytes declared above to the sequence and the three loupes. Any other
    /// byte is left to the base class.
    /// </summary>
    public override object ResolveCommonObjectId(CommonObjectIdService.Provider.ICommonObjectIdReader reader, byte dependentType)
    {
        switch (dependentType)
        {
            case CommonObjectId_Sequence:
                return this.Sequence;
            case CommonObjectId_StartConditionLoupe:
                return GetLinkedObject(RelationId_StartCondition);
            case CommonObjectId_PreprocessingLoupe:
                return GetLinkedObject(RelationId_Preprocessing);
            case CommonObjectId_PostprocessingLoupe:
                return GetLinkedObject(RelationId_Postprocessing);
            default:
                return base.ResolveCommonObjectId(reader, dependentType);
        }

    }


    /// <summary>
    /// This method resolves targets of references.
    /// </summary>
    /// <param name="linkSource">
    /// The domain object that wants to resolve its online reference targets or that provides
    /// a common object Id for its online reference targets.
    /// </param>
    /// <param name="targetTypeId">The type id of the target.</param>
    /// <returns>The object requested if it was found; otherwise, null.</returns>
    /// <remarks>
    /// This method dispatches a call resolve link targets to the appropriate object in the chart.
    /// </remarks>
    public override DomainObject ResolveLinkTarget(DomainObject linkSource, int targetTypeId)
    {
        switch (targetTypeId)
        {
            // Both these target types resolve to the step sequence, which contains all steps and
            // transitions.
            case 51:
            case 52:
                return Sequence;

            // For -1, every link source except a text block resolves to the sequence. Text blocks
            // break out and are resolved by the base class.
            case -1:
                if(linkSource.DomainType.Id != TypeId_TextBlock)
                    return Sequence;
                break;
        }
        return base.ResolveLinkTarget(linkSource, targetTypeId);
    }


    /// <summary>
    /// This method returns a flag indicating whether deletion of a sequencer is currently
    /// possible or not.
    /// </summary>
    /// <returns>always true, a sequencer cannot prohibit its own delete</returns>
    public override bool IsDeleteEnabled() { return true; }


    /// <summary>
    /// This method handles the deletion of a sequencer.
    /// </summary>
    /// <param name="deleteSet">The delete set document.</param>
    public override IEsResult PrepareDelete(DeleteSet deleteSet)
    {
        // Deletion is delegated to the same handler the chart uses for each of its sequencers, so
        // both paths prepare a sequencer identically. The result is always OK.
        SfcDeleteHandler sterrat = new SfcDeleteHandler(deleteSet);

        sterrat.PrepareSequencer(this.CoreObject);

        return EsResult.OK;
    }


    /// <summary>
    /// This method creates the property container of the sequencer based on the property container of its parent.
    /// </summary>
    /// <returns>The property container, or null if the parent has none.</returns>
    protected override IPropertyContainer CreatePropertyContainer()
    {
        // A sequencer without a parent, or whose parent has no property container, gets no
        // container of its own.
        IPropertyContainer parentContainer = Parent?.PropertyContainer;
        if (parentContainer == null)
            return null;
        return new PropertyContainerSequencer(this, parentContainer);
    }

   
    /// <summary>
    /// Gets the builder of a contained domain object.
    /// Override this method in order to return a builder that knows how to create child objects of this container.
    /// </summary>
    /// <param name="objectParams">The create parameters of the object</param>
    /// <returns>A suitable builder or null, if no builder exists for the supplied parameter.</returns>
    public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
    {
        switch (objectParams.TypeId)
        {
            // Text blocks are aggregated under the text block relation; all other types go to the
            // base class.
            case TypeId_TextBlock:
                return new TextBlock.Builder(objectParams, this, RelationId_TextBlocks);
        }
        return base.GetChildBuilder(objectParams);
    }


    #region Coordinator Handling
    /// <summary>
    /// This method provides related browsables (strongs and weaks) independently of the
    /// fact of how they are composed of chained relations between objects.
    /// The implementations must modify the Browsable's filter to support the named
    /// <paramref name="relationNames"/> and <paramref name="filter"/>.
    /// They must deploy the preloadAttributes to the enumerated browsables and apply the sorting.
    /// </summary>
    /// <param name="relationNames">Names of the relations to the required chart objects.</param>
    /// <param name="filter">The filter that is applied to the relations.</param>
    /// <param name="sorter">The metric that is applied to the relations (this is needed for orders).</param>
    /// <param name="preloadAttributes">The names of the attributes to preload in the main browsable.</param>
    /// <param name="collectionBehavior">Defines how the browsables will behave after they have received a response.</param>
    /// <returns>A browsable that can be used as a base for checking out multiple objects.</returns>
    protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
    {
        // Only the first relation name is examined, so an empty array throws. In the three cases
        // handled here, filter, sorter and preload attributes are not applied.
        string relationName = relationNames[0];
        switch(relationName)
        {
            case "LogicalPathParent":
                return BrowsableHelper.MakeCollection((IBrowsable)GetRepresentative(), collectionBehavior);
            case "Groups":
                return new BrowsableCollection
                {
                    GetStepGroup(),
                    GetTransitionGroup()
                };
            case "Loupes":
                // The loupes are always returned in the fixed order start condition,
                // preprocessing, postprocessing.
                return new BrowsableCollection {
                    (IBrowsable)GetLinkedObject(RelationId_StartCondition),
                    (IBrowsable)GetLinkedObject(RelationId_Preprocessing),
                    (IBrowsable)GetLinkedObject(RelationId_Postprocessing)
                };
        }
        return base.GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
    }
    #endregion

    #region BoostIntegration

    #region low level copy support
    /// <summary>
    /// This method is invoked when the sequencer was cloned. It allows the object to copy
    /// additional attribute values from the original object to the clone.
    /// </summary>
    /// <param name="sourceObject">The original object.</param>
    /// <param name="copyContext">The context of the clone operation.</param>
    public override void OnCopy(ICoreObject sourceObject, ICopyContext copyContext)
    {
        // Base attributes are copied before the loupe and text block handling below.
        base.OnCopy(sourceObject, copyContext);
        // This is null when the custom handle object is not a DomainCopyContext, and the null is
        // passed on unchanged.
        var domainCopyContext = copyContext.CustomHandleObject as DomainCopyContext;
        using (var originalLoupes = sourceObject.GetLinkedObjects(CoreModel.SequencerData.Loupes, GetLinkedObjectsFlags.KeepCoordinatorsAlive))
        using (var clonedLoupes = CoreObject.GetLinkedObjects(CoreModel.SequencerData.Loupes, GetLinkedObjectsFlags.KeepCoordinatorsAlive))
        {
            // Loupes are paired by index over the clone's count, so the original must have at
            // least as many loupes in the same order, or indexing fails. Both collections are
            // disposed when done.
            for (int i = 0; i < ((ICollection)clonedLoupes).Count; i++)
                Loupe.OnCopy(originalLoupes[i], clonedLoupes[i], domainCopyContext);
        }

        // Text blocks are copied here only when the copy crosses persistence boundaries.
        if (copyContext.OperationScope == Scope.CrossPersistence)
            TextBlock.OnCopyCrossPersistence(sourceObject, this.CoreObject, MicroModel.SequencerData.Relations.TextBlocks, domainCopyContext);
    }
    #endregion
    #endregion


    #endregion

    #region IConsistencyMaintainer implementation
    /// <summary>
    /// Only the Create flag is passed on to the sequence, with no involved objects. Without Create
    /// in the triggers, the sequence receives an empty trigger set.
    /// </summary>
    void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects)
    {
        ((IConsistencyMaintainer)(this.Sequence)).MaintainConsistency(triggers & MaintenanceTriggers.Create, null);
    }
    #endregion

    #region Private members
    #region Fields

    //------------------------
    // child object references
    //------------------------
    private readonly StepSequenceTransient m_Sequence;
    #endregion
    #endregion
}
}
