using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser
{
    /// <summary>
    /// An instance of this class comprises the necessary information to persist the tree related information.
    /// </summary>
    internal class TreeResult : ITreeResult
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plLogic">IPLLogic instance</param>
        internal TreeResult(IPLLogic plLogic)
        {
            if (plLogic == null)
            {
                throw new ArgumentNullException("plLogic");
            }

            // Any other IPLLogic implementation throws InvalidCastException here.
            ViewLogic.Editor.ApplicationTestLogic appLogic = (ViewLogic.Editor.ApplicationTestLogic)plLogic;

            // Captured once; later parses are not seen by this instance.
            ParserResult = appLogic.ParserResult;
            TestcaseBrowsable = appLogic.TestcaseBrowsable;
        }

        #endregion

        /// <summary>
        /// Gets the TestcaseBrowsable
        /// </summary>
        public IBrowsable TestcaseBrowsable { get; }

        /// <summary>
        /// Gets the ParserResult
        /// </summary>
        public IParserResult ParserResult { get; }

        #region Public Methods

        /// <summary>
        /// Makes the error nodes as in error by marking them as red.
        /// </summary>
        public void DrawSquiggle()
        {
            // The children of each error node are marked, not the node itself. An error node
            // without children marks nothing.
            foreach (ErrorMessage errorMessage in ParserResult.ErrorMessages)
            {
                BaseNode objCheckNode = (BaseNode)errorMessage.ErrorNode;
                bool hasSyntaxError = errorMessage.IsSyntaxError;

                for (PLINode classbodyNode = objCheckNode.FirstChild; classbodyNode != null; classbodyNode = classbodyNode.NextNonWhitespaceSib)
                {
                    objCheckNode = (BaseNode)classbodyNode;
                    // Each child gets exactly one of the two flags. A later message for the same
                    // children overwrites earlier flags.
                    objCheckNode.HasError = hasSyntaxError;
                    objCheckNode.HasSemanticError = !hasSyntaxError;
                }
            }
        }
        #endregion
    }
}
