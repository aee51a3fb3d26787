namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// A working context of the core, known by its id: the objects of one exchange.
   /// </summary>
   public interface IAutomationWorkingContext
   {
      int WorkingContextID { get; set; }
      ResultCode Close(bool unattended);
      AutomationObjectSmartPointer GetRootObject(bool unattended);
      ResultCode EnforceDataVersionCheck();
      ResultCode Update(bool unattended);
   }
}
