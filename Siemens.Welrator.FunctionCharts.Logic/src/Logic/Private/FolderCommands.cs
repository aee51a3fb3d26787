/*
 * Handles the Common.Delete command for function-chart folders. The UI-update path and the execute
 * path both turn the selection into a list of folder objects and a lazily built sequence of domain
 * objects to delete. That sequence holds browsing masters and system-folder resources, found by
 * walking user folders recursively. The enable check asks the frame whether the first 50 of these
 * can be deleted. Execution deletes them through the frame inside a write context, then deletes
 * the folder objects, and commits or aborts everything as one command.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.DcsGraph.ObjectsLib.Wrapper;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class FolderCommands : FunctionChartsCommandTarget
    {
        private FolderCommands()
        {
            // No instances allowed.
        }

        public override bool IsResponsible(ICommand command)
        {
            // Accept all commands here => Code below will sort out commands not belonging here.
            return true;
        }

        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // Only Common.Delete is handled; for any other id false is returned and updateUi is
            // left untouched.
            switch (command.CommandID)
            {
                case "Common.Delete":
                    updateUi.Enabled = Delete_Enabled(command);
                    return true;
            }
            return false;
        }

        protected override CommandResult ExecuteProtected(ICommand command)
        {
            // Mirrors UpdateCommandUI: an unknown id yields an Unsuccessful result instead of
            // being executed.
            switch (command.CommandID)
            {
                case "Common.Delete":
                    return Delete_Execute(command);
            }
            return new CommandResult(CommandReturnCodes.Unsuccessful);
        }

        private bool Delete_Enabled(ICommand command)
        {
            // Get command parameters.
            IEnumerable<ICoreObject> folders;
            IEnumerable<IDomainObject> browsingMasters;

            // False here means some selected item is not a writable function-charts folder in a
            // working context, so the command is disabled.
            if (!Delete_GetParameters(command, out folders, out browsingMasters))
            {
                return false;
            }

            // Execute command.
            FunctionChartsFrame frame = FunctionChartsFrame.Load(WorkingContext);
            // Only the first 50 masters are checked; because the sequence is an iterator, Take
            // also stops the folder walk after 50 results.
            IEsResult result = frame.CanDelete(browsingMasters.Take(50), false, HookCallContext.Automatic);
            return result.IsOK;
        }

        private CommandResult Delete_Execute(ICommand command)
        {
            // Get command parameters.
            IEnumerable<ICoreObject> folders;
            IEnumerable<IDomainObject> browsingMasters;

            if (!Delete_GetParameters(command, out folders, out browsingMasters))
            {
                // Any invalid selection yields a Deferred result carrying ElementIsReadOnly,
                // including when the cause is a non-folder item.
                return new CommandResult(CommandReturnCodes.Deferred, EsResult.ElementIsReadOnly);
            }

            var collector = new UndoText.Collector();
            // The undo text is built from the raw command objects before anything is deleted; the
            // collector gets both a single-object and a multiple-object text key.
            collector.Add(command.CommandObjects);
            SetUndoText(command, collector.GetText("UndoDeleteObject", "UndoDeleteMultiple"));

            // Execute command.
            FunctionChartsFrame frame = FunctionChartsFrame.Load(WorkingContext);

            // Both the frame deletion and the folder deletions run inside this write context, so
            // CommitOrAbortCommand decides for all of them together based on result.
            using (OperationMonitor.WriteContext monitor = frame.Monitor.EnterWriteContext())
            {
                // Delete browsing masters (because of hooks).
                IEsResult result = frame.Delete(browsingMasters, false, HookCallContext.Automatic, new DeletionParams() { EnableProgress = true });

                // Folder objects are deleted only if the frame deletion succeeded; otherwise they
                // remain and the failed result goes to CommitOrAbortCommand.
                if (result.IsOK)
                {
                    // Delete user folders.
                    foreach (ICoreObject user in folders)
                    {
                        // Every collected folder object is deleted, whether it is of system or
                        // user type.
                        user.Delete();
                    }
                }
                return monitor.CommitOrAbortCommand(result);
            }
        }

        /// <summary>
        /// Returns false as soon as one item fails the check, leaving both outputs null; an empty
        /// selection returns true with an empty folder list.
        /// </summary>
        private static bool Delete_GetParameters(
            ICommand command,
            out IEnumerable<ICoreObject> folders,
            out IEnumerable<IDomainObject> browsingMasters)
        {
            // Initialize parameter.
            folders = null;
            browsingMasters = null;

            // Gather folders to delete.
            List<ICoreObject> dummy = new List<ICoreObject>();

            foreach (object selectedItem in GetCommandObjects(command))
            {
                ICoreObject coreObject = selectedItem.MapToCoreObject();
                // If the mapping gives null, GetFolderType returns None, so the check below exits
                // before coreObject is dereferenced.
                FolderHelper.FolderType type = FolderHelper.GetFolderType(coreObject);

                // folder element deletion is managed where related to.
                if ((type == FolderHelper.FolderType.None) ||
                    (coreObject.Context.EnvironmentType != EnvironmentType.Working) ||
                    (coreObject.IsReadOnly))
                {
                    return false;
                }

                dummy.Add(coreObject);
            }

            folders = dummy;
            // This is a deferred iterator over dummy; the folders are walked again each time a
            // caller enumerates it.
            browsingMasters = Delete_GetBrowsingMasters(dummy);

            return true;
        }

        /// <summary>
        /// Yields the domain objects behind the given elements: a proxy gives its browsing master,
        /// a system folder its resource, and a user folder whatever its elements yield by
        /// recursion. Other elements and null mappings are skipped. Example: user folder U holding
        /// proxy P and user folder V with proxy Q yields P's master, then Q's master.
        /// </summary>
        private static IEnumerable<IDomainObject> Delete_GetBrowsingMasters(IEnumerable elements)
        {
            foreach (ICoreObject folderOrElement in elements)
            {
                // Proxies are tested before the folder type, and continue skips the switch for
                // them.
                if (folderOrElement.IsTypeOf(BrowsingProxyData.TypeId))
                {
                    IDomainObject result = FolderHelper.GetBrowsingMaster(folderOrElement).MapToDomainObject();

                    if (result is object)
                    {
                        yield return result;
                    }
                    continue;
                }

                switch (FolderHelper.GetFolderType(folderOrElement))
                {
                    case FolderHelper.FolderType.System:
                        {
                            IDomainObject result = folderOrElement.GetResource().MapToDomainObject();

                            if (result is object)
                            {
                                yield return result;
                            }
                            break;
                        }
                    case FolderHelper.FolderType.User:
                        {
                            // The element collection is disposed when the nested iteration ends or
                            // when the outer enumerator is disposed early, for example after
                            // Take(50).
                            using (ICoreObjectCollection subElements = FolderHelper.GetFolderElements(folderOrElement))
                            {
                                foreach (IDomainObject subResult in Delete_GetBrowsingMasters(subElements))
                                {
                                    yield return subResult;
                                }
                            }
                            break;
                        }
                }
            }
        }
    }
}
