/*
 * Wraps a sequence domain object as a doubly linked chain of editor elements built from the
 * sequence's element collection. LoadSequence maps each domain object type to a wrapper, links
 * Prev and Next, and keeps the head in m_First. Every change to the collection disposes and
 * rebuilds the whole chain, then raises the sequence's own CollectionChanged event for IELSequence
 * subscribers. SendCommand packs an insertion request with the click location and a repeat count
 * and sends it to the chart through the editor's command processor.
 */
using System;

using Siemens.Automation.Basics.ErrorHandling;
using Siemens.Automation.CommonServices.ClipboardService;

using Siemens.Welrator.ES.Interfaces;

using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.Basics.Util;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;


namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    class ELSequence : EL, IELSequence
    {
        /// <summary>
        /// Command ids that callers pass to SendCommand as commandId.
        /// </summary>
        public const string CmdInsertSequence = "FunctionCharts.CmdInsertSequence";
        public const string CmdInsertAlternative = "FunctionCharts.CmdInsertAlternative";
        public const string CmdInsertSimultaneous = "FunctionCharts.CmdInsertSimultaneous";
        public const string CmdInsertJump = "FunctionCharts.CmdInsertJump";
        public const string CmdInsertLoop = "FunctionCharts.CmdInsertLoop";
        public const string CmdInsertText = "FunctionCharts.CmdInsertText";

        /// <summary>
        /// Argument keys under which SendCommand stores the click location and repeat count;
        /// receivers read the values with the same keys.
        /// </summary>
        public const string ClickLocationAttribute = "ClickLocation";
        public const string RepeatAttribute = "Repeat";
 
        #region Member

        /// <summary>
        /// Backing event that subscribers can reach only through the explicit
        /// IELSequence.CollectionChangedEvent.
        /// </summary>
        private event EventHandler<CollectionChangedEventArgs> CollectionChanged;
        private ELSfc m_Sfc = null;
        /// <summary>
        /// Null for the top-level sequence that ELSequencer builds; a loop body gets its ELLoop
        /// here.
        /// </summary>
        private ELElement m_Parent = null;
        /// <summary>
        /// Head of the element chain; LoadSequence disposes it and replaces it on every reload.
        /// </summary>
        private ELElement m_First = null;
        private IDomainObject m_DomainObject = null;
        private IDomainObjectCollection m_Elements = null;
        
        #endregion

        #region Properties

        event EventHandler<CollectionChangedEventArgs> IELSequence.CollectionChangedEvent
        {
            add { CollectionChanged += value; }
            remove { CollectionChanged -= value; }
        }

        /// <summary>
        /// Get the first element of the sequence, null if element does not exist.
        /// </summary>
        public ELElement First
        {
            get
            {
                return m_First;
            }
            // The setter swaps the head without disposing the old one or changing any Prev/Next
            // links.
            set
            {
                m_First = value;
            }
        }

        /// <summary>
        /// Get the first element of the sequence, null if element does not exist.
        /// </summary>
        IELElement IELSequence.First
        {
            get
            {
                return m_First;
            }
        }

        /// <summary>
        /// Get the parent element of the sequence, null if no parent is available.
        /// </summary>
        internal ELElement Parent
        {
            get
            {
                return m_Parent;
            }
        }

        /// <summary>
        /// Get the DomainObject of the sequence
        /// </summary>
        public IDomainObject DomainObject
        {
            get
            {
                return m_DomainObject;
            }
        }

        public override string Name
        {
            get { return DomainObject.Name; }
        }

        public override string TestName
        {
            get { return "msaa name not defined"; }
        }

        public override string TestValue
        {
            get { return "msaa value not defined"; }
        }

        public override bool IsDeleted
        {
            get { return m_DomainObject.IsDeleted; }
        }
	
        #endregion

        #region Methods

        public ELSequence(ELSfc sfc, ELElement parent, IDomainObject sequence, IELEditor editor)
            : 
            base(sequence, editor)
        {
            m_Sfc = sfc;
            m_Parent = parent;
            m_DomainObject = sequence;

            // The as-cast yields null when the domain object offers no property container service.
            SetPropertyContainer(DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer);

            // get collection of all elements contained within the sequence
            m_Elements = m_DomainObject.GetLinkedObjects(DomainObjectIds.Sequence.Relations.Elements, DomainCollectionKind.IncludingDeleted);

            // With a null collection the sequence stays empty and never subscribes, so it never
            // reloads; Dispose checks m_Elements for null for this case.
            if (m_Elements == null)
            {
                // do not throw here, because ScaPaSes might not return element collections
                return;
            }

            // The subscription is made before the first load, so a change arriving later always
            // triggers a full reload.
            m_Elements.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(CollectionChangedEvent);

            LoadSequence();
        }

        /// <summary>
        /// Dispose the sequence and all the elements contained within the sequence
        /// </summary>
        public override void Dispose()
        {
            if (m_Elements != null)
            {
                //Unregister collection changed event
                m_Elements.CollectionChangedEvent -= CollectionChangedEvent;

                m_Elements.Dispose();
                m_Elements = null;
            }

            if (m_First != null)
            {
                // As in LoadSequence, only the head element held in m_First is disposed here.
                m_First.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Collection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // The event arguments are passed on, but OnCollectionChanged does not read them; any
            // change, whatever its hints, reloads the whole chain.
            OnCollectionChanged(e);
        }


        /// <summary>
        /// Loads the elements into the sequence
        /// </summary>
        private void LoadSequence()
        {
            ELElement element = null;
            ELElement prevElement = null;
            StepType stepType;
            // Counts positions in m_Elements, including objects that get no wrapper, so a
            // wrapper's index is its position in the domain collection.
            int index = 0;
            
            if (m_First != null)
            {
                // Old wrappers are disposed before new ones are created, and m_First is reset so
                // an empty collection leaves the sequence with no head.
                m_First.Dispose();
            }

            m_First = null;

            foreach (IDomainObject obj in m_Elements)
            {
                switch (obj.GetObjectType().Id)
                {
                    case DomainObjectIds.Step.Type:
                        // Step can be: 
                        //  - normal step
                        //  - start/end step
                        if (obj.Name == "Start")
                        {
                            stepType = StepType.StartStep;
                        }
                        else if (obj.Name == "End")
                        {
                            stepType = StepType.EndStep;
                        }
                        else
                        {
                            stepType = StepType.NormalStep;
                        }
                        element = new ELStep(this, obj, index, stepType, m_Editor);
                        break;
                    case DomainObjectIds.Transition.Type:
                        element = new ELTransition(this, obj, index, m_Editor);
                        break;
                    case DomainObjectIds.JumpBranch.Type:
                        element = new ELJump(this, obj, index, m_Editor);
                        break;
                    case DomainObjectIds.Loop.Type:
                        element = new ELLoop(m_Sfc, this, obj, index, m_Editor);
                        break;
                    case DomainObjectIds.AlternativeBranch.Type:
                        element = new ELBranch(this, obj, index, ElementTypes.ABranch, m_Editor);
                        break;
                    case DomainObjectIds.ParallelBranch.Type:
                        element = new ELBranch(this, obj, index, ElementTypes.SBranch, m_Editor);
                        break;
                    // Unknown types get no wrapper but still advance the index. Example: for
                    // elements [Step, X, Transition], the wrappers get indexes 0 and 2, and the
                    // step links directly to the transition.
                    default:
                        index++;
                        continue;
                }

                // The first wrapper becomes the head with no Prev; each later one is linked both
                // ways to the one before. The last wrapper's Next is not set here.
                if (m_First == null)
                {
                    m_First = element;
                }
                else
                {
                    element.Prev = prevElement;
                    prevElement.Next = element;
                }

                prevElement = element;
                index++;
            }
        }

        /// <summary>
        /// collection changed
        /// </summary>
        /// <param name="e"></param>
        public void OnCollectionChanged(DomainObjectCollectionChangedEventArgs e)
        {
            // The reload runs before subscribers are notified, so handlers already see the new
            // chain through First; the event arguments carry no details of the change.
            LoadSequence();
            if (CollectionChanged != null)
            {
                CollectionChangedEventArgs ea = new CollectionChangedEventArgs();
                CollectionChanged(this, ea);
            }
        }

        public override object GetSelectionObject()
        {
            return m_DomainObject;
        }
        
        public override IEL GetChart()
        {
            return m_Sfc;
        }

        internal override IClipboardTarget GetClipboardTarget()
        {
            // A sequence offers no clipboard or paste target of its own.
            return null;
        }

        internal override object GetPasteTarget()
        {
            return null;
        }
        
        internal void SendCommand(string commandId, ELElement elem, ClickLocation loc, int repeat)
        {
            // The element becomes the command's only command object, and the command is addressed
            // to the chart rather than to this sequence.
            ICommand command = m_Editor.CommandProcessor.CreateCommand(commandId, (int)CommandReceiverFlags.LogicLayer, (int)CommandReceiverFlags.ModelLayer);
            command.CommandObjects.Add(elem);
            command.Arguments.Add(ClickLocationAttribute, loc);
            command.Arguments.Add(RepeatAttribute, repeat);

            command.CommandTarget = m_Sfc;
            m_Editor.CommandProcessor.SendCommand(command);
        }
        
        #endregion
    }
}
