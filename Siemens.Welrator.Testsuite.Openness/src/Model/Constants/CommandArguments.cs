/*
 * Key names looked up in command arguments; the private constructor prevents creating instances.
 */
namespace Siemens.Welrator.Testsuite.Openness.Model.Constants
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
