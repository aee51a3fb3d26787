/*
 * Maps a type name and a specialized type name to an integer address type.
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public interface IDelegateHandler
   {
      int GetAddressType(string typeName, string specializedTypeName);
   }
}
