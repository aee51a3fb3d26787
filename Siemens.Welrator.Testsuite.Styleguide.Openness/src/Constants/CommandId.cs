/*
 * Command IDs that handlers compare with ICommand.CommandID using ordinal, case-sensitive
 * equality, as CopyScope and ShowInEditor do; the private constructor keeps the class from being
 * instantiated.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    internal class CommandId
    {
        internal const string SetScope = "Testsuite.Styleguide.Openness.SetScope";
        internal const string GetScope = "Testsuite.Styleguide.Openness.GetScope";
        internal const string CopyScope = "Testsuite.Styleguide.Openness.CopyScope";
        internal const string RunRuleset = "Testsuite.Styleguide.Openness.RunRuleset";
        internal const string ExportRuleset = "Testsuite.Styleguide.Openness.ExportRuleset";
        internal const string ImportRuleset = "Testsuite.Styleguide.Openness.ImportRuleset";
        internal const string CreateFrom = "Testsuite.Styleguide.Openness.CreateFrom";
        internal const string ShowInEditor = "Testsuite.Styleguide.Openness.ShowInEditor";

        private CommandId()
        {

        }
    }
}
