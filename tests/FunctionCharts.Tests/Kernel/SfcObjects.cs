/*
 * Test doubles for the SFC kernel's chart objects: a Sequencer owns one Sequence, a flat list of
 * SfcNode elements alternating steps and transitions, and each node finds its neighbours by its
 * index in that list. Only inserting a sequence changes the list, through Sequence.Add, which
 * raises CollectionChangedEvent for each added node. Every other attribute, command and service
 * call answers with a fixed default, and all other insert kinds are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace FunctionCharts.Tests.Kernel
{
    /// <summary>
    /// The sequence chart objects the SFC kernel is handed by its caller (056's ELSfc, ELSequence, ELStep,
    /// ELTransition): one sequence of alternating steps and transitions; inserting a sequence after an element adds a
    /// transition and a step behind it, as 056's commands do through the chart logic.
    /// </summary>
    internal sealed class Sequencer : IELSequencer
    {
        public Sequencer(string name, int steps)
        {
            Name = name;
            // Each transition sits before its step: 3 steps give S1, T1, S2, T2, S3; 0 steps leave
            // the sequence empty, so First is null.
            for (int i = 1; i <= steps; i++)
            {
                if (i > 1)
                    Sequence.Add(new SfcNode(Sequence, "T" + (i - 1), ElementTypes.Transition));
                Sequence.Add(new SfcNode(Sequence, "S" + i, ElementTypes.Step));
            }
        }

        public Sequence Sequence { get; } = new Sequence();
        IELSequence IELSequencer.Sequence => Sequence;
        public IEnumerable<IELTextBlock> TextBlocks => Enumerable.Empty<IELTextBlock>();
        public event EventHandler<CollectionChangedEventArgs> TextBlockChangedEvent;
        public event EventHandler<ELModificationsEventArgs> ObjectChanged;

        public string Name { get; }
        public string TestName => Name;
        public string TestId => Name;
        public string TestValue => string.Empty;
        public bool IsDeleted => false;
        public void VisibilityChanged(bool visible) { }
        public object GetSelectionObject() => this;
        /// <summary>
        /// The sequencer is its own chart; the sequence and the nodes return null instead.
        /// </summary>
        public IEL GetChart() => this;
        /// <summary>
        /// Attributes are never stored: reads always give the type's default and writes are
        /// dropped.
        /// </summary>
        public T GetAttribute<T>(string name, bool registerOnlyIfVisible) => default(T);
        public void SetAttribute(string name, object value) { }
        public bool ValidateAttribute(string name, object value, ref ValidationInfo validation) => true;
        public string[] GetAttributeExtensions(string name) => null;
        public AttributeProperties GetAttributeProperties(string name) => AttributeProperties.Enabled;
        public void GetCommandInfo(string commandId, out CommandInfo commandInfo) => commandInfo = new CommandInfo();
        public object GetGraphicsAttributes(string hint) => null;
        public object GetService(Type serviceType) => null;
        public void Dispose() { }
    }

    internal sealed class Sequence : IELSequence
    {
        /// <summary>
        /// List order is the chart order; Prev, Next and StepType all derive from it.
        /// </summary>
        public List<SfcNode> Nodes { get; } = new List<SfcNode>();
        public IELElement First => Nodes.FirstOrDefault();
        public event EventHandler<CollectionChangedEventArgs> CollectionChangedEvent;
        public event EventHandler<ELModificationsEventArgs> ObjectChanged;

        public void Add(SfcNode node, int index = -1)
        {
            // A negative index appends; otherwise the node goes at that index, shifting later ones
            // back.
            Nodes.Insert(index < 0 ? Nodes.Count : index, node);
            // Each Add reports exactly one Added event carrying the new node.
            CollectionChangedEvent?.Invoke(this, new CollectionChangedEventArgs(new List<CollectionChangedEventArgs.CollectionEvent>
                { new CollectionChangedEventArgs.CollectionEvent(node, CollectionChangedEventArgs.Reason.Added) }));
        }

        public string Name => "Sequence";
        public string TestName => Name;
        public string TestId => Name;
        public string TestValue => string.Empty;
        public bool IsDeleted => false;
        public void VisibilityChanged(bool visible) { }
        public object GetSelectionObject() => this;
        public IEL GetChart() => null;
        public T GetAttribute<T>(string name, bool registerOnlyIfVisible) => default(T);
        public void SetAttribute(string name, object value) { }
        public bool ValidateAttribute(string name, object value, ref ValidationInfo validation) => true;
        public string[] GetAttributeExtensions(string name) => null;
        public AttributeProperties GetAttributeProperties(string name) => AttributeProperties.Enabled;
        public void GetCommandInfo(string commandId, out CommandInfo commandInfo) => commandInfo = new CommandInfo();
        public object GetGraphicsAttributes(string hint) => null;
        public object GetService(Type serviceType) => null;
        public void Dispose() { }
    }

    /// <summary>
    /// One class serves as both step and transition; ElementType says which.
    /// </summary>
    internal sealed class SfcNode : IELStep, IELTransition
    {
        private readonly Sequence m_Sequence;

        public SfcNode(Sequence sequence, string name, ElementTypes type)
        {
            m_Sequence = sequence;
            Name = name;
            ElementType = type;
        }

        public ElementTypes ElementType { get; }
        /// <summary>
        /// Neighbours are looked up by index on every read, so they follow inserts; the first node
        /// has no Prev and the last no Next.
        /// </summary>
        public IELElement Prev => m_Sequence.Nodes.ElementAtOrDefault(m_Sequence.Nodes.IndexOf(this) - 1);
        public IELElement Next => m_Sequence.Nodes.ElementAtOrDefault(m_Sequence.Nodes.IndexOf(this) + 1);
        public SfcStateGlobals.State State => SfcStateGlobals.State.Idle;
        /// <summary>
        /// Only the first node in the list is a start step.
        /// </summary>
        public StepType StepType => Prev == null ? StepType.StartStep : StepType.NormalStep;
        public bool IsFirstLoopStep => false;
        public IELLoop GetLoop() => null;
        public bool CanEditName() => true;
        public string GetHeaderText() => Name;

        public bool CanInsertSequence(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Sequence insertion is always allowed, without repetition.
            canRepeat = InsertRepetition.None;
            return true;
        }

        /// <summary>A transition and a step behind this element (before the next transition, when this is a step).</summary>
        public void InsertSequence(ClickLocation loc, int repeat)
        {
            // From a step the pair goes right behind it; from a transition, behind the step that
            // follows. With S1, T1, S2, clicking T1 gives index 3 and two steps, so T2 and S3 are
            // appended; clicking S1 gives S1, T2, S3, T1, S2.
            int index = m_Sequence.Nodes.IndexOf(this) + (ElementType == ElementTypes.Step ? 1 : 2);
            // The new pair is named T and S from the step count before the insert, n and n + 1.
            int n = m_Sequence.Nodes.Count(x => x.ElementType == ElementTypes.Step);
            m_Sequence.Add(new SfcNode(m_Sequence, "T" + n, ElementTypes.Transition), index);
            m_Sequence.Add(new SfcNode(m_Sequence, "S" + (n + 1), ElementTypes.Step), index + 1);
        }

        public bool CanInsertAlternative(ClickLocation loc, out InsertRepetition canRepeat) => Refuse(out canRepeat);
        public bool CanInsertSimultaneous(ClickLocation loc, out InsertRepetition canRepeat) => Refuse(out canRepeat);
        public bool CanInsertLoop(ClickLocation loc, out InsertRepetition canRepeat) => Refuse(out canRepeat);
        public bool CanInsertJump(ClickLocation loc, out InsertRepetition canRepeat) => Refuse(out canRepeat);
        public void InsertAlternative(ClickLocation loc, int repeat) { }
        public void InsertSimultaneous(ClickLocation loc, int repeat) { }
        public void InsertLoop(ClickLocation loc, int repeat) { }
        public void InsertJump(ClickLocation loc, int repeat) { }

        /// <summary>
        /// Shared answer for alternative, simultaneous, loop and jump inserts: refused, without
        /// repetition.
        /// </summary>
        private static bool Refuse(out InsertRepetition canRepeat)
        {
            canRepeat = InsertRepetition.None;
            return false;
        }

        public event EventHandler<ELModificationsEventArgs> ObjectChanged;
        public string Name { get; }
        public string TestName => Name;
        public string TestId => Name;
        public string TestValue => string.Empty;
        public bool IsDeleted => false;
        public void VisibilityChanged(bool visible) { }
        public object GetSelectionObject() => this;
        public IEL GetChart() => null;
        public T GetAttribute<T>(string name, bool registerOnlyIfVisible) => default(T);
        public void SetAttribute(string name, object value) { }
        public bool ValidateAttribute(string name, object value, ref ValidationInfo validation) => true;
        public string[] GetAttributeExtensions(string name) => null;
        public AttributeProperties GetAttributeProperties(string name) => AttributeProperties.Enabled;
        public void GetCommandInfo(string commandId, out CommandInfo commandInfo) => commandInfo = new CommandInfo();
        public object GetGraphicsAttributes(string hint) => null;
        public object GetService(Type serviceType) => null;
        public void Dispose() { }
    }
}
