/*
 * Formats a tag and its address for display in the control view, using the address converter for
 * the invariant address text; each instance registers itself as a singleton when constructed.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Views
{
   using Siemens.Welrator.PlcSim.Common;
   using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
   using Siemens.Welrator.PlcSim.VariableService;

   internal class ControlViewTagAddressText
   {
      private readonly AddressTypeConverter AddressConverter;

      public ControlViewTagAddressText(AddressTypeConverter addressTypeConverter)
      {
         UnitySingletonExtension.RegisterSingleton(this);

         this.AddressConverter = addressTypeConverter;
      }

      public string Get(IAddress addr)
      {
         string tag = addr.Tag;
         // An empty tag is shown as a dash placeholder; with an empty address only the tag is
         // returned, otherwise tag Motor and address text X give "Motor [X]".
         if (tag == "")
         {
            tag = "- - - -";
         }

         string address = AddressConverter.ConvertToInvariantString(addr);
         switch (address)
         {
            case "":
               return tag;

            default:
               return tag + " [" + address + "]";
         }
      }

      public string GetTruncatedTagOrAddress(IAddress addr)
      {
         if (addr.Tag != "")
         {
            // Tags longer than 19 characters are cut to 16 plus "...", so the result stays at 19;
            // a 20-character tag yields 19 characters.
            if (addr.Tag.Length > 19)
            {
               return addr.Tag.Substring(0, 16) + "...";
            }

            return addr.Tag;
         }

         // Without a tag the converted address text is returned, which may itself be empty.
         return AddressConverter.ConvertToInvariantString(addr);
      }
   }
}
