/*
 * Adapter entry the core calls per address type: application registration, release of context
 * objects, a four-step transaction protocol, lookup of objects and delegates, and handle
 * completion and conversion. The transaction members link the system ITransaction to the adapter's
 * own Transaction record. Lookups repeat the factory's overloads, here limited to this adapter's
 * address type.
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// An adapter: the entry the core uses for all objects of one address type. Adapters are
   /// listed in Data\AutomationInterface\Adapters\*.xml.
   /// </summary>
   public interface IAutomationObjectManager
   {
      ResultCode RegisterApplication();
      ResultCode UnregisterApplication();
      ResultCode ReleaseContextObjects(IAutomationWorkingContext workingContext, int contextObjectsReference);
      /// <summary>
      /// Begin receives the previous adapter transaction and returns the new one through out;
      /// Commit, Abort and Checkpoint then each take that returned record with the same system
      /// transaction.
      /// </summary>
      ResultCode TransactionBegin(ITransaction systemTransaction, TransactionMode accessMode, Transaction prevTransaction, out Transaction transaction);
      ResultCode TransactionCommit(ITransaction systemTransaction, Transaction transaction);
      ResultCode TransactionAbort(ITransaction systemTransaction, Transaction transaction);
      ResultCode TransactionCheckpoint(ITransaction systemTransaction, Transaction transaction);
      IAutomationObject GetAutomationObject(AutomationObjectReference objectReference);
      IAutomationObject GetAutomationObject(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle);
      IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle);
      IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext, string typeName, string specializedTypeName);
      ResultCode GetDelegateAddress(ref AutomationObjectSmartPointer objectHandle);
      /// <summary>
      /// Both the handle and the supported flag travel by ref, so either can change on return; the
      /// type names say what kind of object the handle is for.
      /// </summary>
      ResultCode CompleteAddress(IAutomationWorkingContext workingContext, ref AutomationObjectSmartPointer objectHandle, string typeName, string specializedTypeName, ref bool supported);
      /// <summary>
      /// Turns persistent address bytes, the form held in AutomationObjectReference.Address, into a
      /// working-context handle written through ref.
      /// </summary>
      ResultCode PersistentObjectAddress2ObjectHandle(IAutomationWorkingContext workingContext, byte[] persistentObjectAddress, ref AutomationObjectSmartPointer objectHandle);
      ResultCode ImportTermination(IAutomationEnvironment environment);
   }
}
