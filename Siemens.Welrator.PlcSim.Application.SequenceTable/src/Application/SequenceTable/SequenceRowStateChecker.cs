/*
 * Maps one sequence row to a single RowState that drives how the row is shown, running a fixed
 * order of checks and returning at the first that applies. Initialize must be called first. It
 * binds the row, its grid row, its time and frequency validators, the table that owns the row and
 * that table's playback controller, and it points the shared address and tag validators at the
 * row. CheckRowState handles disabled and next-to-run rows first, then the fixed row types by
 * action. For other rows it validates address, time, tag and value before it looks at overlaps,
 * playback, forcing, failsafe addresses and missing modules.
 */
using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.Sequence.Validators;
using Siemens.Welrator.PlcSim.VariableService.Failsafe;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.SimTable.Validators;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
    public class SequenceRowStateChecker
    {
        private readonly SequenceAddressValidator AddressValidator;

        private readonly FailsafeAddressCheck FailsafeCheck;

        private readonly ForceStatus ForceStatus;

        private FrequencyValidator FrequencyValidator;

        private SequenceGridRowBase GridRow;

        private readonly ModuleExistenceCheck ModuleCheck;

        private PlaybackController Playback;

        private ISequenceRow SequenceRow;

        private Automation.ObjectFrame.ICoreObject Table;

        private readonly SequenceTagValidator Tag;

        private TimeValidator Time;

        public SequenceRowStateChecker(
          SequenceAddressValidator addressValidator,
          FailsafeAddressCheck failsafeCheck,
          ForceStatus forceStatus,
          ModuleExistenceCheck moduleCheck,
          SequenceTagValidator tag)
        {
            this.AddressValidator = addressValidator;
            this.FailsafeCheck = failsafeCheck;
            this.ForceStatus = forceStatus;
            this.ModuleCheck = moduleCheck;
            this.Tag = tag;
        }

        /// <summary>
        /// This can be called again to rebind the checker to another row. The address and tag
        /// validators given to the constructor are reused and rebound through SetRow.
        /// </summary>
        public void Initialize(ISequenceRow sequenceRow, SequenceGridRowBase gridRow)
        {
            this.SequenceRow = sequenceRow;
            this.GridRow = gridRow;
            this.Time = TimeValidator.GetBl(sequenceRow.CoreObject);
            this.AddressValidator.SetRow(sequenceRow.CoreObject);
            this.FrequencyValidator = new FrequencyValidator(sequenceRow.CoreObject);
            // The table is reached through the grid row's rows collection, and the playback
            // controller is looked up on that table, so the trigger and running checks reflect the
            // whole table.
            this.Table = SequenceGridRowBase.GetRows(this.GridRow.CoreObject).CoreObject;
            this.Playback = Siemens.Welrator.PlcSim.Common.CoreObjectExtension.GetBl<PlaybackController>(this.Table, "PlcSim.Sequence.PlaybackController");
            this.Tag.SetRow(sequenceRow.CoreObject);
        }

        private static bool IsTriggerValid(Automation.ObjectFrame.ICoreObject table)
        {
            ICoreObject linkedObject = table.GetLinkedObject("Trigger");
            // A missing linked trigger object or missing trigger data counts as invalid.
            return linkedObject?.GetAttributes<ITriggerData>()?.IsTriggerValid ?? false;
        }

        private bool IsRowEmpty(IAddress address)
        {
            // A row is empty only when both the typed address and the tag are null or empty.
            return string.IsNullOrEmpty(address.AddressUserInput) && string.IsNullOrEmpty(address.Tag);
        }

        public RowState CheckRowState()
        {
            // A disabled row wins over every other state, and a row marked as next to execute wins
            // over any state chosen by action.
            if (this.GridRow.IsDisabled)
            {
                return RowState.ShouldSkipped;
            }

            if (this.GridRow.NextRowsToExecute)
            {
                return RowState.RowNextToBeExecuted;
            }

            switch (this.SequenceRow.Action)
            {
                case ActionType.Start_Sequence:
                    return RowState.FirstRow;
                case ActionType.Trigger_Condition:
                    // While playback is not stopped, the trigger row is shown read-only and its
                    // validity is not checked.
                    if (!this.Playback.IsStopped())
                    {
                        return RowState.TriggerConditionReadOnly;
                    }

                    if (IsTriggerValid(this.Table))
                    {
                        return RowState.TriggerCondition;
                    }

                    return RowState.InvalidTrigger;
                case ActionType.Continuous_Sequence:
                    return RowState.EndRowContinue;
                case ActionType.Stop_Sequence:
                case ActionType.Repeat_Sequence:
                    return RowState.EndRowStopOrRepeat;
                default:
                    IAddress a = this.SequenceRow.CoreObject.GetAttributes<IAddress>();
                    var sequenceRowErrorInfo = new SequenceRowErrorInfo();
                    bool valueAddress = this.AddressValidator.ValidateValue(a, null, null, sequenceRowErrorInfo);
                    bool rowOverlap = false;
                    // An overlap error is remembered rather than returned, so time, tag, value and
                    // frequency errors on the same row take priority over the overlap state.
                    if (!valueAddress || sequenceRowErrorInfo.ErrorState == ErrorState.Critical)
                    {
                        if (sequenceRowErrorInfo.IsOverlapError)
                        {
                            rowOverlap = true;
                        }
                        else
                        {
                            // The step-too-close case is told apart from other address errors only
                            // by comparing the error description with this text.
                            if (sequenceRowErrorInfo.ErrorDescription ==
                                SequenceTextCreator.ConflictingStepTooCloseErrorText.ToString())
                            {
                                return RowState.StepTooClose;
                            }

                            return RowState.InvalidAddress;
                        }
                    }

                    var rolloutInfo = new RolloutInfo();
                    // Any non-zero ErrorState in the rollout info marks the time invalid, even
                    // when ValidateValue returned true.
                    if (!this.Time.ValidateValue(this.SequenceRow.Time, null, null, rolloutInfo) ||
                        rolloutInfo.ErrorState != 0)
                    {
                        return RowState.InvalidTime;
                    }

                    var sequenceRowErrorInfo2 = new SequenceRowErrorInfo();
                    // A tag error that is only an overlap is not reported here. For example, a
                    // failing tag check with IsOverlapError set falls through to the later checks.
                    if ((!this.Tag.ValidateValue(a, null, null, sequenceRowErrorInfo2) ||
                         sequenceRowErrorInfo2.ErrorState == ErrorState.Critical) && !sequenceRowErrorInfo2.IsOverlapError)
                    {
                        return RowState.InvalidTag;
                    }

                    IImmediateModify immediateModify =
                        this.SequenceRow.CoreObject.GetAttributes<IImmediateModify>();
                    // Only value and frequency rows get a content check, and any other action goes
                    // straight to the overlap and status checks.
                    switch (this.SequenceRow.Action)
                    {
                        case ActionType.Set_to_Value:
                            var singleCycleDataErrorInfo = new Siemens.Welrator.PlcSim.Common.PropertyAdapters.ErrorInfo();
                            if (!ModifyValueValidator.Instance.ValidateValue(immediateModify, null,
                                    null, singleCycleDataErrorInfo) ||
                                singleCycleDataErrorInfo.ErrorState == ErrorState.Critical)
                            {
                                return RowState.InvalidValue;
                            }

                            break;
                        case ActionType.Set_to_Frequency:
                            var frequencyErrorInfo =
                                new Siemens.Welrator.PlcSim.Common.PropertyAdapters.ErrorInfo();
                            if (!this.FrequencyValidator.ValidateValue(immediateModify,
                                    null, null, frequencyErrorInfo) ||
                                frequencyErrorInfo.ErrorState == ErrorState.Critical)
                            {
                                return RowState.InvalidFrequency;
                            }

                            break;
                    }

                    var sequenceAddress = new Siemens.Welrator.PlcSim.BL.VariableService.Address(a);
                    bool isFailSafe = this.FailsafeCheck.IsFailsafe(sequenceAddress);
                    // Example: a Set_to_Value row whose address check reports an overlap, and
                    // whose time, tag and value are valid, returns SafetyOverlap when its address
                    // is failsafe and RowOverlap otherwise.
                    if (rowOverlap)
                    {
                        if (!isFailSafe)
                        {
                            return RowState.RowOverlap;
                        }

                        return RowState.SafetyOverlap;
                    }

                    // While playback runs, forcing, failsafe and module states are not checked,
                    // and an otherwise valid row shows the default state.
                    if (!this.Playback.IsStopped())
                    {
                        return RowState.Default;
                    }

                    // Module presence is read once here because both the forced branch and the
                    // final branch use it.
                    bool isMissing = this.ModuleCheck.ModuleIsMissing(a);
                    if (this.ForceStatus.IsForced(sequenceAddress))
                    {
                        if (!isMissing)
                        {
                            return RowState.ForcedAddress;
                        }

                        return RowState.LacksModuleForced;
                    }

                    if (isFailSafe)
                    {
                        return RowState.StatusSafety;
                    }

                    // An empty row returns Default before the module check, so a row with no
                    // address or tag never shows a missing module.
                    if (IsRowEmpty(a))
                    {
                        return RowState.Default;
                    }

                    if (isMissing)
                    {
                        return RowState.LacksModule;
                    }

                    return RowState.Default;
            }
        }
    }
}
