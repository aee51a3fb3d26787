namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.RunValidators
{
    using NodeCreator.TreeNodes.ExpressionNodes;
    using ParserServiceLibrary.Interfaces;
    using Siemens.Automation.Basics.Browsing;

    /// <summary>
    /// Class to get RUN Statement validator based on run condition supplied
    /// </summary>
    internal class RunValidatorFactory
    {
        /// <summary>
        /// Returns the different Run statement validators.
        /// </summary>
        /// <param name="semanticData">Semantic Data</param>
        /// <param name="parserResult">Error Reporter</param>
        /// <param name="selectedScope">Selected Block Node</param>
        /// <param name="node">Run Cycle Node</param>
        /// <returns>Cycle Time Validator</returns>
        internal BaseCycleValidator GetRunStatementValidator(SemanticData semanticData, IParserResult parserResult, IBrowsable selectedScope, ExpressionRunCycleNode node)
        {
            // An identifier after the first child marks a run condition. A null node, no first
            // child, or a cycle number alone gives the base validator, which checks only the cycle
            // value.
            if (node?.FirstChild?.GetNextSibOf(typeof(ExpressionIdentifierNode)) != null)
            {
                return new CycleWithConditionValidator(semanticData, parserResult, selectedScope);
            }

            return new BaseCycleValidator(parserResult);
        }
    }
}
