/*
 * Contract for an Intellisense wrapper. A caller attaches a solution provider and feeds it the
 * text, a filter reason, a Point location and a shortcut flag through Update. The caller then
 * listens for the SolutionSelected and Closed events.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
	internal interface IIntellisenseWrapper
	{
		event EventHandler<IntellisenseResultEventArgs> SolutionSelected;

		event EventHandler Closed;

		void AttachSolutionProvider(IAutoCompletionSolutionProvider solutionProvider);

		void Close();

		void Update(string text, AutoCompletionFilterReason reason, Point location, bool startedWithShortcut);

		void StopStarting();
	}
}
