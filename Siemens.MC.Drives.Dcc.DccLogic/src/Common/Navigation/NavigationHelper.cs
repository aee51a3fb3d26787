/*
 * Maps objects handed to commands onto function-chart domain objects, and walks from a domain
 * object up to the drive object and device that own it. TryMapCommandObjectToDomainObject is the
 * common entry: a core object is resolved through a PNV chart container's resource proxy, and any
 * other object is asked as an IServiceProvider for an IDomainObject. The TryMap methods then keep
 * only resources (chart containers), charts or root charts. They signal no match by returning null
 * rather than throwing.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using Argument = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation
{
    public static class NavigationHelper
    {
        /// <summary>
        /// Checks the object itself and then each parent via GetParent until one has the Resource
        /// type, and returns the core object of the drive object owning that chart container;
        /// returns null if no ancestor is a resource.
        /// </summary>
        public static ICoreObject GetDriveObject(this IDomainObject domainObject)
        {
            Argument.VerifyNotNull(domainObject, nameof(domainObject));

            while (domainObject != null)
            {
                if (domainObject.GetObjectType().Id == DomainObjectIds.Resource.Type)
                {
                    UChartContainer driveObject = new UChartContainer(domainObject);
                    return driveObject.DriveObject.CoreObject;
                }

                domainObject = domainObject.GetParent();
            }

            return null;
        }

        /// <summary>
        /// Finds the enclosing drive object first and asks it for its device, so a domain object
        /// with no resource ancestor yields null here too.
        /// </summary>
        public static ICoreObject GetDevice(this IWorkingContext workingContext, IDomainObject domainObject)
        {
            Argument.VerifyNotNull(domainObject, nameof(domainObject));

            ICoreObject driveObjectCoreObject = GetDriveObject(domainObject);
            if (driveObjectCoreObject != null)
            {
                UDriveObject driveObject = new UDriveObject(driveObjectCoreObject);
                return driveObject.Device;
            }

            return null;
        }

        /// <summary>
        /// Tries to map a command object to known domain objects (e.g. function chart).
        /// Returns null if no supported object was identified.
        /// </summary>
        /// <param name="commandObject">The command object which is mapped to a domain object.</param>
        /// <returns>The identified domain object or null.</returns>
        public static IDomainObject TryMapCommandObjectToResourceOrRootChart(object commandObject)
        {
            IDomainObject rootChart = TryMapCommandObjectToResourceOrChart(commandObject);
            if (rootChart == null)
            {
                return null;
            }
            // Resources pass through unchanged; only charts that are not root charts are rejected,
            // so a nested chart gives null while a chart container is returned as is.
            if (UChart.IsChart(rootChart) && !new UChart(rootChart).IsRootChart)
            {
                return null;
            }
            return rootChart;
        }

        /// <summary>
        /// Tries to map a command object to known domain objects (e.g. function chart).
        /// Returns null if no supported object was identified.
        /// </summary>
        /// <param name="commandObject">The command object which is mapped to a domain object.</param>
        /// <returns>The identified domain object or null.</returns>
        public static IDomainObject TryMapCommandObjectToResourceOrChart(object commandObject)
        {
            IDomainObject domainObject = TryMapCommandObjectToDomainObject(commandObject);
            // Both resources and programs (CFC charts) are accepted, as defined by
            // IsResourceOrChart.
            if (domainObject == null || !IsResourceOrChart(domainObject))
            {
                return null;
            }

            return domainObject;
        }

        /// <summary>
        /// Unlike TryMapCommandObjectToResourceOrRootChart, chart containers are rejected here;
        /// only a domain object that is a chart and also a root chart is returned.
        /// </summary>
        public static IDomainObject TryMapCommandObjectToRootChart(object commandObject)
        {
            IDomainObject domainObject = TryMapCommandObjectToDomainObject(commandObject);
            if (domainObject == null || !UChart.IsChart(domainObject))
            {
                return null;
            }

            UChart chart = new UChart(domainObject);
            if (!chart.IsRootChart)
            {
                return null;
            }

            return domainObject;
        }

        /// <summary>
        /// Entries that do not map to a root chart are dropped, so the result keeps input order but
        /// may be shorter than the input or empty.
        /// </summary>
        public static IList<IDomainObject> TryMapCommandObjectsToRootCharts(IList<object> commandObjects)
        {
            ArgumentForSQ.VerifyNotNull(commandObjects, nameof(commandObjects));

            List<IDomainObject> result = new List<IDomainObject>();
            foreach (object commandObject in commandObjects)
            {
                IDomainObject domainObject = TryMapCommandObjectToRootChart(commandObject);
                if (domainObject != null)
                {
                    result.Add(domainObject);
                }
            }

            return result;
        }

        public static IDomainObject TryMapCommandObjectToDomainObject(object commandObject)
        {
            // Core objects take only the chart container path; they are never queried as service
            // providers.
            ICoreObject folderData = commandObject as ICoreObject;
            if (folderData != null)
            {
                return TryMapICoreObjectToChartContainer(folderData);
            }

            IServiceProvider serviceProvider = commandObject as IServiceProvider;
            // Anything that is neither a core object nor a service provider, including null, maps
            // to null, as does a provider without an IDomainObject service.
            return serviceProvider?.GetService(typeof(IDomainObject)) as IDomainObject;
        }

        private static IDomainObject TryMapICoreObjectToChartContainer(ICoreObject folderData)
        {
            // Only a PNV chart container that has a resource proxy yields a result; the proxy's
            // BrowsingMaster is the domain object returned.
            if (UPnvChartContainer.IsPnvChartContainer(folderData))
            {
                UPnvChartContainer proxyHolder = new UPnvChartContainer(folderData);
                UProxyData proxyData = proxyHolder.GetResourceProxy();
                if (proxyData != null)
                {
                    return proxyData.BrowsingMaster;
                }
            }

            return null;
        }

        private static bool IsResourceOrChart(IDomainObject domainObject)
        {
            // Chart containers (CArea) are resources; CFC charts are programs.
            return domainObject.IsTypeOf(DomainObjectIds.Resource.Type) || domainObject.IsTypeOf(DomainObjectIds.Program.Type);
        }
    }
}
