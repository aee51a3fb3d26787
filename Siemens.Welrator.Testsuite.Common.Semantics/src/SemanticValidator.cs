using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.Model;
using Siemens.Welrator.Testsuite.Common.Semantics.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics
{
    /// <summary>
    /// SemanticValidator class that processes tree and validates the sementics of the tree.
    /// </summary>
    [CLSCompliant(false)]
    public class SemanticValidator : ISemanticValidator
    {
        #region Fields

        private SemanticData m_SemanticData;
        private IParserResult m_ParserResult;
        private ITargetDataProvider m_TargetDataProvider;
        private IBrowsable m_Scope;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Intitlaizes an instance of <see cref="SemanticValidator"/> type.
        /// </summary>
        /// <param name="semanticData">Semantic Data information</param>
        /// <param name="parserResult">parserResult object</param>
        /// <param name="targetDataProvider"> Containg target identificaiton info</param>
        /// <param name="scope">Scope used when ValidateSemantics gets none</param>
        public SemanticValidator(SemanticData semanticData, IParserResult parserResult, ITargetDataProvider targetDataProvider, IBrowsable scope = null)
        {
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
            m_Scope = scope;
        }

        #endregion Constructor

        #region ISemanticValidator Members

        /// <summary>
        /// Validates the semantics of the syntax tree and reports the errors to the parser result.
        /// </summary>
        /// <param name="logicalRoot">Root of the Parse Tree </param>
        /// <param name="selectedScope">Selected Scope</param>
        public void ValidateSemantics(PLINode logicalRoot, IBrowsable selectedScope)
        {
            // Set when any top-level node is a StepNode; a script without one gets a single
            // MissingStepNode error after the walk.
            bool stepNodeFound = false;
            selectedScope = selectedScope ?? m_Scope;

            // With any of these missing the method returns without reporting anything, not even
            // the missing-step error.
            if (selectedScope == null || m_ParserResult == null || logicalRoot == null)
            {
                return;
            }

            AtfTreeVisitor atfTreeVisitor = new AtfTreeVisitor(m_SemanticData, m_ParserResult, selectedScope, m_TargetDataProvider);

            // Only the sibling chain that starts at logicalRoot is walked, not children, and it
            // runs in source order, which fixes the order in which shared semantic data fills up.
            for (PLINode sib = logicalRoot; sib != null; sib = (PLINode)sib.Next)
            {
                if (sib is StepNode)
                {
                    stepNodeFound = true;
                }

                // Nodes that don't implement IAtfNodeElement are passed over without validation
                // but still count toward the step check.
                IAtfNodeElement element = sib as IAtfNodeElement;

                element?.Accept(atfTreeVisitor);
            }

            if (!stepNodeFound)
            {
                // The error is anchored to the first child if there is one, otherwise to the root,
                // so it always has a node to point at.
                PLINode atfRootNode = (PLINode)(logicalRoot.FirstChild ?? logicalRoot);
                m_ParserResult.ReportError(ErrorCodes.MissingStepNode.ToString(), atfRootNode, new[] { string.Empty }, false);
            }
        }

        #endregion ISemanticValidator Members
    }
}
