using System;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Utility;
using Siemens.Automation.CommonServices.TextEditor;

namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters
{
    /// <summary>
    /// To handle Alias
    /// </summary>
    internal class AliasStatementInterpreter
    {
        #region Fields       
        /// <summary>
        /// SemanticData
        /// </summary>
        private ST_SemanticData m_SemanticData;

        /// <summary>
        /// Expose Execuation IExecutionLogsPublisher
        /// To log messages
        /// </summary>
        private IExecutionLogsPublisher m_ExecutionPublisher;

        /// <summary>
        /// Expose RuntimeManager
        /// </summary>
        private IExecutionRuntime m_ExecutionRuntime;
        #endregion
     
        /// <summary>
        /// AliasStatement Interpreter constructor
        /// </summary>
        /// <param name="semanticData">ST_SemanticData</param>
        /// <param name="logsPublihser">IExecutionLogsPublisher</param>
        /// <param name="runtime">IExecutionRuntime object</param>
        public AliasStatementInterpreter(ST_SemanticData semanticData, IExecutionLogsPublisher logsPublihser, IExecutionRuntime runtime)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException("semanticData");
            m_ExecutionPublisher = logsPublihser ?? throw new ArgumentNullException("logsPublihser");
            m_ExecutionRuntime = runtime ?? throw new ArgumentNullException("runtime");
        }

        /// <summary>
        /// Method for handling AliasStatementNode to write the alias data values in to the PLC
        /// </summary>
        /// <param name="aliasNode">StatementAliasNode</param>
        /// <returns>flag of type bool, representing success or failure of the operation</returns>
        internal bool Interpret(StatementAliasNode aliasNode)
        {
            // Quotes become spaces before trimming, so "Speed" gives Speed. A quote inside the
            // name leaves a space at that spot.
            string aliasConstantName = aliasNode.Name.Replace('"', ' ').Trim();//replace the quotes around the alias name and trim
            // The identifier is the first ExpressionIdentifierNode after the statement's first
            // child, and a statement without one is treated as malformed.
            ExpressionIdentifierNode expressionIdentifierNode = aliasNode.FirstChild.GetNextSibOf<ExpressionIdentifierNode>();
            if (expressionIdentifierNode == null)
            {
                throw new InvalidOperationException("expressionIdentifierNode is expected");
            }

            // The alias is resolved before checking for an assignment, so an alias declared
            // without a value is still registered.
            string variableName = GetVariableName(aliasConstantName, expressionIdentifierNode);

            if (IsValueNodeDeclared(expressionIdentifierNode))
            {
                ValueNode valueNode = new NodeUtility().GetAssignedValue(expressionIdentifierNode);
                if (valueNode == null)
                {
                    // If the assigned value node can't be found, failure is reported and nothing
                    // is written.
                    return false;
                }

                try
                {
                    // The value goes to the runtime as script text, and converting it to the
                    // variable's type is left to WriteData.
                    return m_ExecutionRuntime.WriteData(variableName, valueNode.DeepText);
                }
                catch (Exception exception) when (exception is ConnectionException
                || exception is WriteException
                || exception is ReadException
                || exception is ConversionException)
                {
                    // These four types are exactly the ones ExceptionsLogUtility logs, so it never
                    // rethrows here. Any other exception propagates out of Interpret.
                    ExceptionsLogUtility exceptionsLogUtility = new ExceptionsLogUtility();
                    exceptionsLogUtility.LogException(exception, m_ExecutionPublisher, expressionIdentifierNode);
                    return false;
                }
            }
            else
            {
                // A declaration without an assignment writes nothing and counts as success.
                return true;
            }
        }


        /// <summary>
        /// Method to find the alias name
        /// </summary>
        /// <param name="aliasName">Alias name</param>
        /// <param name="expressionIdentifierNode">ExpressionIdentifierNode</param>
        /// <returns>Alias name in the editor to find the substituted value</returns>
        private string GetVariableName(string aliasName, ExpressionIdentifierNode expressionIdentifierNode)
        {
            // The lookup ignores case, so the first statement for an alias fixes its variable.
            // Later statements using that alias in any casing get the stored NameInEditor, not
            // their own identifier.
            BlockVariable blockVariable = m_SemanticData.AliasNameCollection.FirstOrDefault(s => (string.Equals(s.Key, aliasName, StringComparison.InvariantCultureIgnoreCase))).Value;
            if (blockVariable == null)
            {
                // The key keeps the casing from this statement.
                m_SemanticData.AliasNameCollection.Add(aliasName, new BlockVariable(expressionIdentifierNode.DeepText.ToString()));
                return expressionIdentifierNode.DeepText.ToString();
            }

            return blockVariable.NameInEditor;
        }

        /// <summary>
        /// Check whether expression identifier node has  assignment
        /// </summary>
        /// <param name="expressionIdentifierNode"></param>
        /// <returns></returns>
        private bool IsValueNodeDeclared(IPLINode expressionIdentifierNode)
        {
            IPLINode next = expressionIdentifierNode.NextSib;

            // Blank nodes between the identifier and what follows are skipped.
            while (next is BlankNode)
            {
                next = next.NextSib;
            }

            // Anything other than a semicolon counts as an assignment. This includes running out
            // of siblings, because a null next is not a SemicolonNode.
            return !(next is SemicolonNode);
        }
    }/*End of Class AliasStatementInterpreter*/
}/*End of Namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.StatementInterpreters */
