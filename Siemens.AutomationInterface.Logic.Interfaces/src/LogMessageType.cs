/*
 * Severity levels for log messages, rising from None (0) to FatalError (4).
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public enum LogMessageType
   {
      None = 0,
      Info = 1,
      Warning = 2,
      Error = 3,
      FatalError = 4
   }
}
