using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class IModifyImplementation : FixedAttributeSet, IModify, IAttributeSet
  {
    internal IModifyImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_MODIFY)
    {
    }

    public string InvalidInput
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeString((byte) 0);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 0, (object) value, true, true, true);
      }
    }

    public CoreBlob Value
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
