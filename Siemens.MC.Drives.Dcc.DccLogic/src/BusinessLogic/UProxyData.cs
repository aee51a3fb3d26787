/*
 * Wraps a browsing proxy core object and works with the folder tree around it. It reads the folder
 * holding the proxy, maps the proxy's master to a domain object, records the chain of folder names
 * up to a named charts folder, and replays such a chain by finding or creating folders below its
 * own parent. GetPathToChartsFolder returns the path outermost first, which is the order
 * GetOrCreateFolder walks it.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class UProxyData
    {
        public ICoreObject ParentFolder => m_ProxyData?.GetLinkedObject(FolderData.AggregatingFolder);

        public IDomainObject BrowsingMaster
        {
            get
            {
                ICoreObject browsingMasterCore = m_ProxyData.GetLinkedObject(BrowsingProxyData.BrowsingMaster);

                // Returns null when the proxy has no linked master, instead of mapping null.
                return browsingMasterCore == null ? null : browsingMasterCore.MapToDomainObject();
            }
        }

        public UProxyData(ICoreObject coreObject)
        {
            m_ProxyData = coreObject;
        }

        public static bool IsBrowsingProxy(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                return false;
            }

            return coreObject.IsTypeOf(typeof(BrowsingProxyData));
        }

        internal LinkedList<string> GetPathToChartsFolder(ICoreObject functionChartsFolder)
        {
            LinkedList<string> path = new();
            // Only the name of functionChartsFolder is used: the climb stops at the first ancestor
            // folder with that same name, not at that object itself.
            string? functionChartName = (functionChartsFolder.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes).Name;
            ICoreObject? parentFolder = ParentFolder;

            while (parentFolder != null)
            {
                string parentFolderName = (parentFolder.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes).Name;
                // AddFirst keeps the list outermost first. Example: a proxy in X, with X in Y and
                // Y in a folder named like functionChartsFolder, gives [Y, X]. If no ancestor has
                // that name, every ancestor name up to the top is included.
                if (!parentFolderName.Equals(functionChartName))
                {
                    path.AddFirst(parentFolderName);
                    parentFolder = parentFolder.GetLinkedObject(FolderData.AggregatingFolder);
                }
                else
                {
                    parentFolder = null;
                }
            }

            return path;
        }

        internal ICoreObject GetOrCreateFolder(IWorkingContext workingContext, LinkedList<string> path)
        {
            // Starts from this proxy's own parent folder, not from any charts folder, and an empty
            // path returns that parent unchanged.
            var currentFolder = ParentFolder;
            workingContext.DlcResolver.TryGet<Automation.DomainServices.FolderService.IFolderService>(out Automation.DomainServices.FolderService.IFolderService folderService);
            foreach (string groupName in path)
            {
                // A child folder with the exact name is reused; otherwise a new folder is created
                // under the current folder and given the name.
                ICoreObject? foundFolder = FindFolder(currentFolder, groupName);
                if (foundFolder == null)
                {
                    currentFolder = folderService.CreateFolder(currentFolder);
                    (currentFolder.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes).Name = groupName;
                }
                else
                {
                    currentFolder = foundFolder;
                }
            }

            return currentFolder;
        }

        private static ICoreObject? FindFolder(ICoreObject currentFolder, string groupName)
        {
            using (ICoreObjectCollection children = currentFolder.GetLinkedObjects(FolderData.AggregatedElements))
            {
                foreach (ICoreObject curr in children)
                {
                    // Non-folder children such as proxies are skipped even when their name
                    // matches.
                    if (curr.GetObjectType().Id != FolderData.TypeId)
                    {
                        continue;
                    }

                    // string.Equals is ordinal and case-sensitive here, and the first matching
                    // folder is returned.
                    if ((curr.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes).Name.Equals(groupName))
                    {
                        return curr;
                    }
                }
            }

            return null;
        }

        private readonly ICoreObject m_ProxyData;
    }
}
