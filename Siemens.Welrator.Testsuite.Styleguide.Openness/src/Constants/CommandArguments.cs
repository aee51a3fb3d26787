/*
 * Key names for ICommand.Arguments read by the command handlers; the private constructor keeps
 * this holder from being instantiated.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    internal class CommandArguments
    {
        internal const string ActionName = "ActionName";
        internal const string ActionParameters = "Parameters";

        private CommandArguments()
        {

        }
    }
}
