namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.RunValidators
{
    using NodeCreator.TreeNodes;
    using NodeCreator.TreeNodes.ExpressionNodes;
    using NodeCreator.TreeNodes.ValueNodes;
    using ParserServiceLibrary.Interfaces;
    using Resources.Constants;
    using Resources.Properties;
    using Siemens.Automation.CommonServices.TextEditor;
    using SplInjection.ProductSupport.ApplicationTest;

    /// <summary>
    /// This class will validate the Cycle Time Value of the RUN statement
    /// </summary>
    internal class BaseCycleValidator
    {
        /// <summary>
        /// Error Reporter
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// Upper bound of the cycle value, 65535, so the accepted range is 1 to 65535.
        /// </summary>
        private const int s_UIntMaxLimit = ushort.MaxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCycleValidator"/> class.
        /// </summary>
        /// <param name="parserResult">Error Reporter</param>
        internal BaseCycleValidator(IParserResult parserResult)
        {
            m_ParserResult = parserResult;
        }

        /// <summary>
        /// Validates the RUN Statement.
        /// </summary>
        /// <param name="node">The RUN cycle expression node</param>
        /// <param name="targetDataProvider">Target Device Name</param>
        internal virtual void ValidateRunStatement(ExpressionRunCycleNode node, ITargetDataProvider targetDataProvider)
        {
            if (targetDataProvider == null)
            {
                throw new System.ArgumentNullException(nameof(targetDataProvider));
            }

            // The cycle is the first number node after the first child; with none, no cycle error
            // is raised.
            var cycleValueNode = node.FirstChild.GetNextSibOf<NumberNode>();
            if (cycleValueNode != null)
            {
                this.ValidateCycleValue(cycleValueNode);
            }
        }

        /// <summary>
        /// Validate Cycle value for valid range
        /// </summary>
        /// <param name="numberNode">Cycle Value Node</param>
        private void ValidateCycleValue(IPLINode numberNode)
        {
            string value = numberNode.DeepText;

            // A bare 0 is caught before separators are removed; forms like 00 or 0_0 are caught by
            // the lower bound below.
            if (value.ToLower().Equals("0"))
            {
                // Report error if value of cycle is lower than valid range
                this.m_ParserResult.ReportError(ErrorCodes.InvalidRunStatementCycleValue.ToString(), numberNode, new object[] { value.Trim() }, true);
                return;
            }

            // Underscores are digit separators, so 1_000 becomes 1000.
            value = value.Replace("_", "");

            // Text that does not fit an int, such as 3000000000, is reported as out of range
            // rather than invalid.
            if (!int.TryParse(value, out var cycleValue))
            {
                // Report Error that cycle value is higher than valid range
                this.m_ParserResult.ReportError(ErrorCodes.RunStatementCycleValueOutofRange.ToString(), numberNode, new object[] { string.Empty }, true);
                return;
            }

            // Parsing accepts a sign, so -5 lands here.
            if (cycleValue < 1)
            {
                // Report error if value of cycle is lower than valid range
                this.m_ParserResult.ReportError(ErrorCodes.InvalidRunStatementCycleValue.ToString(), numberNode, new object[] { value.Trim() }, true);
                return;
            }

            // 65535 is accepted, 65536 is rejected.
            if (cycleValue > s_UIntMaxLimit)
            {
                // Report Error that cycle value is higher than valid range
                this.m_ParserResult.ReportError(ErrorCodes.RunStatementCycleValueOutofRange.ToString(), numberNode, new object[] { string.Empty }, true);
            }
        }
    }
}
