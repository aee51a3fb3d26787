using System.Globalization;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Connects a client to the data-exchange core (with the culture of its texts) and disconnects it.
   /// </summary>
   public interface IAIRegisterService
   {
      ResultCode AIRegister(CultureInfo culture);
      ResultCode AIUnregister();
   }
}
