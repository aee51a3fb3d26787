namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Persistent address of an automation object: the address type names the adapter, the bytes
   /// are the adapter's own address.
   /// </summary>
   public struct AutomationObjectReference
   {
      public string AddressType;
      public byte[] Address;
   }
}
