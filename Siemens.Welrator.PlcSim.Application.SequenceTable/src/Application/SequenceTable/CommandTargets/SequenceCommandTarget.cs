/*
 * Turns commands from the sequence table view into edits of one sequence and keeps the grid,
 * toolbar and step arrow in step with playback. The constructor resolves its collaborators from
 * the view's services, subscribes to playback property changes and registers each command with an
 * aggregator. Each registration pairs an execute handler with an optional UI handler that sets
 * Enabled, Checked or a bound property container. The public ICommandTarget members only forward
 * to that aggregator. Playback state changes are moved onto the synchronizing thread and then
 * switch the grid between editable and read-only. Dispose must run to remove the playback
 * subscription and detach the clock adapter.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.ViewManager.Generic.ProviderModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Helpers;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Common.UI;
using ProgressWindow = Siemens.Welrator.PlcSim.Common.UI.ProgressWindow;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.Sequence;
using Siemens.Welrator.PlcSim.Sequence.Adapters;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.ExcelImportExport;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;
using Siemens.Welrator.PlcSim.Sequence.Dialog;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using TextBox = Siemens.Automation.UI.Controls.TextBox;
using SortOrder = Siemens.Automation.Basics.Browsing.SortOrder;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.Application.SequenceTable.Clipboard;
using Siemens.Welrator.PlcSim.Application.SequenceTable.Views;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid;

#endregion

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.CommandTargets
{
  /// <summary>
  /// Every ICommandTarget call is answered by the aggregator filled in the constructor, so a new
  /// command only needs one more registration there plus its handlers below.
  /// </summary>
  public class SequenceCommandTarget : ICommandTarget, IDisposable
    {    
        #region members
        /// <summary>
        /// Clock adapter built over the playback controller; it is the only adapter in the property
        /// container bound by UpdateTimeUpdateUi and is detached in Dispose.
        /// </summary>
        private readonly SequenceClockAdapter SequenceRunningTime;
        readonly ApplicationToolbar AppToolbar;
        private readonly IClipboardService ClipboardService;
        /// <summary>
        /// Holds the playback controller and every CommandTarget added in the constructor;
        /// execution, UI updates, descriptions, macros and undo behavior are all looked up through
        /// it.
        /// </summary>
        private readonly CommandTargetAggregator CommandHandler;
        private readonly SequenceInfoDisplayer InfoDisplayer;
        private readonly PlaybackController Playback;
        private readonly RunningIconProxy RunningIcoProxy;
        /// <summary>
        /// The sequence core object whose rows, sort condition, transactions and time settings most
        /// handlers work on.
        /// </summary>
        private readonly ICoreObject Sequence;
        private readonly SequenceClipboard SequenceClipboard;
        private readonly ISynchronizeInvoke SynchronizeInvoke;
        private readonly SequenceTableView View;
        /// <summary>
        /// Passed to the trace import, Excel export and progress windows, which also report their
        /// results through it.
        /// </summary>
        private readonly IWorkingContext WorkingContext;
        #endregion

        internal SequenceCommandTarget(SequenceTableView sequenceView)
        {
            // Runs first, before any service is resolved or any event is subscribed.
            PlcSimSignatureCheck.Check();


            AppToolbar = Ioc.Resolve<ApplicationToolbar>();

            View = sequenceView;
            // Every collaborator comes from the view's service provider, so the view must already
            // offer these services when this target is built.
            WorkingContext = View.GetService<IWorkingContext>();
            Sequence = View.GetService<ICoreObject>();
            Playback = View.GetService<PlaybackController>();
            SynchronizeInvoke = View.GetService<ISynchronizeInvoke>();
            ClipboardService = View.GetService<IClipboardService>();
            RunningIcoProxy = View.GetService<RunningIconProxy>();
            SequenceClipboard = View.GetService<SequenceClipboard>();
            InfoDisplayer = View.GetService<SequenceInfoDisplayer>();

            // This subscription keeps the playback controller referring to this object until
            // Dispose removes it again.
            Playback.PropertyChanged += OnPlaybackPropertyChanged;


            // The first argument names the bound property; the adapter reads from the playback
            // controller and the view's time format logic and receives the synchronizer for its
            // updates.
            SequenceRunningTime = new SequenceClockAdapter("SelectedText", 
                Playback, 
                View.GetService<SequenceTimeFormatBl>(),
                SynchronizeInvoke);
            
            CommandHandler = new CommandTargetAggregator();

            // The playback controller is itself a command target, so its commands are resolved
            // through the same aggregator as the ones registered below.
            CommandHandler.Add(Playback);

            // Execution does nothing; only the UI handler matters, because it binds the running
            // time display and enables it while paused.
            CommandHandler.Add(new CommandTarget("Timer.UpdateTime",
                DoNothing,
                UpdateTimeUpdateUi));

            // Registered without a UI handler, so its enabled state is left to the aggregator.
            CommandHandler.Add(new CommandTarget("Grid.Refresh",
                RefreshGrid));

            CommandHandler.Add(new CommandTarget("Sequence.AddNewRow",
                AddNewRow,
                AddNewRowui));

            CommandHandler.Add(new CommandTarget("Sequence.InsertNewRow",
                InsertNewRow,
                InsertNewRowUI));

            // Shares the handlers of Sequence.InsertNewRow, so both command IDs enable and insert
            // rows in the same way.
            CommandHandler.Add(new CommandTarget("Application.NewLine",
                InsertNewRow,
                InsertNewRowUI));

            CommandHandler.Add(new CommandTarget("Common.Delete",
                DeleteRow,
                DeleteRowUI));

            CommandHandler.Add(new CommandTarget("Common.SubPaste",
                SubPasteRow,
                SubPasteRowUi));

            CommandHandler.Add(new CommandTarget("Common.Paste",
                PasteRow,
                PasteRowUi));

            CommandHandler.Add(new CommandTarget("PlcSim.Sequence.ImportExcelIntoExistingSequence",
                ImportExcel,
                ImportExcelUi));

            CommandHandler.Add(new CommandTarget("UI.PlcSim.Sequence.ExportExcel",
                ExportExcel,
                ExportExcelUi));

            CommandHandler.Add(new CommandTarget("UI.PlcSim.Sequence.StateColumnCondition",
                StateColumnCondition,
                StateColumnConditionUi));

            CommandHandler.Add(new CommandTarget("UI.PlcSim.Sequence.TimeFormatSettings",
                TimeFormatSetting,
                TimeFormatSettingUi));

            CommandHandler.Add(new CommandTarget("TimeFormatCommand.ChangeTimeFormat",
                ChangeTimeFormat,
                ChangeTimeFormatUi));

            CommandHandler.Add(new CommandTarget("UI.PlcSim.Sequence.ImportTrace",
                ImportTraceIntoExistingSequence,
                ImportTraceUi));

            // Execution does nothing; edits in the interval box reach the AutomaticTimeIncrement
            // property through the container bound in UpdateActionIntervalUi, and AddNewRow and
            // InsertNewRow later read that value as the new row time.
            CommandHandler.Add(new CommandTarget("Sequence.ActionInterval",
                DoNothing,
                UpdateActionIntervalUi));

            CommandHandler.Add(new CommandTarget("PlcSim.RepeatSequence",
                ToggleSequenceRepetition,
                RepeatSequenceUi));

            // These two handlers are static and take their target object from the command's
            // arguments instead of this target's Sequence field.
            CommandHandler.Add(new CommandTarget("Sequence.EnsureEmptyRowExists",
                EnsureEmptyRowExists));

            CommandHandler.Add(new CommandTarget("Sequence.UpdateEndRowTimeAndEnsureEmptyRowExists",
                UpdateEndRowTimeAndEnsureEmptyRowExists));

            CommandHandler.Add(new CommandTarget("PlcSim.Sequence.DelayStep",
                SequenceDelayStep,
                SequenceDelayStepUi));
              
        }

        #region private methods

        private void OnPlaybackPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property changes may be raised on another thread; the same call is posted to the
            // synchronizing thread with BeginInvoke and this call returns, so the switch below
            // only runs where the grid may be touched.
            if (SynchronizeInvoke.InvokeRequired)
            {
                SynchronizeInvoke.BeginInvoke(
                    (Action) delegate { OnPlaybackPropertyChanged(sender, e); }
                    , null);
                return;
            }
            
            // Only the state and execution time properties are handled; every other property name
            // is ignored.
            switch (e.PropertyName)
            {
                case "SequenceState":
                    OnPlaybackStateChanged();
                    break;
                case "ExecutionTime":
                    UpdateTimeUiElements();
                    break;
            }
        }

        /// <summary>
        /// Marks Return as handled and suppresses its key press so the interval text box never
        /// receives it; any other key passes unchanged.
        /// </summary>
        static void intervalTextBoxEnterKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        bool PasteRowUi(ICommand command, ICommandUIUpdate updateui)
        {
            if (ShouldPreventPaste(command))
            {
                // The assignment both disables the command and returns false.
                return updateui.Enabled = false;
            }

            // When the paste is not blocked, the grid decides whether the command is enabled.
            return View.Grid.UpdateCommandUI(command, updateui);
        }

        /// <summary>
        /// Blocks only when the first command object is a SequenceGridRow and the clipboard holds
        /// text in a shape other than one cell or exactly nine columns. Examples: 3 rows by 2
        /// columns is blocked; 1 by 1 passes; 5 rows by 9 columns passes; clipboard data without a
        /// text format passes.
        /// </summary>
        bool ShouldPreventPaste(ICommand command)
        {
            // Reads element 0, so the command must carry at least one object.
            var objectOne = command.CommandObjects[0] as SequenceGridRow;
            if (objectOne != null)
            {
                var data = ClipboardService.GetClipboardData();
                var hasText = data.GetFormats().Any(f => f.Equals(DataFormats.Text));
                if (!hasText)
                    return false;

                var gridFormatter = ClipboardService.GetReadOnlyFormatter(typeof(ITextGridFormatter), data) as ITextGridFormatter;
                if (gridFormatter.ColumnCount == 9)
                    return false;

                if (gridFormatter.RowCount > 1 || gridFormatter.ColumnCount > 1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the first sort order of the rows names time, name or address, compared
        /// without case; no condition or any other attribute gives false.
        /// </summary>
        static bool HasSortDirection(ICoreObject coreSequence)
        {
            var conditions = SequenceRows.GetBl(coreSequence).SortCondition;
            if (conditions == null)
            {
                return false;
            }

            // The stored condition is cast to a SortOrder array and only its first entry is
            // examined.
            var safeArray = (SortOrder[])conditions;
            var conditionOne = safeArray[0];
            // An attribute name that fails Exists() counts as unsorted.
            if (!conditionOne.AttributeName.Exists())
                return false;

            switch (conditionOne.AttributeName.ToLowerInvariant())
            {
                case "time":
                    return true;
                case "name":
                    return true;
                case "address":
                    return true;
                default:
                    return false;
            }
        }

        CommandResult PasteRow(ICommand command)
        {
            // Returned only when the command carries no objects.
            var testResult = new CommandResult(CommandReturnCodes.Ok);

            if (ShouldPreventPaste(command))
            {
                // A blocked paste still reports Ok, so nothing is pasted.
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            }


            var commandObjects = command.CommandObjects;
            if (commandObjects != null && commandObjects.Count > 0)
            {
                var seqRows = SequenceRows.GetBl(Sequence);
                // While this flag is set, EnsureEmptyRowExists(ICoreObject) returns early, so the
                // grid paste does not add an empty row for each pasted row; afterwards the flag is
                // cleared and special rows are repositioned once.
                seqRows.SuppressObjectAddedEvent = true;
                CommandResult result = View.Grid.Execute(command);

                seqRows.SuppressObjectAddedEvent = false;
                seqRows.EnsureCorrectSpecialRowPositioning();

                // With a time, name or address sort active, the grid is refreshed so the pasted
                // rows are shown in sorted order.
                if (HasSortDirection(Sequence))
                {
                    RefreshGrid();
                }

                return result;
            }

            return testResult;
        }

        bool DeleteRowUI(ICommand command, ICommandUIUpdate updateui)
        {
            // Rows may be deleted only while playback is stopped.
            updateui.Enabled = Playback.IsStopped();
            return true;
        }

        bool InsertNewRowUI(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = CanInsert(command);
            return true;
        }

        /// <summary>
        /// Accepts a grid object as it is, resolves an ICoreObject to its grid row logic, and
        /// returns null for null or any other type.
        /// </summary>
        static IDomainGridObject GetGridObject(object o)
        {
            if (o == null)
                return null;

            var domainGridObject = o as IDomainGridObject;
            if (domainGridObject != null)
            {
                return domainGridObject;
            }

            var ico = o as ICoreObject;

            return ico == null ? null : SequenceGridRow.GetBl(ico);
        }

        /// <summary>
        /// Insertion needs stopped playback and a first command object that resolves to a grid row
        /// that is not the start row.
        /// </summary>
        bool CanInsert(ICommand command)
        {
            if (command.CommandObjects == null)
                return false;

            if (!Playback.IsStopped())
            {
                return false;
            }

            if (command.CommandObjects == null)
            {
                return false;
            }

            var selectedRow = GetGridObject(command.CommandObjects[0]);
            if (selectedRow == null)
                return false;

            return !selectedRow.IsStartRow();
        }

        CommandResult InsertNewRow(ICommand command)
        {
            if (command.CommandObjects == null)
            {
                return new CommandResult(CommandReturnCodes.Ok);
            }

            var selectedRow = GetGridObject(command.CommandObjects[0]);
            // A missing row or the start row ends the command with Ok and no change.
            if (selectedRow == null || selectedRow.IsStartRow())
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);

            // The grid is made editable and the toolbar refreshed before the row is added.
            UndoGridReadOnly();
            AppToolbar.Refresh();

            // The automatic time increment property is converted to int and used as the time step;
            // a value of "100" becomes 100.
            var newTime = Convert.ToInt32(AutomaticTimeIncrement.GetBl(Sequence).PropertyAdapter.PropertyValue);
            var sequenceRowDelegate = selectedRow.GetSequenceRowCoreObject();
            // The rows collection is reached through the selected row's own core object, not
            // through the Sequence field.
            var seqRows = SequenceGridRowBase.GetRows(sequenceRowDelegate);
            seqRows.InsertNewRow(selectedRow, newTime);

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        bool AddNewRowui(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = CanAddNewRow(command);
            return true;
        }
        
        /// <summary>
        /// Same checks as CanInsert, except that the end row, not the start row, is excluded.
        /// </summary>
        bool CanAddNewRow(ICommand command)
        {
            if (command.CommandObjects == null)
                return false;

            if (!Playback.IsStopped())
            {
                return false;
            }

            if (command.CommandObjects == null)
            {
                return false;
            }

            var selectedRow = GetGridObject(command.CommandObjects[0]);
            if (selectedRow == null)
                return false;

            return !selectedRow.IsEndRow();
        }
        
        CommandResult AddNewRow(ICommand command)
        {
            if (command.CommandObjects == null)
            {
                return new CommandResult(CommandReturnCodes.Ok);
            }

            var selectedRow = GetGridObject(command.CommandObjects[0]);
            // A missing row or the end row ends the command with Ok and no change.
            if (selectedRow == null || selectedRow.IsEndRow())
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);

            var newTime = Convert.ToInt32(AutomaticTimeIncrement.GetBl(Sequence).PropertyAdapter.PropertyValue);
            var sequenceRowDelegate = selectedRow.GetSequenceRowCoreObject();
            var seqRows = SequenceGridRowBase.GetRows(sequenceRowDelegate);
            seqRows.AddNewRow(selectedRow, newTime);

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        CommandResult SubPasteRow(ICommand command)
        {
            // The clipboard helper does the paste with the view's local selection; false is
            // reported as Cancel.
            var result = SequenceClipboard.Paste(command, View.GetService<ILocalSelectionProvider>());
            var retcode = result ? CommandReturnCodes.Ok : CommandReturnCodes.Cancel;
            return new CommandResult(retcode);
        }

        bool SubPasteRowUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Starts disabled and stays so without command objects or while paused or playing;
            // otherwise the clipboard helper decides.
            updateUi.Enabled = false;

            if ((command.CommandObjects == null) || (command.CommandObjects.Count == 0))
                return true;

            if (Playback.IsPaused() || Playback.IsPlaying())
                return true;

            updateUi.Enabled = SequenceClipboard.CanPaste(command);
            return true;
        }


        /// <summary>
        /// On pause the toolbar is refreshed and the step arrow moved; read-only is undone and set
        /// again so it is applied to the grid after the arrow update.
        /// </summary>
        void PlaybackPaused()
        {
            RefreshViewFrameToolbar();
            RunningIcoProxy.UpdateStepArrow();
            UndoGridReadOnly();
            SetGridReadOnly();
        }

        /// <summary>
        /// On stop the grid becomes editable, the step arrow is removed, rows receive their played
        /// status and the grid is refreshed.
        /// </summary>
        void PlaybackStopped()
        {
            UndoGridReadOnly();
            RunningIcoProxy.ClearStepArrow();
            MarkEmptyRowsAsInvalid();
            RefreshGrid();
        }

        void MarkEmptyRowsAsInvalid()
        {
            var list = SequenceRows.GetBl(Sequence);
            list.SetPlayedStatus();            
        }


        /// <summary>
        /// On start the arrow is reset, rows are sorted by time ascending before the refresh, and
        /// only then is the grid made read-only.
        /// </summary>
        void PlaybackRan()
        {
            RunningIcoProxy.ClearStepArrow();
            RunningIcoProxy.Initialize();
            SetSortCondition("Time", SortDirection.Ascending);
            RefreshGrid();
            SetGridReadOnly();
        }

        /// <summary>
        /// Created on first use once the view has a frame; while ViewFrame is null the toolbar
        /// refresh is skipped and tried again on the next call.
        /// </summary>
        ViewBlock ViewBlock;

        void RefreshViewFrameToolbar()
        {
            if (ViewBlock == null)
            {
                if (View.ViewFrame == null)
                    return;

                ViewBlock = new ViewBlock(View.ViewFrame);
            }

            ViewBlock.UpdateToolbar();
        }

        SequenceTimeFormats GetCurrentTimeFormat()
        {
            var timeFormatBl = View.GetService<SequenceTimeFormatBl>();
            return timeFormatBl.GetCurrentTimeFormat();
        }

        void UpdateStepArrow()
        {
            RunningIcoProxy.UpdateStepArrow();
            UndoGridReadOnly();
            SetGridReadOnly();
        }

        /// <summary>
        /// Any state other than Stopped, Running or Paused throws.
        /// </summary>
        void OnPlaybackStateChanged()
        {
            switch (Playback.SequenceState)
            {
                case SequenceState.Stopped:
                    PlaybackStopped();
                    break;
                case SequenceState.Running:
                    PlaybackRan();
                    break;
                case SequenceState.Paused:
                    PlaybackPaused();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// While the main window is minimized, execution time changes update neither the toolbar
        /// nor the step arrow.
        /// </summary>
        void UpdateTimeUiElements()
        {
            if (Gui.IsMainWindowMinimized())
                return;

            RefreshViewFrameToolbar();
            UpdateStepArrow();
        }



        /// <summary>
        ///     Set the time value (column 'T') of sequenceRows to the entered time.
        /// </summary>
        /// <param name="selectedObjects">Sequence rows (in general from multiple rows selection)</param>
        /// <param name="time">Entered time from the delay panel</param>
        /// <param name="sequence">ICoreObject of sequence</param>
        /// <param name="timeCalc"></param>
        private void AdjustTime(IEnumerable selectedObjects,
            string time,
            ICoreObject sequence,Func<int, int, int> timeCalc)
        {
            // Objects that are not ICoreObject are dropped, and the rest are sorted by time before
            // changing.
            var selectedRows = selectedObjects.OfType<ICoreObject>();

            var coreObjects = selectedRows.ToList();
            var sortedList = SequenceUtil.GetSortedRowsBasedOnTime(coreObjects);
            // A null parse result leaves every row unchanged; an invalid time shows an info
            // message instead.
            var sequenceRow = TimeFormatConverter.ParseDateTime(time);
            if (sequenceRow == null)
            {
                return;
            }

            if (!sequenceRow.TimeIsValid)
            {
                InfoDisplayer.DisplayInfoMessage(MessageCodes.InvalidTime);
                return;
            }

            var delayTime = sequenceRow.Time;

            // Each non-start row gets timeCalc(delay, rowTime) clamped to 0 through
            // MaximumTimeValueInMilliseconds. Example: subtracting 500 from a row at 300 gives
            // SubTime(500, 300) = -200, stored as 0.
            Action changeTimeInTransaction = delegate
            {
                foreach (ICoreObject obj in sortedList)
                {
                    var selectedRow = SequenceGridRow.GetBl(obj);
                    if (selectedRow.IsStartRow)
                        continue;
                    var seqRow = obj.GetAttributes<ISequenceRow>();
                    var rowTime = timeCalc(delayTime, seqRow.Time);

                    if (rowTime < 0)
                        rowTime = 0;

                    rowTime = Math.Min(rowTime, TimeFormatConverter.MaximumTimeValueInMilliseconds);

                    seqRow.Time = rowTime;
                }

                // After the rows change, the final time is set to the largest row time in the
                // sequence.
                var seqRows = SequenceRows.GetBl(Sequence);
                var newEndTime = sequence.FindMaxTimeInMilliseconds();
                seqRows.UpdateFinalTime(newEndTime);
            };

            // All row changes and the final time update run as one transaction.
            sequence.InTransaction(changeTimeInTransaction);
        }

        /// <summary>
        /// The first argument is the entered delay, the second the row's current time.
        /// </summary>
        static int AddTime(int a, int b)
        {
            return b + a;
        }

        /// <summary>
        /// Returns row time minus delay, so a delay of 200 turns a row at 1000 into 800.
        /// </summary>
        static int SubTime(int a, int b)
        {
            return b - a;
        }

        /// <summary>
        /// Shows the delay dialog; cancelling returns Ok with no change.
        /// </summary>
        CommandResult SequenceDelayStep(ICommand command)
        {
            var result = new CommandResult(CommandReturnCodes.Ok);

            var dlg = new DelayTimeDialog();

            if (dlg.Show() != DialogResult.OK)
            {
                return command.CommandResult = result;
            }

            var enteredTime = dlg.DelayTime;

            // A "+" sign adds the delay; any other sign subtracts it.
            if (dlg.Sign == "+")
            {
                AdjustTime(command.CommandObjects, enteredTime, Sequence, AddTime);
            }
            else
            {
                AdjustTime(command.CommandObjects, enteredTime, Sequence, SubTime);
            }

            // The grid and toolbar are refreshed once after the whole adjustment.
            RefreshGrid();
            RefreshViewFrameToolbar();
            return command.CommandResult = result;
        }

        bool SequenceDelayStepUi(ICommand command, ICommandUIUpdate updateui)
        {
            // Starts disabled and is enabled only when playback is neither playing nor paused.
            updateui.Enabled = false;

            //no delay while playback is active
            if (Playback.IsPlaying())
            {
                return true;
            }

            //no delay while paused
            if (Playback.IsPaused())
            {
                return true;
            }

            updateui.Enabled = true;

            return true;
        }

        CommandResult TriggerConditionChanged(ICommand command)
        {
            var result = new CommandResult(CommandReturnCodes.Ok);
            return command.CommandResult = result;
        }

        bool TriggerConditionChangedUi(ICommand command, ICommandUIUpdate updateui)
        {
            var updateUI = updateui as ICommandUIUpdateData;
            updateui.Enabled = true;
            return true;
        }

        CommandResult ChangeTimeFormat(ICommand command)
        {
            // Does nothing itself; the time format changes through the property container bound in
            // ChangeTimeFormatUi.
            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// On every UI update the text box is set up again, but the property container is created
        /// and bound only on the first one.
        /// </summary>
        bool ChangeTimeFormatUi(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = false;
            InitializeTimeFormatTextBox(updateUI);
            var localUI = updateUI as ICommandUIUpdateData;
            if (localUI.PropertyContainer == null)
            {
                var container = new GenericPropertyContainer();
                localUI.PropertyContainer = container;
                var adapter = View.GetService<TimeFormatAdapter>();
                container.AddAdapter(adapter);
                localUI.PropertyName = adapter.PropertyName;
            }

            return true;
        }

        private void InitializeTimeFormatTextBox(ICommandUIUpdate updateUI)
        {
            var localUI = updateUI as ICommandUIUpdateData;
            // Reaches the text box by walking the named members of the UI update object, sets its
            // font and shows the adapter's current value.
            var control = (Control) UtilityHelper.GetMember<TextBox>(localUI, new[] { "m_UpdateUICommandItem", "m_ControlFacade", "m_Control" });
            control.Font = new Font("Siemens TIA Portal Basic", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            var adapter = View.GetService<TimeFormatAdapter>();
            control.Text = adapter.PropertyValue.ToString();
        }

        CommandResult TimeFormatSetting(ICommand command)
        {
            var resultOk = new CommandResult(CommandReturnCodes.Ok);
            // A missing or empty TimeFormat argument leaves the format unchanged and returns Ok.
            if (!command.HasArgument("TimeFormat"))
                return resultOk;

            var newTimeFormat = command.ReadArgument<string>("TimeFormat");
            if (string.IsNullOrEmpty(newTimeFormat))
                return resultOk;

            Action timeFormatChangeAction = delegate
            {
                var adapter = View.GetService<TimeFormatAdapter>();
                adapter.PropertyValue = newTimeFormat;
            };

            // The format is written inside a transaction before the column headers are renamed and
            // the grid is refreshed.
            Sequence.InTransaction(timeFormatChangeAction);
            View.Grid?.InvokeGridAction("SetColumnHeaderName");
            RefreshGrid();
            return resultOk;
        }

        bool TimeFormatSettingUi(ICommand command,ICommandUIUpdate updateui)
        {
            // Disabled while playing or paused, enabled otherwise.
            updateui.Enabled = false;

            //nothing to do while playback is active
            if (Playback.IsPlaying())
            {
                return true;
            }

            //nothing to do while paused
            if (Playback.IsPaused())
            {
                return true;
            }

            updateui.Enabled = true;
            return true;
        }

        CommandResult StateColumnCondition(ICommand command)
        {
            // Without objects or a non-empty RowCondition argument nothing changes.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
                return new CommandResult(CommandReturnCodes.Ok);

            if (!command.Arguments.AllKeys.Contains("RowCondition"))
                return new CommandResult(CommandReturnCodes.Ok);

            var condition = command.Arguments["RowCondition"] as string;
            if (string.IsNullOrEmpty(condition))
                return new CommandResult(CommandReturnCodes.Ok);

            // Only the exact string "Enable" enables; any other non-empty value disables.
            var disable = condition != "Enable";

            foreach (var commandObject in command.CommandObjects)
            {
                if (!(commandObject is ICoreObject co))
                    continue;

                var seqRow = co.GetAttributes<ISequenceRow>();
                // Only rows whose action is Set_to_Frequency or Set_to_Value are enabled or
                // disabled; others are skipped.
                if (seqRow.Action != ActionType.Set_to_Frequency && seqRow.Action != ActionType.Set_to_Value)
                {
                    continue;
                }

                SequenceGridRow.GetBl(co).IsDisabled = disable;
            }

            RefreshGrid();
            RefreshViewFrameToolbar();
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        bool StateColumnConditionUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = Playback.IsStopped();
            return true;
        }

        CommandResult ImportTraceIntoExistingSequence(ICommand command)
        {
            var CommandResult = new CommandResult(CommandReturnCodes.Ok);
            
            // Without a sequence the command ends with Ok and no import.
            if (Sequence == null)
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);

            // A cancelled dialog or a file name failing the extension check ends the command with
            // Ok and no import.
            bool fileSelected = FileDialogHelper.ShowTraceImportFileDialog(Resource.ID_Import_From_Trace, out var directory, out var filename);

            //Check that a file was selected
            if (!fileSelected)
            {
                command.CommandResult = CommandResult;
                return CommandResult;
            }


            //Current method only able to read .ttrec files
            if (!TraceImporter.CheckFileExtension(filename))
            {
                command.CommandResult = CommandResult;
                return CommandResult; 
            }


            // Trace objects are read from the chosen directory before the progress window opens.
            var traceObjects = TraceImporter.ReadTTRecTraceObjects(WorkingContext, directory);

            var seqRows = SequenceRows.GetBl(Sequence);
            // Inside the transaction the trace is imported, the final time set to the largest row
            // time, and the grid refreshed for a mass import.
            Action action = delegate
            {
                TraceImporter.ImportTTRec(Sequence, WorkingContext, traceObjects);
                var newEndTime = Sequence.FindMaxTimeInMilliseconds();
                seqRows.UpdateFinalTime(newEndTime);

                SequenceGridControls.RefreshGridForMassImport(Sequence, string.Empty);
            };

            // The using block closes the progress window when the transaction returns, before the
            // result message is shown.
            using (var progressDialog = new ProgressWindow())
            {
                progressDialog.Init(
 WorkingContext,
                    MultiLingual.Load(() => ProgressWindowResources.ImportCaption),
                    MultiLingual.Load(() => ProgressWindowResources.TraceImportCoreText),
                    MultiLingual.Load(() => ProgressWindowResources.ImportProgressText, MultilingualTextFactory.CreateStringBased(directory)),
                    ProgressType.Indeterminate,
                    1,
                    false);
                progressDialog.Begin();
                // Runs with UndoAndDeactivateActualWacs under the name "Sequence.ImportTrace".
                Sequence.InTransaction(action, TargetUndoBehavior.UndoAndDeactivateActualWacs, null, null, "Sequence.ImportTrace");
                
            }

            TraceImportLogic.DisplayImportResultMessage(WorkingContext);

            command.CommandResult = CommandResult;
            return CommandResult;
        }

        bool ImportTraceUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = Playback.IsStopped();
            return true;
        }

        CommandResult ExportExcel(ICommand command)
        {
 
            // An empty file name ends the command with Ok and nothing exported.
            var exportFilename = ExportLogic.GetExportFileName();
            if (string.IsNullOrEmpty(exportFilename))
            {
                return Handled(command);
            }
            
            using (var progressDialog = new ProgressWindow())
            {
                progressDialog.Init(
                    WorkingContext,
                    MultiLingual.Load(() => ProgressWindowResources.ExportCaption),
                    MultiLingual.Load(() => ProgressWindowResources.ExcelExportCoreText),
                    MultiLingual.Load(() => ProgressWindowResources.ExportProgressText, MultilingualTextFactory.CreateStringBased(exportFilename)),
                    ProgressType.Indeterminate,
                    1,
                    false);
                progressDialog.Begin();
                // The export runs while the indeterminate progress window is shown; the result
                // message follows after it is closed.
                ExportLogic.EasyExport(Sequence, WorkingContext, exportFilename);
            }

            ExportLogic.DisplayExportResultMessage(WorkingContext);

            return Handled(command);
        }

        /// <summary>
        /// Stores and returns an Ok result on the command.
        /// </summary>
        static CommandResult Handled(ICommand command)
        {
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        bool ExportExcelUi(ICommand command, ICommandUIUpdate updateui)
        {
            var list = SequenceRows.GetBl(Sequence);
            // Starts disabled; it is enabled only when the rows number more than three and
            // playback is stopped.
            updateui.Enabled = false;

            if (list.Count > 3)
            {
                //nothing to do while playback is active
                updateui.Enabled = Playback.IsStopped();
            }
            return true;
        }

        static string ShowExcelOpenFileDialog()
        {
            var dialog = Ioc.Resolve<ExcelFileDialog>();

            // A cancelled dialog gives null, which ImportExcel treats as nothing to import.
            if (!dialog.ShowOpenFileDialog(out var pathToFile))
                return null;

            return pathToFile;
        }

        CommandResult ImportExcel(ICommand command)
        {
            var pathToFile = ShowExcelOpenFileDialog();
            if (string.IsNullOrEmpty(pathToFile))
            {
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            }

            // A false result from the importer is reported as Error.
            var result = Ioc.Resolve<SequenceImportExcel>().ImportExcel(pathToFile, Sequence);

            RefreshViewFrameToolbar();

            return command.CommandResult = new CommandResult(result ? CommandReturnCodes.Ok : CommandReturnCodes.Error);
        }

        bool ImportExcelUi(ICommand command, ICommandUIUpdate updateui)
        {
            // Follows the stopped state but is disabled whenever the rows number fewer than two.
            updateui.Enabled = Playback.IsStopped();

            var list = SequenceRows.GetBl(Sequence);
            if (list.Count < 2)
            {
                return updateui.Enabled = false;
            }

            return true;
        }

        #region SetSortCondition

        /// <summary>
        /// Any exception thrown by RefreshData is caught and discarded, so callers go on with their
        /// next steps.
        /// </summary>
        void RefreshGrid()
        {

            try
            {
                View.Grid.RefreshData(string.Empty);
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// An empty or null attribute clears the sort condition; otherwise one sort order replaces
        /// any existing ones.
        /// </summary>
        void SetSortCondition(string attribute, SortDirection sortDirection)
        {
            var seqRows = SequenceRows.GetBl(Sequence);
            if (string.IsNullOrEmpty(attribute))
            {
                seqRows.SortCondition = null;
                return;
            }

            seqRows.SortCondition = new[] { new SortOrder(attribute, sortDirection) };
        }

        #endregion SetSortCondition
        
        CommandResult RefreshGrid(ICommand command)
        {
            RefreshGrid();
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        CommandResult DeleteRow(ICommand command)
        {
            // During playing or pause nothing is deleted; the grid is only refreshed.
            if (Playback.IsPlaying() || Playback.IsPaused())
            {
                RefreshGrid();
                return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
            }

            if (command.CommandObjects == null)
            {
                return new CommandResult(CommandReturnCodes.Ok);
            }

            var returnCode = CommandReturnCodes.Blank;

            // Every command object is cast to ICoreObject and start rows are filtered out.
            var rows = command.CommandObjects
                .Cast<object>()
                .Select(row => SequenceGridRow.GetBl((ICoreObject) row)).ToList()
                .Where(r => !r.IsStartRow)
                .ToList();

            // With only start rows selected the result is Blank instead of Ok.
            if (!rows.Any())
            {
                return command.CommandResult = new CommandResult(returnCode);
            }


            foreach (var row in rows)
            {
                row.Delete();
            }

            // After deleting, the sort condition stored under this key is cleared and the grid
            // refreshed.
            View.Grid.SetSortCondition("Sequence.MiscSequenceCommands", null);
            RefreshGrid();

            returnCode = CommandReturnCodes.Ok;
            return command.CommandResult = new CommandResult(returnCode);
        }

        static CommandResult DoNothing(ICommand command)
        {
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        bool UpdateTimeUpdateUi(ICommand command, ICommandUIUpdate updateUI)
        {
            // Enabled only while paused; the container is created and bound to the clock adapter
            // on the first update only.
            updateUI.Enabled = Playback.IsPaused();

            var localUI = updateUI as ICommandUIUpdateData;
            if (localUI.PropertyContainer == null)
            {
                var container = new GenericPropertyContainer();
                container.AddAdapter(SequenceRunningTime);

                localUI.PropertyContainer = container;
                localUI.PropertyName = SequenceRunningTime.PropertyName;
            }

            return true;
        }

        bool UpdateActionIntervalUi(ICommand command, ICommandUIUpdate updateUI)
        {
            // Always enabled; the text box is set up on each update and the container bound to the
            // time increment adapter only once.
            updateUI.Enabled = true;
            var localUI = updateUI as ICommandUIUpdateData;

            InitializeDefaultIntervalTextBox(updateUI);

            if (localUI.PropertyContainer != null)
                return true;

            var container = new GenericPropertyContainer();
            localUI.PropertyContainer = container;

            var adapter = View.GetService<AutomaticTimeIncrement>();
            container.AddAdapter(adapter.PropertyAdapter);
            localUI.PropertyName = adapter.PropertyAdapter.PropertyName;
            return true;
        }

        void InitializeDefaultIntervalTextBox(ICommandUIUpdate updateUI)
        {
            var localUI = updateUI as ICommandUIUpdateData;
            var textbox = UtilityHelper.GetMember<TextBox>(localUI,
                new[] { "m_UpdateUICommandItem",
                "m_ControlFacade",
                "m_Control" });
            
            textbox.ShowUnitText = true;
            
            // DateTime and Milliseconds both show the milliseconds label, Minutes "m " and Seconds
            // "s "; any other format keeps the previous unit.
            switch (GetCurrentTimeFormat())
            {
                case SequenceTimeFormats.DateTime:
                    textbox.UnitText = Toolbar.IntervalMsLabel;
                    break;
                case SequenceTimeFormats.Milliseconds:

                    textbox.UnitText = Toolbar.IntervalMsLabel;
                    
                    break;
                case SequenceTimeFormats.Minutes:
                    textbox.UnitText = new MultiLanguageString("m ");

                    break;
                case SequenceTimeFormats.Seconds:
                    textbox.UnitText = new MultiLanguageString("s ");
                    break;
            }


            textbox.TextAlign = HorizontalAlignment.Right;
            // 10 = 3(timeformat) + 6(time value) + 1(for decimal separator)
            textbox.MaxLength = 10;
            // Removing before adding keeps exactly one handler attached across repeated UI
            // updates.
            textbox.KeyDown -= intervalTextBoxEnterKeyDown;
            textbox.KeyDown += intervalTextBoxEnterKeyDown;
        }

        /// <summary>
        /// Ignores other command IDs and missing sequences; reads the sequence from the
        /// SequenceGrid argument and updates the final time only when the largest time is above 0.
        /// </summary>
        static CommandResult UpdateEndRowTimeAndEnsureEmptyRowExists(ICommand command)
        {
            if (command.CommandID != "Sequence.UpdateEndRowTimeAndEnsureEmptyRowExists")
            {
                return CommandHandled(command);
            }

            if (!(command.Arguments["SequenceGrid"] is ICoreObject sequence))
            {
                return  CommandHandled(command);
            }

            var seqRows = SequenceRows.GetBl(sequence);
            if (seqRows == null)
            {
                return CommandHandled(command);
            }

            var timeBl = SequenceTimeFormatBl.GetBl(sequence);

            var endRowTime =  SequenceTimeCalculator.FindLargestTimeInCollection(seqRows, timeBl.GetCurrentTimeFormat());

            if (endRowTime > 0)
            {
                seqRows.UpdateFinalTime(endRowTime);
            }

            // Clears the suppression flag, then repositions special rows and makes sure an empty
            // row exists.
            seqRows.SuppressObjectAddedEvent = false;

            seqRows.EnsureCorrectSpecialRowPositioning();
            seqRows.EnsureEmptyRowExists();

            return CommandHandled(command);
        }

        /// <summary>
        /// Does nothing when no rows are found or while the rows suppress added events, as during
        /// PasteRow.
        /// </summary>
        static void EnsureEmptyRowExists(ICoreObject sequenceRow)
        {
            var seqRows = SequenceGridRowBase.GetRows(sequenceRow);
            if (seqRows == null)
            {
                return;
            }
            if (seqRows.SuppressObjectAddedEvent)
            {
                return;
            }
            seqRows.EnsureEmptyRowExists();
        }

        /// <summary>
        /// Other command IDs or a missing SequenceRow argument end the command with Ok and no
        /// change.
        /// </summary>
        static CommandResult EnsureEmptyRowExists(ICommand command)
        {
            if (command.CommandID != "Sequence.EnsureEmptyRowExists")
            {
                return CommandHandled(command);
            }
            if (!(command.Arguments["SequenceRow"] is ICoreObject sequenceRow))
            {
                return CommandHandled(command);
            }
            EnsureEmptyRowExists(sequenceRow);
            return CommandHandled(command);
        }

        CommandResult ToggleSequenceRepetition(ICommand command)
        {
            // Flips repetition on the playback controller of the context object; the grid is
            // refreshed either way.
            if (command.ContextObject is ICoreObject ico)
            {
                var playback = PlaybackController.GetBl(ico);
                playback.IsRepeating = !playback.IsRepeating;
            }
            RefreshGrid();
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        bool RepeatSequenceUi(ICommand command, ICommandUIUpdate updateUI)
        {
            // Always enabled; the check mark shows repetition only when the context object is an
            // ICoreObject.
            updateUI.Enabled = true;
            if (command.ContextObject is ICoreObject ico)
            {
                var playback = PlaybackController.GetBl(ico);
                updateUI.Checked = playback.IsRepeating;
            }
            return true;
        }

        void SetGridReadOnly()
        {
            // Does nothing while the view has no grid.
            View.Grid?.InvokeGridAction("SetGridReadOnly");
        }

        void UndoGridReadOnly()
        {
            // Does nothing while the view has no grid.
            View.Grid?.InvokeGridAction("UndoGridReadOnly");
        }

        #endregion

        #region ICommandTarget members

        /// <summary>
        /// All ICommandTarget members below forward to the aggregator unchanged.
        /// </summary>
        public string CreateMacro(ICommand command)
        {
            return CommandHandler.CreateMacro(command);
        }

        public CommandResult Execute(ICommand command)
        {
            return CommandHandler.Execute(command);
        }

        public void GetDescription(ICommand command,
            out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription,
            out MultiLanguageString tooltipText)
        {
            CommandHandler.GetDescription(command,
                out simpleDescription,
                out detailedDescription,
                out tooltipText);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return CommandHandler.GetUndoBehavior(command);
        }

        public bool IsResponsible(ICommand command)
        {
            return CommandHandler.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return CommandHandler.UpdateCommandUI(command, updateUI);
        }

        #endregion

        #region IDisposable

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not finalizable.")]
        public void Dispose()
        {
            // Disposal detaches from playback and covers the clipboard helper.
            Playback.PropertyChanged -= OnPlaybackPropertyChanged;
            // Stops the clock adapter; the clipboard helper is disposed only when it was resolved.
            SequenceRunningTime.Detach();
            SequenceClipboard?.Dispose();
        }

        #endregion

        /// <summary>
        /// Stores an Ok result on the command and returns it for the static handlers.
        /// </summary>
        static CommandResult CommandHandled(ICommand command)
        {
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }

        
    }
}
