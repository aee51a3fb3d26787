namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// The working context and the transaction an adapter call runs in.
   /// </summary>
   public interface IAutomationEnvironment
   {
      IAutomationWorkingContext WorkingContext { get; set; }
      ITransaction Transaction { get; set; }
   }
}
