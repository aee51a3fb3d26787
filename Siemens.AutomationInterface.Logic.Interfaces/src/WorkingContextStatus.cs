/*
 * Working-context states, ranging from a context that does not exist to two different selected
 * objects.
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public enum WorkingContextStatus
   {
      WorkingContextDoesNotExist = 0,
      NoObjectsSelected = 1,
      OneObjectSelected = 2,
      TwoIdenticalObjects = 3,
      TwoDifferentObjects = 4
   }
}
