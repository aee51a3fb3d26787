/*
 * Declares a factory that creates a generic browser browsing extension for chart folders within a
 * working context.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public interface IChartFolderBrowserExtensionFactory
    {
        IGenericBrowserBrowsingExtension CreateChartFolderBrowsingExtension(IWorkingContext workingContext);
    }
}
