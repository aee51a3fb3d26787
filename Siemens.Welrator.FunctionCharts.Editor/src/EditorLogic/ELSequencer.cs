/*
 * Wraps a sequencer domain object. It builds the top-level sequence, with no parent element, from
 * the Sequence relation and a list of text-block wrappers from the TextBlocks relation. Changes to
 * the text-block collection dispose and rebuild all text-block wrappers and then raise the
 * TextBlockChangedEvent exposed through IELSequencer, while changes inside the sequence are
 * handled by ELSequence itself. Unlike ELSequence, it supplies its domain object's clipboard
 * service and that domain object as paste target.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.ErrorHandling;
using Siemens.Automation.Basics.Util;
using Siemens.Automation.CommonServices.ClipboardService;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.EditorLogic;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    class ELSequencer : EL, IELSequencer
    {
        #region Member

        /// <summary>
        /// Backing event that subscribers can reach only through the explicit
        /// IELSequencer.TextBlockChangedEvent.
        /// </summary>
        private event EventHandler<CollectionChangedEventArgs> CollectionChanged;
        private ELSfc m_Sfc;
        private ELSequence m_Sequence = null;

        private IDomainObject m_DomainObject = null;
        private IDomainObjectCollection m_TextCollection = null;
        /// <summary>
        /// Rebuilt as a whole by CreateTextBlocks; it must exist before the first rebuild because
        /// ClearTextBlocks enumerates it.
        /// </summary>
        private List<IELTextBlock> m_TextBlocks = null;

        #endregion

        #region Properties

        event EventHandler<CollectionChangedEventArgs> IELSequencer.TextBlockChangedEvent
        {
            add { CollectionChanged += value; }
            remove { CollectionChanged -= value; }
        }

        /// <summary>
        /// get the DomainObject of the sequencer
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

        public bool CanAddTextBlock
        {
            get { return true; }
        }

	    #endregion

        #region Methods

        public ELSequencer(ELSfc sfc, IDomainObject sequencer, IELEditor editor)
            :
            base(sequencer, editor)
        {
            m_Sfc = sfc;
            m_DomainObject = sequencer;

            // A null parent marks this as the sequencer-level sequence rather than a loop body.
            m_Sequence = new ELSequence(sfc, null, m_DomainObject.GetLinkedObject(DomainObjectIds.Sequencer.Relations.Sequence), editor);

            SetPropertyContainer(DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer);

            // Add text text blocks
            m_TextBlocks = new List<IELTextBlock>();

            // get collection of all text blocks contained within the sequencer
            m_TextCollection = m_DomainObject.GetLinkedObjects(DomainObjectIds.Sequencer.Relations.TextBlocks, DomainCollectionKind.IncludingDeleted);

            // If the relation returns no collection, the sequencer has no text blocks and never
            // subscribes; CreateTextBlocks then only clears the list.
            if (m_TextCollection != null)
            {
                //Register collection changed event
                m_TextCollection.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(CollectionChangedEvent);
            }

            CreateTextBlocks();
        }

        public override void Dispose()
        {
            // The event is unsubscribed before the collection is disposed, so no rebuild can start
            // during teardown; the text blocks are disposed next, then the sequence.
            if (m_TextCollection != null)
            {
                //Unregister collection changed event
                m_TextCollection.CollectionChangedEvent -= CollectionChangedEvent;

                m_TextCollection.Dispose();
                m_TextCollection = null;
            }

            ClearTextBlocks();
            m_Sequence.Dispose();
        }

        public IELSequence Sequence
        {
            get
            {
                return m_Sequence;
            }
        }

        public IEnumerable<IELTextBlock> TextBlocks
        {
            get
            {
                // The live list is returned, so its contents are replaced whenever the text-block
                // collection changes.
                return m_TextBlocks;
            }
        }

        /// <summary>
        /// Create text blocks
        /// </summary>
        private void CreateTextBlocks()
        {
            // at the very first, clear the existing textblocks
            ClearTextBlocks();

            if (m_TextCollection == null)
                return;

            foreach (IDomainObject obj in m_TextCollection)
            {
                m_TextBlocks.Add(new ELTextBlock(this, obj, m_Editor));
            }

        }

        /// <summary>
        /// clear all text blocks
        /// </summary>
        private void ClearTextBlocks()
        {
            // Each item is cast to ELTextBlock, which holds because CreateTextBlocks adds only
            // ELTextBlock instances.
            foreach (ELTextBlock txt in m_TextBlocks)
            {
                txt.Dispose();
            }
            m_TextBlocks.Clear();
        }

        /// <summary>
        /// Collection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
        }

        private void OnCollectionChanged(DomainObjectCollectionChangedEventArgs e)
        {
            // Wrappers are rebuilt before subscribers are notified, so handlers see the new
            // TextBlocks; the event arguments carry no details.
            CreateTextBlocks();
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
            // The as-cast yields null when the domain object offers no clipboard service.
            return DomainObject.GetService(typeof(IClipboardTarget)) as IClipboardTarget;
        }

        internal override object GetPasteTarget()
        {
            // Pasting targets the sequencer's domain object itself.
            return DomainObject;
        }

        #endregion
    }
}
