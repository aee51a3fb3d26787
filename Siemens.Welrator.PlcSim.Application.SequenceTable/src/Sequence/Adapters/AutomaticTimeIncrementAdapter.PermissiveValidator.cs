/*
 * Gives AutomaticTimeIncrementAdapter a validator for its GetService lookup, so entered text is
 * never rejected; the type converter clamps and rounds it instead.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    using System.ComponentModel;
    using System.Globalization;
    using Siemens.Automation.Basics.DataBinding;

    /// <summary>
    /// Provides an IPropertyValidateValue implementation that always permits values.
    /// </summary>
    public partial class AutomaticTimeIncrementAdapter
    {
        private class PermissiveValidator : IPropertyValidateValue
        {
            public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
            {
                return true;
            }
        }
    }
}
