using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Defines initialization callback for solution provider
    /// </summary>
    /// <param name="filterInfo">Filter info to be initialized.It can not be null.</param>
    internal delegate void SolutionProviderInitCallBack(AutoCompletionFilterInfo filterInfo);
}
