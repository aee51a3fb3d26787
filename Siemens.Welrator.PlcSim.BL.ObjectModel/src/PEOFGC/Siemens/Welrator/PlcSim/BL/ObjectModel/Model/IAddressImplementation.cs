using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class IAddressImplementation : FixedAttributeSet, IAddress, IAttributeSet
  {
    internal IAddressImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_ADDRESS)
    {
    }

    public bool AddressIsValid
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeBool((byte) 0);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 0, (object) value, true, true, true);
      }
    }

    public string AddressUserInput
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

    public Area Area
    {
      get
      {
        using (this.StateEnterForRead())
          return (Area) this.ProtectedGetAttributeEnumByte((byte) 2);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 2, (object) value, true, true, true);
      }
    }

    public long BitOffset
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeInt64((byte) 3);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 3, (object) value, true, true, true);
      }
    }

    public long BitWidth
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeInt64((byte) 4);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 4, (object) value, true, true, true);
      }
    }

    public DataBlockArea DataBlockArea
    {
      get
      {
        using (this.StateEnterForRead())
          return (DataBlockArea) this.ProtectedGetAttributeEnumByte((byte) 5);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 5, (object) value, true, true, true);
      }
    }

    public long DataBlockNumber
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeInt64((byte) 6);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 6, (object) value, true, true, true);
      }
    }

    public bool IsPeripheral
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeBool((byte) 7);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 7, (object) value, true, true, true);
      }
    }

    public string Tag
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeString((byte) 8);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 8, (object) value, true, true, true);
      }
    }

    public bool TagIsValid
    {
      get
      {
        using (this.StateEnterForRead())
          return this.ProtectedGetAttributeBool((byte) 9);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 9, (object) value, true, true, true);
      }
    }
  }
}
