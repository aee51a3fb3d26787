/*
 * Validates an edited channel number. A null value passes, and values outside 0 to 0xFFFF fail
 * through a range validator that writes its own message. A value already used by another channel
 * fails with a localized duplicate message.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Validators;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Validators
{
    internal class ChannelNumberValidator : IPropertyValidateValue
    {
        private readonly IEnumerable<ChannelEvent> Channels;
        private readonly IPropertyValidateValue RangeValidator;
        /// <summary>
        /// Id of the channel being edited, skipped in the duplicate check so a channel can keep its
        /// own number; when null, no channel with an Id is skipped.
        /// </summary>
        private readonly int? ThisChannelId;

        private readonly MultiLanguageString ChannelNumberOutOfRangeText = MultiLanguage.Load(() => Resources.ChannelNumberOutOfRangeText);

        public ChannelNumberValidator(IEnumerable<ChannelEvent> channels, int? thisChannelId = null)
        {
            Channels = channels;
            ThisChannelId = thisChannelId;
            RangeValidator = new RangeValidator<uint>(0x0000, 0xFFFF, ChannelNumberOutOfRangeText);
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // Error info is cleared up front so a message from an earlier call does not remain
            // after a valid or null value.
            errorInfo.ErrorDescription = string.Empty;
            errorInfo.ErrorState = ErrorState.Noerror;

            if (inputValue == null)
            {
                return true;
            }

            if (!RangeValidator.ValidateValue(inputValue, null, null, errorInfo))
            {
                return false;
            }

            var newChannelNumber = (uint)inputValue;

            // Example: editing channel 3 to number 10 fails if any other channel already has
            // number 10, but passes if only channel 3 itself has it.
            if (Channels
                .Where(c => c.Id != ThisChannelId)
                .Any(c => c.ChannelNumber == newChannelNumber))
            {
                errorInfo.ErrorState = ErrorState.Error;
                
                // Numbers from 0x8000 up appear as 16# plus four hex digits, e.g. 40000 as
                // 16#9C40; smaller ones appear in decimal, e.g. 42.
                var newChannelNumberDescription = newChannelNumber >= 0x8000
                    ? $"16#{newChannelNumber:X4}"
                    : newChannelNumber.ToString();

                errorInfo.ErrorDescription = MultiLanguage.Load(() => Resources.ChannelNumberAlreadyExistsText, newChannelNumberDescription).ToString();
                return false;
            }

            return true;
        }
    }
}
