using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter showing the associated task of a program or a hint if there is none.
  /// </summary>
  internal sealed class PropertyAdapterTaskComment : PropertyAdapterTaskBase
  {
    public PropertyAdapterTaskComment(string name, IDomainObject obj): base(name,obj, typeof(string), false)
    {
    }

    public override object PropertyValue
    {
      get
      {
        var taskActual = GetAssociatedTask(out var explicitNone);
        // With no task, the hint separates an explicit "none" (runs in the chart task) from no
        // assignment at all.
        if (taskActual == null)
        {
          return explicitNone
            ? new MultiLanguageString("RunExecuteInChartTask", typeof(TaskConverter)).ToString()
            : new MultiLanguageString("NoTaskAssigned", typeof(TaskConverter)).ToString();
        }

        // Shows the task's name attribute, not the converter's display text.
        return taskActual.GetAttribute(DomainAttributes.IName);
      }
    }
  }
}
