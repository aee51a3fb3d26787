/*
 * Holds helpers for editing parameter properties: a base adapter that can blank and disable a
 * min/max field, an adapter hidden from browsing that keeps its value in memory, and a validator
 * for user edits to a parameter's value, limits, number and text. For the value and its limits,
 * the validator parses the input against the pin's IEC type info, turns the result into a
 * parameter value, and compares it with the parameter's current value and limits using a CFC-aware
 * comparer. Value and limit checks report through an IErrorInfo with a hard error and a formatted
 * message. Number and text checks return a DccUIResult code instead.
 */
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.SdrObjects;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Expression.Tools;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.ErrorHandling;
using IWorkingContext = Siemens.Automation.Basics.IWorkingContext;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using IErrorInfo = Siemens.Automation.Basics.DataBinding.IErrorInfo;
using ErrorState = Siemens.Automation.Basics.DataBinding.ErrorState;
using Siemens.MC.Drives.Dcc.Common;
using IPropertyContainer = Siemens.Automation.Basics.DataBinding.IPropertyContainer;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    internal abstract class ParameterMinMaxValuePropertyAdapter : PinPropertyAdapter
    {
        /// <summary>
        /// A derived adapter returning true here makes the value read as an empty string and Enable
        /// read false, whatever the base reports.
        /// </summary>
        protected virtual bool IsDisabledAdapter => false;

        protected ParameterMinMaxValuePropertyAdapter(IPropertyContainer container, IDomainObject payload, string propertyNameId, string targetAttributeName, Type type, PinNameFormatter pinNameFormatter)
            : base(container, payload, propertyNameId, targetAttributeName, type, false, pinNameFormatter)
        {

        }

        public override object PropertyValue
        {
            get
            {
                if (IsDisabledAdapter)
                {
                    return string.Empty;
                }

                return base.PropertyValue;
            }
        }

        public override bool Enable => IsDisabledAdapter ? 
            false : 
            base.Enable;
    }

	internal class InvisiblePropertyAdapter : PropertyAdapterBase
	{
		/// <summary>
		/// Always true, so Browsable is always false.
		/// </summary>
		internal bool IsHiddenAdapter => true;

		public InvisiblePropertyAdapter(IPropertyContainer container, IDomainObject payload, string propertyNameId, string targetAttributeName, Type type)
			: base(container, payload, propertyNameId, targetAttributeName, type)
		{
		}

		/// <summary>
		/// Auto-property: the value lives only in this adapter instance and this class never reads
		/// or writes the payload for it.
		/// </summary>
		public override object PropertyValue { get; set; }
		public override bool Browsable => !IsHiddenAdapter;
		
	}

    internal class ParameterPropertyValidator
    { 
        private readonly IWorkingContext m_WorkingContext;
        private readonly IParameter m_Parameter;
        private readonly IIecTypeInfo m_PinIecTypeInfo;
        private readonly DccDataType m_DccDataType;
        /// <summary>
        /// Orders values in the pin's CFC format using the data type tools loaded from the working
        /// context.
        /// </summary>
        private readonly IComparer<IComparable> m_PinValueComparer;
        
        public ParameterPropertyValidator(IWorkingContext workingContext, IParameter parameter)
        {
			m_WorkingContext = workingContext;
            m_Parameter = parameter;
            // The cast requires the associated pin to be a UBlockPin; any other IPin
            // implementation throws InvalidCastException here.
            m_PinIecTypeInfo = ((UBlockPin)parameter.AssociatedPin).PinIecTypeInfo;
            // Drives type limits, string conversion and the type name shown in error messages.
            m_DccDataType = DataTypeHelper.ConvertToDcc(m_PinIecTypeInfo.DataType);

            var cfcDataTypeTools = workingContext.LoadCfcDataTypeTools();
            m_PinValueComparer = new CfcComparerLite(cfcDataTypeTools);
        }

        internal bool ValidateMinimumValueChange(object inputValue, IErrorInfo errorInfo)
        {
            return ValidateValueChange(inputValue, errorInfo, ParameterRangeValidationAspects.MinValueChanged);
        }

        internal bool ValidateMaximumValueChange(object inputValue, IErrorInfo errorInfo)
        {
            return ValidateValueChange(inputValue, errorInfo, ParameterRangeValidationAspects.MaxValueChanged);
        }

        internal bool ValidateParameterValueChange(object inputValue, IErrorInfo errorInfo)
        {
            return ValidateValueChange(inputValue, errorInfo, ParameterRangeValidationAspects.UserValueChanged);
        }

        internal DccUIResult ValidateParameterNumber(object inputValue, out bool firePropertyChangeEvent)
        {
            firePropertyChangeEvent = false;
            IPin associatedPin = m_Parameter.AssociatedPin;
            var inputValueAsString = inputValue as string;
            ushort newNumber;
            DccUIResult okResult = new DccUIResult(DccUIResultCode.Ok);

            // the type for an empty input value (i.e. inputValueAsString == string.Empty) is int.
            if (inputValue is ushort userEnteredparameterNumber)
            {
                newNumber = userEnteredparameterNumber;
                inputValueAsString = newNumber.ToString(DccConstants.DccCultureInfo);
            }
            else
            {
                // Null and empty input are both accepted as OK. Only an empty string on a
                // published pin requests a change event; null never does.
                if (string.IsNullOrEmpty(inputValueAsString))
                {
                    if (associatedPin.IsPublished && inputValueAsString != null && inputValueAsString.Length == 0)
                    {
                        firePropertyChangeEvent = true;
                    }

                    return okResult;
                }

                // Non-numeric text, values outside 0 to 65535, or numbers IsDccParameterNumber
                // rejects all give the out-of-range code.
                if (!ushort.TryParse(inputValueAsString, out newNumber) ||
                    !ParameterHandler.IsDccParameterNumber(newNumber))
                {
                    return new DccUIResult(DccUIResultCode.ErrorInfo_ParameterNumberOutOfRange);
                }
            }

            // Example: with current number 123, input "0123" parses to the same number but differs
            // as text, so an event is requested to show the canonical "123".
            if (newNumber == m_Parameter.ParameterNumber && inputValueAsString != newNumber.ToString(DccConstants.DccCultureInfo))
            {
                firePropertyChangeEvent = true;
            }

            bool isDeviceByDuplicatedParameterNumber = false;
            // The availability check runs only when the parameter already has a number and the new
            // one differs from it; entering the current number again is OK.
            if (m_Parameter.ParameterNumber != null)
            {
                if (m_Parameter.ParameterNumber != null && m_Parameter.ParameterNumber == newNumber)
                {
                }
                else
                {
                    // The ParameterManager for the pin's drive object decides whether the new
                    // number can still be created.
                    var parameterManager = new ParameterManagement.ParameterManager(m_WorkingContext, m_Parameter.AssociatedPin.GetDriveObject().PeelAs<SdrDriveObject>().CoreObject);
                    if (!parameterManager.CanCreateDccParameter(newNumber))
                    {
                        isDeviceByDuplicatedParameterNumber = true;
                    }
                }
            }

            if (isDeviceByDuplicatedParameterNumber)
            {
                // The result carries the rejected number along with the duplicate code.
                return new DccUIResult(DccUIResultCode.ErrorInfo_ParameterNumberDuplicated, newNumber);
            }

            return okResult;
        }

        internal DccUIResult ValidateParameterText(object inputValue)
        {

            // Null is accepted. Otherwise the ToString text may have at most 64 characters, so 64
            // passes and 65 fails.
            if ((inputValue != null) && (inputValue.ToString().Length > 64))
            {
                return new DccUIResult(DccUIResultCode.ErrorInfo_ParameterTextTooLong);
            }

            return new DccUIResult(DccUIResultCode.Ok);
        }
     
        /// <summary>
        /// Runs in two stages. A conversion failure writes its message and returns false without
        /// any range check. Only when both stages pass are the error state and description reset.
        /// </summary>
        private bool ValidateValueChange(object inputValue, IErrorInfo errorInfo, ParameterRangeValidationAspects validationAspect)
        {
            var converterResult = TryConvertValueToCfcFormatForPin(inputValue, out var valueConvertedToCfcFormatForPin);
            if (!converterResult.IsOK)
            {
                CreateSpecificConversionErrorMessage(converterResult, errorInfo, validationAspect);
                return false;
            }
            
            // Converts the value to the parameter's value representation so it can be compared
            // with m_Parameter's Value, MinValue and MaxValue.
            var convertedTo = UParameter.PinValueToParameterValue(valueConvertedToCfcFormatForPin);

            if(!CheckForRelativeRangeViolation(convertedTo, errorInfo, validationAspect))
            {
                return false;
            }

            errorInfo.ErrorState = ErrorState.Ok;
            errorInfo.ErrorDescription = null;
            return true;
        }

        private bool CheckForRelativeRangeViolation(object inputToValidate, IErrorInfo errorInfo, ParameterRangeValidationAspects validationAspect)
        {
            // Starts as HardError so every false return leaves the error set; only the final path
            // resets it to Ok.
            errorInfo.ErrorState = ErrorState.HardError;
            var compareValue = (IComparable)m_Parameter.Value;
            var inputToValidateAsCfcValue = (IComparable)inputToValidate;
            var minValue = (IComparable)m_Parameter.MinValue;
            var maxValue = (IComparable)m_Parameter.MaxValue;

            switch (validationAspect)
            {
                case ParameterRangeValidationAspects.MinValueChanged:
                    // A new minimum may not exceed the maximum. Example: with max 100, a min of
                    // 150 gives the min-greater-than-max error.
                    if (m_PinValueComparer.Compare(maxValue, inputToValidateAsCfcValue) < 0)
                    {
                        errorInfo.ErrorDescription = Resources.ErrorInfo_MinValueIsGreaterThanMax;
                        return false;
                    }

                    // A new minimum also may not exceed the current value. Example: with value 50,
                    // a min of 60 fails, and the message shows a range from the pin type's minimum
                    // up to 50.
                    if (m_PinValueComparer.Compare(compareValue, inputToValidateAsCfcValue) < 0)
                    {
                        var typeMinValue = m_Parameter.AssociatedPin.PinType.MinValue;
                        var parameterValueAsPinValue = UBlockPin.ParameterValueToPinValue(compareValue, m_DccDataType);
                        errorInfo.ErrorDescription = ConstructOutOfRangeErrorMessageString(typeMinValue, parameterValueAsPinValue);
                        return false;
                    }

                    break;

                case ParameterRangeValidationAspects.MaxValueChanged:
                    if (m_PinValueComparer.Compare(minValue, inputToValidateAsCfcValue) > 0)
                    {
                        errorInfo.ErrorDescription = Resources.ErrorInfo_MaxValueIsLessThanMin;
                        return false;
                    }

                    // Mirror of the minimum case: a new maximum below the current value fails, and
                    // the message shows a range from that value to the pin type's maximum.
                    if (m_PinValueComparer.Compare(compareValue, inputToValidateAsCfcValue) > 0)
                    {
                        var typeMaxValue = m_Parameter.AssociatedPin.PinType.MaxValue;
                        var parameterValueAsPinValue = UBlockPin.ParameterValueToPinValue(compareValue, m_DccDataType);
                        errorInfo.ErrorDescription = ConstructOutOfRangeErrorMessageString(parameterValueAsPinValue, typeMaxValue);
                        return false;
                    }

                    break;

                case ParameterRangeValidationAspects.UserValueChanged:
                    // Both ends are inclusive, because only strictly smaller or strictly greater
                    // comparisons fail. Example: with min 0 and max 10, both 0 and 10 pass and 11
                    // fails.
                    if (m_PinValueComparer.Compare(minValue, inputToValidateAsCfcValue) > 0 ||
                        m_PinValueComparer.Compare(maxValue, inputToValidateAsCfcValue) < 0)
                    {
                        errorInfo.ErrorDescription = Resources.ErrorInfo_ValueOutOfNewRange;
                        return false;
                    }

                    break;
            }

            errorInfo.ErrorState = ErrorState.Ok;
            return true;
        }

        private void CreateSpecificConversionErrorMessage(IEsResult conversionResult, IErrorInfo errorInfo, ParameterRangeValidationAspects validationAspect)
        {
            // Every conversion failure is a hard error; the result code only decides whether the
            // message describes syntax or range.
            errorInfo.ErrorState = ErrorState.HardError;

            if (conversionResult.Code == 1021)
            {
	            CreateSyntaxErrorMessage(errorInfo, conversionResult);
            }
            else
            {
	            CreateValueOutOfRangeErrorMessage(errorInfo, conversionResult, validationAspect);
            }
		}

		private void CreateValueOutOfRangeErrorMessage(IErrorInfo errorInfo, IEsResult conversionResult, ParameterRangeValidationAspects validationAspect)
		{
			// Only these code combinations produce a range message; every other failure code gets
			// the generic unknown-conversion text.
			if (conversionResult.Code == 1008 ||
                (m_DccDataType == DccDataType.Invalid && conversionResult.Code == 1002))
			{
				object startOfRangeValue;
				object endOfRangeValue;
				// Without a subrange, the limits are built from type limits and parameter limits
				// as strings. With a subrange, the bounds come from the subrange and are passed on
				// unconverted.
				if (m_PinIecTypeInfo.GetSubrange() == null)
				{
					(startOfRangeValue, endOfRangeValue) = GetTypeRangeLimits(validationAspect);
				}
				else
				{
					(startOfRangeValue, endOfRangeValue) = GetSubrangeLimits(validationAspect);
				}

				errorInfo.ErrorDescription = ConstructOutOfRangeErrorMessageString(startOfRangeValue, endOfRangeValue);
			}
			else
			{
				errorInfo.ErrorDescription = Resources.ErrorInfo_UnknownConversionError;
			}
		}

        private (object, object) GetTypeRangeLimits(ParameterRangeValidationAspects validationAspect)
        {
            object startOfRangeValue;
            object endOfRangeValue;
            switch (validationAspect) 
            {
                case ParameterRangeValidationAspects.MinValueChanged:
                    // Min edit spans the type minimum to the current max, max edit spans the
                    // current min to the type maximum, and value edit spans the current min to
                    // max. An unknown aspect gives empty strings.
                    var typeMinValue = DataTypeHelper.GetMinValue(m_DccDataType);
                    startOfRangeValue = ConvertObjectToString(typeMinValue);
                    endOfRangeValue = ConvertObjectToString(m_Parameter.MaxValue);
                    break;
                case ParameterRangeValidationAspects.MaxValueChanged:
                    startOfRangeValue = ConvertObjectToString(m_Parameter.MinValue);
                    var typeMaxValue = DataTypeHelper.GetMaxValue(m_DccDataType);
                    endOfRangeValue = ConvertObjectToString(typeMaxValue);
                    break;
                case ParameterRangeValidationAspects.UserValueChanged:
                    startOfRangeValue = ConvertObjectToString(m_Parameter.MinValue);
                    endOfRangeValue = ConvertObjectToString(m_Parameter.MaxValue);
                    break;
                default:
                    startOfRangeValue = string.Empty;
                    endOfRangeValue = string.Empty;
                    break;
            }
            return (startOfRangeValue, endOfRangeValue);
        }

        private (object, object) GetSubrangeLimits(ParameterRangeValidationAspects validationAspect)
        {
            object startOfRangeValue;
            object endOfRangeValue;
            switch (validationAspect)
            {
                case ParameterRangeValidationAspects.MinValueChanged:
                    // Element 0 is the lower bound used for a min edit and element 1 the upper
                    // bound used for a max edit. Unlike GetTypeRangeLimits, these values are not
                    // formatted through ConvertObjectToString.
                    var minValueSubRangeStarts = m_PinIecTypeInfo.GetSubrange()[0];
                    startOfRangeValue = minValueSubRangeStarts;
                    endOfRangeValue = m_Parameter.MaxValue;
                    break;
                case ParameterRangeValidationAspects.MaxValueChanged:
                    var maxValueSubRangeStarts = m_PinIecTypeInfo.GetSubrange()[1];
                    startOfRangeValue = m_Parameter.MinValue;
                    endOfRangeValue = maxValueSubRangeStarts;
                    break;
                case ParameterRangeValidationAspects.UserValueChanged:
                    startOfRangeValue = m_Parameter.MinValue;
                    endOfRangeValue = m_Parameter.MaxValue;
                    break;
                default:
                    startOfRangeValue = string.Empty;
                    endOfRangeValue = string.Empty;
                    break;
            }
            return (startOfRangeValue, endOfRangeValue);
        }


        private enum ParameterRangeValidationAspects
        {
            MinValueChanged,
            MaxValueChanged,
            UserValueChanged,
        }

        private string ConstructOutOfRangeErrorMessageString(object startOfRangeValue, object endOfRangeValue)
        {
            return string.Format(Resources.ErrorInfo_OutOfRange, startOfRangeValue, endOfRangeValue);
        }

        private void CreateSyntaxErrorMessage(IErrorInfo errorInfo, IEsResult conversionResult)
        {
            var feedbackInfo = DccEsResultBase.GetFeedbackInfo(m_WorkingContext, conversionResult);
            // The data type's name and the first feedback parameter fill the message; the second
            // slot is null when the feedback carries no Parameters.
            errorInfo.ErrorDescription = string.Format(Resources.ErrorInfo_InvalidValue, DataTypeHelper.ConvertToString(m_DccDataType), feedbackInfo.Parameters?.GetParameters()[0]);
        }

        private IEsResult TryConvertValueToCfcFormatForPin(object inputValue, out object convertedValue)
        {
            // Input of any type is first rendered to text, so every value is parsed the same way
            // against the pin's IEC type info.
            return ValueConverter.ConvertFromString(m_WorkingContext, m_PinIecTypeInfo, ConvertObjectToString(inputValue), out convertedValue);
        }

        private string ConvertObjectToString(object valueToConvert)
        {
            return ValueConverter.ConvertToString(m_DccDataType, valueToConvert, m_PinIecTypeInfo, m_WorkingContext);
        }
    }
}
