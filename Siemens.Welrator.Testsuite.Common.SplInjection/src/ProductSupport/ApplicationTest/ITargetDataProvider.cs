/*
 * Single access point for a target's providers: business-logic and UI data, the application test
 * case provider and configuration input, each fetched through its own Get method.
 */
using Siemens.Welrator.Testsuite.Common.Services;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
    public interface ITargetDataProvider
    {
        Services.TargetProvider.BL.ITargetBlDataProvider GetBlDataProvider();

        Services.TargetProvider.UI.ITargetUiDataProvider GetUIDataProvider();

        ITestcaseProvider GetApplicationTestProvider();

        Services.TargetProvider.Configuration.IConfigInput GetStyleguideProvider();
    }
}
