/*
 * Decides whether a trigger typed into a sequence row names a usable address or tag and a
 * comparison that fits that item's data type. CheckAndSetTrigger is the entry point. It requires a
 * "Trigger" link on the row's parent and splits the text into tag, event and value. It then
 * validates according to whether an online session is connected, and finally hands the parsed
 * address and value to SequenceTriggerBusinessLogic. Services come from the Ioc container in the
 * constructor. The last checked trigger is kept in UserTrigger and Trigger, which the private
 * checks read instead of taking parameters.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.PlcSim.Sequence.Validators
{
    public class TriggerValidator {

        #region constructor

        public TriggerValidator(ICoreObject coreObject) {
            CoreObject = coreObject;
            AddressChecker = Ioc.Resolve<AddressChecker>();
            AddressAndTagParser = Ioc.Resolve<AddressAndTagParser>();
            Online = Ioc.Resolve<OmsSession>();
            // Trigger logic works on the parent of the core object, the same object whose
            // "Trigger" link is checked later.
            BusinessLogic = new SequenceTriggerBusinessLogic(coreObject.GetParent());
            var decimalSep = CurrentCultureInfo.NumberFormat.NumberDecimalSeparator;
            // The float pattern uses the current culture's decimal separator, so under a comma
            // culture "-3,5" matches.
            var regexString = @"[-+]?\d+(" + decimalSep + @"\d+)?";
            RegexFloatPattern = new Regex(regexString);
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// Integer formats accept only unsigned digit strings: "42" passes, while "-42" and "4.2"
        /// do not.
        /// </summary>
        readonly Regex RegexIntegerPattern = new Regex("^[0-9]+$"); 
        readonly Regex RegexFloatPattern;
        ICoreObject CoreObject { get; }
        readonly AddressChecker AddressChecker;
        readonly Common.Oms.OmsSession Online;
        readonly CultureInfo CurrentCultureInfo = CultureInfo.CurrentCulture;
        readonly SequenceTriggerBusinessLogic BusinessLogic; 
        readonly AddressAndTagParser AddressAndTagParser;
        /// <summary>
        /// Only float, signed and unsigned tag formats can carry a trigger; any other format is
        /// rejected before event matching.
        /// </summary>
        static readonly Format[] ValidFormats = {Format.Float, Format.Signed, Format.Unsigned, Format.Signed, Format.Unsigned };
        string UserTrigger;
        InternalTrigger Trigger;

        #endregion properties

        #region public functions

        public bool CheckAndSetTrigger(string userTrigger) {
            // Without a linked trigger object on the parent, no trigger is accepted and the stored
            // trigger is left as it was.
            var peripheryObject = CoreObject.GetParent().GetLinkedObject("Trigger", (GetLinkedObjectsFlags)0);
            if (peripheryObject == null) {
                return false;
            }
            UserTrigger = userTrigger;
            // The trigger is parsed before validation so that every private check below sees the
            // new trigger.
            Trigger = new InternalTrigger(UserTrigger);
            if (!CheckIfTriggerInputIsValid()) {
                return false;
            }
            var address = ParseAddress(Trigger.Tag); 
            // Only a trigger that passed the syntax and type checks reaches the value check
            // against the parsed address.
            return BusinessLogic.CheckIfValueOfTriggerIsValid(address, Trigger.Value);
        }

        #region static

        public static bool IsFormatValid(Format format) {
            return ValidFormats.Contains(format);
        }
        #endregion static

        #endregion public functions

        #region private functions

        IAddress ParseAddress(string address) {
            var addressParsed = AddressAndTagParser.GetAddress(address);
            // Input-area addresses are flagged as peripheral before the value check.
            if (addressParsed.Area == Area.Input) {
                addressParsed.IsPeripheral = true;
            }
            return addressParsed; 
        }

        bool CheckIfTriggerInputIsValid() {
            if (Trigger == null) {
                return false;
            }
            if (Trigger.IsValid == false) {
                return false;
            }
            var isOnline = Online.IsConnected();
            // When online, a trigger may name either an address or a tag; when offline, only an
            // address is accepted.
            return isOnline ? CheckIfTriggerContainsACorrectAddressWhenApplicationIsOnline(UserTrigger) : CheckIfTriggerContainsACorrectAddressWhenApplicationIsNotOnline(UserTrigger);
        }

        bool CheckIfTriggerContainsACorrectAddressWhenApplicationIsOnline(string triggerString) {
            var isAddress = AddressChecker.IsAddress(triggerString);
            return isAddress ? CheckIfTriggerIsValidsWhenInputIsAnAddress() : CheckIfTriggerIsValidWhenInputIsATagname();
        }

        bool CheckIfTriggerContainsACorrectAddressWhenApplicationIsNotOnline(string triggerString) {
            var isAddress = AddressChecker.IsAddress(triggerString);
            return isAddress && CheckIfTriggerIsValidsWhenInputIsAnAddress();
        }

        bool CheckIfTriggerIsValidsWhenInputIsAnAddress() {
            var tagName = Trigger.Tag;
            // Looks up the tag by its address text; if nothing matches, the trigger is rejected.
            var info = BusinessLogic.GetTagInfo(tagName); 
            if (info == null) {
                return false;
            }
            var format = BusinessLogic.GetFormat(info.Type);
            if (!IsFormatValid(format))
            {
                return false; 
            }
            var evt = Trigger.Event;
            var cmp = Trigger.Value;
            var events = BusinessLogic.GetComparisonString(info.Type);
            // Boolean types match event and value together, so "= true" normalizes to "=TRUE".
            // Other types match the event in the form ">VALUE" for an event ">", and also require
            // the value to fit the number pattern for the format.
            return IsBoolean(events) ? DoesTriggerMatchEventType(events, evt + " " + cmp) : DoesTriggerMatchEventType(events, evt + "Value") && DoesTriggerMatchIntegerOrFloatNumber(format, cmp);
        }

        bool CheckIfTriggerIsValidWhenInputIsATagname() {
            // Tag-name path, reached only online: the tag is found by name instead of by address.
            var info = BusinessLogic.FindTagByName(Trigger.Tag);
            if (info == null) {
                return false;
            }
            var format = BusinessLogic.GetFormat(info.Type);
            if (IsFormatValid(format) == false) {
                return false; 
            }
            return DoesTriggerMatchEventTypes(info);
        }

        bool DoesTriggerMatchIntegerOrFloatNumber(Format format, string compare) {
            return format == Format.Float ? RegexFloatPattern.IsMatch(compare) : RegexIntegerPattern.IsMatch(compare);
        }

        bool DoesTriggerMatchEventTypes(TriggerControlAutoCompleteSolution tagInfo) {
            var evt = Trigger.Event;
            var cmp = Trigger.Value;
            var events = BusinessLogic.GetComparisonString(tagInfo.Type);
            var format = BusinessLogic.GetFormat(tagInfo.Type);
            // Applies the same matching rule as the address path, to the tag found by name.
            return IsBoolean(events) ? DoesTriggerMatchEventType(events, evt + " " + cmp) : DoesTriggerMatchEventType(events, evt + "Value") && DoesTriggerMatchIntegerOrFloatNumber(format, cmp);
        }
        #region static

        static bool IsBoolean(System.Collections.Generic.IEnumerable<string> events) {
            // A type counts as boolean when any of its comparison strings equals =TRUE or =FALSE
            // after normalization.
            return events.Any((eventType) => (Normalize(eventType) == "=TRUE") || (Normalize(eventType) == "=FALSE"));
        }
        static bool DoesTriggerMatchEventType(System.Collections.Generic.IEnumerable<string> events, string eventType) {
            return events.Any((e) => (Normalize(e) == Normalize(eventType)));
        }
        static string Normalize(string unnormalizedString) {
            // Comparison ignores case and spaces: " = true" and "=TRUE" are equal.
            return unnormalizedString.ToUpper().Replace(" ", "");
        }
        #endregion static

        #endregion private functions

        #region internal classes

        /// <summary>
        /// Holds the three parts of one trigger string; when IsValid is false, Tag, Event and Value
        /// stay null.
        /// </summary>
        class InternalTrigger {
            public bool IsValid { private set; get; }

            public string Tag { private set; get; }

            public string Event { private set; get; }
            public string Value { private set; get; }

            public InternalTrigger(string triggerString) {
                IsValid = true;
                // Exactly three space-separated parts are required. "X = TRUE" gives tag, event
                // and value, while a double space or a missing value makes the trigger invalid.
                var tiggerProperties = triggerString.Split(' ');
                if(tiggerProperties.Length != 3) {
                    IsValid = false;
                    return; 
                }
                Tag = tiggerProperties[0];
                Event = tiggerProperties[1];
                Value = tiggerProperties[2];
            }
        }
        #endregion internal classes
    }
}
