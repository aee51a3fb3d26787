/*
 * Delegate type that takes one AutoCompletionFilterInfo argument and returns nothing.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
	internal delegate void SolutionProviderInitCallBack(AutoCompletionFilterInfo filterInfo);
}
