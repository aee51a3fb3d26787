namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    /// <summary>
    /// Name of relation
    /// </summary>
    internal static class RelationName
    {
        /// <summary>
        /// Styleguide RulesetFolder relation
        /// </summary>
        // StyleguideFolder relation as StyleguideFolder OR Mastercopy from Library to Style guide folder in Testsuite.
        internal const string StyleguideFolder = "StyleguideFolder";

        /// <summary>
        /// Used for ruleset editor object.
        /// </summary>
        internal const string RulesetComposition = "RulesetComposition";

        /// <summary>
        /// Used for rule editor object (parent testsuite)
        /// </summary>
        internal const string StyleguideParent = "StyleguideParent";

        /// <summary>
        /// Used for rule editor object (to retrieve the Ruleset)
        /// </summary>
        internal const string RulesetParent = "RulesetParent";

        /// <summary>
        /// RulesetExecutor relation.
        /// </summary>
        internal const string RulesetExecutor = "RulesetExecutor";

        /// <summary>
        /// RulesetExecutorParent relation.
        /// </summary>
        internal const string RulesetExecutorParent = "RulesetExecutorParent";
    }
}
