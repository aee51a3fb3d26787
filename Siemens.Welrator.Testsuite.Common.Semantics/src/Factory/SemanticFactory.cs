/*
 * Picks the validator creator for a product context and checks the arguments common to every
 * creator before handing them on. A single lazily built instance is shared through GetInstance.
 * The class holds no state, so one instance serves all callers.
 */
using System;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
namespace Siemens.Welrator.Testsuite.Common.Semantics.Factory
{
    public sealed class SemanticFactory
    {
        #region Constructor

        private SemanticFactory() { }

        #endregion Constructor

        #region Private.MemberFunctions

        /// <summary>
        /// Lazy&lt;T&gt; built with this constructor is thread-safe by default, so concurrent first
        /// calls still create only one instance.
        /// </summary>
        private static readonly Lazy<SemanticFactory> m_Instance = new Lazy<SemanticFactory>(() => new SemanticFactory());

        #endregion Private.MemberFunctions

        #region Public.MemberFunction

        public static SemanticFactory GetInstance { get { return m_Instance.Value; } }

        /// <summary>
        /// Return Semantic Validator Creator instance according to product.
        /// </summary>
        public ISemanticValidatorCreator GetSemanticValidatorCreator(Constants.ApplicationContext product,
            ISemanticData semanticData, IParserResult parserResult, object dataProvider, object scope)
        {
            // These checks run before the product switch, so a null argument throws even for a
            // product that would get null back.
            if (semanticData == null)
            {
                throw new ArgumentNullException("semanticData");
            }

            if (parserResult == null)
            {
                throw new ArgumentNullException("parserResult");
            }

            // Scope is not checked here; each creator decides whether it needs one.
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            switch (product)
            {
                case Constants.ApplicationContext.ATF:
                    return new AtfSemanticValidatorCreator(semanticData, parserResult, dataProvider, scope);
                // INTEGRATED falls through to the system-test creator.
                case Constants.ApplicationContext.INTEGRATED:
                // the system test's editor and views ask under their own names (SystemTestLogic, ViewControl, ChangeAction)
                case Constants.ApplicationContext.SystemTest:
                case Constants.ApplicationContext.SystemTestEditor:
                    return new STSemanticValidatorCreator(semanticData, parserResult, dataProvider, scope);
            }

            // Any other product context yields null rather than an exception, so callers must
            // check the result.
            return null;
        }


        #endregion Public.MemberFunction
    }
}
