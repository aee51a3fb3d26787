/*
 * Connects a system-test logic object to its parser output and marks tree nodes that carry parser
 * errors. The constructor copies the parser result and the testcase browsable from the logic.
 * DrawSquiggle then reads the error list and sets an error flag on the child nodes of each error
 * node.
 */
using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Parser
{
    internal class TreeResult : ITreeResult
    {
        public IBrowsable TestcaseBrowsable
        {
            get;
        }

        public IParserResult ParserResult { get; }

        internal TreeResult(IPLLogic plLogic)
        {
            if (plLogic == null)
            {
                throw new ArgumentNullException("plLogic");
            }
            // This cast throws if the passed logic does not also implement ISystemTestLogic.
            var logic = (ISystemTestLogic)plLogic;
            ParserResult = logic.ParserResult;
            TestcaseBrowsable = logic.TestcaseBrowsable;
        }

        /// <summary>
        /// Only the children of each error node are flagged, not the error node itself. Each child
        /// gets both flags, one true and one false, so an error processed later overwrites the
        /// flags a child got from an earlier error.
        /// </summary>
        public void DrawSquiggle()
        {
            foreach (var error in ParserResult.ErrorMessages)
            {
                BaseNode node = (BaseNode)error.ErrorNode;
                var isSyntaxError = error.IsSyntaxError;

                // Walks from the first child along non-whitespace siblings; an error node with no
                // children marks nothing.
                for (var child = (PLINode)node.FirstChild; child != null; child = child.NextNonWhitespaceSib)
                {
                    node = (BaseNode)child;
                    node.HasError = isSyntaxError;
                    node.HasSemanticError = !isSyntaxError;
                }
            }
        }
    }
}
