/*
 * Builds the pre-semantic and semantic validators for the system-test product contexts from the
 * parse result, system-test semantic data and data provider. The constructor casts and stores the
 * arguments once. Both factory methods then hand the same ST_SemanticData instance to the
 * validators they create. Whatever the pre-semantic pass records there is therefore visible to the
 * semantic validator built from this creator.
 */
using System;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.SemanticValidators;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Factory
{
    internal class STSemanticValidatorCreator : ISemanticValidatorCreator
    {
        #region Private.Members

        private readonly ScopeData m_ScopeData;
        private ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;
        private readonly ISemanticDataProvider m_DataProvider;

        #endregion Private.Members

        #region Constructor

        #region Public.Constructor

        public STSemanticValidatorCreator(ISemanticData semanticData, IParserResult parserResult,
            object dataProvider, object scope)
        {

            if (semanticData == null)
            {
                throw new ArgumentNullException("semanticData");
            }

            // Semantic data of any other ISemanticData type is rejected like null.
            m_SemanticData = semanticData as ST_SemanticData;
            if (m_SemanticData == null)
            {
                throw new ArgumentNullException("m_SemanticData");
            }
            m_ParserResult = parserResult ?? throw new ArgumentNullException("parserResult");

            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }
            m_DataProvider = dataProvider as ISemanticDataProvider;
            if (m_DataProvider == null)
            {
                throw new ArgumentNullException("m_DataProvider");
            }

            // Scope is optional here: null or an object that is not ScopeData leaves m_ScopeData
            // null without throwing.
            m_ScopeData = scope as ScopeData;
        }

        #endregion Public.Constructor

        #endregion Constructor

        #region Public.Methods

        public IPreSemanticValidator GetPreSemanticValidator()
        {
            // Each call returns a new validator; none is cached.
            return new PreSemanticValidator(m_SemanticData, m_ParserResult);
        }

        public ISemanticValidator GetSemanticValidator()
        {
            return new SystemTestSemanticValidator(m_SemanticData, m_ParserResult, m_DataProvider, m_ScopeData);
        }

        #endregion Public.Methods
    }
}
