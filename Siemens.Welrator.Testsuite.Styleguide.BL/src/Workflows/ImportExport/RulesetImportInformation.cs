namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Stuct defines the validated information, retrieved from the xml file during import 
    /// </summary>
    internal struct RulesetImportInformation
    {
        /// <summary>
        /// The ruleset element that holds the ruleelements
        /// Having an element of type ruleset ensures that this a ruleset element and not some other xml element. 
        /// </summary>
        internal XRuleset XRuleset;

        /// <summary>
        /// The validated xml element information of the ruleset.
        /// </summary>
        internal ElementInformation ElementInformation;
    }
}
