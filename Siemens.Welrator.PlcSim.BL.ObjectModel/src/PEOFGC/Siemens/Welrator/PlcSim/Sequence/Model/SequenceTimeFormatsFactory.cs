using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.Sequence.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class SequenceTimeFormatsFactory : IEnumerationFactory
  {
    public object CreateEnumeration(int value)
    {
      return (object) (SequenceTimeFormats) value;
    }
  }
}
