/*
 * Routes the simulation table's commands to private handlers through one CommandTargetAggregator
 * built in the constructor, and every public ICommandTarget member just forwards to it. The
 * handlers cover adding, inserting and deleting rows, pasting, toggling memory operations, writing
 * modify values, filling rows from known tags, and spreadsheet export and import. They work on the
 * table core object through SimTableGrid and on the view, while each UI-update handler sets
 * Enabled or Checked for its command. Batch modify turns qualifying rows into an address-to-bytes
 * map and writes it on a thread-pool thread, but only while the OmsSession is connected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Attributes;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.Common.UI;
using ProgressWindow = Siemens.Welrator.PlcSim.Common.UI.ProgressWindow;
using Siemens.Welrator.PlcSim.SimTable.Clipboard;
using Siemens.Welrator.PlcSim.SimTable.ImportExport;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.VariableService.Oms;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Action = System.Action;
using Siemens.Automation.FrameApplication.ViewManager;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    /// <summary>
    /// Owns a SimTableClipboard that Dispose releases, so the owner must dispose this target when
    /// the table view goes away.
    /// </summary>
    public class SimTableCommandTarget : ICommandTarget, IDisposable
    {
        /// <summary>
        /// Adapter for the table's MemoryOperationsEnabled property. It stays null when the table
        /// core object offers no IPropertyContainer service, so every reader checks it for null
        /// first.
        /// </summary>
        private readonly IPropertyAdapter EnableMemoryOperationsProperty;

        /// <summary>
        /// Maps each registered command ID to its execute handler and optional UI-update handler;
        /// all six interface members delegate here.
        /// </summary>
        private readonly CommandTargetAggregator Handler;

        private readonly SimTableInfoDisplayer InfoDisplayer;

        /// <summary>
        /// Takes the address-to-bytes map built by GetModifyRequestsFrom; BatchModify calls it from
        /// a thread-pool thread.
        /// </summary>
        private readonly ProcessValueWriter ProcessValueWriter;

        /// <summary>
        /// Used for sub-paste, for paste gating and for the local selection provider paste; created
        /// per instance and disposed in Dispose.
        /// </summary>
        private readonly SimTableClipboard SimTableClipboard;

        /// <summary>
        /// Used only by EnableMemoryOperations to move the property write onto the thread the
        /// synchronizer serves.
        /// </summary>
        private readonly ISynchronizeInvoke Synchronizer;

        private readonly ICoreObject TableCoreObject;

        private readonly IView View;

        private readonly IWorkingContext WorkingContext;

        private readonly SimTableExcelExport ExcelExport;

        /// <summary>
        /// Its IsConnected result decides whether BatchModify writes anything at all.
        /// </summary>
        private readonly OmsSession Online;

        /// <summary>
        /// Services come from Ioc at construction, so each instance holds the instances resolved at
        /// that moment.
        /// </summary>
        public SimTableCommandTarget(ICoreObject tableCoreObject, ISynchronizeInvoke synchronizer, IWorkingContext workingContext, IView view)
        {
            TableCoreObject = tableCoreObject;
            ExcelExport = Ioc.Resolve<SimTableExcelExport>();
            // The property is looked up by its full key only when the core object provides a
            // property container; otherwise EnableMemoryOperationsProperty remains null for the
            // lifetime of this object.
            if (TableCoreObject.GetCoreService(typeof (IPropertyContainer)) is IPropertyContainer container)
            {
                EnableMemoryOperationsProperty = container["Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ISimTable.MemoryOperationsEnabled"];
            }
            ProcessValueWriter = Ioc.Resolve<ProcessValueWriter>();
            Synchronizer = synchronizer;
            WorkingContext = workingContext;
            CommandTargetAggregator commandTargetAggregator = new CommandTargetAggregator();
            // Modify, AddNewRow and FillValues are registered without a UI-update handler, unlike
            // the other commands.
            commandTargetAggregator.Add(new CommandTarget("SimTable.Modify", BatchModify));
            commandTargetAggregator.Add(new CommandTarget("SimTable.OnlineStatus", OnlineStatus, OnlineStatusUpdateUi));
            commandTargetAggregator.Add(new CommandTarget("SimTable.EnableMemoryOperations", EnableMemoryOperations, EnableMemoryOperationsUpdateUi));
            commandTargetAggregator.Add(new CommandTarget("SimTable.InsertNewRow", InsertRow, InsertRowUi));
            commandTargetAggregator.Add(new CommandTarget("SimTable.AddNewRow", AddRow));
            commandTargetAggregator.Add(new CommandTarget("Common.Delete", DeleteRow, DeleteRowUi));
            commandTargetAggregator.Add(new CommandTarget("Common.SubPaste", SubPaste, SubPasteUi));
            commandTargetAggregator.Add(new CommandTarget("Common.Paste", PasteRow, PasteRowUi));
            // Application.NewLine shares the InsertNewRow handlers, but IsAddRowOrInsertRow does
            // not match its ID, so AddNewRow passes null to Insert for it.
            commandTargetAggregator.Add(new CommandTarget("Application.NewLine", InsertRow, InsertRowUi));
            commandTargetAggregator.Add(new CommandTarget("PlcSim.SimTable.ShowExportDialog", ExportExcel, ExportExcelUi));
            commandTargetAggregator.Add(new CommandTarget("PlcSim.SimTable.ShowImportDialog", ImportExcelCommandTarget, ImportExcelUi));
            commandTargetAggregator.Add(new CommandTarget("UI.PlcSim.SimTable.FillValues", FillTagValues));
            Handler = commandTargetAggregator;
            SimTableClipboard = new SimTableClipboard(WorkingContext);
            InfoDisplayer = new SimTableInfoDisplayer(WorkingContext.GetDlc<IFeedbackService>());
            View = view;
            Online = Ioc.Resolve<OmsSession>();
        }

        public bool IsResponsible(ICommand command)
        {
            return Handler.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return Handler.UpdateCommandUI(command, updateUI);
        }

        public CommandResult Execute(ICommand command)
        {
            return Handler.Execute(command);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Handler.GetUndoBehavior(command);
        }

        public string CreateMacro(ICommand command)
        {
            return Handler.CreateMacro(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not finalizable.")]
        public void Dispose()
        {
            SimTableClipboard.Dispose();
        }

        /// <summary>
        /// Inserts at the first selected row's position, so the new row lands before it.
        /// </summary>
        private CommandResult InsertRow(ICommand command)
        {
            return AddNewRow(command, insert: true);
        }

        /// <summary>
        /// Adds one position after the first selected row, so the new row lands after it.
        /// </summary>
        private CommandResult AddRow(ICommand command)
        {
            return AddNewRow(command, insert: false);
        }

        /// <summary>
        /// Matches only the two row commands by exact ID; any other ID, including
        /// Application.NewLine, gives false.
        /// </summary>
        private static bool IsAddRowOrInsertRow(ICommand command)
        {
            if (command.CommandID == "SimTable.AddNewRow")
            {
                return true;
            }
            if (command.CommandID == "SimTable.InsertNewRow")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the first selected row is used. With that row at index 3, insert gives index 3 and
        /// add gives 4. Without a selection, or when no object converts to a grid row, the index
        /// stays -1 and is passed to Insert as is. The result is stored on the command and also
        /// returned.
        /// </summary>
        private CommandResult AddNewRow(ICommand command, bool insert)
        {
            CommandResult commandResult = new CommandResult(CommandReturnCodes.Ok);
            IDomainGridObject obj = GetSelectedRows(command).FirstOrDefault();
            SimTableGrid simTableGrid = SimTableGrid.GetBl(TableCoreObject);
            int condition = -1;
            if (obj != null)
            {
                condition = simTableGrid.IndexOf(obj) + (insert ? 0 : 1);
            }
            simTableGrid.Insert(condition, IsAddRowOrInsertRow(command) ? simTableGrid.CreateNewItem() : null);
            command.CommandResult = commandResult;
            return commandResult;
        }

        /// <summary>
        /// The LINQ query is lazy, so each enumeration converts the command objects again.
        /// DeleteRow enumerates it twice, once for Count and once for the loop. A null
        /// CommandObjects list yields an empty array, and objects that do not convert are dropped.
        /// </summary>
        private static IEnumerable<IDomainGridObject> GetSelectedRows(ICommand command)
        {
            IList commandObjects = command.CommandObjects;
            if (commandObjects == null)
            {
                return new IDomainGridObject[0];
            }
            return from o in commandObjects.Cast<object>()
                   select GetGridObject(o) into go
                   where !(go is null)
                   select go;
        }

        /// <summary>
        /// Objects that already are grid objects pass through, and core objects are mapped to their
        /// SimTableGridRow. Null and any other type give null, which GetSelectedRows filters out.
        /// </summary>
        private static IDomainGridObject GetGridObject(object o)
        {
            if (o == null)
            {
                return null;
            }
            if (o is IDomainGridObject domainGridObject)
            {
                return domainGridObject;
            }

            if (o is ICoreObject coreObject)
            {
                return SimTableGridRow.GetBl(coreObject);
            }

            return null;
        }

        /// <summary>
        /// Enabled only when at least one command object converts to a grid row; the handler always
        /// returns true.
        /// </summary>
        private static bool InsertRowUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            IDomainGridObject obj = GetSelectedRows(command).FirstOrDefault();
            updateui.Enabled = obj != null;
            return true;
        }

        /// <summary>
        /// Deletes each selected row. From 25 rows on, a percent progress window advances once per
        /// deletion, and the grid is refreshed afterwards only when the view is a SimTableView.
        /// Below 25 rows there is neither a window nor an explicit refresh. The command reports Ok
        /// in both branches.
        /// </summary>
        private CommandResult DeleteRow(ICommand command)
        {
            IEnumerable<IDomainGridObject> selectedRows = GetSelectedRows(command);
            int selectedCount = selectedRows.Count();
            if (selectedCount >= 25)
            {
                using (ProgressWindow progressWindow = new ProgressWindow())
                {
                    progressWindow.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.DeletingCaption), MultiLingual.Load(() => ProgressWindowResources.DeletingCoreText), MultiLingual.Load(() => ProgressWindowResources.DeletingProgressText), ProgressType.Percent, selectedCount, doCancel: false);
                    progressWindow.Begin();
                    foreach (IDomainGridObject item in selectedRows)
                    {
                        item.Delete();
                        progressWindow.Update();
                    }
                    if (View is SimTableView simTableView)
                    {
                        simTableView.Grid.RefreshData(string.Empty);
                    }
                }
            }
            else
            {
                foreach (IDomainGridObject item in selectedRows)
                {
                    item.Delete();
                }
            }
            CommandResult result = new CommandResult(CommandReturnCodes.Ok);
            command.CommandResult = result;
            return result;
        }

        /// <summary>
        /// Uses Any, so only the first convertible object is needed to enable Delete.
        /// </summary>
        private static bool DeleteRowUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = GetSelectedRows(command).Any();
            return true;
        }

        /// <summary>
        /// With no command objects it returns Ok without touching the view. Otherwise the paste is
        /// handed to the view's grid, and the grid's result is returned without being stored in
        /// command.CommandResult.
        /// </summary>
        private CommandResult PasteRow(ICommand command)
        {
            CommandResult commandResult = new CommandResult(CommandReturnCodes.Ok);
            if (command.CommandObjects == null || command.CommandObjects.Count <= 0)
            {
                return commandResult;
            }
            SimTableView simTableView = (SimTableView)View;
            if (simTableView == null)
            {
                return commandResult;
            }
            return simTableView.Grid.Execute(command);
        }

        /// <summary>
        /// Paste starts enabled, and the clipboard can veto it. The return value then becomes false
        /// as well, because the assignment expression yields the value assigned.
        /// </summary>
        private bool PasteRowUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = true;
            if (SimTableClipboard.ShouldPreventPaste(command))
            {
                return updateui.Enabled = false;
            }
            return true;
        }

        /// <summary>
        /// Pastes through the clipboard helper with the view's local selection provider. A false
        /// result from Paste becomes NotOK, and command.CommandResult is not set here.
        /// </summary>
        private CommandResult SubPaste(ICommand command)
        {
            if (SimTableClipboard.Paste(command, View.GetService<ILocalSelectionProvider>()))
            {
                return new CommandResult(CommandReturnCodes.Ok);
            }
            return new CommandResult(CommandReturnCodes.NotOK);
        }

        /// <summary>
        /// Enabled state and return value both equal CanPaste for this command.
        /// </summary>
        private bool SubPasteUi(ICommand command, ICommandUIUpdate updateui)
        {
            return updateui.Enabled = SimTableClipboard.CanPaste(command);
        }

        /// <summary>
        /// The command is always enabled and the handler always returns true.
        /// </summary>
        private static bool OnlineStatusUpdateUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            return updateui.Enabled = true;
        }

        /// <summary>
        /// Performs no action; it only records and returns Ok.
        /// </summary>
        private static CommandResult OnlineStatus(ICommand command)
        {
            CommandResult result = new CommandResult(CommandReturnCodes.Ok);
            command.CommandResult = result;
            return result;
        }

        /// <summary>
        /// Checked shows the inverse of the stored flag. It is true only when the property exists
        /// and its value is false, and it is false when the property is missing. Enabled always
        /// ends true.
        /// </summary>
        private bool EnableMemoryOperationsUpdateUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            updateui.Checked = EnableMemoryOperationsProperty != null && !(bool)EnableMemoryOperationsProperty.PropertyValue;
            return updateui.Enabled = true;
        }

        /// <summary>
        /// Reports Undefined when the property is missing. Otherwise it reads the value on the
        /// calling thread, inverts it and writes it back. The write goes through
        /// ISynchronizeInvoke.Invoke, which blocks until the delegate has run, whenever the caller
        /// is not on the synchronizer's thread.
        /// </summary>
        private CommandResult EnableMemoryOperations(ICommand command)
        {
            command.CommandResult = new CommandResult(CommandReturnCodes.Undefined);
            if (EnableMemoryOperationsProperty == null)
            {
                return command.CommandResult;
            }
            bool lockState = (bool)EnableMemoryOperationsProperty.PropertyValue;
            lockState = !lockState;
            Action action = delegate
            {
                EnableMemoryOperationsProperty.PropertyValue = lockState;
            };
            if (Synchronizer.InvokeRequired)
            {
                Synchronizer.Invoke(action, null);
            }
            else
            {
                action();
            }
            command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            return command.CommandResult;
        }

        /// <summary>
        /// When offline, a feedback flyout is shown and the command still returns Ok without
        /// writing. When online, the request map is built on the calling thread, because it reads
        /// the core objects. Only the write is queued on the thread pool, so Ok is returned before
        /// the write finishes, and its outcome does not reach the command result.
        /// </summary>
        private CommandResult BatchModify(ICommand command)
        {
            if (!Online.IsConnected())
            {
                SentFeedbackMessageNotOnline();
                command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
                return command.CommandResult;
            }
            Dictionary<Address, byte[]> addresses = GetModifyRequestsFrom(this.TableCoreObject);
            ThreadPool.QueueUserWorkItem(delegate
            {
                ProcessValueWriter.Write(addresses);
            });
            command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            return command.CommandResult;
        }

        /// <summary>
        /// Loads the feedback service by its DLC name and logs the simulation-not-active message in
        /// the main feedback context with a flyout display strategy.
        /// </summary>
        private void SentFeedbackMessageNotOnline()
        {
            IFeedbackService feedbackService = (IFeedbackService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
            feedbackService.DefaultContext.Log("Siemens.Welrator.PlcSim.Application.Feedback.Main", "IDS_SIMULATION_NOT_ACTIVE", DisplayStrategy.OpenFlyout);
        }

        /// <summary>
        /// Any failing check excludes the row, in this order: consistent modify off, invalid
        /// address, invalid modify attribute, null modify value. Rows that pass and lie in the
        /// input area are always included. Rows in other areas are included only when the property
        /// exists and holds false. For example, an output row is kept when the flag is false and
        /// dropped when the flag is true or the property is missing.
        /// </summary>
        private bool ShouldIncludeInModify(ICoreObject row)
        {
            if (!row.GetAttributes<ISimTableRow>().ConsistentModifyEnabled)
            {
                return false;
            }
            IAddress attributes = row.GetAttributes<IAddress>();
            if (!attributes.AddressIsValid)
            {
                return false;
            }
            IModify attributes2 = row.GetAttributes<IModify>();
            if (!attributes2.IsValid())
            {
                return false;
            }
            if (attributes2.Value == null)
            {
                return false;
            }
            if (attributes.Area == Area.Input)
            {
                return true;
            }
            if (EnableMemoryOperationsProperty != null && !(bool)EnableMemoryOperationsProperty.PropertyValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A lazy iterator that yields each non-deleted top-level row. For a row with BitWidth 8,
        /// it yields that row's non-deleted child rows right after the parent. Children are visited
        /// only one level deep, and both using blocks dispose their collections when enumeration
        /// ends or is abandoned.
        /// </summary>
        private static IEnumerable<ICoreObject> GetAllRows(ICoreObject table)
        {
            using (ICoreObjectCollection rootRows = table.GetLinkedObjects("Rows"))
            {
                foreach (ICoreObject row in from a in rootRows.Cast<ICoreObject>()
                                            where !a.IsDeleted
                                            select a)
                {
                    yield return row;
                    if (row.GetAttributes<IAddress>().BitWidth == 8)
                    {
                        using (ICoreObjectCollection childRows = row.GetLinkedObjects("Rows"))
                        {
                            foreach (ICoreObject item in from a in childRows.Cast<ICoreObject>()
                                                         where !a.IsDeleted
                                                         select a)
                            {
                                yield return item;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row selection is materialized with ToArray before the map is filled. A later row whose
        /// Address compares equal to an earlier one overwrites its entry.
        /// </summary>
        private Dictionary<Address, byte[]> GetModifyRequestsFrom(ICoreObject table)
        {
            ICoreObject[] rows = (from value in GetAllRows(table)
                                  where this.ShouldIncludeInModify(value)
                                  select value).ToArray();
            Dictionary<Address, byte[]> requests = new Dictionary<Address, byte[]>();
            foreach (ICoreObject row in rows)
            {
                IAddress attributes = row.GetAttributes<IAddress>();
                Address address = new Address(attributes);
                byte[] modifyBytes = row.GetAttributes<IModify>().Value.ReadToArray();
                // An empty modify value is replaced by a zero buffer of BitWidth/8 bytes, with at
                // least one byte. For example, BitWidth 16 gives 2 bytes, and BitWidth 1 gives 1/8
                // = 0, which Math.Max raises to 1.
                if (modifyBytes.Length == 0)
                {
                    modifyBytes = new byte[Math.Max(1, address.BitWidth / 8)];
                }
                requests[address] = modifyBytes;
                // A non-peripheral input address also gets a peripheral twin entry that shares the
                // same byte array.
                if (address.Area == Area.Input && !address.IsPeripheral)
                {
                    Address key = new Address(attributes)
                    {
                        IsPeripheral = true
                    };
                    requests[key] = modifyBytes;
                }
            }
            return requests;
        }

        /// <summary>
        /// The tag list built from GetAllRows also includes the bit child rows of byte rows, so
        /// their tags count as present. List.Contains scans that list once for every known tag.
        /// </summary>
        private CommandResult FillTagValues(ICommand command)
        {
            List<string> tagsInTable = GetAllRows(TableCoreObject).Select(row => row.GetAttributes<IAddress>().Tag).ToList();
            List<TagInstance> list = Ioc.Resolve<TagTree>().GetAllTags().Where(tag => !tagsInTable.Contains(tag.GetFullName())).ToList();
            SimTableGrid simTableGrid = SimTableGrid.GetBl(TableCoreObject);
            using (ProgressWindow progressWindow = new ProgressWindow())
            {
                // Every known tag that no row of the table names yet is appended at the end of the
                // table as a new row whose Name is the tag's full name. Row creation is batched,
                // and the grid is refreshed only after the batch ends.
                progressWindow.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.LoadTagsCaption), null, MultiLingual.Load(() => ProgressWindowResources.LoadTagsProgressText), ProgressType.Value, list.Count, doCancel: false);
                progressWindow.Begin();
                simTableGrid.BeginBatchRowCreation();
                foreach (TagInstance item in list)
                {
                    simTableGrid.CreateNewItem(simTableGrid.Count, "Name", item.GetFullName());
                    progressWindow.Update();
                }
                simTableGrid.EndBatchRowCreation();
            }
            // Refresh and the toolbar update run only after the progress window has been disposed
            // and the batch has ended.
            simTableGrid.Refresh();
            TriggerToolBarUpdate();
            CommandResult result = new CommandResult(CommandReturnCodes.Ok);
            command.CommandResult = result;
            return result;
        }

        /// <summary>
        /// Does nothing when the view has no frame.
        /// </summary>
        private void TriggerToolBarUpdate()
        {
            if (!(View.ViewFrame == null))
            {
                new ViewBlock(View.ViewFrame).UpdateToolbar();
            }
        }

        /// <summary>
        /// A null file name from the save dialog returns NotOK with no message. An exception from
        /// the dialog shows the export-failed message and returns NotOK. Once a file name exists,
        /// the command returns Ok whether Write succeeded or not, and the outcome is reported only
        /// through the info message. Exceptions from Write are not caught here.
        /// </summary>
        private CommandResult ExportExcel(ICommand command)
        {
            string fileName;
            try
            {
                Ioc.Resolve<ExcelFileDialog>().ShowSaveFileDialog(out fileName);
                if (fileName == null)
                {
                    CommandResult result = new CommandResult(CommandReturnCodes.NotOK);
                    command.CommandResult = result;
                    return result;
                }
            }
            catch (Exception)
            {
                InfoDisplayer.DisplayInfoMessage(SimMessageCodes.ExportExcelFailed);
                CommandResult failed = new CommandResult(CommandReturnCodes.NotOK);
                command.CommandResult = failed;
                return failed;
            }
            bool success = false;
            // The using block disposes the progress window even if Write throws.
            using (CreateExportProgressWindow(fileName))
            {
                success = ExcelExport.Write(TableCoreObject, fileName);
            }
            SimMessageCodes simMessageCodes = (success ? SimMessageCodes.ExportExcelSucceed : SimMessageCodes.ExportExcelFailed);
            InfoDisplayer.DisplayInfoMessage(simMessageCodes);
            CommandResult done = new CommandResult(CommandReturnCodes.Ok);
            command.CommandResult = done;
            return done;
        }

        /// <summary>
        /// The window is initialised with a total of 1, with the file name inserted into its
        /// progress text, and started before it is returned. The caller owns it and must dispose
        /// it.
        /// </summary>
        private ProgressWindow CreateExportProgressWindow(string fileName)
        {
            ProgressWindow progressWindow = new ProgressWindow();
            progressWindow.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.ExportCaption), MultiLingual.Load(() => ProgressWindowResources.ExcelExportCoreText), MultiLingual.Load(() => ProgressWindowResources.ExportProgressText, new MultilingualText[1]
            {
                MultilingualTextFactory.CreateStringBased(fileName)
            }), ProgressType.Value, 1, doCancel: false);
            progressWindow.Begin();
            return progressWindow;
        }

        /// <summary>
        /// Export is enabled only when the table's grid exists and holds more than one item; a
        /// Count of 1 disables it.
        /// </summary>
        private bool ExportExcelUi(ICommand command, ICommandUIUpdate updateui)
        {
            SimTableGrid bl = SimTableGrid.GetBl(TableCoreObject);
            updateui.Enabled = bl != null && bl.Count > 1;
            return true;
        }

        /// <summary>
        /// Any result code other than ImportExcelSucceed returns NotOK with no rows added. On
        /// success, each imported core object is wrapped in its grid row and appended, and the
        /// toolbar is updated. This handler never sets command.CommandResult.
        /// </summary>
        private CommandResult ImportExcelCommandTarget(ICommand command)
        {
            ImportResult importResult = Ioc.Resolve<SimTableExcelImport>().Read(TableCoreObject);
            if (importResult.ResultCode != SimMessageCodes.ImportExcelSucceed)
            {
                return new CommandResult(CommandReturnCodes.NotOK);
            }
            SimTableGrid bl = SimTableGrid.GetBl(TableCoreObject);
            foreach (ICoreObject importedRow in importResult.ImportedRows)
            {
                bl.Add(SimTableGridRow.GetBl(importedRow));
            }
            TriggerToolBarUpdate();
            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Import is always enabled, whatever the table holds.
        /// </summary>
        private static bool ImportExcelUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            return updateui.Enabled = true;
        }
    }
}
