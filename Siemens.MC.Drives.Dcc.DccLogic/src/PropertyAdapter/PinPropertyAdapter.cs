/*
 * Exposes the properties of one pin of a function block to a property grid, each adapter instance
 * serving a single property chosen by PropertyNameId. Reads go straight to a UBlockPin wrapper
 * over the domain object. Writes from the grid pass through the PropertyValue setter, which opens
 * a grouped multi-command with an undo text and runs the base class's SetProperty command.
 * SetValueWithoutCommand is the step that actually changes the pin. ValidateValue checks input
 * before it is written, and ReadOnly, Enable and TypeConverter decide how the grid shows and
 * parses the field. TolerantFloatConverter accepts either comma or dot as the decimal separator in
 * float input.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using System;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using TypeConverter = System.ComponentModel.TypeConverter;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    /// <summary>
    /// Handles only pin domain objects, which the constructor checks; every member builds a fresh
    /// UBlockPin from DomainObject rather than caching one.
    /// </summary>
    internal class PinPropertyAdapter : PropertyAdapterBase
    {
        /// <summary>
        /// Supplies the display name for "FunctionCharts.Name", and is also handed to the tooltip
        /// formatter so both use the same formatter.
        /// </summary>
        protected readonly PinNameFormatter m_PinNameFormatter;
        /// <summary>
        /// Built in the constructor around m_PinNameFormatter; used only for
        /// "Target.ObjectTooltip".
        /// </summary>
        protected readonly PinToolTipFormatter m_PintooltipFormatter;

        /// <summary>
        /// The getter maps PropertyNameId to one pin attribute, and the setter wraps the write in
        /// an undoable multi-command.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                // A deleted pin yields an empty string so that its attributes are never read.
                if (DomainObject.IsDeleted)
                {
                    return string.Empty;
                }

                // Unknown property ids fall through the switch unchanged, and so do published-only
                // properties on an unpublished pin; in those cases the getter returns null.
                object pinValue = null; //ensure handling string.Empty in #Generic_ErrorTable_PropertyAdapterValueNull
                UBlockPin pin = new UBlockPin(DomainObject);
                switch (PropertyNameId)
                {
                    case "Target.ParameterNumber":
                    case "Target.ParameterText":
                        // Parameter number and text exist only for published pins.
                        // TargetAttributeName chooses which target attribute is read.
                        if (pin.IsPublished)
                        {
                            pinValue = pin.GetTargetAttribute(TargetAttributeName);
                        }
                        break;
                    case "Target.DefaultValue":
                        if (pin.IsPublished)
                        {
                            // The default value is shown only for published pins; otherwise the
                            // getter returns null.
                            pinValue = pin.GetActualTypeDefaultValue(false);
                        }
                        break;
                    case "Target.MinimumValue":
                        // Limits apply only to published input pins. The raw parameter limit is
                        // turned into a display string from the parameter data type and the pin's
                        // IEC type info.
                        if (pin.IsInput && pin.IsPublished)
                        {
                            pinValue = ValueConverter.ConvertToString(pin.ParameterDataType, pin.Parameter.MinValue, pin.PinIecTypeInfo, WorkingContext);
                        }
                        break;
                    case "Target.MaximumValue":
                        if (pin.IsInput && pin.IsPublished)
                        {
                            pinValue = ValueConverter.ConvertToString(pin.ParameterDataType, pin.Parameter.MaxValue, pin.PinIecTypeInfo, WorkingContext);
                        }
                        break;
                    case "FunctionCharts.Name":
                        // The name comes from the shared formatter and not from pin.Name; the raw
                        // name is served separately by "Target.OriginalName".
                        pinValue = m_PinNameFormatter.FormatPinText();
                        break;
                    case "Target.OriginalName":
                        pinValue = pin.Name;
                        break;
                    case "Target.ObjectTooltip":
                        pinValue = m_PintooltipFormatter.ExtendToolTipText(pin);
                        break;
                    case "Target.PinTypeComment":
                        pinValue = pin.PinTypeComment;
                        break;
                    case "FunctionCharts.Comment":
                        pinValue = pin.Comment;
                        // When the pin's own comment is empty, the comment of its pin type is
                        // shown instead.
                        if (string.IsNullOrEmpty(pinValue.ToString()))
                        {
                            pinValue = pin.PinTypeComment;
                        }
                        break;
                }

                return pinValue;
            }

            set
            {
                // SafeReadOnly also reports true when the read-only check throws one of its caught
                // exceptions, so the write is dropped silently in that case as well.
                if (SafeReadOnly)
                {
                    return;
                }

                UBlockPin pin = new UBlockPin(DomainObject);
                // Every undo text carries the pin name, even when the property being changed is a
                // parameter attribute.
                var oldValue = pin.Name;
                // This generic undo text stays in force for property ids that have no case of
                // their own below, such as "Target.DefaultValue".
                MultiLanguageString undotext = new MultiLanguageString(Resources.UndoText_ParameterChanged, oldValue);

                switch (PropertyNameId)
                {
                    case "Target.ParameterNumber": undotext = new MultiLanguageString(Resources.UndoText_ParameterNumber, oldValue); break;
                    case "Target.ParameterText": undotext = new MultiLanguageString(Resources.UndoText_ParameterText, oldValue); break;
                    case "Target.MinimumValue":
                        // The grid must hand limits over as strings. A null or empty string is
                        // replaced by the pin type's own limit, so clearing the field resets the
                        // minimum, and the undo text then names that limit.
                        Argument.VerifyTrue(value == null || value is string, "Min property value is not a string");
                        if (value == null || string.IsNullOrEmpty(value.ToString()))
                        {
                            value = pin.PinType.MinValue;
                        }

                        undotext = new MultiLanguageString(Resources.UndoText_MinimumValue, pin.ParameterTypeName, oldValue, value);
                        break;
                    case "Target.MaximumValue":
                        // Same rule as for the minimum: an empty entry falls back to the pin
                        // type's MaxValue.
                        Argument.VerifyTrue(value == null || value is string, "Max property value is not a string");
                        if (value == null || string.IsNullOrEmpty(value.ToString()))
                        {
                            value = pin.PinType.MaxValue;
                        }

                        undotext = new MultiLanguageString(Resources.UndoText_MaximumValue, pin.ParameterTypeName, oldValue, value);
                        break;

                }

                 // The multi-command is started before ExecuteCommand and ended after it, so that
                 // every parameter change made during the write is grouped under the one undo
                 // text.
                 ICommandProcessor cp = CommandProcessor;
                // this ensures all calls to DccControlParameter are grouped
                var multiCommand = cp.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.DccParameterMultiCommand");
                cp.StartMultiCommand(multiCommand, undotext);

                // The value is passed to the SetProperty command. A minimum or maximum that was
                // left empty arrives here as the replacement limit.
                ExecuteCommand(value);
                // this ensures all calls to DccControlParameter are grouped
                cp.EndMultiCommand(multiCommand);
            }
        }

        /// <summary>
        /// Sealed, so subclasses change editability only through IsPropertyEditable. The checks run
        /// in order, and the first that holds makes the property read-only.
        /// </summary>
        public sealed override bool ReadOnly
        {
            get
            {
                if (base.ReadOnly)
                {
                    return true;
                }

                UBlockPin pin = new UBlockPin(DomainObject);
                // A read-only context on the block's variable root locks every property of the
                // pin, whatever the user's privileges are.
                if (pin.Block.VariableRoot.MapToCoreObject().Context.IsReadOnly)
                {
                    return true;
                }

                //Misc properties disabled
                if (!IsPropertyEditable())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The online check comes first, so an online device disables every property, including
        /// limits that could otherwise be edited.
        /// </summary>
        public override bool Enable
        {
            get
            {
                if (OnlineChangeGatekeeper.IsDeviceOnline(DomainObject, WorkingContext))
                {
                    return false;
                }

                if (PropertyNameId == "Target.MinimumValue"
                     || PropertyNameId == "Target.MaximumValue"
                    )
                {
                    UBlockPin pin = new UBlockPin(DomainObject);
                    // Limits are enabled only for published input pins, which matches when the
                    // getter returns a value for them.
                    return pin.IsInput && pin.IsPublished;
                }

                return base.Enable;
            }
        }

        /// <summary>
        /// Minimum and maximum are parsed with a converter specific to the pin. If the pin returns
        /// none, or for any other property, the converter the base class takes from the declared
        /// Type is used.
        /// </summary>
        public override TypeConverter TypeConverter
        {
            get
            {
                //DataBinding: return type sepcific type converter
                TypeConverter converter = null;
                if (PropertyNameId == "Target.MinimumValue"
                     || PropertyNameId == "Target.MaximumValue")
                {
                    UBlockPin pin = new UBlockPin(DomainObject);
                    converter = pin.GetTypeConverter();
                }
                return converter ?? base.TypeConverter;
            }
        }

        /// <summary>
        /// The payload must be a pin, or Argument.VerifyTrue rejects it. forceAlwaysReadonly is
        /// passed on to the base class's ReadOnly check.
        /// </summary>
        public PinPropertyAdapter(IPropertyContainer container, IDomainObject payload,
            string propertyNameId, string targetAttributeName, Type type, bool forceAlwaysReadonly, PinNameFormatter pinNameFormatter)
            : base(container, payload, propertyNameId, targetAttributeName, type, forceAlwaysReadonly)
        {
            Argument.VerifyTrue(UBlockPin.IsPin(payload), "DomainObject payload should be pin");
            m_PinNameFormatter = pinNameFormatter;
            m_PintooltipFormatter = new PinToolTipFormatter(m_PinNameFormatter);
        }

        /// <summary>
        /// Applies the value to the pin directly, without a command. It throws ArgumentException
        /// when the property id is not supported or when the value could not be applied.
        /// </summary>
        public override void SetValueWithoutCommand(object value)
        {
            bool valueIsSet = true;

            UBlockPin pin = new UBlockPin(DomainObject);
            UChart chart = new UChart(pin.Block.Chart);

            switch (PropertyNameId)
            {
                case "Target.ParameterNumber":
                    // The grid supplies parameter numbers as strings. An empty string asks for an
                    // automatically chosen number, and any other text is parsed.
                    if (pin.IsPublished && value is string v)
                    {
                        if (string.IsNullOrEmpty(v)) //auto attribute
                        {
                            ParameterManager parameterManager = new ParameterManager(WorkingContext, chart.DriveObject.CoreObject);
                            var freeParamNumber = parameterManager.GetNextFreeParameterNumber();
                            // An automatic number is taken only when it is lower than the current
                            // one. For example, with 3005 free and 3002 current, the break leaves
                            // the switch with valueIsSet still true, so nothing changes and no
                            // exception is thrown.
                            if (Convert.ToUInt16(freeParamNumber) >= Convert.ToUInt16(pin.ParameterNumber))
                            {
                                break;
                            }

                            value = freeParamNumber;
                        }
                        else
                        {
                            // Convert.ToUInt16 throws for text that is not numeric or lies outside
                            // 0 to 65535; "70000", for example, raises an OverflowException.
                            value = Convert.ToUInt16(value);
                        }
                    }

                    // Only a ushort is applied, and only when the pin already has a number that
                    // differs from it. Any other non-null value is reported as not set, and null
                    // is ignored.
                    if (value is ushort newParamNumber)
                    {
                        if (pin.ParameterNumber.HasValue && pin.ParameterNumber != newParamNumber)
                        {
                            pin.ModifyParameter(WorkingContext, TargetAttributeName, newParamNumber, false);
                        }
                    }
                    else if (value != null)
                    {
                        valueIsSet = false;
                    }
                    break;
                case "Target.ParameterText":
                    // The cast requires a string value. Empty or whitespace text removes the text,
                    // unless it is already the default, in which case only a change notification
                    // is raised so the grid shows the default again.
                    if (string.IsNullOrWhiteSpace((string)value))
                    {
                        //Remove NA-Text as empty string setting hangs up the BuildHorizonParameterCommand
                        //We explicitly set it to default respective NA (chart has been locked already)
                        if (!pin.ParameterText.Equals(Resources.DefaultParameterText))
                        {
                            pin.UnsetParameterText(WorkingContext);
                        }
                        else
                        {
                            FirePropertyChangedEvent();
                        }
                    }
                    else if (!pin.ParameterText.Equals(value))
                    {
                        pin.ModifyParameter(WorkingContext, TargetAttributeName, value, false);
                    }
                    break;
                case "Target.DefaultValue":
                    // The value is passed on as it is. Validation and conversion are left to
                    // ModifyParameter.
                    pin.ModifyParameter(WorkingContext, TargetAttributeName, value, false);
                    break;
                case "Target.MinimumValue":
                    // The pin reports whether the minimum was accepted. A rejected value ends in
                    // the ArgumentException below, and an accepted one refreshes the grid.
                    valueIsSet = pin.SetAssignedParamMinValue(WorkingContext, value);
                    if (valueIsSet)
                    {
                        FirePropertyChangedEvent();
                    }
                    break;
                case "Target.MaximumValue":
                    valueIsSet = pin.SetAssignedParamMaxValue(WorkingContext, value);
                    if (valueIsSet)
                    {
                        FirePropertyChangedEvent();
                    }
                    break;
                default:
                    // Any other property id cannot be written this way, so it always ends in the
                    // exception.
                    valueIsSet = false;
                    break;
            }
            if (!valueIsSet)
            {
                throw new ArgumentException(string.Format("Error: PropertyAdapter:SetValueWithoutCommand({0}) for attribute:{1}", value, PropertyNameId));
            }
        }

        /// <summary>
        /// Checks parameter-related input for published pins against the parameter's rules. Every
        /// other case falls through to the base check, which rejects null.
        /// </summary>
        public override bool ValidateValue(object inputValue, System.ComponentModel.ITypeDescriptorContext typeContext,
            System.Globalization.CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // errorInfo must not be null, because every failure path writes to it.
            ArgumentForSQ.VerifyNotNull(errorInfo, "errorInfo");

            IPin pin = new UBlockPin(DomainObject);
            switch (PropertyNameId)
            {
                case "Target.ParameterNumber":
                    if (pin.IsPublished)
                    {
                        ParameterPropertyValidator validator = new ParameterPropertyValidator(WorkingContext, pin.Parameter);
                        bool isAssigned;
                        // isAssigned is filled by the validator. When it is set, the grid is told
                        // to refresh even though the input passed.
                        DccUIResult result = validator.ValidateParameterNumber(inputValue, out isAssigned);
                        if (!result.IsOK)
                        {
                            result.MapToErrorInfo(errorInfo);
                            return false;
                        }
                        if (isAssigned)
                        {
                            FirePropertyChangedEvent();
                        }
                    }
                    break;
                case "Target.ParameterText":
                    if (pin.IsPublished)
                    {
                        ParameterPropertyValidator validator = new ParameterPropertyValidator(WorkingContext, pin.Parameter);
                        DccUIResult result = validator.ValidateParameterText(inputValue);
                        if (!result.IsOK)
                        {
                            result.MapToErrorInfo(errorInfo);
                            return false;
                        }
                    }
                    break;
                case "Target.MinimumValue":
                    if (pin.IsPublished)
                    {
                        // Null or empty input for a limit always passes here, because the setter
                        // replaces it with the pin type's limit. Only real input reaches the
                        // validator.
                        if (inputValue != null && !(inputValue is string s && string.IsNullOrEmpty(s)))
                        {
                            ParameterPropertyValidator validator = new ParameterPropertyValidator(WorkingContext, pin.Parameter);
                            return validator.ValidateMinimumValueChange(inputValue, errorInfo);
                        }
                        // Returns at once, so the base check that would reject null is skipped.
                        return true;
                    }
                    break;
                case "Target.MaximumValue":
                    if (pin.IsPublished)
                    {
                        if (inputValue != null && !(inputValue is string s2 && string.IsNullOrEmpty(s2)))
                        {
                            ParameterPropertyValidator validator = new ParameterPropertyValidator(WorkingContext, pin.Parameter);
                            return validator.ValidateMaximumValueChange(inputValue, errorInfo);
                        }
                        return true;
                    }
                    break;
            }

            // Reached for unpublished pins, for an accepted parameter number or text, and for
            // other property ids: the error state is reset, and the base rule that null is invalid
            // decides.
            errorInfo.ErrorState = ErrorState.FixedValue;
            errorInfo.ErrorDescription = null;
            return base.ValidateValue(inputValue, typeContext, cultureInfo, errorInfo);
        }

        /// <summary>
        /// Unlike the base version, this does not check for listeners itself;
        /// FirePropertyChangedEvent does that check.
        /// </summary>
        protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs eventArgs)
        {
            if (!eventArgs.IsDeleted)
            {
                FirePropertyChangedEvent();
            }
        }

        protected void FirePropertyChangedEvent()
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            var propertyChangedEvent = PropertyChangedEventHandler;
            if (propertyChangedEvent != null)
            {
                PropertyAdapterUpdateEventArgs e =
                    new PropertyAdapterUpdateEventArgs
                    {
                        ErrorInfo = null,
                        PropertyChangedReason = PropertyChangedReason.Unspecified,
                        UpdateControlState = true
                    };
                propertyChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Called last by ReadOnly. Parameter number and text are editable only on published pins,
        /// limits only on simple input parameters, and every other property is editable.
        /// </summary>
        protected virtual bool IsPropertyEditable()
        {
            UBlockPin pin = new UBlockPin(DomainObject);
            switch (PropertyNameId)
            {
                case "Target.ParameterNumber":
                case "Target.ParameterText":
                    return pin.IsPublished;
                case "Target.MinimumValue":
                case "Target.MaximumValue":
                    return pin.IsSimpleInputParameter;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// Parses float input typed with either comma or dot as the decimal mark. The returned value is
    /// formatted by DataTypeHelper rather than being a float.
    /// </summary>
    internal class TolerantFloatConverter : System.ComponentModel.SingleConverter
    {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture, object value)
        {
            float result = 0f;
            string stringvalue = value as string;

            //first try to handle empty input
            //the general SPL1 behavior is to treat empty REAL= 0.0
            //as the BuildHorizonParameterCommand is executed after PropertyGrid focus change
            //therefore better to keep the document oroginal value
            if (string.IsNullOrEmpty(stringvalue))
            {
                // Returns an empty string instead of 0, so that an empty field keeps the value
                // already stored in the document.
                return string.Empty;
            }

            // The current thread culture decides which separator counts as the decimal mark.
            // float.TryParse below uses the same culture.
            string sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            //switch decimal separator
            if (sep.Equals("."))
            {
                // Only input that lacks the culture's mark and has exactly one other mark, at a
                // position after the first character, is rewritten. Under a "." culture, "3,25"
                // becomes "3.25". ",5" and "1,000,5" are left as they are.
                if (stringvalue.IndexOf('.') < 0)
                {
                    int firstdelimIndex = stringvalue.IndexOf(',');
                    int lastdelimIndex = stringvalue.LastIndexOf(',');
                    if (firstdelimIndex > 0)
                    {
                        if (firstdelimIndex == lastdelimIndex)
                        {
                            stringvalue = stringvalue.Replace(',', '.');
                        }
                    }
                }
            }
            else if (sep.Equals(","))
            {
                // The mirror case for a "," culture: "3.25" becomes "3,25".
                if (stringvalue.IndexOf(',') < 0)
                {
                    int firstdelimIndex = stringvalue.IndexOf('.');
                    int lastdelimIndex = stringvalue.LastIndexOf('.');
                    if (firstdelimIndex > 0)
                    {
                        if (firstdelimIndex == lastdelimIndex)
                        {
                            stringvalue = stringvalue.Replace('.', ',');
                        }
                    }
                }
            }

            //System.string conversion
            bool converted = float.TryParse(stringvalue, out result);
            // A successful parse is returned in invariant format. On failure the original input,
            // not the rewritten string, is returned, so later validation sees what the user typed.
            return converted ? DataTypeHelper.ConvertToInvariantFormat(result, false) : value;
        }
    }
}
