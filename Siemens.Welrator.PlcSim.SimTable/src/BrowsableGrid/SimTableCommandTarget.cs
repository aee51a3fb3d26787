using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.BrowsingService;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
#region For layout service and settings
using Siemens.Automation.Features.DomainServices;
using Siemens.Automation.Features.DomainServices.LayoutService;
using Siemens.Automation.Features.DomainServices.Settings;
#endregion
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.UI;
using ProgressWindow = Siemens.Welrator.PlcSim.Common.UI.ProgressWindow;
using Siemens.Welrator.PlcSim.SimTable.ImportExport;
using Siemens.Welrator.PlcSim.SimTable.Variable.BusinessLogic;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;


using CommandResult = Siemens.Automation.CommonServices.CommandResult;
using Siemens.Automation.FrameApplication.ViewManager;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    /// <summary>
    /// This class handles the command for the simtable
    /// </summary>
    internal class SimTableCommandTarget : ICommandTarget
    {
        #region Fields

        private readonly IPropertyAdapter EnableMemoryOperationsProperty;
        private readonly CommandTargetAggregator Handler;
        private readonly SimTableInfoDisplayer InfoDisplayer;
        private readonly ProcessValueWriter Writer;
        private readonly ISynchronizeInvoke Synchronizer;

        private readonly SimTableGrid SimTable;
        private readonly IWorkingContext WorkingContext;
        private readonly SimTableExcelExport ExcelExport;
        private readonly GridClipboard<SimTableGridRow> Clipboard;
        private readonly ICoreObject CoreObject;
        private readonly TagToAddressConverter TagConverter;

        private readonly IView View;

        private OmsSession Online;
        #endregion
       
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="SimTableCommandTarget"/> class.
        /// </summary>
        public SimTableCommandTarget(SimTableGrid simTable, ISynchronizeInvoke synchronizer, IWorkingContext workingContext,
            IView view, GridClipboard<SimTableGridRow> clipboard, ICoreObject coreObject)
        {
            SimTable = simTable;
            Clipboard = clipboard;
            CoreObject = coreObject;
            
            ExcelExport = Ioc.Resolve<SimTableExcelExport>();
            TagConverter = Ioc.Resolve<TagToAddressConverter>();
            Online = Ioc.Resolve<OmsSession>();

            // If the core object has no property container, the memory-operations property stays
            // null.
            IPropertyContainer container = SimTable.CoreObject.GetCoreService(typeof(IPropertyContainer)) as IPropertyContainer;
            if (container != null)
            {
                EnableMemoryOperationsProperty = container["Siemens.Welrator.PlcSim.BL." +
                    "ObjectModel.Model.ISimTable.MemoryOperationsEnabled"];
            }

            Writer = Ioc.Resolve<ProcessValueWriter>();
            Synchronizer = synchronizer;
            WorkingContext = workingContext;

            CommandTargetAggregator handler = new CommandTargetAggregator();
            handler.Add(new CommandTarget("SimTable.Modify", BatchModify));
            handler.Add(new CommandTarget("SimTable.OnlineStatus", OnlineStatus, OnlineStatusUpdateUi));
            handler.Add(new CommandTarget("SimTable.EnableMemoryOperations", EnableMemoryOperations, EnableMemoryOperationsUpdateUi));
            handler.Add(new CommandTarget("SimTable.InsertNewRow", InsertNewRow, InsertNewRowUi));
            // AddNewRow, Modify and FillValues have no UI update handler.
            handler.Add(new CommandTarget("SimTable.AddNewRow", AddNewRow));
            handler.Add(new CommandTarget("Common.Delete", DeleteRow, DeleteRowUi));
            handler.Add(new CommandTarget("Common.Copy", Copy, CopyUi));
            handler.Add(new CommandTarget("Common.Paste", Paste, PasteUi));
            // The application's new-line command shares the insert handlers.
            handler.Add(new CommandTarget("Application.NewLine", InsertNewRow, InsertNewRowUi));
            handler.Add(new CommandTarget("PlcSim.SimTable.ShowExportDialog", ExportExcel, ExportExcelUi));
            handler.Add(new CommandTarget("PlcSim.SimTable.ShowImportDialog", ImportExcel, ImportExcelUi));
            handler.Add(new CommandTarget("UI.PlcSim.SimTable.FillValues", FillTagValues));

            Handler = handler;
            // This needs the WorkingContext field, which is assigned above.
            InfoDisplayer = new SimTableInfoDisplayer(WorkingContext.GetDlc<IFeedbackService>());
            View = view;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Inserts a new row above the selected row or at the assigned index.
        /// </summary>
        private CommandResult InsertNewRow(ICommand command)
        {
            // With no selection, or a selected row not found in Rows, the insert index falls back
            // to Count - 1. An empty grid gives -1.
            int index = -1;

            IGridRow row = SimTable.GetSelectedRows().FirstOrDefault();
            if (row != null)
            {
                index = SimTable.Rows.IndexOf(row);
            }

            if (index < 0)
            {
                index = SimTable.Rows.Count - 1;
            }
            
            // The grid row index is used unchanged as the link index in the table's Rows relation.
            CreateAndInsertRow(index, null);

            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Changes the UI state of the command to insert a new row.
        /// </summary>
        private bool InsertNewRowUi(ICommand command, ICommandUIUpdate updateui)
        {
            // Disable by default.
            updateui.Enabled = false;

            // Enable the command if a row is currently selected.
            // By not enabling the ui option, the same command in the main menu will be active and do nothing.
            IGridRow row = SimTable.GetSelectedRows().FirstOrDefault();
            updateui.Enabled = row != null;

            return true;
        }

        /// <summary>
        /// Adds a new row after the last row, using the address that was given as an argument into account.
        /// </summary>
        /// <param name="command">The command containing the information.</param>
        private CommandResult AddNewRow(ICommand command)
        {
            // If the argument is missing or not an IAddress, this is null and the new row gets
            // default values.
            IAddress address = command.Arguments["Address"] as IAddress;

            int index = SimTable.Rows.Count - 1;
            CreateAndInsertRow(index, address);

            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Creates a new row and adds it at the specified index.
        /// </summary>
        /// <param name="index">The index where the new row should be added to.</param>
        /// <param name="address">A specific address that should be applied to the new row or null for a default.</param>
        private void CreateAndInsertRow(int index, IAddress address)
        {
            ICoreObject newRow = SimTableRow.CreateInstance(SimTable.CoreObject.Context);

            if (address != null)
            {
                IAddress rowAddress = newRow.GetAttributes<IAddress>();
                rowAddress.CopyFrom(address);
                // Inputs are forced to peripheral here, the same rule EnforcePeripheralRestriction
                // applies when filling from tags.
                if ((rowAddress != null) && (rowAddress.Area == Area.Input))
                {
                    rowAddress.IsPeripheral = true;
                }
            }

            SimTable.CoreObject.InsertLink(Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTable.Rows, newRow, index);

            // The default format is updated only after the row is linked and its address is set.
            DefaultFormat.GetBl(newRow).Update();
        }

        /// <summary>
        /// Deletes the selected row.
        /// </summary>
        private CommandResult DeleteRow(ICommand command)
        {
            // The selection is copied to an array first, so deleting rows does not change the
            // sequence being walked.
            SimTableGridRow[] rows = SimTable.GetSelectedRowsOfType<SimTableGridRow>().ToArray();
            int deleteRowsCount = rows.Length;

            // A progress window is shown only from 25 selected rows upward. It advances one step
            // per deleted row.
            if (deleteRowsCount >= 25)
            {
                using (var progress = new ProgressWindow())
                {
                    progress.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.DeletingCaption),
                        MultiLingual.Load(() => ProgressWindowResources.DeletingCoreText),
                        MultiLingual.Load(() => ProgressWindowResources.DeletingProgressText),
                        ProgressType.Determinate, deleteRowsCount, false);
                    progress.Begin();

                    foreach (SimTableGridRow row in rows)
                    {
                        row.Delete();
                        progress.Update();
                    }
                }
            }
            else
            {
                foreach (SimTableGridRow row in rows)
                {
                    row.Delete();
                }
            }

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Change the UI state of the command to delete a row.
        /// </summary>
        private bool DeleteRowUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Delete is enabled only when a table row is selected. Other selected row types are
            // ignored by the delete itself, too.
            updateUi.Enabled = SimTable.GetSelectedRowsOfType<SimTableGridRow>().Any();

            return true;
        }

        /// <summary>
        /// Copies the selection from the grid to the clipboard
        /// </summary>
        /// <param name="command">The command</param>
        private CommandResult Copy(ICommand command)
        {
            return Clipboard.Copy(command);
        }

        /// <summary>
        /// Updates the state of the UI for the copy command
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="updateUi">The UI update object</param>
        private bool CopyUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = Clipboard.CanCopy(command);
            return true;
        }

        /// <summary>
        /// Paste a row from the clipboard
        /// </summary>
        /// <param name="command">The command</param>
        private CommandResult Paste(ICommand command)
        {
            // A paste that reports false is returned as Canceled.
            return new CommandResult(Clipboard.Paste(command) ? CommandReturnCodes.Ok : CommandReturnCodes.Canceled);
        }

        /// <summary>
        /// Updates the state of the UI for the paste command
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="updateUi">The UI update object</param>
        private bool PasteUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = Clipboard.CanPaste();
           
            return true;
        }

        /// <summary>
        /// Dummy command to satisfy command handling for online status.
        /// </summary>
        private static CommandResult OnlineStatus(ICommand command)
        {
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Dummy update UI command to satisfy command handling for online status.
        /// </summary>
        private static bool OnlineStatusUpdateUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            // The assignment expression yields true, so the command is always enabled and reported
            // as handled.
            return updateui.Enabled = true;
        }

        /// <summary>
        /// Toggles the memory operations in the simtable.
        /// </summary>
        private CommandResult EnableMemoryOperations(ICommand command)
        {
            // The result is preset to Failed. It is returned as is when no property container or
            // property was found in the constructor.
            command.CommandResult = new CommandResult(CommandReturnCodes.Failed);
            if (EnableMemoryOperationsProperty == null)
            {
                return command.CommandResult;
            }
            // The current value is read on the calling thread, so the toggle is based on the state
            // when the command ran. Only the write is marshalled.
            bool lockState = (bool)EnableMemoryOperationsProperty.PropertyValue;
            lockState = !lockState;
            Action enableMemoryOps = new Action(() =>
                {
                    EnableMemoryOperationsProperty.PropertyValue = lockState;
                });

            // The property is set on the synchronizer's thread. Invoke blocks until it is done, so
            // Ok is returned after the new value is stored.
            if (Synchronizer.InvokeRequired)
            {
                Synchronizer.Invoke(enableMemoryOps, null);
            }
            else
            {
                enableMemoryOps();
            }

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        private bool EnableMemoryOperationsUpdateUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            // Checked is the inverse of the stored property value.
            updateui.Checked = EnableMemoryOperationsProperty != null && !(bool)EnableMemoryOperationsProperty.PropertyValue;
            return updateui.Enabled = true;
        }

        /// <summary>
        /// Executes a batch modification on all simtable rows.
        /// </summary>
        private CommandResult BatchModify(ICommand command)
        {
            if (! Online.IsConnected())
            {
                WarnUser_NotOnline();
                // A missing connection is reported to the user in a dialog, and the command still
                // counts as handled.
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            }

            // The requests are collected on the calling thread and held in a separate dictionary
            // before the write is queued. The command returns Ok without waiting for the write to
            // finish.
            Dictionary<Address, byte[]> modifyRequests = GetModifyRequestsFrom(SimTable.CoreObject);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Writer.Write(modifyRequests);
            });
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        private void WarnUser_NotOnline()
        {
            IFeedbackService feedback = (IFeedbackService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
            feedback.DefaultContext.Log("Siemens.Welrator.PlcSim.Application.Feedback.Main", "IDS_SIMULATION_NOT_ACTIVE", DisplayStrategy.Dialog);
        }

        /// <summary>
        /// Creates a dictionary of modify bytes for all relevant rows in the table.
        /// </summary>
        private Dictionary<Address, byte[]> GetModifyRequestsFrom(ICoreObject table)
        {
            // ToArray runs the lazy row walk once, here. Its linked-object collections are
            // disposed before any bytes are read.
            ICoreObject[] modifyRows = GetAllRows(table).Where(ShouldIncludeInModify).ToArray();

            Dictionary<Address, byte[]> result = new Dictionary<Address, byte[]>();
            foreach (ICoreObject row in modifyRows)
            {
                var addr = row.GetAttributes<IAddress>();
                Address requestAddress = new Address(addr);
                var rowModifyAttr = row.GetAttributes<IModify>();
                byte[] modifyBytes = rowModifyAttr.Value.ReadToArray();
                if (modifyBytes.Length == 0)
                {
                    // An empty modify value becomes a zero-filled buffer of BitWidth / 8 bytes,
                    // with at least one byte. A 16-bit row gets 2 bytes, and a 1-bit row gets 1
                    // byte because 1 / 8 is 0.
                    modifyBytes = new byte[Math.Max(requestAddress.BitWidth / 8, 1)];
                }

                result[requestAddress] = modifyBytes;
                // A logical input row also writes its value to the matching peripheral address.
                // Both entries hold the same array instance. Keys are set by indexer, so a later
                // row with an equal address replaces an earlier one instead of throwing.
                if ((requestAddress.Area == Area.Input) && (requestAddress.IsPeripheral == false))
                {
                    var peripheralAddress = new Address(addr)
                    {
                        IsPeripheral = true
                    };

                    result[peripheralAddress] = modifyBytes;
                }
            }

            return result;
        }
 
        /// <summary>
        /// Gets all rows of the coreobject recursively, including boolean rows.
        /// </summary>
        /// <param name="table">a simtable.</param>
        /// <returns>A collection of core object, one for each coreobject of a row</returns>
        static IEnumerable<ICoreObject> GetAllRows(ICoreObject table)
        {
            using (ICoreObjectCollection rootRows = table.GetLinkedObjects(Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTable.Rows))
            {
                foreach (ICoreObject row in rootRows.Cast<ICoreObject>().Where(a => !a.IsDeleted))
                {
                    yield return row;
                    
                    var rowAddressAttr = row.GetAttributes<IAddress>();
                    // Only rows 8 bits wide are searched for child rows, and only one level deep.
                    // Each parent is yielded before its children. Deleted rows are skipped at both
                    // levels.
                    if (rowAddressAttr.BitWidth == 8)
                    {
                        using (ICoreObjectCollection childRows = row.GetLinkedObjects(Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTable.Rows))
                        {
                            foreach (ICoreObject childRow in childRows.Cast<ICoreObject>().Where(a => !a.IsDeleted))
                            {
                                yield return childRow;
                            }
                        }    
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the given row should be included in the batch modification.
        /// </summary>
        bool ShouldIncludeInModify(ICoreObject row)
        {
            var simTableRowAttributes = row.GetAttributes<ISimTableRow>();
            if(!simTableRowAttributes.ConsistentModifyEnabled)
            {
                return false;
            }

            IAddress address = row.GetAttributes<IAddress>();
            if (!address.AddressIsValid)
            {
                return false;
            }

            IModify modify = row.GetAttributes<IModify>();
            if (!modify.IsValid())
            {
                return false;
            }

            if (modify.Value == null)
            {
                return false;
            }

            // Input rows skip the memory-operations check and are always written once they pass
            // the checks above.
            if (address.Area == Area.Input)
            {
                return true;
            }

            // Rows outside the input area are included only while the property value is false.
            // That is the state in which the toolbar entry shows as checked.
            return EnableMemoryOperationsProperty != null && !(bool)EnableMemoryOperationsProperty.PropertyValue;
        }

        /// <summary>
        /// Fills the simtable with all the tags that are currently defined, but have no row in the simtable.
        /// </summary>
        private CommandResult FillTagValues(ICommand command)
        {
            // A row is created for every tag that GetAllTags returns and no row of the table names.
            List<string> tagsInTable = GetAllRows(SimTable.CoreObject).Select(row => row.GetAttributes<IAddress>().Tag).ToList();
            List<TagInstance> tagsToAdd = Ioc.Resolve<TagTree>().GetAllTags().Where(tag => !tagsInTable.Contains(tag.GetFullName())).ToList();
            using (var progress = new ProgressWindow())
            {
                // The progress is indeterminate and never updated in the loop. It only signals
                // that work is running.
                progress.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.LoadTagsCaption), null,
                    MultiLingual.Load(() => ProgressWindowResources.LoadTagsProgressText),
                    ProgressType.Indeterminate, tagsToAdd.Count, false);
                progress.Begin();

                // Each tag is converted to an address, and inputs are then marked as peripheral
                // before being copied into the row.
                foreach (IAddress address in tagsToAdd
                    .Select(TagConverter.GetAddressFromTag)
                    .Select(EnforcePeripheralRestriction))
                {
                    // The row is created with CoreObject as the second argument and is not linked
                    // through InsertLink.
                    ICoreObject row = SimTableRow.CreateInstance(CoreObject.Context, CoreObject);
                    var rowAddress = row.GetAttributes<IAddress>();
                    rowAddress.CopyFrom(address);
                }
            }

            // Rows were added, so toolbar commands whose state depends on the rows, such as
            // export, are re-evaluated.
            TriggerToolBarUpdate();

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }
        /// <summary>
        /// In the simtable, all inputs are peripheral, as there is no such thing as a logical input area. 
        /// </summary>
        private IAddress EnforcePeripheralRestriction(IAddress addr)
        {
            if (addr.Area == Area.Input)
            {
                // This changes the passed address itself and returns the same instance.
                addr.IsPeripheral = true;
            }

            return addr;
        }

        /// <summary>
        /// Exports all simulation variables to an excel document.
        /// </summary>
        private CommandResult ExportExcel(ICommand command)
        {
            string filePath;
            // Only failures while resolving or showing the file dialog are caught here. They are
            // reported as a failed export, but the command still returns Ok.
            try
            {
                ExcelFileDialog fileDialog = Ioc.Resolve<ExcelFileDialog>();
                if (!fileDialog.ShowSaveFileDialog(out filePath))
                {
                    // User cancelled the save dialog.
                    return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
                }
            }
            catch (Exception)
            {
                InfoDisplayer.DisplayInfoMessage(SimMessageCodes.ExportExcelFailed);
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            }

            bool success;
            // The progress window is closed as soon as Write returns, before the result message is
            // shown.
            using (CreateExportProgressWindow(filePath))
            {
                success = ExcelExport.Write(SimTable.CoreObject, filePath);
            }

            // Success and failure are both reported to the user through the info displayer. The
            // command result is Ok either way.
            SimMessageCodes info = success ? SimMessageCodes.ExportExcelSucceed : SimMessageCodes.ExportExcelFailed;
            InfoDisplayer.DisplayInfoMessage(info);

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        private bool ExportExcelUi(ICommand command, ICommandUIUpdate updateui)
        {
            // Export is enabled only when the grid holds at least one table row.
            updateui.Enabled = SimTable.Rows.OfType<SimTableGridRow>().Any();
            return true;
        }

        /// <summary>
        /// Creates a new instance of the progress window for the export functionality and starts it.
        /// </summary>
        /// <param name="fileName">The target filename of the export.</param>
        ProgressWindow CreateExportProgressWindow(string fileName)
        {
            var result = new ProgressWindow();
            result.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.ExportCaption),
                         MultiLingual.Load(() => ProgressWindowResources.ExcelExportCoreText),
                         MultiLingual.Load(() => ProgressWindowResources.ExportProgressText,
                                           MultilingualTextFactory.CreateStringBased(fileName)),
                         ProgressType.Indeterminate, 1, false);
            result.Begin();

            return result;
        }

        /// <summary>
        /// Imports all simulation variables from an excel document.
        /// </summary>
        private CommandResult ImportExcel(ICommand command)
        {
            SimTableExcelImport import = Ioc.Resolve<SimTableExcelImport>();
            SimMessageCodes result = import.Read(SimTable.CoreObject).ResultCode;

            // Any result code other than success maps to Canceled. No message is shown here.
            if (result != SimMessageCodes.ImportExcelSucceed)
            {
                return new CommandResult(CommandReturnCodes.Canceled);
            }

            return new CommandResult(CommandReturnCodes.Ok);
        }

        static bool ImportExcelUi(ICommand command, ICommandUIUpdate updateui)
        {
            // Remember that this method will be called very often: make it as efficient as possible.
            updateui.Enabled = false;
            // Import is always enabled, whatever the table holds.
            updateui.Enabled = true;

            return true;
        }

        #endregion

        #region ICommandTarget implementation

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

        #endregion

        #region TriggerToolbarUpdate

        /// <summary>
        /// Triggers the view manager to update toolbars.
        /// </summary>
        private void TriggerToolBarUpdate()
        {
            // Without a view frame there is no toolbar to refresh.
            if (View.ViewFrame == null)
            {
                return;
            }

            new ViewBlock(View.ViewFrame).UpdateToolbar();
        }

        #endregion

    }
}
