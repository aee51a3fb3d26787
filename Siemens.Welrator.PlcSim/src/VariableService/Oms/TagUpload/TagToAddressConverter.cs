/*
 * Turns a tag into an address built from the tag's own address, stamped with the tag's full name
 * and marked as having a valid tag.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
   public class TagToAddressConverter
   {
      public TagToAddressConverter()
      {
         this.RegisterSingleton();
      }

      public IAddress GetAddressFromTag(TagInstance tag)
      {
         var address = tag.Address.CreateIAddress();
         address.Tag = tag.GetFullName();
         address.TagIsValid = true;
         return address;
      }
   }
}
