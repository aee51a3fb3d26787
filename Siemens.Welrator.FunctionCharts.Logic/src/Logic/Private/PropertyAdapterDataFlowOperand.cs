/*
 * Operand adapter for data-flow connections that keeps all behavior of PropertyAdapterOperand
 * except the type editor.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class PropertyAdapterDataFlowOperand : PropertyAdapterOperand
  {
    public PropertyAdapterDataFlowOperand(string name, IExpression expression, bool expressionIsSource, IDomainObject contextObject, IDomainObject assignment, string defaultOperandType, string undoTextId)
      : base(name, expression, expressionIsSource, contextObject, assignment, defaultOperandType, undoTextId)
    {
    }

    /// <summary>
    /// Returning null overrides the base editor, which would otherwise supply an
    /// ObjectPickerUITypeEditor whenever a picker context can be built.
    /// </summary>
    public override object TypeEditor => null;
  }
}
