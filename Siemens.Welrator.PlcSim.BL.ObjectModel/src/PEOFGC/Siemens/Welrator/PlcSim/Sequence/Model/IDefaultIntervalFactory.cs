using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Private;

namespace PEOFGC.Siemens.Welrator.PlcSim.Sequence.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class IDefaultIntervalFactory : IAttributeSetFactory
  {
    public IAttributeSet CreateAttributeSet(ICoreObject obj)
    {
      return (IAttributeSet) new IDefaultIntervalImplementation(obj);
    }
  }
}
