/*
 * Delegate type for a callback that receives one IAutoCompleteSolution and returns nothing.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
	internal delegate void ConfirmToFinishCallback(IAutoCompleteSolution solution);
}
