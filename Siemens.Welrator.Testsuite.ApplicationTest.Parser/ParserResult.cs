namespace Siemens.Welrator.Testsuite.ApplicationTest.Parser.Public
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Automation.CommonServices.TextEditor.Tree;
    using Siemens.Welrator.Testsuite.Common.NodeCreator;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;

    /// <summary>
    /// The tree a test case's text was read into, and the syntax and semantic errors found in it. A reported node
    /// gets its error class, so the editor underlines it.
    /// </summary>
    internal class ParserResult : IParserResult
    {
        internal ParserResult(PLINode resultNode)
        {
            this.ResultNode = resultNode ?? throw new ArgumentNullException(nameof(resultNode));
            this.ErrorMessages = new List<ErrorMessage>();
        }

        public PLINode ResultNode { get; }

        public List<ErrorMessage> ErrorMessages { get; }

        public void ReportError(string messageId, IPLINode errorNode, object[] additionalText, bool isSyntaxError)
        {
            this.ErrorMessages.Add(new ErrorMessage(messageId, errorNode, additionalText, isSyntaxError));
            if (errorNode is BaseNode node)
            {
                if (isSyntaxError)
                {
                    node.HasError = true;
                }
                else
                {
                    node.HasSemanticError = true;
                }
            }
        }
    }
}
