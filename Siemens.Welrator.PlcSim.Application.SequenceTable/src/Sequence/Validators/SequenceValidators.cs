using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Constants;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.SimTable.Validators;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.Sequence.Validators
{
    /// <summary>
    /// The error of a sequence row's check; an overlap with another row is told apart from other errors.
    /// </summary>
    public class SequenceRowErrorInfo : ErrorInfo
    {
        public bool IsOverlapError { get; set; }
    }

    /// <summary>
    /// A sequence row's address: valid as a SIM table address is, and not written by another row of the table at
    /// the same time (an overlap is critical).
    /// </summary>
    public class SequenceAddressValidator : AddressValidator
    {
        private ICoreObject Row;

        public void SetRow(ICoreObject row)
        {
            Row = row;
        }

        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            base.ValidateValue(inputValue, typeContext, cultureInfo, errorInfo);
            if (errorInfo.ErrorState != ErrorState.Valid)
            {
                return false;
            }
            var address = inputValue as IAddress;
            var tracker = Row?.GetParent()?.GetBl<OverlapTracker>("PlcSim.Sequence.Overlap");
            if (address != null && address.AddressIsValid && tracker != null && tracker.IsOverlapping(address, Row.GetAttributes<ISequenceRow>().Time))
            {
                errorInfo.ErrorState = ErrorState.Critical;
                errorInfo.ErrorDescription = MultiLanguage.Load(() => Errors.AddressConflict).ToString();
                if (errorInfo is SequenceRowErrorInfo rowError)
                {
                    rowError.IsOverlapError = true;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// A sequence row's tag: valid as a SIM table tag is.
    /// </summary>
    public class SequenceTagValidator : TagValidator
    {
        private ICoreObject Row;

        public SequenceTagValidator(TagService tagService) : base(tagService)
        {
        }

        public void SetRow(ICoreObject row)
        {
            Row = row;
        }

        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            base.ValidateValue(inputValue, typeContext, cultureInfo, errorInfo);
            return errorInfo.ErrorState == ErrorState.Valid;
        }
    }

    /// <summary>
    /// A row's time in milliseconds: within a day (up to the last permitted step) and a whole number of steps.
    /// </summary>
    public class TimeValidator : IPropertyValidateValue, IBusinessLogicObject
    {
        public const string Id = "PlcSim.Sequence.TimeValidator";

        public ICoreObject CoreObject { get; set; }

        public static TimeValidator GetBl(ICoreObject row)
        {
            var connector = (IBusinessLogicConnector)row;
            var bl = connector.GetBusinessLogic(Id) as TimeValidator;
            if (bl == null)
            {
                bl = new TimeValidator { CoreObject = row };
                connector.SetBusinessLogic(Id, bl);
            }
            return bl;
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            int time = inputValue is int ms ? ms : (inputValue as ISequenceRow)?.Time ?? -1;
            bool valid = time >= 0 && time <= SequenceConstants.MaximumStepTime.TotalMilliseconds && time % SequenceConstants.MinimumSequenceStepIntervalMs == 0;
            errorInfo.ErrorState = valid ? ErrorState.Valid : ErrorState.Error;
            errorInfo.ErrorDescription = valid ? null : SequenceTextCreator.TimeErrorText.ToString();
            return valid;
        }
    }

    /// <summary>
    /// The frequency of a "set to frequency" row: 1 Hz up to the highest the sequence steps can make.
    /// </summary>
    public class FrequencyValidator : IPropertyValidateValue
    {
        private readonly ICoreObject Row;

        public FrequencyValidator(ICoreObject row)
        {
            Row = row;
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            var modify = inputValue as IImmediateModify;
            bool valid = false;
            if (modify != null && string.IsNullOrEmpty(modify.InvalidInput) && modify.Value != null)
            {
                var bytes = modify.Value.ReadToArray().Reverse().Concat(Enumerable.Repeat<byte>(0, 4)).Take(4).ToArray();
                int hertz = BitConverter.ToInt32(bytes, 0);
                valid = hertz >= 1 && hertz <= SequenceConstants.MaximumSequenceSignalHz;
            }
            errorInfo.ErrorState = valid ? ErrorState.Valid : ErrorState.Error;
            errorInfo.ErrorDescription = valid ? null : MultiLanguage.Load(() => SimTable.Errors.FrequencyValue).ToString();
            return valid;
        }
    }
}

namespace Siemens.Welrator.PlcSim.Sequence.Validators
{
    /// <summary>The row's time validator (TimeValidator.Id).</summary>
    [Siemens.Welrator.PlcSim.Common.Annotations.UsedImplicitly]
    internal class TimeValidatorBlFactory : Siemens.Welrator.PlcSim.Common.SimpleBlFactory<TimeValidator>
    {
    }
}
