/*
 * Models one element of a step sequence, linked to its neighbours through Prev and Next and
 * carrying a type and a runtime state. Each of the five structures (sequence, alternative,
 * simultaneous, loop and jump) has a CanInsert query and an Insert command that take the same
 * ClickLocation. The query's out InsertRepetition flags say in which directions the insert may
 * repeat, and the command takes a repeat count. IELJump adds a settable list of jump targets and a
 * step.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELElement.
	/// </summary>
	public interface IELElement : IEL
	{
		ElementTypes ElementType
		{
			get;
		}
		IELElement Prev
		{
			get;
		}
		IELElement Next
		{
			get;
		}
		SfcStateGlobals.State State
		{
			get;
		}
		bool CanEditName();
		string GetHeaderText();
		bool CanInsertSequence(ClickLocation loc, out InsertRepetition canRepeat);
		bool CanInsertAlternative(ClickLocation loc, out InsertRepetition canRepeat);
		bool CanInsertSimultaneous(ClickLocation loc, out InsertRepetition canRepeat);
		bool CanInsertLoop(ClickLocation loc, out InsertRepetition canRepeat);
		bool CanInsertJump(ClickLocation loc, out InsertRepetition canRepeat);
		void InsertSequence(ClickLocation loc, int repeat);
		void InsertAlternative(ClickLocation loc, int repeat);
		void InsertSimultaneous(ClickLocation loc, int repeat);
		void InsertLoop(ClickLocation loc, int repeat);
		void InsertJump(ClickLocation loc, int repeat);
	}

	/// <summary>
	/// Summary description for IELJump.
	/// </summary>
	public interface IELJump : IELElement
	{
        IList<JumpTarget> JumpTargets
		{
            get;
            set;
		}
		IELStep Step
		{
			get;
		}
    }
}
