/*
 * Declares a factory that combines the target system, chart folder browser, SDR component and
 * service provider roles, and adds a responsibility check plus the creation of SDR notification
 * clients and spare value handlers for a drive object.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public interface IBoundaryComponentFactory : ITargetSystemFactory, IChartFolderBrowserExtensionFactory, ISdrComponentFactory, IBusinessLogicServiceProviderQuarantine, IServiceProvider
    {
        /// <summary>
        /// ESAdapterUtility picks the first registered factory that returns true here.
        /// </summary>
        bool IsResponsible(ICoreObject target);
        ISdrNotificationClient CreateSdrNotificationClient(ICoreObject driveObject, ISdrNotificationController sdrNotificationController);
        ISpareValueHandler CreateSpareValueHandler(IWorkingContext woringContext, ICoreObject driveObject);
    }
}
