/*
 * Names the relations between system test browsables, which are passed as relation names when
 * related objects are requested.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Constants
{
  internal static class RelationNames
  {
    internal const string SystemTestFolder = "SystemTestFolder";

    internal const string SystemTestcaseComposition = "SystemTestcaseComposition";

    internal const string SystemTestParent = "SystemTestParent";

    internal const string SystemTestcaseParent = "SystemTestcaseParent";

    internal const string SystemTestcaseExecutor = "SystemTestcaseExecutor";

    /// <summary>
    /// The executor node resolves this name, as the first requested relation, to its parent folder.
    /// </summary>
    internal const string SystemTestcaseExecutorParent = "SystemTestcaseExecutorParent";
  }
}
