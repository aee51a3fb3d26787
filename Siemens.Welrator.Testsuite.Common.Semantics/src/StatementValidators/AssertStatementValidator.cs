using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility.AssertValidators;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.StatementValidators
{
    /// <summary>
    /// Validates the Assert Statement.
    /// </summary>
    internal class AssertStatementValidator
    {
        #region Fields

        /// <summary>
        /// Wrapper class for Parse Result.
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// The Selected Scope.
        /// </summary>
        private readonly IBrowsable m_SelectedScope;

        /// <summary>
        /// The Semantic Data.
        /// </summary>
        private readonly SemanticData m_SemanticData;

        /// <summary>
        /// Gives target information from UI.
        /// </summary>
        private readonly ITargetDataProvider m_TargetDataProvider;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initalizes an instance of <see cref="AssertStatementValidator"/> type.
        /// </summary>
        /// <param name="parserResult">.Parser Result Object.</param>
        /// <param name="selectedScope">.Selected Scope Object.</param>
        /// <param name="semanticData">.Semantic Data Object.</param>
        public AssertStatementValidator(IParserResult parserResult, IBrowsable selectedScope, SemanticData semanticData, ITargetDataProvider targetDataProvider)
        {
            m_ParserResult = parserResult;
            m_SelectedScope = selectedScope;
            m_SemanticData = semanticData;
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        #endregion Constructor

        #region AssertStatementValidator implementation

        /// <summary>
        /// Processes the AssertNode Semantics.
        /// </summary>
        /// <param name="node">Assert Node</param>
        internal void ValidateAssertNode(StatementAssertNode node)
        {
            // Picks one validator by comparison type and hands it the shared semantic data to
            // check the arguments.
            IAssertValidator validator = null;
            AssertTypes assertType;

            // Without a usable comparison type the arguments are not checked at all.
            if (!ValidateComparisionType(node, out assertType))
            {
                return;
            }

            // Only INRANGE gets its own validator; every other parsed type goes to the default
            // one.
            if (assertType == AssertTypes.InRange)
            {
                validator = new InRangeAssertValidator(assertType, m_TargetDataProvider);
            }
            else
            {
                validator = new DefaultAssertValidator(assertType, m_TargetDataProvider);
            }

            validator.CompareAssertArguments(node, m_ParserResult, m_SelectedScope, m_SemanticData);
        }

        /// <summary>
        /// Validates the AssertNode Comparison type.
        /// </summary>
        /// <param name="node">Assert node</param>
        /// <param name="assertType">Assert types for returning the Comparision type</param>
        /// <returns>true if validation passed else false</returns>
        private bool ValidateComparisionType(Siemens.Automation.CommonServices.TextEditor.Tree.PLINode node, out AssertTypes assertType)
        {
            // The comparison type is the first identifier after the statement's first child.
            IPLINode typeNode = node.FirstChild.GetNextSibOf(typeof(IdentifierNode));

            // Nothing is reported here, and the statement is skipped. ASSERT_TRUE is assigned only
            // because the out parameter must be set.
            if (typeNode == null)
            {
                assertType = default;
                return false;
            }

            // Matching ignores case, so inrange is accepted as INRANGE.
            if (Enum.TryParse(typeNode.DeepText?.ToString(), true, out assertType))
            {
                return true;
            }

            // Unknown types are reported on the identifier, with its trimmed text as extra message
            // text.
            m_ParserResult.ReportError(
                ErrorCodes.ExpectingAssertCompareType.ToString(),
                typeNode,
                new[] { typeNode.DeepText?.Trim() }, false);
            return false;
        }   
    
        #endregion AssertStatementValidator implementation
    }
}
