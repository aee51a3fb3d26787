/*
 * Imports recorded trace data into a sequence table as rows holding name, address, time and value.
 * The public CreateFocusOnValue first scans all trace objects for times before the trace start. If
 * any exist, it computes the largest such offset so every time can be shifted forward by the same
 * amount. It then imports each object through one shared SequenceFastImport. For each object,
 * FocusOnValueAndTime reduces the samples to value changes; empty values are counted as errors and
 * skipped, and the rest become rows whose times are rounded by Util.RoundToNearestPermissibleTime.
 * The outcome is kept in the static MessageCode, which DisplayImportResultMessage shows afterwards
 * before it calls ApplicationHelper.Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.SequenceTable;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Sequence.Dialog;
using SequenceRows = Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid.SequenceRows;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;

public static class TraceImportLogic
{
    /// <summary>
    /// Shared across calls: each per-object import overwrites it, so after a multi-object import it
    /// holds the outcome of the last object processed, and DisplayImportResultMessage reads
    /// whatever was stored last.
    /// </summary>
    private static MessageCodes MessageCode;

    #region Static

    /// <summary>
    /// Null and empty strings both count as invalid; a whitespace-only string counts as valid.
    /// </summary>
    private static bool IsAttributeValid(string value)
    {
        return !string.IsNullOrEmpty(value);
    }

    #endregion

    #region Open Dialog

    /// <summary>
    /// Returns Cancel without showing anything when traceObjects is null; otherwise the dialog's
    /// result and its SelectedItems are both passed back whatever the result, so callers must check
    /// the result before using the selection.
    /// </summary>
    public static DialogResult OpenTraceDialog(IEnumerable<TraceObject> traceObjects, IWorkingContext context,
        out List<TraceObject> selectedTraceItems)
    {
        // Set the output value before any checks. Otherwise the runtime cannot be satisfied on all codes paths
        selectedTraceItems = null;
        if (traceObjects == null)
        {
            return DialogResult.Cancel;
        }

        var traceImportDialog = new TraceImportDialog(context);
        var result = traceImportDialog.Show(traceObjects);

        selectedTraceItems = traceImportDialog.SelectedItems;
        return result;
    }

    #endregion

    #region Offset

    /// <summary>
    /// True when any trace object has a time before the trace start. An empty list gives false.
    /// </summary>
    private static bool HasNegativeTimes(IEnumerable<TraceObject> traceObjects)
    {
        foreach (var t in traceObjects)
        {
            if (t.TraceValues.Any(traceValue => traceValue.GetTimeSinceTraceStart() < TimeSpan.Zero))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Collects distinct negative times from all trace objects and returns the magnitude of the
    /// most negative one in whole milliseconds. Example: -250.7 ms and -10 ms give 250. Without a
    /// negative time the result is 0.
    /// </summary>
    private static int FindMaxOffset(IEnumerable<TraceObject> traceObjects)
    {
        var offsets = new List<TimeSpan>();
        foreach (var traceObject in traceObjects)
        {
            foreach (var traceValue in traceObject.TraceValues)
            {
                var time = traceValue.GetTimeSinceTraceStart();
                if (time < TimeSpan.Zero && !offsets.Contains(time))
                {
                    offsets.Add(time);
                }
            }
        }

        offsets.Sort();

        if (offsets.Count > 0)
        {
            return (int)Math.Abs(offsets[0].TotalMilliseconds);
        }

        return 0;
    }

    #endregion

    #region Import Value

    /// <summary>
    /// Entry point for the import; it returns silently on any null argument. The offset is computed
    /// once across all objects, so every row of every object is shifted by the same amount and the
    /// relative timing between signals is kept.
    /// </summary>
    public static void CreateFocusOnValue(IEnumerable<TraceObject> traceObjects, ICoreObject sequence,
        IWorkingContext wc)
    {
        if (wc == null)
        {
            return;
        }

        if (traceObjects == null)
        {
            return;
        }

        if (sequence == null)
        {
            return;
        }

        // Holds the shift in milliseconds; it stays 0 when no time lies before the trace start.
        var names = 0;
        var hasNegativeTimes = HasNegativeTimes(traceObjects);
        if (hasNegativeTimes)
        {
            names = FindMaxOffset(traceObjects);
        }

        var time = 0;
        // One importer is shared by all trace objects, so their rows are all written to the same
        // sequence.
        var fastImport = new SequenceFastImport(sequence);
        foreach (var traceObject in traceObjects)
        {
            CreateFocusOnValue(traceObject, sequence, wc, fastImport, hasNegativeTimes, names, ref time);
        }
    }

    /// <summary>
    /// Writes one row; st is the time in whole milliseconds, stored as its decimal string. Entries
    /// flagged Initial also get the initial-step comment.
    /// </summary>
    private static void AddNewRow(ICoreObject sequence, SequenceFastImport fastImport, string name, string address,
        TraceValue traceValue, int st)
    {
        var row = fastImport.CreateRow(sequence);
        fastImport.WriteAttribute(row, "Name", name);
        fastImport.WriteAttribute(row, "Address", address);
        fastImport.WriteAttribute(row, "Time", st.ToString());
        fastImport.WriteAttribute(row, "ActionParameter", traceValue.Value);
        if (traceValue.Initial)
        {
            fastImport.WriteAttribute(row, "Comment",
                Resource.ID_TriggerComment_For_Initial_Step);
        }
    }

    /// <summary>
    /// Example: with absInitTime 250, values at -250 ms and 100 ms become 0 ms and 350 ms before
    /// rounding. Empty values are counted in error and produce no row.
    /// </summary>
    private static void ImportNegative(IEnumerable<TraceValue> trace, SequenceRows grid, string name, string address,
        double absInitTime, ICoreObject sequence, SequenceFastImport fastImport, out int error)
    {
        error = 0;
        foreach (var trace1 in trace)
        {
            if (!IsAttributeValid(trace1.Value))
            {
                error++;
                continue;
            }

            var timeSpan = Util.RoundToNearestPermissibleTime(trace1.GetTimeSinceTraceStart()
                .Add(TimeSpan.FromMilliseconds(absInitTime)));
            AddNewRow(sequence, fastImport, name, address, trace1, (int)timeSpan.TotalMilliseconds);
        }
    }

    /// <summary>
    /// Times are used as measured from the trace start, without any shift.
    /// </summary>
    private static void ImportRegular(ICoreObject sequence, SequenceRows grid, string name, string address,
        IEnumerable<TraceValue> trace, SequenceFastImport fastImport, out int error)
    {
        error = 0;
        foreach (var trace1 in trace)
        {
            if (!IsAttributeValid(trace1.Value))
            {
                error++;
                continue;
            }

            var timeSpan = Util.RoundToNearestPermissibleTime(trace1.GetTimeSinceTraceStart());
            AddNewRow(sequence, fastImport, name, address, trace1, (int)timeSpan.TotalMilliseconds);
        }
    }

    /// <summary>
    /// Imports one trace object and records its outcome in MessageCode: ImportTraceInvalidAddress
    /// when both name and address are empty, ImportTraceFailed on any exception,
    /// ImportTraceWithErrors if at least one value was empty, else ImportTraceSucceeded. The null
    /// checks at the top return before the try and leave MessageCode unchanged. A null sequenceRows
    /// returns without setting failed, so the finally block then stores ImportTraceSucceeded.
    /// </summary>
    private static void CreateFocusOnValue(TraceObject traceObject, ICoreObject sequence, IWorkingContext wc,
        SequenceFastImport fastImport, bool hasNegativeTimes, int maxOffset, ref int time)
    {
        if (wc == null)
        {
            return;
        }

        if (sequence == null)
        {
            return;
        }

        if (traceObject == null)
        {
            return;
        }

        var error = 0;
        var failed = false;

        try
        {
            // The Busy state is not reset in this method; DisplayImportResultMessage calls
            // ApplicationHelper.Default afterwards.
            ApplicationHelper.Busy();

            var sequenceRows = SequenceRows.GetBl(sequence);
            if (sequenceRows == null)
            {
                return;
            }

            var count = sequenceRows.Count;
            // With exactly two rows, a new item is inserted at index count - 1, that is 1, before
            // the import starts.
            if (count == 2)
            {
                sequenceRows.CreateNewItem(count - 1);
            }

            var address = traceObject.Address;
            var name = traceObject.Name;
            // Only one of name and address has to be non-empty; the row then gets the other one as
            // it is.
            if (!IsAttributeValid(address) && !IsAttributeValid(name))
            {
                // 'TracedObject has no Name and Address attribute'
                TraceImportLogic.MessageCode = MessageCodes.ImportTraceInvalidAddress;
                failed = true;
                return;
            }

            // Row-added events are suppressed during bulk writing. The inner finally re-enables
            // them and repairs the grid even when the import throws, so the table is not left
            // without its empty row or with misplaced special rows.
            sequenceRows.SuppressObjectAddedEvent = true;

            try
            {
                // Collapses repeated values to change points and prepends a copy of the first
                // sample flagged as initial.
                var timeOptimizedTrace = traceObject.FocusOnValueAndTime();
                if (hasNegativeTimes)
                {
                    TraceImportLogic.ImportNegative(timeOptimizedTrace, sequenceRows, name, address, maxOffset,
                        sequence, fastImport, out error);
                }
                else
                {
                    TraceImportLogic.ImportRegular(sequence, sequenceRows, name, address, timeOptimizedTrace, fastImport,
                        out error);
                }
            }
            finally
            {
                sequenceRows.SuppressObjectAddedEvent = false;
                sequenceRows.EnsureEmptyRowExists();
                sequenceRows.EnsureCorrectSpecialRowPositioning();
                sequenceRows.Refresh();
            }
        }
        catch (Exception)
        {
            // unexpected error
            TraceImportLogic.MessageCode = MessageCodes.ImportTraceFailed;
            failed = true;
        }
        finally
        {
            // Runs after every path through the try, including the early return for a null
            // sequenceRows; failed protects the codes already set for an invalid address or an
            // exception.
            if (!failed)
            {
                TraceImportLogic.MessageCode = error > 0
                    ? MessageCodes.ImportTraceWithErrors
                    : MessageCodes.ImportTraceSucceeded;
            }
        }
    }

    /// <summary>
    /// Shows the code left by the last import, then takes the application out of the Busy state
    /// entered during import.
    /// </summary>
    public static void DisplayImportResultMessage(IWorkingContext context)
    {
        var infoDisplayer = new SequenceInfoDisplayer(context);
        infoDisplayer.DisplayInfoMessage(MessageCode);

        ApplicationHelper.Default();
    }

    #endregion
}
