using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.StatementValidators;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics
{
    /// <summary>
    /// Handles visting the nodes in the tree
    /// </summary>
    internal class AtfTreeVisitor : IAtfTreeVisitor
    {
        #region Fields

        /// <summary>
        /// Everything here is handed unchanged to each statement validator, so they all share one
        /// SemanticData and one parser result.
        /// </summary>
        private readonly IBrowsable m_SelectedScope;
        private readonly SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;
        private readonly ITargetDataProvider m_TargetDataProvider;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="AtfTreeVisitor"/> type.
        /// </summary>
        /// <param name="semanticData">semantic Data</param>
        /// <param name="parserResult">parserResult</param>
        /// <param name="selectedScope">selectedScope</param>
        public AtfTreeVisitor(SemanticData semanticData, IParserResult parserResult, IBrowsable selectedScope, ITargetDataProvider targetDataProvider)
        {
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            m_SelectedScope = selectedScope;
            // A target provider is required and a null one fails construction at once; the other
            // arguments are stored as given, including null.
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        #endregion Constructor

        #region Visit Methods

        /// <summary>
        /// Visits the Alias Statement node
        /// </summary>
        /// <param name="node">Alias statement node</param>
        public void Visit(StatementAliasNode node)
        {
            // A new validator is built for every statement, so per-statement state such as the
            // resolved member type never carries over to the next statement. Only m_SemanticData
            // persists, which is how aliases and variables recorded by earlier statements become
            // visible to later ones.
            AliasStatementValidator valid = new AliasStatementValidator(m_SemanticData, m_ParserResult, m_SelectedScope, m_TargetDataProvider);
            valid.ValidateAliasStatement(node);
        }

        /// <summary>
        /// Visits the Assert statement node
        /// </summary>
        /// <param name="node">Assert statement node</param>
        public void Visit(StatementAssertNode node)
        {
            AssertStatementValidator valid = new AssertStatementValidator(m_ParserResult, m_SelectedScope, m_SemanticData, m_TargetDataProvider);
            valid.ValidateAssertNode(node);
        }

        /// <summary>
        /// Visits the Assign statement node
        /// </summary>
        /// <param name="node">Assign statement node</param>
        public void Visit(StatementAssignNode node)
        {
            AssignStatementValidator valid = new AssignStatementValidator(m_SemanticData, m_ParserResult, m_SelectedScope, m_TargetDataProvider);
            valid.ValidateAssignNode(node);
        }

        /// <summary>
        /// Visits the Run statement node
        /// </summary>
        /// <param name="node">Run statement node</param>
        public void Visit(StatementRunNode node)
        {
            RunStatementValidator valid = new RunStatementValidator(m_SemanticData, m_ParserResult, m_SelectedScope, m_TargetDataProvider);
            valid.ValidateRunStatement(node);
        }

        /// <summary>
        /// Visits the Step statement node
        /// </summary>
        /// <param name="node">Step statement node</param>
        public void Visit(StatementStepNode node)
        {
            // Step checking needs only the collected names and the error sink, not the scope or
            // the target.
            StepStatementValidator valid = new StepStatementValidator(m_SemanticData, m_ParserResult);
            valid.ValidateStepNode(node);
        }

        #endregion Visit Methods
    }
}
