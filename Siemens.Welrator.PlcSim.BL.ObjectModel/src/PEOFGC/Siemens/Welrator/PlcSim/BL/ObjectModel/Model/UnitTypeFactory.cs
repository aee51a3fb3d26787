using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class UnitTypeFactory : IEnumerationFactory
  {
    public object CreateEnumeration(int value)
    {
      return (object) (UnitType) value;
    }
  }
}
