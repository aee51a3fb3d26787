using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class IFormattableRowImplementation : FixedAttributeSet, IFormattableRow, IAttributeSet
  {
    internal IFormattableRowImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_FORMATTABLE_ROW)
    {
    }

    public Format DefaultFormat
    {
      get
      {
        using (this.StateEnterForRead())
          return (Format) this.ProtectedGetAttributeEnumByte((byte) 0);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 0, (object) value, true, true, true);
      }
    }

    public Format FormatSelection
    {
      get
      {
        using (this.StateEnterForRead())
          return (Format) this.ProtectedGetAttributeEnumByte((byte) 1);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 1, (object) value, true, true, true);
      }
    }
  }
}
