using System.CodeDom.Compiler;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.Sequence.Model
{
  [GeneratedCode("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
  internal sealed class IRowActionTypeImplementation : FixedAttributeSet, IRowActionType, IAttributeSet
  {
    internal IRowActionTypeImplementation(ICoreObject myCoreObject)
      : base(myCoreObject, AttributeSetId.ID_ROW_ACTION_TYPE)
    {
    }

    public ActionType Action
    {
      get
      {
        using (this.StateEnterForRead())
          return (ActionType) this.ProtectedGetAttributeEnumByte((byte) 0);
      }
      set
      {
        this.ProtectedSetAttributeWithStateHandling((byte) 0, (object) value, true, true, true);
      }
    }
  }
}
