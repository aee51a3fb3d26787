/*
 * Treats a FolderData core object as a chart container and finds the browsing proxy inside it
 * whose master has object type id 1. A static walk climbs through the enclosing folders and
 * reports whether any of them holds such a proxy for which IsDomainObjectUnderSinamics holds on
 * the master.
 */
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal struct UPnvChartContainer
    {
        public UPnvChartContainer(ICoreObject folderData)
        {
            m_FolderData = folderData;
        }

        public static bool IsPnvChartContainer(ICoreObject coreObject)
        {
            TypeId type = FolderData.TypeId;
            return coreObject.IsTypeOf(type);
        }

        internal UProxyData GetResourceProxy()
        {
            // A null collection returns null early. Otherwise the first matching element wins, and
            // later elements are not examined.
            using (ICoreObjectCollection elements = m_FolderData.GetLinkedObjects(FolderData.AggregatedElements))
            {
                if (elements == null)
                {
                    return null;
                }

                foreach (ICoreObject core in elements)
                {
                    // Subfolders are skipped, so only non-folder browsing proxies are considered.
                    if (core.GetObjectType().Id != FolderData.TypeId && UProxyData.IsBrowsingProxy(core))
                    {
                        var proxy = new UProxyData(core);
                        if (proxy.BrowsingMaster?.GetObjectType().Id == 1)
                        {
                            return proxy;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns if the object belongs to a Pnv Folder which contains a Sinamics Pnv Chart
        /// </summary>
        internal static bool IsObjectUnderSinamicsPnvChartContainer(ICoreObject coreObject)
        {
            // Climbs only while each object is a FolderData, so a non-folder start returns false
            // at once, and the climb stops at the first non-folder ancestor. Example: chart folder
            // A inside folder B inside a non-folder C checks A, then B, and never C.
            for (ICoreObject curr = coreObject; curr != null && curr.IsTypeOf(FolderData.TypeId); curr = curr.GetParent())
            {
                var chartFolder = new UPnvChartContainer(curr);
                UProxyData? resourceProxy = chartFolder.GetResourceProxy();

                if (resourceProxy != null && resourceProxy.BrowsingMaster.IsDomainObjectUnderSinamics())
                {
                    return true;
                }
            }

            return false;
        }

        private readonly ICoreObject m_FolderData;
    }
}
