/*
 * Declares two contracts. One is a parser result exposing a result node, its collected error
 * messages and a method to report an error against a node. The other is a tree result that pairs a
 * browsable test case with such a parser result and draws squiggles.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator;

namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces
{
    [System.CLSCompliant(false)]
    public interface IParserResult
    {
        PLINode ResultNode { get; }
        List<ErrorMessage> ErrorMessages { get; }
        void ReportError(string messageId, IPLINode errorNode, object[] additionalText, bool isSyntaxError);
    }
    [System.CLSCompliant(false)]
    public interface ITreeResult
    {
        IBrowsable TestcaseBrowsable { get; }
        IParserResult ParserResult { get; }
        void DrawSquiggle();
    }
}
