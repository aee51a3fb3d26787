/*
 * Static helpers that query a sequence core object's linked "SequenceRows" collection. Each method
 * drops empty rows and disposes the collection through using, and all but the skip check order the
 * rows by time via SequenceUtil.GetSortedRowsBasedOnTime. Rows are classified by ActionType.
 * Start_Sequence and Trigger_Condition open a sequence, Continuous, Repeat and Stop close it, and
 * Set_to_Value and Set_to_Frequency are the value-setting steps.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    using System;
    using System.Linq;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.Common.Helpers;
    using Siemens.Welrator.PlcSim.BL.Common.Sequence;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Sequence.Model;

    public static class SequenceUtilities
    {
        /// <summary>
        /// Null-tolerant form of ValidActionType: a null row returns false instead of throwing.
        /// </summary>
        public static bool IsValidActionType(ISequenceRow row)
        {
            return row != null && (row.Action == ActionType.Set_to_Value || row.Action == ActionType.Set_to_Frequency);
        }

        /// <summary>
        /// Reads the row's linked "RowState" object; a missing row, link or attribute set counts as
        /// not skipped.
        /// </summary>
        private static bool RowShouldSkipped(ICoreObject row)
        {
            IRowState rowState = row?.GetLinkedObject("RowState")?.GetAttributes<IRowState>();
            return rowState != null && rowState.RowShouldSkipped;
        }

        /// <summary>
        /// Core-object overload, which lets it serve directly as the Where predicate in
        /// GetActionType.
        /// </summary>
        private static bool FirstRowActionType(ICoreObject row)
        {
            return FirstRowActionType(row.GetAttributes<ISequenceRow>());
        }

        private static bool FirstRowActionType(ISequenceRow row)
        {
            return row.Action == ActionType.Start_Sequence || row.Action == ActionType.Trigger_Condition;
        }

        private static bool ValidActionType(ISequenceRow row)
        {
            return row.Action == ActionType.Set_to_Value || row.Action == ActionType.Set_to_Frequency;
        }

        /// <summary>
        /// Counts Trigger_Condition, Start_Sequence, Continuous_Sequence and Stop_Sequence as
        /// boundary rows; Repeat_Sequence is not among them, so the skip check treats a Repeat row
        /// like a step.
        /// </summary>
        private static bool IsFirstOrLastRow(ICoreObject coreObject)
        {
            ISequenceRow row = coreObject.GetAttributes<ISequenceRow>();

            if (row.Action == ActionType.Trigger_Condition || row.Action == ActionType.Start_Sequence || row.Action == ActionType.Continuous_Sequence ||
                row.Action == ActionType.Stop_Sequence)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false as soon as one non-empty, non-boundary row lacks the skip flag; a sequence
        /// with no rows or only boundary rows returns true.
        /// </summary>
        public static bool AllRowsShouldSkipped(this ICoreObject coreObject)
        {
            using (ICoreObjectCollection sequenceRows = coreObject.GetLinkedObjects("SequenceRows"))
            {
                if (
                    sequenceRows.Cast<ICoreObject>()
                        .Where(r => !r.IsEmpty())
                        .Where(row => !IsFirstOrLastRow(row))
                        .Where(row => !RowShouldSkipped(row))
                        .Any())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first closing row in time order as its core object, or null when none
        /// exists.
        /// </summary>
        public static ICoreObject FindStopRow(ICoreObject coreObject)
        {
            using (ICoreObjectCollection sequenceRows = coreObject.GetLinkedObjects("SequenceRows"))
            {
                foreach (ISequenceRow row in SequenceUtil.GetSortedRowsBasedOnTime(
                        sequenceRows.Cast<ICoreObject>().Where(r => !r.IsEmpty())).
                        Select(r => r.GetAttributes<ISequenceRow>()))
                {
                    switch (row.Action)
                    {
                        case ActionType.Continuous_Sequence:
                        case ActionType.Repeat_Sequence:
                        case ActionType.Stop_Sequence:
                            return row.CoreObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing when there is no closing row; otherwise writes the new time straight into
        /// that row's attributes.
        /// </summary>
        public static void SetStopRowTime(ICoreObject coreObject, int timeInMs)
        {
            ICoreObject stopRow = FindStopRow(coreObject);
            if (stopRow == null)
            {
                return;
            }

            ISequenceRow row = stopRow.GetAttributes<ISequenceRow>();
            row.Time = timeInMs;
        }

        /// <summary>
        /// A null sequence, no opening row or missing row attributes all fall back to
        /// Start_Sequence; otherwise the first opening row in time order decides.
        /// </summary>
        public static ActionType GetActionType(ICoreObject sequence)
        {
            if (sequence == null)
            {
                return ActionType.Start_Sequence;
            }

            using (
                ICoreObjectCollection sequenceRows = sequence.GetLinkedObjects("SequenceRows")
                )
            {
                var sortedRows =
                    SequenceUtil.GetSortedRowsBasedOnTime(sequenceRows.Cast<ICoreObject>().Where(r => !r.IsEmpty()))
                        .Where(FirstRowActionType)
                        .ToList();

                if (sortedRows.Count == 0)
                {
                    return ActionType.Start_Sequence;
                }

                ISequenceRow row = sortedRows[0].GetAttributes<ISequenceRow>();
                return row?.Action ?? ActionType.Start_Sequence;
            }
        }

        /// <summary>
        /// Takes the Time of the last value-setting row in sorted order; for example, rows at 100
        /// ms and 400 ms give 400 ms, and a sequence with no such row gives zero.
        /// </summary>
        public static TimeSpan FindMaxTime(ICoreObject sequence)
        {
            if (sequence == null)
            {
                return TimeSpan.Zero;
            }

            TimeSpan maxTime = TimeSpan.Zero;
            using (ICoreObjectCollection sequenceRows = sequence.GetLinkedObjects("SequenceRows"))
            {
                var validRows = (from row in
                        SequenceUtil.GetSortedRowsBasedOnTime(
                            sequenceRows.Cast<ICoreObject>().Where(r => !r.IsEmpty()))
                    select
                        new
                        {
                            r = row,
                            row = row.GetAttributes<ISequenceRow>(),
                            address = row.GetAttributes<IAddress>()
                        }).Where(r => ValidActionType(r.row)).ToList();
                int index = validRows.Count;
                if (index <= 0)
                {
                    return maxTime;
                }

                maxTime = TimeSpan.FromMilliseconds(validRows[index - 1].row.Time);
            }

            return maxTime;
        }

        /// <summary>
        /// The millisecond value comes from an int row time, so converting it back to int is exact.
        /// </summary>
        public static int FindMaxTimeInMilliseconds(this ICoreObject sequence)
        {
            return Convert.ToInt32(FindMaxTime(sequence).TotalMilliseconds);
        }
    }
}
