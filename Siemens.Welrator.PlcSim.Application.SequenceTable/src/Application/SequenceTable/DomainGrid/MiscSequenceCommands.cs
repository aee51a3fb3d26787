/*
 * Handles four sequence commands for a working context: it builds sequence rows from recorded
 * values, imports trace objects from a file into a sequence, reads trace objects from a file, and
 * lists the keys of the open sequence grids. IsResponsible claims these command IDs, and Execute
 * sends each one to a private handler. Results go back through command.CommandResult. Attach
 * stores the working context, which the trace commands read later, so Attach must run before them.
 * The other lifecycle hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.UI;
using ProgressWindow = Siemens.Welrator.PlcSim.Common.UI.ProgressWindow;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Welrator.PlcSim.SequenceRecorder.Implementation;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    [UsedImplicitly]
    internal class MiscSequenceCommands : IDlc, ICommandTarget
    {
        public const string DlcId = "Sequence.MiscSequenceCommands";

        /// <summary>
        /// Stores the context used by the trace read and import handlers and always reports
        /// success.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public PreDetachResults CanUnload => PreDetachResults.CanUnload;

        public string ClassName => GetType().ToString();

        /// <summary>
        /// Returns null, so no copy of this target is produced for another context.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public void Detach()
        {
        }


        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public IWorkingContext WorkingContext { get; private set; }

        #region Command Target

        /// <summary>
        /// Only these four IDs are claimed; any other command ID is left to other targets.
        /// </summary>
        public bool IsResponsible(ICommand command)
        {
            var commandNumber = command.CommandID;
            switch (commandNumber)
            {
                case "PlcSim.RecordPlayback.CreateSequence":
                case "PlcSim.Sequence.ImportTrace":
                case "PlcSim.Sequence.GetTables":
                case "PlcSim.Sequence.ReadTraceObjects":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Common.Paste is disabled and every other command enabled; the return value is the flag
        /// just assigned.
        /// </summary>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            switch (command.CommandID)
            {
                case "Common.Paste":
                    return updateUi.Enabled = false;
                default:
                    return updateUi.Enabled = true;
            }
        }

        /// <summary>
        /// CreateSequence and ImportTrace fall through to the final Ok result even when their
        /// handler returned early on bad input, while GetTables and ReadTraceObjects return their
        /// own results.
        /// </summary>
        public CommandResult Execute(ICommand command)
        {
            switch (command.CommandID)
            {
                case "PlcSim.RecordPlayback.CreateSequence":
                    CommandRecorderPlaybackCreateSequence(command);
                    break;
                case "PlcSim.Sequence.ImportTrace":
                    CommandImportTrace(command);
                    break;
                case "PlcSim.Sequence.GetTables":
                    return CommandGetAllTables(command);
                case "PlcSim.Sequence.ReadTraceObjects":
                    command.CommandResult = ReadTraceObjects(command);
                    return command.CommandResult;
            }

            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
        }


        /// <summary>
        /// Every command is reported as transactional for undo.
        /// </summary>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.Transactional;
        }

        public string CreateMacro(ICommand command)
        {
            return string.Empty;
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = string.Empty;
            detailedDescription = string.Empty;
            tooltipText = string.Empty;
        }

        #endregion

        #region Command Implementation

        /// <summary>
        /// ToList copies the keys into a new list, so the payload does not follow later changes to
        /// the grid dictionary.
        /// </summary>
        private static CommandResult CommandGetAllTables(ICommand command)
        {
            var result = SequenceGridControls.DomainGrids.Keys.ToList();

            command.CommandResult = new CommandResult(CommandReturnCodes.Ok, result);

            return command.CommandResult;
        }

        private SequenceGridRow CreateGridRow(ActionType actionType, ICoreObject sequence)
        {
            var seqRow = SequenceRow.CreateInstance(sequence.Context, sequence);
            seqRow.GetAttributes<ISequenceRow>().Action = actionType;
            return SequenceGridRow.GetBl(seqRow);
        }

        private void CreateInitalSequenceRows(ICoreObject sequence)
        {
            CreateGridRow(ActionType.Start_Sequence, sequence).SetAttribute("Action", ActionType.Start_Sequence);
            CreateGridRow(ActionType.Set_to_Value, sequence).SetTime(0);
            CreateGridRow(ActionType.Start_Sequence, sequence).SetAttribute("Action", ActionType.Stop_Sequence);
        }

        /// <summary>
        /// Expects the first command object to be the sequence and a RecordingData argument of type
        /// RecordData[]; if either is missing the method returns without changing anything.
        /// </summary>
        private void CommandRecorderPlaybackCreateSequence(ICommand command)
        {
            if (command == null) return;
            if ((command.CommandObjects?[0] is ICoreObject) == false) return;

            var recordedValues = command.ArgumentByName("RecordingData") as RecordData[];

            if (recordedValues == null)
                return;

            var coreObject = (ICoreObject)command.CommandObjects?[0];
            if (coreObject == null) return;

            // The stop time is read before the rows are written; the entry whose Address is null
            // carries the end time of the recording.
            var stopTime = GetRecordingStopTime(recordedValues);

            var sequenceRows = SequenceRows.GetBl(coreObject);
            if (sequenceRows == null) return;

            // Row-added notifications stay muted during the bulk write; the repositioning, time
            // update and refresh after the loop take their place.
            sequenceRows.SuppressObjectAddedEvent = true;

            var sequenceImport = new SequenceFastImport(coreObject);
            int parsedTime = 0;
            foreach (var item in recordedValues)
            {
                // The TimeSpan text is parsed back into an integer time, which is written as the
                // row's Time attribute.
                var time = item.Time.ToString();
                var addr = item.Address;

                // Skips the null-address stop marker and input-image addresses, so neither becomes
                // a row.
                if (addr == null || ExcludeInputImage(addr)) continue;

                var value = new ValueConcrete { Value = new CoreBlob(item.Value) };

                var newRow = sequenceImport.CreateRow(coreObject);

                TimeFormatConverter.ParseTime(time, out parsedTime);
                sequenceImport.WriteAttribute(newRow, "Time", parsedTime.ToString());

                // A data block address with DataBlockArea 0 is written as an address, any other
                // data block address by name, and every other area as an address.
                if (addr.Area == Area.DataBlock)
                {
                    if (addr.DataBlockArea == 0)
                        sequenceImport.WriteAddress(newRow, addr);
                    else
                        sequenceImport.WriteName(newRow, addr);
                }
                else
                {
                    sequenceImport.WriteAddress(newRow, addr);
                }

                sequenceImport.WriteActionParamter(newRow, value);
            }

            // The stop row gets the time of the null-address entry found above.
            SequenceUtilities.SetStopRowTime(coreObject, stopTime);

            sequenceRows.SuppressObjectAddedEvent = false;
            // Events are restored first, then the special rows are put back in position, the empty
            // row time is updated and the grid refreshed.
            sequenceRows.EnsureCorrectSpecialRowPositioning();
            sequenceRows.UpdateEmptyRowTime();
            sequenceRows.Refresh();
        }

        /// <summary>
        /// Converts the marker's time to whole milliseconds, for example a TimeSpan of 2.5 s gives
        /// 2500.
        /// </summary>
        private int GetRecordingStopTime(RecordData[] recordedValues)
        {
            return Convert.ToInt32(recordedValues.FirstOrDefault(x => x.Address == null).Time.TotalMilliseconds);
        }

        /// <summary>
        /// If the file name is empty or the extension is rejected, the result is Ok with no
        /// payload; otherwise it is Ok with the trace objects read from the file as payload.
        /// </summary>
        private CommandResult ReadTraceObjects(ICommand command)
        {
            var result = new CommandResult(CommandReturnCodes.Ok);
            var fileName = command.Arguments["FileName"] as string;
            if (string.IsNullOrEmpty(fileName)) return result;

            var ext = command.Arguments["FileExt"] as string;
            if (TraceImporter.CheckFileExtension(ext) == false) return result;

            var traceObjects = TraceImporter.ReadTTRecTraceObjects(WorkingContext, fileName);
            return new CommandResult(CommandReturnCodes.Ok, traceObjects);
        }

        /// <summary>
        /// Needs the Sequence, FileName, FileExt and TraceObjects arguments and returns silently if
        /// any is missing or the extension is rejected. The trace objects arrive already read, so
        /// in this method the file name is only used for the progress text.
        /// </summary>
        private void CommandImportTrace(ICommand command)
        {
            if (command == null) return;
            if (command.Arguments == null) return;
            if (!command.Arguments.HasKeys) return;
            var sequence = command.Arguments["Sequence"] as ICoreObject;
            if (sequence == null) return;
            var fileName = command.Arguments["FileName"] as string;
            if (string.IsNullOrEmpty(fileName)) return;
            var ext = command.Arguments["FileExt"] as string;
            if (TraceImporter.CheckFileExtension(ext) == false) return;
            var traces = command.Arguments["TraceObjects"] as IEnumerable<TraceObject>;
            if (traces == null) return;

            var sequenceRows = SequenceRows.GetBl(sequence);
            // The import is wrapped in a delegate so it runs inside the transaction below: it
            // writes the traces, sets the final time to the largest row time, then refreshes the
            // grid for a mass import.
            Action importAction =
            () =>
            {
                TraceImporter.ImportTTRec(sequence, WorkingContext, traces);

                var maxTime = SequenceUtilities.FindMaxTimeInMilliseconds(sequence);
                sequenceRows.UpdateFinalTime(maxTime);

                SequenceGridControls.RefreshGridForMassImport(sequence, string.Empty);
            };
            // The progress window is shown during the transaction and disposed when the using
            // block ends, before the result message appears.
            using (var progressWindow = new ProgressWindow())
            {
                progressWindow.Init(WorkingContext, MultiLingual.Load(() => ProgressWindowResources.ImportCaption),
                    MultiLingual.Load(() => ProgressWindowResources.TraceImportCoreText),
                    MultiLingual.Load(() => ProgressWindowResources.ImportProgressText, MultilingualTextFactory.CreateStringBased(fileName)));

                progressWindow.Begin();

                // The import runs as one transaction under the name "Sequence.ImportTrace".
                sequence.InTransaction(importAction, TargetUndoBehavior.Transactional, null, null, "Sequence.ImportTrace");

            }

            TraceImportLogic.DisplayImportResultMessage(WorkingContext);
        }

        /// <summary>
        /// True only for input-area addresses that are not peripheral; a peripheral input address
        /// returns false, so the recorder handler keeps it.
        /// </summary>
        private static bool ExcludeInputImage(Address address)
        {
            return ((address.Area == Area.Input) && (address.IsPeripheral == false));
        }

        #endregion
    }
}
