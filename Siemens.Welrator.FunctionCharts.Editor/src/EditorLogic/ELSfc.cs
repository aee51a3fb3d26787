/*
 * Wraps an Sfc domain object as an editor-logic node. The constructor binds its property container
 * and builds one ELSequencer for each linked sequencer object, in enumeration order, with an index
 * marking the current one. Setting CurrentSequencer moves that index and raises SequenceChanged.
 * As a command target, it runs the five insert commands by picking the matching DoInsert method on
 * the clicked element and calling it inside a compound operation on the chart frame. Dispose
 * releases the sequencers before the base object.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ES = Siemens.Welrator.ES.Interfaces;
using BD = Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    using ES = Siemens.Welrator.ES.Interfaces;
    #region ELSfc

    internal class ELSfc : EL, ICommandTarget
    {
        public event EventHandler SequenceChanged;
        /// <summary>
        /// Filled once in the constructor, in link order, so index 0 is the first linked sequencer.
        /// </summary>
        private List<ELSequencer> m_Sequencers;
        /// <summary>
        /// Starts at 0 and is changed only by the CurrentSequencer setter, which assigns only valid
        /// indexes. The getter still throws ArgumentOutOfRangeException when no sequencers were
        /// linked.
        /// </summary>
        private int m_SequencerIndex;

        public ES.IDomainObject Sfc => m_Object as ES.IDomainObject;

        public ELSequencer CurrentSequencer
        {
            get => m_Sequencers[m_SequencerIndex];
            set
            {
                // Linear search using Equals, and the first match wins. A value not in the list
                // leaves the index unchanged and raises no event. Assigning the sequencer that is
                // already current still raises SequenceChanged.
                for (var i = 0; i < m_Sequencers.Count; ++i)
                {
                    if (m_Sequencers[i].Equals(value))
                    {
                        m_SequencerIndex = i;
                        OnSequenceChanged();
                        break;
                    }
                }
            }
        }
		
		#region EditorKernel.Interfaces

		public override string Name => Sfc.Name;

	    #endregion

        #region MSAA

	    /// <summary>
	    /// Fixed text, the same for every Sfc; TestValue below works the same way.
	    /// </summary>
	    public override string TestName => "msaa name not defined";

	    public override string TestValue => "msaa value not defined";

	    #endregion

		#region construction

		internal ELSfc(ES.IDomainObject sfc, IWorkingContext context, IELEditor editor) : base(sfc, editor)
        {
            m_Sequencers = new List<ELSequencer>();
            m_SequencerIndex = 0;

            // The as cast yields null if the domain object offers no IPropertyContainer service,
            // and that value goes to SetPropertyContainer as is.
            var container = Sfc.GetService(typeof(BD.IPropertyContainer)) as BD.IPropertyContainer;

            SetPropertyContainer(container);

            // The using block disposes the linked-object collection once the wrappers are built. A
            // null collection leaves the list empty.
            using (var seqs = Sfc.GetLinkedObjects(DomainObjectIds.Sfc.Relations.Sequencers))
            {
                if (seqs != null)
                {
                    foreach (ES.IDomainObject item in seqs)
                        m_Sequencers.Add(new ELSequencer(this, item, m_Editor));
                }
            }
        }

		#endregion

		#region ICommandTarget

        public override void Dispose()
        {
            // Child sequencers are disposed first, then the base object.
            foreach (ELSequencer seq in m_Sequencers)
                seq.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Creates a Macro-String from the given command
        /// </summary>
        public string CreateMacro(ICommand command)
        {
            // No macro support.
            return "";
        }

        /// <summary>
        /// Executes the given command.
        /// </summary>
        public CommandResult Execute(ICommand command)
        {
            // Requires exactly one command object (the clicked element) and at least two
            // arguments, which are read below as ClickLocation and Repeat. Otherwise the command
            // fails before the frame is touched.
            if (command.CommandObjects.Count != 1 ||
                command.Arguments.Count < 2)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            var el = command.CommandObjects[0] as ELElement;

            // The switch binds the element's insert method to an ELElement.DoInsert delegate. An
            // unknown command id leaves it null, so Failed is returned without a compound
            // operation being started.
            ELElement.DoInsert dii = null;
            switch (command.CommandID)
            {
                case "FunctionCharts.CmdInsertSequence":
                    dii = el.DoInsertSequence;
                    break;
                case "FunctionCharts.CmdInsertAlternative":
                    dii = el.DoInsertAlternative;
                    break;
                case "FunctionCharts.CmdInsertSimultaneous":
                    dii = el.DoInsertSimultaneous;
                    break;
                case "FunctionCharts.CmdInsertJump":
                    dii = el.DoInsertJump;
                    break;
                case "FunctionCharts.CmdInsertLoop":
                    dii = el.DoInsertLoop;
                    break;
            }

            if (dii != null)
            {
                // The frame is loaded from the working context of the clicked element's domain
                // object.
                var frame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(el.DomainObject));
                // Begin and commit use the same tag, so the changes made by the insert call are
                // grouped into one compound operation.
                frame.BeginCompoundOperation("ELSfc");
                try
                {
                    var loc = command.Arguments["ClickLocation"] as ClickLocation;
                    // Unboxed directly, so a Repeat argument that is not a boxed int throws
                    // InvalidCastException; the finally block still commits.
                    var repeat = (int)command.Arguments["Repeat"];

                    // The compound operation is closed whether or not the insert reports success.
                    if (dii(loc, repeat))
                    {
                        return new CommandResult(CommandReturnCodes.Success);
                    }
                }
                finally
                {
                    frame.CommitCompoundOperation("ELSfc");
                }
            }
            // Reached for an unknown command id or when the insert method returns false.
            return new CommandResult(CommandReturnCodes.Failed);
        }

        /// <summary>
        /// Gets the userinterface description of the given command.
        /// </summary>
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three descriptions are empty for every command.
            simpleDescription = new MultiLanguageString("");
            detailedDescription = new MultiLanguageString("");
            tooltipText = new MultiLanguageString("");
        }

        /// <summary>
        /// Gets the undo behaviour of the given command.
        /// </summary>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Every command is reported as undoable, whatever its id.
            return TargetUndoBehavior.UndoableCommand;
        }

        /// <summary>
        /// Determines if the command target is responsible to execute this command.
        /// </summary>
        public bool IsResponsible(ICommand command)
        {
            // Returns false for any command.
            return false;
        }

        /// <summary>
        /// Updates an UI element.
        /// </summary>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // No UI element is updated for any command.
            return false;
        }

        #endregion

        private void OnSequenceChanged()
        {
            // The null check skips raising when no handler is subscribed.
            if (SequenceChanged != null)
                SequenceChanged(this, new EventArgs());
        }

        /// <summary>
        /// dem SPAS-P2/EsEditor das objekt ELSfc uebermitteln, welches das Aktuelle Kontextmenu
        /// bekommen soll
        /// </summary>
        /// <returns></returns>
        public override IEL GetChart()
        {
            // The Sfc is itself the chart, so it returns itself.
            return this;
        }

        /// <summary>
        /// The Sfc level offers neither clipboard nor paste: both targets are null.
        /// </summary>
        internal override Automation.CommonServices.ClipboardService.IClipboardTarget GetClipboardTarget()
        {
            return null;
        }
        /// <summary>
        /// returniert das objekt, das die EsClipboardOperation bekommen soll
        /// </summary>
        /// <returns></returns>
        internal override object GetPasteTarget() 
        {
            return null;
        }
    }
	#endregion
}
