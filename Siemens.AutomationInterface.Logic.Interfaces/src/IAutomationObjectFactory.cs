namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Finds the adapter of an address type and the objects and delegates it serves.
   /// </summary>
   public interface IAutomationObjectFactory
   {
      IAutomationObject GetAutomationObject(AutomationObjectReference objectReference);
      IAutomationObject GetAutomationObject(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle);
      IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle);
      IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext, string typeName, string specializedTypeName);
      IAutomationObjectManager GetAutomationObjectManager(int addressType);
      int[] GetRegisteredAddressTypes();
   }
}
