using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Delegate callback in order to confirm text automatically
    /// </summary>
    /// <param name="solution">Solution prepared to be confirmed.</param>
    internal delegate void ConfirmToFinishCallback(IAutoCompleteSolution solution);
}
