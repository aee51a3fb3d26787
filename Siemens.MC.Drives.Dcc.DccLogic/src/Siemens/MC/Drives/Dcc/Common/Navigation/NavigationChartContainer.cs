/*
 * Finds the chart container domain object for a context object, and creates one for an offline
 * drive object when none exists. GetOrCreateChartContainer first validates its argument and then
 * reuses GetChartContainer. It asks the function charts frame to create a resource only when that
 * lookup returns null.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using static Siemens.MC.Drives.Dcc.DccLogic.Tools.ValidateArgument;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Factories;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Common.Navigation
{
    /// <summary>
    /// Separated navigation helper functions
    /// </summary>
    internal static class NavigationChartContainer
    {
        internal static Siemens.Welrator.ES.Interfaces.IDomainObject GetChartContainer(IWorkingContext workingContext, object contextObject)
        {
            // A context object that is not a core object, or a core object that is not a drive
            // object, falls through to the function charts frame lookup below. Drive objects
            // instead get their container from the drive object wrapper's resource data.
            ICoreObject coreObject = contextObject as ICoreObject;
            if (coreObject != null)
            {
                if (coreObject.IsDriveObject())
                {
                    UDriveObject driveObject = new UDriveObject(coreObject);
                    return driveObject.GetResourceData(workingContext);
                }
            }

            return Tools.Utilities.LoadFunctionChartsFrame(workingContext).GetResource(contextObject);
        }

        internal static Siemens.Welrator.ES.Interfaces.IDomainObject GetOrCreateChartContainer(IWorkingContext workingContext, ICoreObject driveObject)
        {
            // Null, or anything that is not an offline drive object, is rejected with an exception
            // before any lookup is done.
            if (driveObject == null || !ValidateArgumentObject.IsOfflineDriveObject(driveObject))
            {
                throw new ArgumentException("driveObject parameter is null or not an offline DriveObject!");
            }

            // Check if BO exist, if not, create one
            IDomainObject boResult = GetChartContainer(workingContext, driveObject);

            if (boResult == null)
            {
                IFunctionChartsFrame functionChartsFrame = Tools.Utilities.LoadFunctionChartsFrame(workingContext);
                // Creation is attempted only when the frame reports that it can create the
                // resource. If either the check or the creation result is not OK, boResult stays
                // null and null is returned instead of an exception.
                Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = functionChartsFrame.CanCreateResource(driveObject, "SinamicsTarget", null);

                if (esResult.IsOK == true)
                {
                    ICreationResult createRes = functionChartsFrame.CreateResource(driveObject, "SinamicsTarget", null);
                    if (createRes.IsOK == true)
                    {
                        boResult = createRes.Object;
                    }
                }

            }
            return boResult;
        }
    }
}
