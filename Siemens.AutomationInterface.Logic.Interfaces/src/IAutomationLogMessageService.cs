namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Writes a message about an object into the log of its working context.
   /// </summary>
   public interface IAutomationLogMessageService
   {
      ResultCode LogMessage(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, LogMessageType messageType, string objectType, string objectName, string objectPath, string message, string helpContext);
   }
}
