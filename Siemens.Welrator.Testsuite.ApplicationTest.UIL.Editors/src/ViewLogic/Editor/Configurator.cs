/*
 * Both factory methods build a new manager around the logic object kept at construction, so the
 * rules and the folding work on the same editor logic that the base configurator was given.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Folding;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor
{
    /// <summary>
    /// Configures the test case editor's logic with its own rules and folding; the other parts
    /// are the platform's.
    /// </summary>
    internal class Configurator : PLLConfigurator
    {
        private readonly IPLLogic m_Logic;

        internal Configurator(IPLLogic plLogic, ITargetDataProvider targetDataProvider)
            : base(plLogic)
        {
            // The target data provider is only checked and never stored, so a null provider stops
            // construction before the logic is kept.
            if (targetDataProvider == null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }
            m_Logic = plLogic;
        }

        /// <summary>
        /// Each call returns a new rule manager, since nothing here is cached.
        /// </summary>
        public override IPLLRuleManager CreateRuleManager()
        {
            return new RuleManager(m_Logic);
        }

        public override IPLIFoldingManager CreateFoldingManager()
        {
            return new FoldManager(m_Logic);
        }
    }
}
