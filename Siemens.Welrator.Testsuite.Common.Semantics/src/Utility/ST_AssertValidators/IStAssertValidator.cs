/*
 * ST variant of the assert argument contract. It takes ST semantic data and scope data in place of
 * a browsable scope.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.ST_AssertValidators
{
    interface IStAssertValidator
    {
        void CompareAssertArguments(StatementAssertNode node, IParserResult parserResult, ST_SemanticData semanticData, ScopeData scopeData);
    }
}
