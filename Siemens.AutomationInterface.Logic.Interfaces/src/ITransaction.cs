namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// While IAutomationWorkingContext is used to control the scope of the working context, which will be handled by the DataExchange Service Interface, ITransaction is used to protect the atomicity of service sequence execution and to treat the accessed objects.
   /// </summary>
   public interface ITransaction
   {
      /// <summary>
      /// ID of a transaction (unique id per session)
      /// </summary>
      long TransactionID { get; }
      /// <summary>
      /// Set the mode for the transaction
      /// modes are:
      /// write, read
      /// </summary>
      /// <returns>result: ok/error/...</returns>
      /// <param name="accessMode">the transaction is set to the given mode</param>
      ResultCode Begin(TransactionMode accessMode);

      /// <summary>
      /// Write the changes of the series of service calls since the Begin() into the Engineering System
      /// </summary>
      /// <returns>result: ok/error/...</returns>
      ResultCode Commit();

      /// <summary>
      /// Cancel the changes of the series of service calls since the Begin()
      /// </summary>
      /// <returns>result: ok/error/...</returns>
      ResultCode Abort();
      /// <summary>
      /// Write all current changes into the Engineering System, like commit().
      /// </summary>
      /// <returns>result: ok/error/...</returns>
      ResultCode Checkpoint();

   }
}
