using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility.RunValidators;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.StatementValidators
{
    /// <summary>
    /// This class validates Run statement
    /// </summary>
    internal class RunStatementValidator
    {
        /// <summary>
        /// Refers to the scope of the selected block where large single compile is invoked
        /// </summary>
        private readonly IBrowsable m_SelectedScope;

        /// <summary>
        /// Stores AliasStatementProperties
        /// </summary>
        private readonly SemanticData m_SemanticData;

        /// <summary>
        /// Refers to ReportError and GetLineInfo functionality
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// Maximum value in milliseconds for time
        /// </summary>
        private readonly double m_MaxLimit = (new TimeSpan(24, 20, 31, 23, 647)).TotalMilliseconds;
        
        /// <summary>
        /// Test-suite target config access
        /// </summary>
        private readonly ITargetDataProvider m_TargetDataProvider;

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="semanticData">Semantic data set</param>
        /// <param name="parserResult">Parser result for report error</param>
        /// <param name="selectedScope">Refers to the scope of the selected block where large single compile is invoked</param>
        /// <param name="targetDataProvider">target data provider</param>
        public RunStatementValidator(SemanticData semanticData, IParserResult parserResult, IBrowsable selectedScope, ITargetDataProvider targetDataProvider)
        {
            m_SelectedScope = selectedScope;
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            // The target data provider is required, so a null value fails here at construction
            // instead of during validation. The other arguments are stored unchecked.
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        /// <summary>
        /// This method validates run statement
        /// </summary>
        /// <param name="node">run statement node</param>
        internal void ValidateRunStatement(StatementRunNode node)
        {
            // The cycle form and the time form are looked up independently. A node holding both
            // gets both checks. The factory picks the cycle validator from the cycle node.
            var cycleNode = ((PLINode)node).FirstChild.GetNextSibOf<ExpressionRunCycleNode>();
            if (cycleNode != null)
            {
                var runValidatorFactory = new RunValidatorFactory();
                var runStatementValidator = runValidatorFactory.GetRunStatementValidator(
                    m_SemanticData, m_ParserResult, m_SelectedScope, cycleNode);
                runStatementValidator.ValidateRunStatement(cycleNode, m_TargetDataProvider);
            }

            var runTimeNode = ((PLINode)node).FirstChild.GetNextSibOf<ExpressionRunTimeNode>();
            if (runTimeNode != null)
            {
                var timeNode = ((PLINode)runTimeNode).FirstChild.GetNextSibOf<TimeFormatNode>();
                ValidateTimeValues(timeNode);
            }
        }

        /// <summary>
        /// Validates whether the given Time format is valid time.s its value falls long the permissible range and matches unit pattern
        /// </summary>
        /// <param name="timeNode">TimeNode</param>
        private void ValidateTimeValues(PLINode timeNode)
        {
            var timeValue = timeNode.DeepText;
            const string TimeString = "Time";

            // A '-' anywhere rejects the literal before parsing, so a negative duration is
            // reported as DatePatternMatch and not as out of range.
            if (timeValue.Contains("-"))
            {
                m_ParserResult.ReportError(nameof(ErrorCodes.DatePatternMatch), timeNode, new [] { string.Empty }, false);
                return;
            }

            // Underscores are removed before the prefix check, so "T#1_000ms" becomes "T#1000ms".
            timeValue = timeValue.Replace("_", "");
            // The prefix match ignores case, and "TIME#" is tried before "T#". For example,
            // "Time#5s" leaves "5s", from Substring(5, length - 5).
            if (timeValue.ToLower().StartsWith(TimeString.ToLower() + "#"))
            {
                timeValue = timeValue.Substring(TimeString.Length + 1, timeValue.Length - (TimeString.Length + 1));
            }
            else if (timeValue.ToLower().StartsWith("t#"))
            {
                timeValue = timeValue.Substring(2, timeValue.Length - 2);
            }
            else
            {
                // A literal with neither prefix is reported as an unknown keyword, and parsing
                // stops.
                m_ParserResult.ReportError(nameof(ErrorCodes.UnkownKeyword), timeNode, new [] { string.Empty }, false);
                return;
            }

            var dataExtractor = new DataExtractor();
            double totalMilliSeconds = dataExtractor.GetTotalMilliSeconds(timeValue);

            // A result of -2 is reported as InvalidDateValue, the same code the range check below
            // uses.
            if (totalMilliSeconds == -2)
            {
                m_ParserResult.ReportError(nameof(ErrorCodes.InvalidDateValue), timeNode, new [] { string.Empty }, false);
                return;
            }

            // A zero duration is rejected as a pattern error, not as a range error.
            if (totalMilliSeconds == 0)
            {
                m_ParserResult.ReportError(nameof(ErrorCodes.DatePatternMatch), timeNode, new [] { string.Empty }, false);
                return;
            }

            // The accepted range is greater than 0 up to m_MaxLimit inclusive. The limit is 24
            // days 20:31:23.647, which is 2,147,483,647 ms and equals Int32.MaxValue. Each branch
            // returns, so a literal gets at most one error.
            if (totalMilliSeconds < 0 || totalMilliSeconds > m_MaxLimit)
            {
                m_ParserResult.ReportError(nameof(ErrorCodes.InvalidDateValue), timeNode, new [] { string.Empty }, false);
                return;
            }
        }
    }
}
