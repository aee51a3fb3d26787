using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Editor.Customization
{
    /// <summary>
    /// Give custom object picker context for operands.
    /// </summary>
    public interface IObjectPickerExtension
    {
        /// <summary>
        /// Provide operand pickers.
        /// </summary>
        IObjectPickerContext GetOperandPickerContext(IDomainObject organizationUnit,
            IDomainObject expression, IDomainObject assignment);

        /// <summary>
        /// Provide autocompletion.
        /// </summary>
        IAutoCompletionSolutionProvider GetAutoCompletionSolutionProvider(IDomainObject organizationUnit, 
            IDomainObject expression, IDomainObject assignment);
    }
}
