/*
 * Helpers for the function-charts folder tree. They classify folders by subtype, follow the links
 * between a browsing proxy, its browsing master and its aggregating folder, and resolve or create
 * folders by a name path under the system folder. The AssignToProxy overloads tie a resource or a
 * top-level program to a proxy: they reuse a given proxy or create one in a given folder, falling
 * back to the system folder of the object's target. GetPath and GetFolder work in opposite
 * directions: GetPath lists folder names downward from below the topmost folder, and GetFolder
 * walks such a path back down.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class FolderHelper
    {
        /// <summary>
        /// Looks the folder up through the folder service of the object's target;
        /// createIfNotExisting is passed for both flags of GetAppropriateFolder.
        /// </summary>
        public static ICoreObject GetSystemFolder(ICoreObject modelObject, bool createIfNotExisting)
        {
            // Get "custom" folder for browsing objects
            ICoreObject initialObject = modelObject.GetTarget();
            IWorkingContext ctx = initialObject.GetWorkingContext();
            IFolderService service = ctx.LoadFolderService();

            return service.GetAppropriateFolder(initialObject,
                                                BrowsingProxyData.FullName,
                                                createIfNotExisting,
                                                createIfNotExisting);
        }

        /// <summary>
        /// Extension that tolerates null; a FolderData object with any other subtype is None as
        /// well.
        /// </summary>
        public static FolderType GetFolderType(this ICoreObject coreObject)
        {
            if ((coreObject is object) && coreObject.IsTypeOf(FolderData.TypeId))
            {
                switch (coreObject.GetCoreAttributes().Subtype)
                {
                    case "FunctionChartsFolder":
                        return FolderType.System;

                    case "FunctionChartsFolder.Subfolder":
                        return FolderType.User;
                }
            }
            return FolderType.None;
        }

        public static ICoreObject GetBrowsingMaster(ICoreObject browsingProxy)
        {
            return browsingProxy.GetLinkedObject(BrowsingProxyData.BrowsingMaster);
        }

        public static ICoreObject GetBrowsingProxy(ICoreObject browsingMaster)
        {
            return browsingMaster.GetLinkedObject(BrowsingMasterData.BrowsingProxy);
        }

        public static ICoreObject GetParentFolder(ICoreObject folderElement)
        {
            return folderElement.GetLinkedObject(FolderElementData.AggregatingFolder, GetLinkedObjectsFlags.IgnoreDeleted);
        }

        /// <summary>
        /// Callers dispose the returned collection.
        /// </summary>
        public static ICoreObjectCollection GetFolderElements(ICoreObject folder)
        {
            return folder.GetLinkedObjects(FolderData.AggregatedElements, GetLinkedObjectsFlags.IgnoreDeleted);
        }

        /// <summary>
        /// Dispatches on the runtime type. Null or a core object goes to the typed overload, a name
        /// path is validated and resolved under the system folder with missing folders created, and
        /// anything else does nothing. Example: path {"A","B"} puts the proxy in systemFolder/A/B;
        /// an invalid path becomes empty, so the system folder itself is used.
        /// </summary>
        public static void AssignToProxy(ICoreObject browsingMaster, object folderParams)
        {
            ICoreObject proxyOrFolder = folderParams as ICoreObject;

            if ((folderParams is null) || (proxyOrFolder is object))
            {
                AssignToProxy(browsingMaster, proxyOrFolder);
                return;
            }

            if (folderParams is IEnumerable<string> path)
            {
                ICoreObject systemFolder = GetSystemFolder(browsingMaster, true);
                ICoreObject destination  = GetFolder(systemFolder, ValidatePath(path), true);

                AssignToProxy(browsingMaster, destination);
            }
        }

        /// <summary>
        /// Only resources and programs without a parent program get a proxy; nested programs and
        /// other types are left unlinked.
        /// </summary>
        public static void AssignToProxy(ICoreObject browsingMaster, ICoreObject proxyOrFolder)
        {
            if (browsingMaster.IsTypeOf(ResourceData2.TypeId))
            {
                _ = AssignToProxy(browsingMaster, proxyOrFolder, ResourceProxyData.TypeId);
                return;
            }

            if (browsingMaster.IsTypeOf(ProgramData2.TypeId) && (Program.GetParentProgram(browsingMaster) is null))
            {
                // Top-level programs are linked by an org unit proxy.
                ICoreObject proxy = AssignToProxy(browsingMaster, proxyOrFolder, OrgUnitProxyData.TypeId);

                // Set reference browsing type.
                IWorkingContext ctx = browsingMaster.GetWorkingContext();
                TargetBroker broker = TargetBroker.Load(ctx);

                // LoadType on the new proxy comes from the target meta of the program's target.
                string subtype = broker.GetTargetMeta(browsingMaster.GetTarget()).LoadableObjectType;
                ILoadObject arg = proxy.GetAttributeSet<ILoadObject>();

                arg.LoadType = subtype;
            }
        }

        /// <summary>
        /// Does nothing when the proxy is already in folder; a null folder only detaches it from
        /// its current folder.
        /// </summary>
        public static void MoveToFolder(ICoreObject browsingProxy, ICoreObject folder)
        {
            ICoreObject current = GetParentFolder(browsingProxy);

            if (current != folder)
            {
                current?.RemoveLink(FolderData.AggregatedElements, browsingProxy);

                if (folder is object)
                {
                    folder.AddLink(FolderData.AggregatedElements, browsingProxy);
                }
            }
        }

        /// <summary>
        /// Walks upward and stops below the topmost folder, whose name is left out; the stack
        /// enumerates the last pushed name first, which gives top-down order. Example: S &gt; A
        /// &gt; B with S parentless, starting at B, gives A, B.
        /// </summary>
        public static IEnumerable<string> GetPath(ICoreObject folder)
        {
            Stack<string> stack = new Stack<string>();
            ICoreObject parent;

            while ((parent = GetParentFolder(folder)) is object)
            {
                stack.Push(folder.GetCoreAttributes().Name);
                folder = parent;
            }
            return stack;
        }

        /// <summary>
        /// Returns an empty array if the path has more than 32 names or any name that is blank,
        /// longer than 128 characters or contains control characters, so a bad path resolves to the
        /// root folder. A null path is returned as null.
        /// </summary>
        public static IEnumerable<string> ValidatePath(IEnumerable<string> path)
        {
            if (path is object)
            {
                int count = 0;

                foreach (string name in path)
                {
                    if ((++count > 32) ||
                        string.IsNullOrWhiteSpace(name) ||
                        (name.Length > 128) ||
                        DomainHelper.ContainsControlChars(name, false))
                    {
                        return new string[0];
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// A null or empty path returns rootFolder. A missing step returns null unless creation is
        /// allowed, in which case a new folder is created and named.
        /// </summary>
        public static ICoreObject GetFolder(ICoreObject rootFolder, IEnumerable<string> path, bool createIfNotExisting)
        {
            ICoreObject current = rootFolder;

            if (path != null)
            {
                foreach (string name in path)
                {
                    ICoreObject childFolder = FindFolder(current, name);

                    if (childFolder is null)
                    {
                        if (!createIfNotExisting)
                        {
                            return null;
                        }

                        IFolderService service = current.GetWorkingContext().LoadFolderService();

                        childFolder = service.CreateFolder(current);
                        childFolder.GetCoreAttributes().Name = name;
                    }
                    current = childFolder;
                }
            }
            return current;
        }

        //
        // Private Stuff.
        //

        private static ICoreObject FindFolder(ICoreObject parent, string name)
        {
            // Matches only folder elements, ignoring case, and returns the first match.
            using (ICoreObjectCollection coll = GetFolderElements(parent))
            {
                foreach (ICoreObject childFolder in coll)
                {
                    if (childFolder.IsTypeOf(FolderData.TypeId) &&
                        string.Equals(childFolder.GetCoreAttributes().Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return childFolder;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Throws when the master and proxyOrFolder belong to different targets. An object already
        /// of the proxy type is reused; otherwise a new proxy is created in the given folder, or in
        /// the system folder when proxyOrFolder is null or not a function-charts folder. Either way
        /// the proxy is linked to the master and returned.
        /// </summary>
        private static ICoreObject AssignToProxy(ICoreObject browsingMaster, ICoreObject proxyOrFolder, TypeId proxyTypeId)
        {
            if ((proxyOrFolder != null) && (browsingMaster.GetTarget() != proxyOrFolder.GetTarget()))
            {
                throw new InvalidOperationException("BrowsingMaster and Proxy are in different targets");
            }

            ICoreObject proxy;

            // Create browsing proxy.
            if ((proxyOrFolder != null) && proxyOrFolder.IsTypeOf(proxyTypeId))
            {
                proxy = proxyOrFolder;
            }
            else
            {
                if (GetFolderType(proxyOrFolder) == FolderType.None)
                {
                    proxyOrFolder = GetSystemFolder(browsingMaster, true);
                }

                proxy = proxyOrFolder.CreateCoreObject(FolderData.AggregatedElements, proxyTypeId);
            }

            proxy.AddLink(FolderProxyData.BrowsingMaster, browsingMaster);
            return proxy;
        }

        /// <summary>
        /// None covers null, non-folder objects and folders with other subtypes.
        /// </summary>
        public enum FolderType
        {
            None,
            System,
            User
        };
    }
}
