using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.SimTable.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.SimTable.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class ISliderRangeImplementation : FixedAttributeSet, ISliderRange, IAttributeSet
  {
    internal ISliderRangeImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_SLIDER_RANGE)
    {
    }

    public CoreBlob Max
    {
      get
      {
        using (this.StateEnterForRead())
          return (CoreBlob) this.ProtectedGetAttribute((byte) 0);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 0, (object) value, true, true, true);
      }
    }

    public CoreBlob Min
    {
      get
      {
        using (this.StateEnterForRead())
          return (CoreBlob) this.ProtectedGetAttribute((byte) 1);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 1, (object) value, true, true, true);
      }
    }
  }
}
