/*
 * Builds the semantic validator for the ATF product context from the parse result, semantic data,
 * target data provider and browse scope handed in by SemanticFactory. The constructor checks and
 * casts every argument once. GetSemanticValidator can then pass the stored, already typed objects
 * straight into a new SemanticValidator on each call. Only the full semantic pass is offered here;
 * a pre-semantic validator is never produced.
 */
using Siemens.Automation.Basics.Browsing;
using System;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Factory
{
    internal class AtfSemanticValidatorCreator : ISemanticValidatorCreator
    {
        #region Private.Members

        private SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;
        private ITargetDataProvider m_TargetDataProvider;
        private IBrowsable m_Scope;

        #endregion Private.Members

        #region Constructor

        public AtfSemanticValidatorCreator(ISemanticData semanticData, IParserResult parserResult,
            object dataProvider, object scope)
        {
            m_ParserResult = parserResult ?? throw new ArgumentNullException("parserResult");

            if (semanticData == null)
            {
                throw new ArgumentNullException("semanticData");
            }
            // A non-null object that is not a SemanticData fails the as cast and is rejected with
            // the same exception type as a null one.
            m_SemanticData = semanticData as SemanticData;
            if (m_SemanticData == null)
            {
                throw new ArgumentNullException("m_SemanticData");
            }

            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }
            m_TargetDataProvider = dataProvider as ITargetDataProvider;
            if (m_TargetDataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            if (scope == null)
            {
                throw new ArgumentNullException("scope");
            }
            // Unlike the system-test creator, this one requires a scope that is an IBrowsable;
            // null or any other type throws.
            m_Scope = scope as IBrowsable;
            if (m_Scope == null)
            {
                throw new ArgumentNullException("m_Scope");
            }
        }

        #endregion Constructor

        #region Public.Methods

        public IPreSemanticValidator GetPreSemanticValidator()
        {
            // Always throws, so callers must not run a pre-semantic stage for this product.
            throw new NotSupportedException();
        }

        public ISemanticValidator GetSemanticValidator()
        {
            return new SemanticValidator(m_SemanticData, m_ParserResult, m_TargetDataProvider, m_Scope);
        }

        #endregion Public.Methods
    }
}
