/*
 * Runs the system-test semantic pass over a parsed node chain. The root and each sibling reached
 * through Next that supports system-test checks is handed to one SystemTestTreeVisitor. That
 * visitor dispatches by statement kind to validators that share the semantic data, parser result,
 * data provider and scope data given here.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.TreeVisitors;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using System;

namespace Siemens.Welrator.Testsuite.Common.Semantics.SemanticValidators
{
    internal class SystemTestSemanticValidator : ISemanticValidator
    {
        private readonly ScopeData m_ScopeData;
        private ST_SemanticData m_SemanticData;
        private IParserResult m_ParserResult;
        private ISemanticDataProvider m_DataProvider;

        /// <summary>
        /// All four dependencies are required and are passed unchanged to the visitor built for
        /// each validation run. A null one throws ArgumentNullException here rather than surfacing
        /// later during validation.
        /// </summary>
        public SystemTestSemanticValidator(ST_SemanticData semanticData, IParserResult parserResult,
           ISemanticDataProvider dataProvider, ScopeData scopeData)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException(nameof(semanticData));
            m_ParserResult = parserResult ?? throw new ArgumentNullException(nameof(parserResult));
            m_DataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
            m_ScopeData = scopeData ?? throw new ArgumentNullException(nameof(scopeData));
        }

        /// <summary>
        ///    Validates semantics for post semantic analysis
        /// </summary>
        /// <param name="logicalRoot">Parsed logical tree root</param>
        /// <param name="selectedScope">Selected scope for checking code for </param>
        public void ValidateSemantics(PLINode logicalRoot, IBrowsable selectedScope)
        {
            if (logicalRoot is null)
            {
                throw new ArgumentNullException(nameof(logicalRoot));
            }

            // A fresh visitor is made per call and shared by every node in this walk. Nodes that
            // do not implement ISystemTestNodeElement are skipped, and the children of a node are
            // not walked here.
            var visitor = new SystemTestTreeVisitor(m_SemanticData, m_ParserResult, m_DataProvider, m_ScopeData);
            for (var node = logicalRoot; node != null; node = node.Next)
            {
                (node as ISystemTestNodeElement)?.Accept(visitor);
            }
        }
    }
}
