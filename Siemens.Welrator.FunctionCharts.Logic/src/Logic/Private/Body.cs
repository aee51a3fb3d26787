/*
 * Abstract base for parent-dependent objects whose common object id type is always reported as the
 * constant 4.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  abstract class Body : ParentDependentObject
  {
    protected Body() {}

    public override byte CommonObjectIdType
    {
      get
      {
        return 4 ;
      }
    }
  }
}
