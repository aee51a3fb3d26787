using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.ScopeSelector
{
    internal class OpcuaServerAddressUiValidator : IPropertyValidateValue
    {
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo,
            IErrorInfo errorInfo)
        {
            if (errorInfo == null)
                throw new ArgumentNullException(nameof(errorInfo));
            if (inputValue == null)
                throw new ArgumentNullException(nameof(inputValue));

            //  For the server scheme was added the "opc.tcp://" as prefix, but if it was added in the
            //  UI Label or in the UI text box the validation didn't work.
            if (new OpcuaServerAddressValidator().Validate($"opc.tcp://{inputValue}"))
            {
                errorInfo.ErrorDescription = string.Empty;
                errorInfo.ErrorState = ErrorState.Valid;
            }
            else
            {
                errorInfo.ErrorDescription = StringResources.Scope.OpcuaServerAddressInvalidErrorMessage;
                errorInfo.ErrorState = ErrorState.Invalid;
            }

            return true;
        }
    }
}
