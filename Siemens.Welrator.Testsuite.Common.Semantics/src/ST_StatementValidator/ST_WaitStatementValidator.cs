/*
 * Checks the duration of a wait statement. The time literal inside its run-time expression must
 * carry a T# or TIME# prefix, contain no minus sign, and convert to a positive millisecond count
 * no larger than m_MaxLimit. The text is cleaned step by step before DataExtractor converts it.
 * Each failure is reported through the parser result on the time node.
 */
using System;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.AssignmentNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;


using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
namespace Siemens.Welrator.Testsuite.Common.Semantics.ST_StatementValidator
{
    internal class ST_WaitStatementValidator
    {
        private readonly IParserResult m_ParserResult;
        private readonly double m_MaxLimit;

        public ST_WaitStatementValidator(IParserResult parserResult)
        {
            // 24 days, 20 h, 31 min and 23.647 s total 2,147,483,647 ms, which equals
            // Int32.MaxValue; this is the largest accepted wait.
            TimeSpan ts = new TimeSpan(24, 20, 31, 23, 647);
            m_MaxLimit = ts.TotalMilliseconds;
            m_ParserResult = parserResult;
        }

        public void ValidateWaitNode(StatementWaitNode node)
        {
            // A wait without a run-time expression is left unchecked.
            var runTimeNode = node.FirstChild.GetNextSibOf<ExpressionRunTimeNode>();
            if (runTimeNode == null)
            {
                return;
            }

            var timeNode = runTimeNode.FirstChild.GetNextSibOf<TimeFormatNode>();
            ValidateTimeValues(timeNode);
        }

        private void ValidateTimeValues(IPLINode timeNode)
        {
            string timeValue = timeNode.DeepText;

            // A minus sign anywhere in the literal is reported as a negative wait before the
            // prefix is even looked at.
            if (timeValue.Contains("-"))
            {
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_INVALID_WAIT_NEGATIVE.ToString(), timeNode,
                  new[] { string.Empty }, false);
                return;
            }

            // Underscore separators are dropped first, so T#1_500ms becomes T#1500ms.
            timeValue = timeValue.Replace("_", "");
       
            // The prefix check ignores case and strips the prefix: TIME#5s and time#5s both leave
            // 5s. TIME# is tested before T#. Text with neither prefix is reported as the wrong
            // type and is not converted.
            if (timeValue.ToLower().StartsWith("time#"))
            {
                int index = "time#".Length;
                timeValue = timeValue.Substring(index, timeValue.Length - index);

            }
            else if (timeValue.ToLower().StartsWith("t#"))
            {
                int index = "t#".Length;
                timeValue = timeValue.Substring(index, timeValue.Length - index);
            }
            else
            {
                m_ParserResult.ReportError(ErrorCodes.ST_ERR_INVALID_TYPE.ToString(), timeNode, new[] { string.Empty }, false);
                return;
            }

            var m_DataExtractorObj = new DataExtractor();
            var totalMilliSeconds = m_DataExtractorObj.GetTotalMilliSeconds(timeValue);

            // A result of -2 from the extractor is reported as invalid syntax.
            if (totalMilliSeconds == -2)
            {
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_INVALID_WAIT_SYNTAX.ToString(), timeNode,
                    new[] { string.Empty }, false);
            }
            else if (totalMilliSeconds == 0)
            {
                // A zero duration is rejected with the same error code as a negative one.
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_INVALID_WAIT_NEGATIVE.ToString(), timeNode,
                    new[] { string.Empty }, false);
            }
            else if (totalMilliSeconds < 0 || totalMilliSeconds > m_MaxLimit)
            {
                // Any other negative result, or one above m_MaxLimit such as 2,147,483,648 ms, is
                // reported as invalid syntax.
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_INVALID_WAIT_SYNTAX.ToString(), timeNode,
                    new[] { string.Empty }, false);
            }
        }
    }
}
