using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.Sequence.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class ITriggerDataImplementation : FixedAttributeSet, ITriggerData, IAttributeSet
  {
    internal ITriggerDataImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_TRIGGERDATA)
    {
    }

    public string Datatype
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

    public string Event
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeString((byte) 1);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 1, (object) value, true, true, true);
      }
    }

    public bool IsTriggerValid
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeBool((byte) 2);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 2, (object) value, true, true, true);
      }
    }

    public string TagAddress
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeString((byte) 3);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 3, (object) value, true, true, true);
      }
    }

    public string TagName
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeString((byte) 4);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 4, (object) value, true, true, true);
      }
    }

    public string Value
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeString((byte) 5);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 5, (object) value, true, true, true);
      }
    }
  }
}
