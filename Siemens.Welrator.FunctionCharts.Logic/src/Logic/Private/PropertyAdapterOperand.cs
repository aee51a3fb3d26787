/*
 * Concrete operand adapter whose assignment is the one passed at construction;
 * PropertyAdapterOperandBase reads it through GetAssignment for every value, validation and picker
 * decision.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal class PropertyAdapterOperand : PropertyAdapterOperandBase
  {
    /// <summary>
    /// The setter is protected, so derived classes can replace the assignment. A null assignment
    /// makes the base treat the operand as unconnected and use the default operand type.
    /// </summary>
    protected IDomainObject CurrentAssignment { get; set; }

    public PropertyAdapterOperand(string name, IExpression expression, bool expressionIsSource, IDomainObject contextObject, IDomainObject assignment, string defaultOperandType, string undoTextId)
      : base(name, expression, expressionIsSource, contextObject, defaultOperandType, undoTextId)
    {
      CurrentAssignment = assignment;
    }

    protected override IDomainObject GetAssignment()
    {
      return CurrentAssignment;
    }
  }
}
