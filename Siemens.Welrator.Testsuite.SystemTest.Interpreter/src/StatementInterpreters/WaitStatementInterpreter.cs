/*
 * Runs a wait statement by blocking the current thread. Interpret takes the time literal from the
 * statement's run-time expression and strips it down to the bare duration. DataExtractor then
 * converts it to milliseconds, and the thread sleeps for that long.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters
{
    using System;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
    /// <summary>
    /// Statement interpreter for wait statement.
    /// </summary>
    internal class WaitStatementInterpreter
    {
        /// <summary>
        /// Method interpret the node.
        /// </summary>
        /// <param name="statementNode">statement node</param>
        /// <returns>returns a bool to interpret wait statement</returns>
        internal bool Interpret(StatementWaitNode statementNode)
        {
            var expressionNode =
               statementNode.FirstChild.GetNextSibOf<ExpressionRunTimeNode>();

            if (expressionNode == null)
            {
                return false;
            }

            var timeNode = expressionNode.FirstChild.GetNextSibOf<TimeFormatNode>()?.DeepText;

            // A missing literal, or one containing a minus sign, returns false without waiting, so
            // a negative duration never reaches Thread.Sleep.
            if (string.IsNullOrWhiteSpace(timeNode) || timeNode.Contains("-"))
            {
                return false;
            }

            // Underscores are removed before the prefix check, e.g. T#1_500ms becomes T#1500ms and
            // then 1500ms.
            timeNode = timeNode.Replace("_", string.Empty);

            // The longer time# prefix is tested first. Prefix matching ignores case, but the
            // remaining text keeps its original case.
            if (timeNode.ToLower().StartsWith("time#"))
            {
                var indexOfValueAfterPrefix = "time#".Length;
                timeNode = timeNode.Substring(indexOfValueAfterPrefix, timeNode.Length - indexOfValueAfterPrefix);
            }
            else if (timeNode.ToLower().StartsWith("t#"))
            {
                var indexOfValueAfterPrefix = "t#".Length;
                timeNode = timeNode.Substring(indexOfValueAfterPrefix, timeNode.Length - indexOfValueAfterPrefix);
            }

            var m_DataExtractor = new DataExtractor();
            var timeNodeValue = m_DataExtractor.GetTotalMilliSeconds(timeNode);

            // Convert.ToInt32 throws OverflowException for values above Int32.MaxValue
            // milliseconds, about 24.8 days.
            Int32 timeoutValue = Convert.ToInt32(timeNodeValue);

            // Wait for the specified time.
            System.Threading.Thread.Sleep(timeoutValue);
            return true;
        }
    }
}
