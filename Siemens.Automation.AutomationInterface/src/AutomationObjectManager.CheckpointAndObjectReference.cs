using AIapi = Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
  internal partial class AutomationObjectManager
  {
    /// <summary>
    /// Saves the project of a read-write transaction and keeps the transaction open; a read-only transaction has
    /// nothing to save.
    /// </summary>
    public AIapi.ResultCode TransactionCheckpoint(AIapi.ITransaction systemTransaction, AIapi.Transaction transactionId)
    {
      PETransaction transaction = PETransaction.GetTransaction(transactionId.TransactionID);
      if (transaction != null)
        m_ProjectManager.Save(transaction.Project);
      return AIapi.ResultCode.Success;
    }

    /// <summary>The object a persistent reference names, resolved as for a handle.</summary>
    public AIapi.IAutomationObject GetAutomationObject(AIapi.AutomationObjectReference objectReference)
    {
      AIapi.AutomationObjectSmartPointer objectHandle = new AIapi.AutomationObjectSmartPointer() { AddressType = AdapterAddressType };
      if (PersistentObjectAddress2ObjectHandle(null, objectReference.Address, ref objectHandle) != AIapi.ResultCode.Success)
        return null;
      return GetAutomationObject(null, objectHandle);
    }
  }
}
