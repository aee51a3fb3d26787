namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Byte-array identifier, unlike ITransaction.TransactionID, which is a long.
   /// </summary>
   public interface ITransactionIdX
   {
      /// <summary>
      /// ID of a transaction (unique id per session)
      /// </summary>
      byte[] TransactionId { get; }
   }
}
