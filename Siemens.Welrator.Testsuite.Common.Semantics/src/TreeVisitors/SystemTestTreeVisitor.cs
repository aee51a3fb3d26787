/*
 * Dispatches system-test semantic checks by statement kind. Alias, assign and assert statements
 * each get a new validator built over the shared semantic data, parser result, data provider and
 * scope data. Wait statements get one that receives only the parser result, and step and end-step
 * nodes pass without any check. Every Visit returns true whatever its validator found, so findings
 * are not passed back through the return value.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.ST_StatementValidator;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TreeVisitors
{
    internal class SystemTestTreeVisitor : ISystemTestTreeVisitor
    {
        private readonly ScopeData m_ScopeData;
        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;
        private ISemanticDataProvider m_DataProvider;

        /// <summary>
        /// Arguments are checked in a different order than the parameters are declared. If both
        /// semanticData and parserResult are null, the exception names parserResult.
        /// </summary>
        public SystemTestTreeVisitor(ST_SemanticData semanticData, IParserResult parserResult,
           ISemanticDataProvider dataProvider, ScopeData scopeData)
        {
            m_ParserResult = parserResult ?? throw new System.ArgumentNullException(nameof(parserResult));
            m_SemanticData = semanticData ?? throw new System.ArgumentNullException(nameof(semanticData));
            m_DataProvider = dataProvider ?? throw new System.ArgumentNullException(nameof(dataProvider));
            m_ScopeData = scopeData ?? throw new System.ArgumentNullException(nameof(scopeData));
        }

        public bool Visit(StatementAliasNode node)
        {
            var statementValidator = new ST_AliasStatementValidator(m_SemanticData, m_ParserResult,
               m_DataProvider, m_ScopeData);

            statementValidator.ValidateAliasStatement(node);
            return true;
        }

        /// <summary>
        /// Step statements get no system-test check here, so this only returns true. Their
        /// pre-semantic checks run through PreSemanticTreeVisitor instead.
        /// </summary>
        public bool Visit(StatementStepNode node)
        {
            return true;
        }

        public bool Visit(StatementAssignNode node)
        {
            var statementValidator = new ST_AssignStatementValidator(m_SemanticData, m_ParserResult, m_DataProvider, m_ScopeData);
            statementValidator.ValidateAssignNode(node);
            return true;
        }

        public bool Visit(StatementWaitNode node)
        {
            // The wait validator gets only the parser result, so it cannot read the semantic data,
            // data provider or scope data.
            var statementValidator = new ST_WaitStatementValidator(m_ParserResult);
            statementValidator.ValidateWaitNode(node);
            return true;
        }

        public bool Visit(StatementAssertNode node)
        {
            var statementValidator = new ST_AssertStatementValidator(m_SemanticData, m_ParserResult, m_DataProvider, m_ScopeData);
            statementValidator.ValidateAssertNode(node);
            return true;
        }

        public bool Visit(EndStepNode node)
        {
            return true;
        }
    }
}
