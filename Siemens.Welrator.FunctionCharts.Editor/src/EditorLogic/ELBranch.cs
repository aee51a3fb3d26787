/*
 * ELBranch wraps an alternative or parallel branch domain object and builds one ELSequence for
 * each child sequence at construction. It listens for changes to the domain sequence collection
 * and forwards them to its parent sequence. On dispose it unhooks that handler, then disposes the
 * collection and each child sequence. Inserting a sequence is delegated to the base helper, which
 * appends a new sequence after the existing ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using System.Collections;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.EditorLogic {
  class ELBranch : ELElement, IELBranch {

    private List<IELSequence> m_Sequences;
    private ElementTypes m_ElementType;
    private IDomainObjectCollection m_DomainSequences;

    public override ElementTypes ElementType {
      get {
        return m_ElementType;
      }
    }

    #region IELBranch
    public IList<IELSequence> Sequences { 
      get {
        return m_Sequences;
      } 
    }
    #endregion IELBranch

    public ELBranch(ELSequence bl, IDomainObject domObj, int index, ElementTypes type, IELEditor editor) : base(bl, domObj, index, editor) {
      m_ElementType = type;

      m_Sequences = new List<IELSequence>();

      // The branch type picks which relation to read: ABranch uses the alternative relation and
      // SBranch the parallel one. Any other type throws.
      switch (type) {
        case ElementTypes.ABranch: {
          m_DomainSequences = DomainObject.GetLinkedObjects(DomainObjectIds.AlternativeBranch.Relations.Sequences, DomainCollectionParams.Children);
          break;
        }
        case ElementTypes.SBranch: {
          m_DomainSequences = DomainObject.GetLinkedObjects(DomainObjectIds.ParallelBranch.Relations.Sequences, DomainCollectionParams.Children);
          break;
        }
        default:
          throw new ArgumentException("Invalid branch type in constructor");
      }
      
      if (null == m_DomainSequences) {
        throw new ArgumentException("Branch without sequences found");
      }
      
      foreach(IDomainObject subObj in m_DomainSequences) {
        // Each child sequence gets the parent sequence's chart cast to ELSfc, which is null if the
        // chart is another kind.
        ELSequence elem = new ELSequence(m_ParentSequence.GetChart() as ELSfc, this, subObj, editor);
        m_Sequences.Add(elem);
      }

      m_DomainSequences.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(SequenceCollectionChangedEvent);
    }

    public override void Dispose() {
      // Removing a fresh delegate instance works because delegate equality compares the target and
      // the method.
      m_DomainSequences.CollectionChangedEvent -= new EventHandler<DomainObjectCollectionChangedEventArgs>(SequenceCollectionChangedEvent);

      ((IDisposable)m_DomainSequences).Dispose();

      foreach (ELSequence elem in m_Sequences) {
        elem.Dispose();
      }

      base.Dispose();
    }

    void SequenceCollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e) {
      m_ParentSequence.OnCollectionChanged(e);
    }

    public override bool CanInsertSequence(ClickLocation loc, out InsertRepetition canRepeat) {
      // Always allowed, with vertical repetition, whatever the click location.
      canRepeat = InsertRepetition.Vertical;
      return true;
    }

    #region DoInsertX
    public override bool DoInsertSequence(ClickLocation loc, int repeat) {
      // Example: with 3 existing sequences, repeat 2 on an ABranch creates a transition sequence
      // at index 3 holding transition, step, transition.
      return DoInsertBranchSequence(this, repeat);
    }
    #endregion DoInsertX
  }
}
