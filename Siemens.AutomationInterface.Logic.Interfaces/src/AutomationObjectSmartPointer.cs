using System.Runtime.InteropServices;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Handle of an automation object inside a working context: the address type names the adapter
   /// (or the core) that resolves the handle.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   public struct AutomationObjectSmartPointer
   {
      public long Handle;
      public int AddressType;
   }

   /// <summary>
   /// Address types of smart pointers. 0 is the null handle; the function-chart adapter's own
   /// handles are its internal ones.
   /// </summary>
   public static class AutomationObjectAddressType
   {
      public const int Illegal = 0;
      public const int AP_NullHandle = Illegal;
      public const int ASAPIHandle = Illegal;
      public const int AT_NULL = Illegal;
      public const int NoObject = Illegal;
      public const int Internal = 18;
      public const int AP_AIHandle = Internal;
      public const int AbsolutIndex = Internal;
   }
}
