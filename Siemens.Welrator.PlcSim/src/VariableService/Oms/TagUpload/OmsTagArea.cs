/*
 * Pairs a controller area with a type reference id and exposes the area as a root type member
 * backed by the configured types.
 */
using Siemens.Automation.OMSPlus.IDs;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
   public class OmsTagArea
   {
      public readonly ControllerArea Area;
      public readonly TypeMember AsTypeMember;
      public readonly uint TypeRefId;

      public OmsTagArea(uint typeRefId, ControllerArea area)
      {
         TypeRefId = typeRefId;
         Area = area;
         // Area and TypeRefId are assigned first, since this object is handed to AreaRootMember
         // before the constructor ends.
         AsTypeMember = new AreaRootMember(this, Ioc.Resolve<ConfiguredTypes>());
      }

      public string Name
      {
         get { return Area.Name; }
      }
   }
}
