/*
 * Defines a contract that supplies an IPLLogic for one browsable item, using a test-result
 * feedback context and a target data provider.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor
{
    public interface ILogicResolver
    {
        IPLLogic GetLogicResolverInstances(IBrowsable browsable, IFeedbackContext testResultfeedbackContext, ITargetDataProvider targetDataProvider);
    }
}
