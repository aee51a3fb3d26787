/*
 * Validator that TimeFormatAdapter hands out for IPropertyValidateValue. It accepts every input,
 * ignores context and culture, and leaves the error info untouched.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   class TimeFormatValidator : IPropertyValidateValue
   {

      public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
      {
         return true;
      }
   }
}
