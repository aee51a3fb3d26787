using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter
{
    /// <summary>
    /// The interpreter as the DLC the execution resolves through its working context (ITestcaseInterpreter).
    /// </summary>
    internal partial class TestcaseInterpreter : BaseDlc
    {
        /// <summary>
        /// Each user gets an interpreter of its own: it keeps the aliases and members of one execution.
        /// </summary>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return new TestcaseInterpreter();
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// A name part is written in quotes unless it is a plain identifier (a letter or underscore, then letters,
        /// digits and underscores).
        /// </summary>
        internal static bool CheckWhetherQuotesIsRequired(string identifier)
        {
            return string.IsNullOrEmpty(identifier) || char.IsDigit(identifier[0])
                || identifier.Any(c => !char.IsLetterOrDigit(c) && c != '_');
        }
    }
}
