/*
 * Supplies completion entries for the test case editor. These are the section keywords, the RUN
 * keyword with its CYCLES and TIME arguments, assert method names both bare and with the ASSERT.
 * prefix, and the alias variables declared in the current tree's VAR section. Each getter builds a
 * new list of DataAccess items on every call. Alias types are resolved against the editor's
 * selected scope through the target data provider, first as a tag and then through the interface
 * navigator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Base.BL.Testcase.Common;
using Siemens.Welrator.Testsuite.Base.ViewLogic.Utiliity;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes.Assert;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using INode = Siemens.Automation.CommonServices.TextEditor.IPLINode;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class IntellisenseDataProvider
    {

        private ITargetDataProvider m_targetDataProvider;
        /// <summary>
        /// Editor logic
        /// </summary>
        private readonly ApplicationTestLogic m_EditorLogic;

        private readonly string[] Keywords = new[]
        {
            "VAR",
            "END_VAR",
            "STEP",
            "END_STEP"
        };

        /// <summary>
        /// Both assert getters use these method names, so adding a name here makes it appear both
        /// bare and as ASSERT.&lt;name&gt;.
        /// </summary>
        private readonly string[] AssertMethods = new string[]
        {
            "Equal",
            "NotEqual",
            "GreaterThan",
            "GreaterThanOrEqual",
            "LessThan",
            "LessThanOrEqual",
            "InRange"
        };

        #region Constructors

        internal IntellisenseDataProvider(ApplicationTestLogic logic, ITargetDataProvider targetDataProvider)
        {
            m_EditorLogic = logic;
            // Only the target data provider is checked for null here; the logic is used later,
            // when alias lookups read its tree and selected scope.
            m_targetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        #endregion

        #region Internal Methods

        internal IEnumerable<IDataAccess> GetSectionKeywordCollection() =>
            Keywords.Select(keyword => new DataAccess(keyword, "Keyword", string.Empty)).Cast<IDataAccess>().ToList();

        internal IEnumerable<IDataAccess> GetRunKeywordCollection() =>
           new List<IDataAccess> { new DataAccess("RUN", "Keyword", Common.Resources.Editor.Intellisense_RUN_Comment) };

        internal IEnumerable<IDataAccess> GetAssertWithMethodNameCollection() =>
            AssertMethods.Select(methodName => "ASSERT" + "." + methodName).Select(name => new DataAccess(name, string.Empty, string.Empty)).Cast<IDataAccess>().ToList();

        internal IEnumerable<IDataAccess> GetAssertMethodsCollection() =>
            AssertMethods.Select(methodName => new DataAccess(methodName, string.Empty, string.Empty)).Cast<IDataAccess>().ToList();

        internal IEnumerable<IDataAccess> GetRunArgumentCollection() =>
            new List<IDataAccess>
        {
            new DataAccess("CYCLES", "UInt", string.Empty),
            new DataAccess("TIME", "Time", string.Empty)
        };

        internal IEnumerable<IDataAccess> GetAliasVariablesCollection()
        {
            List<IDataAccess> lst = new List<IDataAccess>();

            INode aliasSection = GetVarSectionNode();

            if (aliasSection == null)
            {
                return lst;
            }

            // Walks only the direct children of the VAR section and skips whitespace siblings; any
            // node that is not a complete alias statement is ignored.
            for (PLINode aliasNode = aliasSection.FirstChild as PLINode; aliasNode != null; aliasNode = aliasNode.NextNonWhitespaceSib)
            {
                StatementAliasNode alias = aliasNode as StatementAliasNode;
                if ((alias != null) && alias.IsComplete)
                {
                    // Double quotes are trimmed only at both ends, so an alias written as "Speed"
                    // is offered as Speed, while the quoted original is kept as the display name.
                    string name = alias.Name.Trim('\"');

                    //get the placeHolder Data from Alias declaration
                    string type = GetTypeofAliasMember(alias);

                    DataAccess dataAccess = new DataAccess(name, type, string.Empty, alias.Name);

                    lst.Add(dataAccess);
                }
            }


            return lst;
        }

        private INode GetVarSectionNode()
        {
            INode rootNode = m_EditorLogic.Tree.Root.FirstChild.FirstChild;

            if (rootNode == null)
            {
                return null;
            }

            if (rootNode is StatementVarNode)
            {
                return rootNode;
            }

            // When the first statement is not a VAR node, the first following sibling of that type
            // is used; a null result makes the caller return an empty list.
            return rootNode.GetNextSibOf(typeof(StatementVarNode));
        }

        private string GetTypeofAliasMember(StatementAliasNode statemeneNode)
        {
            // The type comes from the first identifier expression after the alias statement's
            // first child. An alias without one raises InvalidOperationException, which
            // GetAliasVariablesCollection does not catch.
            INode typeNode = statemeneNode.FirstChild.GetNextSibOf(typeof(ExpressionIdentifierNode));
            if (typeNode == null)
            {
                throw new InvalidOperationException("typeNode");
            }

            //parse the type string
            SymbolicInfo symbolicparser = SymbolicParser.Parse(typeNode.DeepText);

            // Type text that does not parse, or having no selected scope, gives an empty type
            // rather than an error.
            if (!symbolicparser.IsValid || m_EditorLogic.SelectedScope == null)
            {
                return string.Empty;
            }

            ITiaObject tiaObject = null;
            ITestcaseProvider testcaseProvider = m_targetDataProvider.GetApplicationTestProvider();
            if (testcaseProvider == null)
            {
                throw new System.IO.InvalidDataException("ATF configuration not available");
            }

            var blDataProvider = m_targetDataProvider.GetBlDataProvider();
            if (blDataProvider == null)
            {
                throw new System.IO.InvalidDataException("Target-BL configuration not available");
            }

            // The target is set to the editor's selected scope before any of the lookups below.
            testcaseProvider.SetTarget(m_EditorLogic.SelectedScope);

            // Only a symbol with parser level 1 and no array access on its first part is tried as
            // a tag; any other goes straight to the interface navigator.
            if (symbolicparser.Level == 1 && !symbolicparser.Parts[0].IsArrayAccess)
            {
                IBrowsable tagBrowsable = testcaseProvider.GetTagBrowsable(symbolicparser.Parts[0].Identifier);

                if (tagBrowsable != null)
                {
                    tiaObject = blDataProvider.GetObject(tagBrowsable, ObjectType.Plc_Tag);
                }
            }

            // This is the fallback when the tag lookup was skipped or found nothing. The navigator
            // resolves the full part chain, and a null navigator leaves tiaObject null.
            if (tiaObject == null)
            {
                tiaObject = testcaseProvider.GetInterfaceNavigator(symbolicparser.Parts)?.Member;
            }

            // The DataType attribute value becomes the entry's type text; an unresolved symbol
            // yields an empty string.
            return tiaObject != null ? (string) tiaObject.GetAttribute("DataType").Value : string.Empty;
        }

        #endregion
    }
}
