namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Mode of a transaction.
   /// </summary>
   public enum TransactionMode
   {
      /// <summary>
      /// Undefined transaction mode.
      /// </summary>
      Undefined = 0,
      /// <summary>
      /// Transaction mode read only.
      /// </summary>
      Read = 1,
      /// <summary>
      /// Transaction mode read and write.
      /// </summary>
      Write = 2,
      ReadWrite = Write,
      /// <summary>
      /// Changes are recorded and done at the end of the transaction.
      /// </summary>
      ExplicitRecording = 3
   }
}
