/*
 * Declares the calls that adapters make on a core working context. Every member except
 * GetSelectedObjects reports its outcome as a ResultCode and hands data back through out or ref
 * parameters. The ITransaction that GetCurrentSystemTransaction yields has the type taken by the
 * Append methods, GetSystemTransactionMode and the Get/SetCurrentTransaction pair. The other
 * object calls take the working context itself. Most object calls also return a found flag beside
 * the ResultCode.
 */
using System.Collections.Generic;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// The core's working-context services that adapters call: appending their objects to a
   /// working context, reading its settings, selection and transactions.
   /// </summary>
   public interface IAutomationObjectService
   {
      /// <summary>
      /// These are the single-handle overloads. The second differs only in taking a handle that
      /// also carries an identifier, and both name the parent handle and the system transaction the
      /// call runs in.
      /// </summary>
      ResultCode AppendWorkingContextObject(ITransaction currentSystemTransaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, AutomationObjectSmartPointer parent, out bool found);
      ResultCode AppendWorkingContextObject(ITransaction currentSystemTransaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointerIncludingIdentifier objectHandle, AutomationObjectSmartPointer parent, out bool found);
      /// <summary>
      /// These are the list forms of the two overloads above, with one found flag for the whole
      /// list rather than one per handle.
      /// </summary>
      ResultCode AppendWorkingContextObjects(ITransaction currentSystemTransaction, IAutomationWorkingContext workingContext, IList<AutomationObjectSmartPointer> objectHandles, AutomationObjectSmartPointer parent, out bool found);
      ResultCode AppendWorkingContextObjects(ITransaction currentSystemTransaction, IAutomationWorkingContext workingContext, IList<AutomationObjectSmartPointerIncludingIdentifier> objectHandles, AutomationObjectSmartPointer parent, out bool found);
      /// <summary>
      /// Takes handle-and-name pairs rather than plain handles, with the same transaction, parent
      /// and single found flag as the list overloads.
      /// </summary>
      ResultCode AppendWorkingContextObjectsToBeSortedByName(ITransaction currentSystemTransaction, IAutomationWorkingContext workingContext, IList<AutomationObjectSmartPointerAndObjectName> objectHandles, AutomationObjectSmartPointer parent, out bool found);
      /// <summary>
      /// Unlike the Append methods, deletion takes no system transaction, only the working context.
      /// </summary>
      ResultCode DeleteWorkingContextObject(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, out bool found);
      ResultCode FlagObjectAsInstance(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, AutomationObjectSmartPointer templateHandle, IList<UsedOptionalTemplateElem> usedOptionalTemplateElements, out bool found);
      /// <summary>
      /// Yields the transaction together with its mode, while GetSystemTransactionMode gives the
      /// mode for a transaction already at hand.
      /// </summary>
      ResultCode GetCurrentSystemTransaction(IAutomationWorkingContext workingContext, out ITransaction currentSystemTransaction, out TransactionMode currentSystemTransactionMode);
      ResultCode GetSystemTransactionMode(ITransaction currentSystemTransaction, out TransactionMode currentSystemTransactionMode);
      /// <summary>
      /// Get and SetCurrentTransaction are keyed by the int addressType within one system
      /// transaction. Get fills a caller-supplied Transaction by ref.
      /// </summary>
      ResultCode GetCurrentTransaction(ITransaction currentSystemTransaction, int addressType, ref Transaction currentTransaction);
      ResultCode GetDataExchangeModel(IAutomationWorkingContext workingContext, ref DataExchangeModel dataExchangeModel);
      ResultCode GetObjectScope(IAutomationWorkingContext workingContext, out AutomationObjectScope scope);
      ResultCode GetUnattendedMode(IAutomationWorkingContext workingContext, out bool unattended);
      ResultCode GetDeletionAtTargetSettings(IAutomationWorkingContext workingContext, out bool deleteObjectAtTarget, out bool deleteExternalReferencAtTarget);
      /// <summary>
      /// Insert, Read and Update carry the object's parent-child link, and Read fills a
      /// caller-supplied link by ref.
      /// </summary>
      ResultCode InsertWorkingContextObject(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, AutomationObjectParentChildLink parentChildLink, out bool found);
      ResultCode ReadWorkingContextObject(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, ref AutomationObjectParentChildLink parentChildLink, out bool found);
      ResultCode SetCurrentTransaction(ITransaction currentSystemTransaction, int addressType, Transaction currentTransaction);
      ResultCode UpdateWorkingContextObject(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, AutomationObjectParentChildLink parentChildLink, out bool found);
      /// <summary>
      /// Context objects travel as an int reference per addressType, the same kind of value that
      /// SetContextObjects takes.
      /// </summary>
      ResultCode GetContextObjects(IAutomationWorkingContext workingContext, int addressType, out int contextObjectsReference);
      ResultCode SetContextObjects(IAutomationWorkingContext workingContext, int addressType, int contextObjectsReference);
      /// <summary>
      /// This is the only member that returns no ResultCode, so its outcome carries no status code.
      /// </summary>
      IList<AutomationObjectSmartPointerAndTypeInfo> GetSelectedObjects(IAutomationWorkingContext workingContext);
      /// <summary>
      /// GetParent and GetCounterpart fill a caller-supplied handle by ref and report a found flag
      /// beside the ResultCode.
      /// </summary>
      ResultCode GetParent(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, ref AutomationObjectSmartPointer parentHandle, out bool found);
      ResultCode GetCounterpart(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, ref AutomationObjectSmartPointer counterpartHandle, out bool found);
   }
}
