/*
 * Validates edits to axis attributes before they are applied. The input must first convert through
 * the adapter's converter, and then the axis minimum, maximum and mode are checked against each
 * other. Attribute 74003 is read as the AxisMode, and 74004 and 74005 are read as the axis minimum
 * and maximum. Each edit to one of these three is therefore judged against the current values of
 * the other two on the domain object.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal class PropertyAdapterAxisAttributes : PropertyAdapterDomainConv
	{
		public PropertyAdapterAxisAttributes(string name, IDomainObject domainObject, int attributeId, Type type, string undoTextId, TypeConverter typeConverter) : base(name, domainObject, attributeId, type, undoTextId, typeConverter)
		{
		}

		/// <summary>
		/// The error info is cleared first so a stale error from an earlier call never remains;
		/// every failing branch sets ComponentError with its own message and makes the method
		/// return false.
		/// </summary>
		public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			errorInfo.ErrorState = ErrorState.OK;
			errorInfo.ErrorDescription = null;
			// Adapters created without an undo text accept any input without checks.
			if (m_UndoTextId == null)
			{
				return true;
			}
			var convertedValue = TryConvertValue(inputValue);
			bool isValid = convertedValue != null;
			// On a read-only adapter a failed conversion is not reported and the method still
			// returns false; the unconverted input falls through, and the range checks below apply
			// to it only if it is already a double.
			if (!isValid && !ReadOnly)
			{
				errorInfo.ErrorState = ErrorState.ComponentError;
				errorInfo.ErrorDescription = SharedResources.GetString("InvalidInputValue", inputValue).ToString();
			}
			else
			{
				inputValue = convertedValue ?? inputValue;
				if (m_AttributeId == 74004 || m_AttributeId == 74005)
				{
					object boxedValue;
					if ((boxedValue = inputValue) is double)
					{
						double value = (double)boxedValue;
						AxisMode axMode = (AxisMode) m_DomainObject.GetAttribute(74003);
						if (axMode == AxisMode.Logarithmic && value <= 0.0)
						{
							isValid = false;
							errorInfo.ErrorState = ErrorState.ComponentError;
							errorInfo.ErrorDescription = SharedResources.GetString("AxisLogarthmicValuesGreater0").ToString();
						}
						else
						{
							if (m_AttributeId == 74004)
							{
								double maximum = (double)m_DomainObject.GetAttribute(74005);
								// Example: with a maximum of 10, a minimum of 10 or 12 is rejected
								// and 9.5 passes, so the two bounds can never be equal.
								if (value >= maximum)
								{
									isValid = false;
									errorInfo.ErrorState = ErrorState.ComponentError;
									errorInfo.ErrorDescription = SharedResources.GetString("AxisMinValueLargerMaxValue").ToString();
								}
							}
							if (m_AttributeId == 74005)
							{
								double minimum = (double)m_DomainObject.GetAttribute(74004);
								if (value <= minimum)
								{
									isValid = false;
									errorInfo.ErrorState = ErrorState.ComponentError;
									errorInfo.ErrorDescription = SharedResources.GetString("AxisMaxValueSmalerMinValue").ToString();
								}
							}
						}
					}
				}
				// Switching to logarithmic mode is refused while the stored minimum is 0 or below;
				// checking the minimum suffices because the maximum is kept above it.
				if (m_AttributeId == 74003 && object.Equals(AxisMode.Logarithmic, inputValue))
				{
					double minimum = (double)m_DomainObject.GetAttribute(74004);
					double maximum = (double)m_DomainObject.GetAttribute(74005);
					if (minimum <= 0.0)
					{
						isValid = false;
						errorInfo.ErrorState = ErrorState.ComponentError;
						errorInfo.ErrorDescription = SharedResources.GetString("AxisLogarthmicValuesGreater0").ToString();
					}
				}
			}
			return isValid;
		}
	}
}
