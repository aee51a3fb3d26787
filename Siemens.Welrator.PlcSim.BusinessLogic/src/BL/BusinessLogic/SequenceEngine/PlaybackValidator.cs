/*
 * Decides whether a sequence table may start playback, returning the first failing FeedbackArgs or
 * a SuccessFeedback when all rules pass. CanRun first stores the table's OverlapTracker. It then
 * checks the online session, that not every row is skipped, and the trigger and first-row setup.
 * Finally it runs each function in Checks, in array order, over the table's non-empty rows.
 * Skipped rows stay in that list, and each check filters them out itself through the row's
 * RowState. The overlap check is the only instance check and reads the stored tracker, so it
 * depends on CanRun having set that field first.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.Common.Resources;
using Siemens.Welrator.PlcSim.BL.Common.Sequence;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.Sequence;
using Siemens.Welrator.PlcSim.Sequence.Model;

#endregion

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine
{
    public class PlaybackValidator
    {
        /// <summary>
        /// The array order decides which message the user sees when several rules fail at once,
        /// because CanRun stops at the first failure.
        /// </summary>
        private readonly Func<List<ICoreObject>, FeedbackArgs>[] Checks;


        private readonly OmsSession Online;
        /// <summary>
        /// Replaced on every CanRun call, so it holds the tracker of the table most recently passed
        /// in.
        /// </summary>
        private OverlapTracker OverlapTracker;

        public PlaybackValidator(OmsSession online)
        {
            Online = online;
            Checks = new Func<List<ICoreObject>, FeedbackArgs>[]
            {
                CheckForInvalidFrequency,
                ValidateTimes,
                AddressTimeOverlapValidator,
                StopTimeValidCheck,
                ValidateActionParameters,
                ValidateAddresses
            };
        }

        public FeedbackArgs CanRun(ICoreObject table)
        {
            // Set before any early return so that AddressTimeOverlapValidator always reads this
            // table's tracker rather than one left from an earlier call.
            OverlapTracker = table.GetBl<OverlapTracker>("PlcSim.Sequence.Overlap");
            if (!Online.IsConnected())
            {
                return new FeedbackArgs(false, "Siemens.Welrator.PlcSim.Application.Feedback.Main", "IDS_SIMULATION_NOT_ACTIVE");
            }

            if (table.AllRowsShouldSkipped())
            {
                return new SequenceFeedbackArgs(false, nameof(Localization.NoEnabledActionSteps));
            }

            if (!HasValidTriggerCredentials(table))
            {
                return new SequenceFeedbackArgs(false, nameof(Localization.TriggerIsInvalid));
            }

            // Only empty rows are dropped here; skipped rows are left in, and each check excludes
            // them on its own.
            using var linkedRows = table.GetLinkedObjects("SequenceRows");
            var rows = linkedRows
                .Cast<ICoreObject>()
                .Where(r => !r.IsEmpty())
                .ToList();
            // Short-circuits: later checks are not evaluated once one fails.
            foreach (var check in Checks)
            {
                var feedback = check(rows);
                if (!feedback.Success)
                {
                    return feedback;
                }
            }

            return new SuccessFeedback();
        }

        /// <summary>
        /// A row counts as the first row when it starts the sequence, either unconditionally or
        /// through a trigger condition; a null row or a row without attributes is not one.
        /// </summary>
        private static bool IsFirstRow(ICoreObject row)
        {
            var attributes = row?.GetAttributes<ISequenceRow>();
            if (attributes == null)
            {
                return false;
            }

            return attributes.Action == ActionType.Start_Sequence || attributes.Action == ActionType.Trigger_Condition;
        }

        /// <summary>
        /// Returns the first qualifying row in link order, or null when the table has none.
        /// </summary>
        private static ICoreObject GetFirstRow(ICoreObject table)
        {
            using var allRows = table.GetLinkedObjects("SequenceRows");
            foreach (var row in allRows.OfType<ICoreObject>().Where(IsFirstRow))
            {
                return row;
            }

            return null;
        }

        private static bool IsTriggerValid(ICoreObject table)
        {
            var trigger = table.GetLinkedObject("Trigger");
            if (trigger == null)
            {
                return false;
            }

            var triggerAttributes = trigger.GetAttributes<ITriggerData>();
            return triggerAttributes != null && triggerAttributes.IsTriggerValid;
        }

        /// <summary>
        /// A Start_Sequence first row passes regardless of the trigger. A Trigger_Condition first
        /// row passes only when the linked trigger exists and reports IsTriggerValid.
        /// </summary>
        private static bool HasValidTriggerCredentials(ICoreObject table)
        {
            var triggerValid = IsTriggerValid(table);
            var firstRowAttr = GetFirstRow(table).GetAttributes<ISequenceRow>();
            if (firstRowAttr == null)
            {
                return false;
            }

            if (firstRowAttr.Action == ActionType.Start_Sequence)
            {
                return true;
            }

            var startByStatement = firstRowAttr.Action == ActionType.Trigger_Condition;
            return triggerValid && startByStatement;
        }

        private static List<ICoreObject> ExcludeSkippedRows(IEnumerable<ICoreObject> rows)
        {
            return rows.Where(r => !GetRowState(r)).ToList();
        }

        /// <summary>
        /// The time limit comes from the first non-skipped stop or repeat row. When no such row
        /// exists, or the rows are empty (All is then true), the check passes. A repeat needs the
        /// last job strictly earlier: last job 500 with repeat at 500 fails. A stop at the same
        /// time passes: 500 &lt;= 500.
        /// </summary>
        private static FeedbackArgs StopTimeValidCheck(List<ICoreObject> rowSorted)
        {
            var rows = ExcludeSkippedRows(rowSorted);
            if (rows.All(p => !IsStopOrRepeatSequence(p.GetAttributes<ISequenceRow>().Action)))
            {
                return new FeedbackArgs(true, "", "");
            }

            var stopRow = rows.First(p => IsStopOrRepeatSequence(p.GetAttributes<ISequenceRow>().Action))
                .GetAttributes<ISequenceRow>();
            var stopRowTime = stopRow.Time;
            // The parent of the first remaining row is taken as the table whose last job time
            // bounds the stop row.
            var lastTime = rows.First().GetParent().GetLastJobTime();
            if (lastTime == null)
            {
                // With no job time to compare against, the stop or repeat row cannot be out of
                // order.
                return new FeedbackArgs(true, "", "");
            }

            return stopRow.Action == ActionType.Repeat_Sequence
                ? new SequenceFeedbackArgs(lastTime < stopRowTime, nameof(Localization.StatusInvalidRepeatTime))
                : new SequenceFeedbackArgs(lastTime <= stopRowTime, nameof(Localization.StatusInvalidStopTime));
        }

        private static bool IsStopOrRepeatSequence(ActionType actionType)
        {
            return actionType == ActionType.Repeat_Sequence || actionType == ActionType.Stop_Sequence;
        }

        /// <summary>
        /// Only non-skipped Set_to_Frequency rows are checked, and values must lie in 1..100
        /// inclusive. For example, 0 or 101 fails with SequenceFrequencyInvalid.
        /// </summary>
        private static FeedbackArgs CheckForInvalidFrequency(List<ICoreObject> rows)
        {
            return new SequenceFeedbackArgs(
                !AnyFrequencyIsOutsideOfRange(rows.Where(IsFrequencyRow), 1,
                    100), nameof(Localization.SequenceFrequencyInvalid));
        }

        /// <summary>
        /// True means the row is to be skipped. A row without a RowState link or attributes is
        /// treated as active.
        /// </summary>
        private static bool GetRowState(ICoreObject row)
        {
            var attributes = row.GetLinkedObject("RowState")?.GetAttributes<IRowState>();
            if (attributes == null)
            {
                return false;
            }

            return attributes.RowShouldSkipped;
        }

        private static bool IsFrequencyRow(ICoreObject row)
        {
            var actionType = row.GetAttributes<ISequenceRow>().Action;
            var rowShouldSkipped = GetRowState(row);
            return actionType == ActionType.Set_to_Frequency && !rowShouldSkipped;
        }

        private static bool AnyFrequencyIsOutsideOfRange(IEnumerable<ICoreObject> frequencyRows, int min, int max)
        {
            var hzValues = frequencyRows.Where(r => !GetRowState(r))
                .Select(GetFrequency);
            var check = IsOutsideOfRange(min, max);
            return hzValues.Any(check);
        }

        private static Func<int, bool> IsOutsideOfRange(int min, int max)
        {
            return hz => hz < min || hz > max;
        }

        /// <summary>
        /// The integer is read from the row's IImmediateModify value bytes with
        /// ReadLittleEndianInt32FromBigEndian.
        /// </summary>
        private static int GetFrequency(ICoreObject frequencyRow)
        {
            return frequencyRow.GetAttributes<IImmediateModify>().Value.ReadLittleEndianInt32FromBigEndian();
        }

        /// <summary>
        /// Fails when any non-skipped job row carries non-empty InvalidTime text.
        /// </summary>
        private static FeedbackArgs ValidateTimes(List<ICoreObject> rows)
        {
            return new SequenceFeedbackArgs(
                !rows.Select(r => new { r, row = r.GetAttributes<ISequenceRow>() })
                    .Where(r => r.row.Action.IsJobRow() && !GetRowState(r.r))
                    .Any(r => !string.IsNullOrEmpty(r.row.InvalidTime)),
                nameof(Localization.SequenceTimeInvalid));
        }

        /// <summary>
        /// Despite its name, invalidInput holds every non-skipped job row. The check passes only
        /// when at least one such row exists and none has InvalidInput text, so a table with no
        /// active job rows also fails with InvalidSequence.
        /// </summary>
        private static FeedbackArgs ValidateActionParameters(List<ICoreObject> rows)
        {
            var invalidInput = rows.Select(r => new { r, row = r.GetAttributes<ISequenceRow>(), modAttr = r.GetAttributes<IImmediateModify>() })
                .Where(r => !GetRowState(r.r))
                .Where(p => p.row.Action.IsJobRow())
                .ToList();
            var noInvalidInput = invalidInput.Count == 0;
            var anyInvalidInput =
                invalidInput.Any(p => !string.IsNullOrEmpty(p.modAttr.InvalidInput));
            return new SequenceFeedbackArgs(!(noInvalidInput || anyInvalidInput), nameof(Localization.InvalidSequence));
        }

        /// <summary>
        /// Same shape as ValidateActionParameters: it fails when there are no non-skipped job rows,
        /// or when any of them has an address that AddressIsValid rejects.
        /// </summary>
        private static FeedbackArgs ValidateAddresses(IEnumerable<ICoreObject> rows)
        {
            var invalidInput = rows.Select(r => new { r, row = r.GetAttributes<ISequenceRow>(), modAttr = r.GetAttributes<IImmediateModify>(), addrAttr = r.GetAttributes<IAddress>() })
                .Where(r => !GetRowState(r.r))
                .Where(p => p.row.Action.IsJobRow())
                .ToList();
            var noInvalidInput = invalidInput.Count == 0;
            var anyInvalidInput = invalidInput.Any(p => !AddressIsValid(p.addrAttr, p.row));
            return new SequenceFeedbackArgs(!(noInvalidInput || anyInvalidInput), nameof(Localization.InvalidSequence));
        }

        /// <summary>
        /// AddressIsValid must be set in every case. Rows with Time above 0 also need user input or
        /// a tag, and without a tag the area must be Output. For example, at time 200 an Input
        /// address with no tag fails, while the same row at time 0 passes.
        /// </summary>
        private static bool AddressIsValid(IAddress address, ISequenceRow row)
        {
            if (!address.AddressIsValid)
            {
                return false;
            }

            if (row.Time > 0)
            {
                if (!address.AddressUserInput.Exists() && !address.Tag.Exists())
                {
                    return false;
                }

                if (string.IsNullOrEmpty(address.Tag) && address.Area != Area.Output)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The row list is ignored; the result comes entirely from the tracker stored by CanRun.
        /// </summary>
        private FeedbackArgs AddressTimeOverlapValidator(List<ICoreObject> coreObjects)
        {
            return new SequenceFeedbackArgs(!OverlapTracker.HasOverlap(), nameof(Localization.OverlapAddress));
        }

    }
}
