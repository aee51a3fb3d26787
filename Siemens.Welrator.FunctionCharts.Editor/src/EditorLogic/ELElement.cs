using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.CommonServices.ClipboardService;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.EditorLogic {
  /// <summary>
  /// Base class of chart elements. Elements form a doubly linked list inside their parent sequence.
  /// Index is the element's position below its domain parent and is the anchor for insertions after
  /// it.
  /// </summary>
  abstract class ELElement : EL, IELElement {

    #region fields
    protected ELElement m_Prev;
    protected ELElement m_Next;
    protected ELSequence m_ParentSequence;
    private int m_Index;
    #endregion fields

    #region access
    public IDomainObject DomainObject {
      get {
        return m_Object as IDomainObject;
      }
    }

    public ELElement Prev {
      get {
        return m_Prev;
      }
      set {
        m_Prev = value;
      }
    }

    public ELElement Next {
      get {
        return m_Next;
      }
      set {
        m_Next = value;
      }
    }

    public int Index {
      get {
        return m_Index;
      }
    }
    #endregion access

    /// <summary>
    /// The property container must be set before GetPropertyAdapters runs, because that method
    /// returns null while PropertyContainer is null.
    /// </summary>
    internal ELElement(ELSequence el, IDomainObject domObj, int index, IELEditor editor ) : base(domObj, editor) {
      m_Prev = null;
      m_Next = null;
      m_ParentSequence = el;
      m_Index = index;

      // set the PropertyContainer
      SetPropertyContainer(((IServiceProvider)DomainObject).GetService(typeof(IPropertyContainer)) as IPropertyContainer);

      //Get the Supported PropertyGrid Adaptors for this ELElement 
      SetPropertyAdapters(GetPropertyAdapters());
    }

    #region IDispose
    /// <summary>
    /// Disposal runs forward along Next, so disposing an element also disposes every element after
    /// it. Recursion depth equals the length of the remaining chain.
    /// </summary>
    public override void Dispose() {
      if (null != m_Next) {
        m_Next.Dispose();
      }
      base.Dispose();
    }
    #endregion IDisposable

    #region IELElement
    IELElement IELElement.Prev {
      get {
        return m_Prev;
      }
    }

    IELElement IELElement.Next {
      get {
        return m_Next;
      }
    }

    /// <summary>
    /// ElementType of element. This property is read only and may be
    /// accessed by external code via the IELElement interface.
    /// </summary>
    public virtual ElementTypes ElementType {
      get {
        return ElementTypes.None;
      }
    }

    /// <summary>
    /// Always reported as consistent, whatever the domain object holds.
    /// </summary>
    public SfcStateGlobals.State State {
      get {
        return SfcStateGlobals.State.Idle;
      }
    }

    /// <summary>
    /// Name of element. This property is read only and may be
    /// accessed by external code via the IELElement interface.
    /// </summary>
    public override string Name {
      get {
        return DomainObject.Name;
      }
    }

    public override string TestName {
      get {
        return "msaa name not defined";
      }
    }

    public override string TestValue {
      get {
        return "msaa value not defined";
      }
    }
    #endregion IELElement

    #region insert support
    public virtual bool CanEditName() {
      return true;
    }

    public virtual string GetHeaderText() {
      return "";
    }

    /// <summary>
    /// By default nothing may be inserted and canRepeat is None. Subclasses override the cases
    /// they support.
    /// </summary>
    public virtual bool CanInsertSequence( ClickLocation loc, out InsertRepetition canRepeat ) {
      canRepeat = InsertRepetition.None;
      return false;
    }

    public virtual bool CanInsertAlternative( ClickLocation loc, out InsertRepetition canRepeat ) {
      canRepeat = InsertRepetition.None;
      return false;
    }

    public virtual bool CanInsertSimultaneous( ClickLocation loc, out InsertRepetition canRepeat ) {
      canRepeat = InsertRepetition.None;
      return false;
    }

    public virtual bool CanInsertLoop( ClickLocation loc, out InsertRepetition canRepeat ) {
      canRepeat = InsertRepetition.None;
      return false;
    }

    public virtual bool CanInsertJump( ClickLocation loc, out InsertRepetition canRepeat ) {
      canRepeat = InsertRepetition.None;
      return false;
    }

    public void InsertSequence( ClickLocation loc, int repeat ) {
      // defer insert because this will change selection, and selection change
      // is not possible while triggered from within mouse handling methods 
      // (e.g. MouseUp)
      m_ParentSequence.SendCommand("FunctionCharts.CmdInsertSequence", this, loc, repeat);
    }

    public virtual void InsertAlternative( ClickLocation loc, int repeat ) {
      m_ParentSequence.SendCommand("FunctionCharts.CmdInsertAlternative", this, loc, repeat);
    }

    public virtual void InsertSimultaneous( ClickLocation loc, int repeat ) {
      m_ParentSequence.SendCommand("FunctionCharts.CmdInsertSimultaneous", this, loc, repeat);
    }

    public virtual void InsertLoop( ClickLocation loc, int repeat ) {
      m_ParentSequence.SendCommand("FunctionCharts.CmdInsertLoop", this, loc, repeat);
    }

    public virtual void InsertJump( ClickLocation loc, int repeat ) {
      m_ParentSequence.SendCommand("FunctionCharts.CmdInsertJump", this, loc, repeat);
    }

    public virtual bool DoInsertSequence( ClickLocation loc, int repeat ) {
      return false;
    }

    public delegate bool DoInsert( ClickLocation loc, int repeat );

    /// <summary>
    /// Appends a new sequence to the branch, at index Sequences.Count. An alternative branch
    /// sequence starts and ends with a transition, separated by steps; a simultaneous one starts
    /// and ends with a step. Example for an alternative with repeat 3: T S T S T. A repeat of 1 or
    /// less gives a single element.
    /// </summary>
    protected bool DoInsertBranchSequence(ELBranch branch, int repeat) {
      IDomainObject newObj;
      List<ObjectParams> objParams = new List<ObjectParams>();

      int type, separatorType;
      switch (branch.ElementType) {
        case ElementTypes.ABranch: {
            type = DomainObjectIds.Transition.Type;
            separatorType = DomainObjectIds.Step.Type;
            break;
          }
        case ElementTypes.SBranch: {
            type = DomainObjectIds.Step.Type;
            separatorType = DomainObjectIds.Transition.Type;
            break;
          }
        default: {
            return false;
          }
      }

      objParams.Add(new ObjectParams(type));
      for (int i = 1; i < repeat; ++i) {
        objParams.Add(new ObjectParams(separatorType));
        objParams.Add(new ObjectParams(type));
      }

      // The sequence object is created first, because its children can only be created below an
      // existing object.
      newObj = CreateObject(branch.DomainObject, branch.Sequences.Count, type == DomainObjectIds.Transition.Type ? DomainObjectIds.TransitionSequence.Type : DomainObjectIds.StepSequence.Type);
      if (null == newObj) {
        return false;
      }
      return newObj.CreateChildren(objParams).IsOK;
    }

    /// <summary>
    /// Inserts a new sequence at index 0 of the branch that contains elem's parent sequence.
    /// Returns false when elem does not sit inside a branch sequence.
    /// </summary>
    protected bool DoInsertBranchSequence(ELElement elem, int repeat, bool left) {
      IDomainObject newObj;
      List<ObjectParams> objParams;

      int type, separatorType;
      ELBranch branch;

      ELSequence parent = elem.m_ParentSequence;
      if (null == parent) {
        return false;
      }
      branch = parent.Parent as ELBranch;
      if (null == branch) {
        return false;
      }
      objParams = new List<ObjectParams>();

      switch (branch.ElementType) {
        case ElementTypes.ABranch: {
            type = DomainObjectIds.Transition.Type;
            separatorType = DomainObjectIds.Step.Type;
            break;
          }
        case ElementTypes.SBranch: {
            type = DomainObjectIds.Step.Type;
            separatorType = DomainObjectIds.Transition.Type;
            break;
          }
        default: {
            return false;
          }
      }

      objParams.Add(new ObjectParams(type));
      for (int i = 1; i < repeat; ++i) {
        objParams.Add(new ObjectParams(separatorType));
        objParams.Add(new ObjectParams(type));
      }

      newObj = CreateObject(branch.DomainObject, 0, type == DomainObjectIds.Transition.Type ? DomainObjectIds.TransitionSequence.Type : DomainObjectIds.StepSequence.Type);
      if (null == newObj) {
        return false;
      }
      return newObj.CreateChildren(objParams).IsOK;
    }

    public virtual bool DoInsertAlternative( ClickLocation loc, int repeat ) {
      return false;
    }

    public virtual bool DoInsertSimultaneous( ClickLocation loc, int repeat ) {
      return false;
    }

    public virtual bool DoInsertLoop( ClickLocation loc, int repeat ) {
      return false;
    }

    public virtual bool DoInsertJump( ClickLocation loc, int repeat ) {
      return false;
    }

    //  This function must be overridden for every sequence element. It is called
    //  if a sequence shall be inserted into this sequence (any sequence that contains
    //  this element. All necessary data for the operation is passed on in the
    //  parameters, and it is evaluated by the derived classes. 
    protected bool DoInsertSequence( ELElement prev, ELElement next, int repeat ) {
      // This calculation does not need any context informations about the EL 
      // (beside checking the context e.g. checking knots)

      if ( null == prev && null == next ) {
        // At least one neighbour is needed to find the domain parent and the insert position.
        return false; // insertion not possible
      }

      int insertIndex;
      IDomainObject parent;
      List<ObjectParams> objParams;

      // Sequence will be inserted directly after this element (therefore the 
      // position is stored). Transition is not created but placed on the 
      // domain. At EL level the case insertion before a step is handled 
      // equally.
      //
      // Invariant: we need a transition between both steps (steps may only
      // be adjacent because of history steps)
      if (null == prev) {
        if ( next is ELStep && (next as ELStep).StepType == StepType.StartStep) {
          return false; // insertion before a history step -- not allowed 
        }
        parent = next.DomainObject.GetParent();
        // Pre-increment makes the first new child land at index 0.
        insertIndex = -1; // insert next item before the next item 
      } else {
        if ( prev is ELStep && (prev as ELStep).StepType == StepType.EndStep) {
          return false; // insertion after a final step -- not allowed 
        }
        parent = prev.DomainObject.GetParent();
        // New children go directly after prev, starting at prev.Index + 1.
        insertIndex = prev.Index;
      }

      objParams = new List<ObjectParams>();

      // Steps are represented by branch sequences of length 0 and in the representation
      // the steps are not displayed, therefore those positions are missing that would be
      // between steps sequences. In the domain representation steps are placed between 
      // sequences
      if ( ( null != prev && prev.ElementType == ElementTypes.Transition ) ||
           ( null != next && next.ElementType == ElementTypes.Step ) ) {
        // A branch before the gap, or a static element after it, needs a leading step, because
        // steps between sequences are not shown in the view.
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) { Index = ++insertIndex } );
      }

      objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) { Index = ++insertIndex } );
      // Each extra repetition adds a step and a transition, so transitions and steps keep
      // alternating.
      for (int k = 1; k < repeat; ++k) {
        // if repeated insert transition and step
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) { Index = ++insertIndex } );
        objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) { Index = ++insertIndex } );
      }

      // if prev is not a step or next is not a step we have to add a sequnece element
      // for reprsenting step in the view (steps of sequence lenght 0). In the domain
      // the step is placed between a transition, therefore the missing step has to be inserted
      if ( ( null != prev && prev.ElementType != ElementTypes.Transition) ||
           ( null != next && next.ElementType != ElementTypes.Step ) ) {
        // Both this condition and the leading-step condition can hold, giving a step on each side.
        // Example: prev.Index 4, prev not a transition, next not a step, repeat 2 gives T@5,
        // S@6, T@7, S@8.
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) { Index = ++insertIndex } );
      }

      // insert domain object hierarchy
      if (!parent.CreateChildren( objParams ).IsOK) {
        return false; // insertion failed
      }
      return true;
    }

    protected bool DoInsertAlternative( ELElement prev, ELElement next, int repeat ) {
      int insertIndex;
      IDomainObject parent;
      List<ObjectParams> objParams;

      // insertion is only possible inside an existing alt sequence
      // therefore at leas prev or next must be given
      if ( null == prev || null == next ) {
        // Reached when either neighbour is missing. Both are required here.
        return false;
      }
      
      // insertion at begin ond end of sequence have to be considered
      // at insertion at begin next is the first step, at insertion at end
      // prev is the last step. In this case prev and next will be siblings
      // (due to the invariant prev and next are not siblings when prev is 
      // a step FB).
      if ( prev.ElementType != ElementTypes.Step ) {
        // The alternative is only placed after a step.
        return false;
      }

      // set parent of newly inserted alt sequence and initialize insert index
      parent = prev.DomainObject.GetParent();
      insertIndex = prev.Index;

      IDomainObject altSeqObj;

      // insert alternative and the step following it
      ObjectParams altBlock = new ObjectParams( DomainObjectIds.AlternativeBranch.Type ) { Index = ++insertIndex };
      ObjectParams stepBlock = new ObjectParams( DomainObjectIds.Step.Type) { Index = ++insertIndex };
 
      // The ALT and its following step are created in one call. altBlock.CreatedObject is read
      // afterwards to reach the new ALT.
      if ( !parent.CreateChildren( new ObjectParams[ ] { altBlock, stepBlock } ).IsOK ) {
        return false;
      }

      // got alternative element
      altSeqObj = altBlock.CreatedObject;

      // create sequence for elements between transition and join
      objParams = new List<ObjectParams>();
      // Each of the two branches holds T (S T) repeated. Example for repeat 2: T S T.
      objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) );
      for ( int k = 1; k < repeat; ++k ) {
        // if repeated insert step and transition
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) );
        objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) );
      }

      // insert sequence object struct into two (new) alt branches
      parent = CreateObject(altSeqObj, 0, DomainObjectIds.TransitionSequence.Type);
      if (null == parent) {
        return false;
      }
      if (!parent.CreateChildren(objParams).IsOK) {
        return false;
      }
      parent = CreateObject(altSeqObj, 1, DomainObjectIds.TransitionSequence.Type);
      if (null == parent) {
        return false;
      }
      if (!parent.CreateChildren(objParams).IsOK) {
        return false;
      }
      return true;
    }

    protected bool DoInsertSimultaneous( ELElement prev, ELElement next, int repeat ) {
      int insertIndex;
      IDomainObject parent;
      List<ObjectParams> objParams;

      // insertion is only possible inside an existing parallel
      // therefore at leas prev or next must be given
      if ( null == prev || null == next ) {
        return false;
      }
      
      // insertion at begin ond end of sequence have to be considered
      // at insertion at begin next is the first step, at insertion at end
      // prev is the last step. In this case prev and next will be siblings
      // (due to the invariant prev and next are not siblings when prev is 
      // a step FB).
      if ( prev.ElementType != ElementTypes.Transition ) {
        // The parallel is only placed after a transition.
        return false;
      }

      // set parent of newly inserted simultaneous chain and initialize insert index
      parent = prev.DomainObject.GetParent();
      insertIndex = prev.Index;

      IDomainObject simSeqObj;

      // insert parallel and the transition following it
      ObjectParams simBlock = new ObjectParams( DomainObjectIds.ParallelBranch.Type ) { Index = ++insertIndex };
      ObjectParams transBlock = new ObjectParams( DomainObjectIds.Transition.Type) { Index = ++insertIndex };
 
      if ( !parent.CreateChildren( new ObjectParams[ ] { simBlock, transBlock } ).IsOK ) {
        return false;
      }

      // got parallel element
      simSeqObj = simBlock.CreatedObject;

      // create sequence for elements between transition and join
      objParams = new List<ObjectParams>();
      // Each simultaneous branch holds S (T S) repeated, the reverse of the alternative layout.
      // Example for repeat 2: S T S.
      objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) );
      for ( int k = 1; k < repeat; ++k ) {
        // if repeated insert transition and step
        objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) );
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) );
      }

      // insert sequence object struct into two (new) simultaneous branches
      parent = CreateObject(simSeqObj, 0, DomainObjectIds.StepSequence.Type);
      if (null == parent) {
        return false;
      }
      if (!parent.CreateChildren(objParams).IsOK) {
        return false;
      }
      parent = CreateObject(simSeqObj, 1, DomainObjectIds.StepSequence.Type);
      if (null == parent) {
        return false;
      }
      if (!parent.CreateChildren(objParams).IsOK) {
        return false;
      }
      return true;
    }

    protected bool DoInsertLoop( ELElement prev, ELElement next, int repeat ) {
      if ( null == prev || null == next ) {
        return false;
      }
      
      ELTransition trans;
      IDomainObject parent;
      int insertIndex;
      List<ObjectParams> objParams = new List<ObjectParams>();

      // When prev is not a transition, a transition is added before the loop and a step after the
      // closing transition. Example with a step at index 3: T@4, LOOP@5, T@6, S@7. After a
      // transition at 3: LOOP@4, T@5.
      trans = prev as ELTransition;
      insertIndex = prev.Index;
      parent = prev.DomainObject.GetParent();

      // add additional element (transition) to get correct form:
      // transition is needed to separate loop jump from loop sequence
      // join element will be inserted after transition element 
      // (with index +1)
      if ( null == trans ) {
        objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) { Index = ++insertIndex } );
      }


      // create "loop" element, place it after transition element
      ObjectParams loopObj = new ObjectParams( DomainObjectIds.Loop.Type ) { Index = ++insertIndex };
      
      // add objects (transition and loop element) into parent sequence
      objParams.Add( loopObj );

      // insert additional transition element -- it is separation part for loop
      objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) { Index = ++insertIndex } );
      if ( null == trans ) {
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) { Index = ++insertIndex } );
      }

      // create domain elements on parsent element (all at once)
      if ( !parent.CreateChildren( objParams ).IsOK ) {
        return false;
      }

      // got loop element
      if (!((IEsResult)loopObj.CreatedObject.CreateChild(new ObjectParams(DomainObjectIds.Transition.Type))).IsOK) {
        return false;
      }

      // get loop sequence and insert additional sequence object
      IDomainObject loopSeq = loopObj.CreatedObject.GetLinkedObject(DomainObjectIds.Loop.Relations.Sequence);
      // The list already passed to the parent creation is cleared and reused for the loop
      // sequence.
      objParams.Clear();
      objParams.Add(new ObjectParams(DomainObjectIds.Step.Type));
      objParams.Add(new ObjectParams(DomainObjectIds.Transition.Type));
      objParams.Add(new ObjectParams(DomainObjectIds.Step.Type));

      // insert domain object hierarchy
      if (!loopSeq.CreateChildren(objParams).IsOK) {
        return false; // insertion failed
      }

      return true;
    }

    protected bool DoInsertJump( ELElement prev, ELElement next, int repeat ) {
      if ( null == prev || null == next ) {
        return false;
      }

      ELTransition trans;
      IDomainObject parent;
      int insertIndex;
      List<ObjectParams> objParams = new List<ObjectParams>();

      // Same surrounding layout as DoInsertLoop, with a JUMP in place of the LOOP.
      trans = prev as ELTransition;
      insertIndex = prev.Index;
      parent = prev.DomainObject.GetParent();

      // add additional element (transition) to get correct form:
      // transition is needed to separate loop jump from loop sequence
      // join element will be inserted after transition element 
      // (with index +1)
      if ( null == trans ) {
        objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) { Index = ++insertIndex } );
      }

      // create "jump" element, place it after transition element
      ObjectParams jumpObj = new ObjectParams( DomainObjectIds.JumpBranch.Type ) { Index = ++insertIndex };
      
      // add objects (transition and jump element) into parent sequence
      objParams.Add( jumpObj );
      
      // insert additional transition element -- it is separation part for jump
      objParams.Add( new ObjectParams( DomainObjectIds.Transition.Type ) { Index = ++insertIndex } );
      if ( null == trans ) {
        objParams.Add( new ObjectParams( DomainObjectIds.Step.Type ) { Index = ++insertIndex } );
      }

      // create domain elements on parsent element (all at once)
      if ( !parent.CreateChildren( objParams ).IsOK ) {
        return false;
      }

      IDomainObject jumpObjCreated;

      jumpObjCreated = jumpObj.CreatedObject;
      // One JOIN with one TRANSITION child is added per repetition. Example for repeat 2: two
      // joins, each with one transition. A repeat of 0 or less leaves the jump without joins.
      for (int k = 0; k < repeat; ++k) {
        // create join element with its transition
        ObjectParams objParm = new ObjectParams( DomainObjectIds.Jump.Type );
        if (!((IEsResult)jumpObjCreated.CreateChild(objParm)).IsOK) {
          return false;
        }
        if (!((IEsResult)objParm.CreatedObject.CreateChild(new ObjectParams(DomainObjectIds.Transition.Type))).IsOK) {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Helper method to create a new domain object of the given type at the
    /// given position below the parent.
    /// </summary>
    /// <param name="parent">parent node (where to create new object)</param>
    /// <param name="index">position of the new object</param>
    /// <param name="type">type id of the new object</param>
    /// <returns>created object (null if something went wrong)</returns>
    private IDomainObject CreateObject(IDomainObject parent, int index, int type) {
      // Returns null instead of a failed result, so callers only need a null check.
      ObjectParams par = new ObjectParams();
      par.TypeId = type;
      par.Index = index;

      ICreationResult res = parent.CreateChild(par);
      if (!((IEsResult)res).IsOK) {
        return null;
      }
      return res.Object;
    }
    #endregion insert support

    /// <summary>
    /// Selection hands out the domain object, not this editor element.
    /// </summary>
    public override object GetSelectionObject() {
      return DomainObject;
    }

    public override bool IsDeleted {
      get {
        return DomainObject.IsDeleted;
      }
    }

    public override IEL GetChart() {
      return m_ParentSequence.GetChart();
    }
  
    #region paste support
    internal override IClipboardTarget GetClipboardTarget() {
      return null;
    }

    internal override object GetPasteTarget() {
      return null;
    }
     #endregion paste support

    #region property support
    /// <summary>
    /// Helper function which return the relevant PropertyAdapters for the element.
    /// </summary>
    /// <returns>List of PropertyAdapter</returns>
    private IDictionary<string, IPropertyAdapter> GetPropertyAdapters() {
      // Check if a PhysicalPropertyContainer exisits
      if (null == PropertyContainer) {
        return null;
      }

      IDictionary<string, IPropertyAdapter> propertyAdapters = new Dictionary<string, IPropertyAdapter>();
      propertyAdapters.Add("FunctionCharts.Name", PropertyContainer["FunctionCharts.Name"]);
      return propertyAdapters;
    }
    #endregion property support
  }
}
