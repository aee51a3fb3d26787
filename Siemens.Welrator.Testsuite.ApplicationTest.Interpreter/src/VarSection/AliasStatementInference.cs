/*
 * Interprets one alias declaration in the var section. The first child's text is the alias, the
 * identifier child is resolved to a PLC member and formatted into the simulator name, and the
 * value child gives the initial value. The alias is then registered on the interpreter, replacing
 * any earlier entry of the same name, and a write-to-PLC event sends the initial value. An
 * unresolvable or missing member throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.VarSection
{
    /// <summary>
    /// This class deals with the inference of the alias statements.
    /// </summary>
    /// <seealso cref="VarStatementInference" />
    internal class AliasStatementInference : VarStatementInference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AliasStatementInference"/> class.
        /// </summary>
        /// <param name="testcaseInterpreter">The test case interpreter.</param>
        internal AliasStatementInference(TestcaseInterpreter testcaseInterpreter)
            : base(testcaseInterpreter)
        {
        }

        /// <summary>
        /// Interprets the specified node.
        /// </summary>
        /// <param name="aliasNode">The node.</param>
        internal override bool Interpret(PLINode aliasNode)
        {
            if (!(aliasNode is StatementAliasNode))
            {
                return false;
            }

            var node = aliasNode.FirstChild;
            // The alias text is read from the first child, and the loop below starts from that
            // same child.
            string alias = node.DeepText;
            string memberValue = null;
            KeyValuePair<string, DataType> plcMemberName = default(KeyValuePair<string, DataType>);
            VariableDetails plcMemberDetails = null;
            for (; node != null; node = node.NextNonWhitespaceSib)
            {
                if (node is ExpressionIdentifierNode)
                {
                    // The lookup compares identifiers ignoring case and compares array indices by
                    // numeric value.
                    plcMemberDetails = TestcaseInterpreter.GetVariableDetails(node.DeepText);
                    if (plcMemberDetails == null)
                    {
                        throw new InvalidOperationException("VariableDetails data is not available");
                    }
                    // Joins the parts with dots, writes each index as a number and quotes the
                    // identifiers that CheckWhetherQuotesIsRequired selects.
                    plcMemberName = TestcaseInterpreter.GetPlcMemberFormat(plcMemberDetails.DeepText, plcMemberDetails.VariableType);
                }

                if (node is ValueNode)
                {
                    memberValue = node.DeepText;
                    if (node is BoolNode or NumberNode or TimeFormatNode)
                    {
                        memberValue = memberValue.Replace("_", "");
                    }
                }
            }
            // This also covers a statement that has no identifier child at all.
            if (plcMemberDetails == null)
            {
                throw new InvalidOperationException("VariableDetails data is not available");
            }
            // Registration comes before the write. The raw member name is kept for later type
            // lookup, and the formatted name is what later steps using this alias send. Empty
            // arguments throw ArgumentNullException.
            TestcaseInterpreter.SetAliasMemberInformation(alias, plcMemberDetails.VariableName, plcMemberName.Key);
            // memberValue is null when the declaration has no value child.
            TestcaseInterpreter.OnWriteToPlcHandler(plcMemberName.Key, plcMemberDetails.VariableType, memberValue);
            return true;
        }
    }
}
