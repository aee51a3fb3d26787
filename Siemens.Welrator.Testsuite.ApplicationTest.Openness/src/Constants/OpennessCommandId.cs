namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants
{
    /// <summary>
    /// It holds the openness command identifiers.
    /// </summary>
    class OpennessCommandId
    {
        /// <summary>
        /// Holds command id for import testcase operation.
        /// </summary>
        internal const string ImportOpennessTestcase = "Testsuite.ApplicationTest.Openness.ImportTestcase";

        /// <summary>
        /// Holds command id for export testcase operation.
        /// </summary>
        internal const string ExportOpennessTestcase = "Testsuite.ApplicationTest.Openness.ExportTestcase";

        /// <summary>
        /// Holds command id for create testcase from masterCopy.
        /// </summary>
        internal const string CreateTestcaseFromMasterCopy = "Testsuite.ApplicationTest.Openness.CreateTestcaseFromMasterCopy";

        /// <summary>
        /// Holds command id for SetScope.
        /// </summary>
        internal const string SetScope = "Testsuite.ApplicationTest.Openness.SetScope";

        /// <summary>
        /// Holds command id for GetScope.
        /// </summary>
        internal const string GetScope = "Testsuite.ApplicationTest.Openness.GetScope";

        /// <summary>
        /// Holds command id for Execute testcase operation.
        /// </summary>
        internal const string ExecuteTestcase = "Testsuite.ApplicationTest.Openness.ExecuteTestcase";

        /// <summary>
        /// Holds command id for ShowInEditor
        /// </summary>
        internal const string ShowInEditor = "Testsuite.ApplicationTest.Openness.ShowInEditor";

        /// <summary>
        /// Prevents a default instance of the <see cref="OpennessCommandId"/> class from being created.
        /// </summary>
        private OpennessCommandId()
        {
        }
    }
}
