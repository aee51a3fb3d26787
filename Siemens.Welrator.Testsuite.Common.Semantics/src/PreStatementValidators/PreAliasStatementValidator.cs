/*
 * Rejects a second alias declaration whose name matches one already recorded in the shared
 * ST_SemanticData. Names are compared without double quotes, surrounding spaces or case. The first
 * declaration of a name is stored, and any later match is reported through the parser result
 * instead of being stored.
 */
using System;
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
namespace Siemens.Welrator.Testsuite.Common.Semantics.PreStatementValidators
{
    internal class PreAliasStatementValidator
    {
        #region Private.Members

        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;

        #endregion Private.Members

        #region Constructor

        public PreAliasStatementValidator(ST_SemanticData semanticData, IParserResult parserResult)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException("semanticData");
            m_ParserResult = parserResult ?? throw new ArgumentNullException("parserResult");
        }

        #endregion Constructor
        #region Internal.Methods
        internal void ValidateAliasStatement(StatementAliasNode aliasNode)
        {
            if (aliasNode == null)
            {
                throw new ArgumentNullException("aliasNode");
            }

            // Quotes become spaces before trimming, so "Speed" yields Speed; a name of only quotes
            // or spaces becomes empty and is skipped without any check.
            string aliasName = aliasNode.Name.Replace('"', ' ').Trim();

            if (string.IsNullOrEmpty(aliasName))
            {
                return;
            }

            // Stored names keep their quotes, so each one is normalized the same way here before
            // the comparison; Speed and "SPEED" match.
            if (
                m_SemanticData.AliasNames.Any(
                    s => s.Replace('"', ' ').Trim().ToLower().Equals(aliasName.ToLower())))
            {
                // The error is placed on the IdentifierNode found among the siblings after the
                // statement's first child; a tree without one throws instead of reporting.
                var identifierNode = aliasNode.FirstChild.GetNextSibOf(typeof(IdentifierNode));

                if (identifierNode == null)
                {
                    throw new InvalidOperationException("typeNode");
                }

                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_ALIAS_ALREADY_DEFINED.ToString(), identifierNode, new[] { aliasNode.DeepText.Trim() }, false);
                return;
            }

            // The raw name, quotes included, is stored; later comparisons normalize it again.
            m_SemanticData.AliasNames.Add(aliasNode.Name);
        }
        #endregion Internal.Methods
    }
}
