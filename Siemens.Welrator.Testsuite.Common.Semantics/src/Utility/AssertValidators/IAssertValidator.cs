/*
 * Contract for checking the arguments of an assert statement against each other, reporting through
 * the parser result and using a browsable scope and semantic data.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.AssertValidators
{
    interface IAssertValidator
    {
        void CompareAssertArguments(StatementAssertNode node, IParserResult parserResult, IBrowsable selectedScope, SemanticData semanticData);
    }
}
