using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class IEventDataImplementation : FixedAttributeSet, IEventData, IAttributeSet
  {
    internal IEventDataImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_EVENT_DATA)
    {
    }

    public CoreBlob SerializedEvent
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
  }
}
