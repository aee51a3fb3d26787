namespace Siemens.AutomationInterface.Logic.Private
{
    ///////////////////////////////////////////////////////////////////////////////
    // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService
    // id=cs.class.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.DataExchangeDll
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Siemens.AutomationInterface.Logic.Common;
    using Siemens.AutomationInterface.Logic.Interfaces;
    using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;

    ///////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Automation object service. This class provides the access to the 
    /// automation objects of a working context seen in the middleware as wrapped
    /// objects of a specific type. For a globally unique identification of
    /// automation objects the class SmartPointer is used.
    /// </summary>
    ///
    /// The automation objects can be read and written, new ones can be created
    /// and objects can be modified. 
    /// The "wrapped objects" depend on the specific object type. There are e.g.
    /// Block or EquipmentModule wrapped objects. The service provides methods
    /// to test the type of an object and to convert them into the corresponding
    /// wrapped type. 
    ///
    public sealed class AutomationObjectService : IAutomationObjectService
    {
        /// <summary>
        /// The service holds no state of its own. Every member forwards to static native entry
        /// points, so instances are interchangeable.
        /// </summary>
        public AutomationObjectService()
        {
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->AppendWorkingContextObject1-2
        /// <summary>
        /// Appends an automation object to an existing working context.
        /// </summary>
        /// <param name="currentSystemTransaction"> 
        /// The current system transaction to use
        /// </param>
        /// <param name="workingContext">
        /// The working context to append the object to
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the object to be appended
        /// </param>
        /// <param name="parent">
        /// The parent the object to be appended
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true. If no object was found in the working
        /// context the value returned is false.
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.AppendWorkingContextObject1']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.AppendWorkingContextObject(ITransaction currentSystemTransaction,
                                                                       IAutomationWorkingContext workingContext,
                                                                       AutomationObjectSmartPointer objectHandle,
                                                                       AutomationObjectSmartPointer parent,
                                                                       out bool found)
        {
            // The transaction and the working context are dereferenced below for their IDs.
            // Checking them first reports an ArgumentNullException naming the argument instead of
            // a NullReferenceException.
            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // ITransaction is an interface and cannot be marshaled, so only its numeric ID is
            // copied into the wrapper. The wrapper is declared without new and used after this one
            // field is set, so it is a struct, and it is copied to the native side by value.
            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            // Likewise, only the working context ID crosses into native code.
            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // C# requires an out parameter to be assigned before it is passed by ref. false is
            // also what the caller gets if the native side never sets found.
            found = false;
            // The result code comes straight from the native call and is not translated. found is
            // only meaningful together with it.
            return DataExchangeDll.AppendWorkingContextObject (currentSystemTransactionWrapper,
                                                                workingContextWrapper,
                                                                objectHandle,
                                                                parent,
                                                                ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->AppendWorkingContextObject1-2
        /// <summary>
        /// Appends an automation object to an existing working context.
        /// </summary>
        /// <param name="currentSystemTransaction"> 
        /// The current system transaction to use
        /// </param>
        /// <param name="workingContext">
        /// The working context to append the object to
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the object to be appended including the
        /// object identifier
        /// </param>
        /// <param name="parent">
        /// The parent the object to be appended
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true. If no object was found in the working
        /// context the value returned is false.
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.AppendWorkingContextObject2']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.AppendWorkingContextObject(ITransaction currentSystemTransaction,
                                                                       IAutomationWorkingContext workingContext,
                                                                       AutomationObjectSmartPointerIncludingIdentifier objectHandle,
                                                                       AutomationObjectSmartPointer parent,
                                                                       out bool found)
        {
            // The same checks as the plain-handle overload. Only the handle type, which carries
            // the object identifier, and the native entry point differ.
            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned so the out parameter can be passed by ref. It stays false unless the native
            // side sets it.
            found = false;
            return DataExchangeDll.AppendWorkingContextObject2 (currentSystemTransactionWrapper,
                                                                workingContextWrapper,
                                                                objectHandle,
                                                                parent,
                                                                ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->AppendWorkingContextObject1-2B-3
        /// <summary>
        /// Appends a list of automation objects to an existing working context.
        /// All those objects will have the same parent.
        /// </summary>
        /// <param name="currentSystemTransaction"> 
        /// The current system transaction to use
        /// </param>
        /// <param name="workingContext">
        /// The working context to append the object to
        /// </param>
        /// <param name="objectHandles">
        /// The unique identification of the objects to be appended
        /// </param>
        /// <param name="parent">
        /// The common parent of all objects to be appended
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true. If no object was found in the working
        /// context the value returned is false.
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.AppendWorkingContextObjects']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.AppendWorkingContextObjects(ITransaction currentSystemTransaction,
                                                                        IAutomationWorkingContext workingContext,
                                                                        IList<AutomationObjectSmartPointer> objectHandles,
                                                                        AutomationObjectSmartPointer parent,
                                                                        out bool found)
        {
            // The checks run in this order, so when several arguments are null, objectHandles is
            // the one named in the exception.
            if (objectHandles == null)
            {
                throw new ArgumentNullException(nameof(objectHandles));
            }

            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // Count is read once and used for both the array length and the count passed to the
            // native side, so the two always agree. If they ever differed, the native side could
            // read past the end of the array.
            int noOfObjectsToAppend = objectHandles.Count;
            // P/Invoke can marshal an array but not an IList, so the handles are copied into an
            // array in list order. The count is passed separately because a marshaled array
            // reaches the native side as a pointer to its first element, without a length. An
            // empty list gives a zero-length array and a count of 0.
            AutomationObjectSmartPointer[] internalObjectHandles = new AutomationObjectSmartPointer[noOfObjectsToAppend];
            for (int i = 0; i < noOfObjectsToAppend; i++)
            {
                internalObjectHandles[i] = objectHandles[i];
            }

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It is a single flag for the whole list, not one per
            // handle.
            found = false;

            return DataExchangeDll.AppendWorkingContextObjects(
                currentSystemTransactionWrapper,
                workingContextWrapper,
                internalObjectHandles,
                noOfObjectsToAppend,
                parent,
                ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->AppendWorkingContextObject1-2B-3
        /// <summary>
        /// Appends a list of automation objects to an existing working context.
        /// All those objects will have the same parent.
        /// </summary>
        /// <param name="currentSystemTransaction"> 
        /// The current system transaction to use
        /// </param>
        /// <param name="workingContext">
        /// The working context to append the object to
        /// </param>
        /// <param name="objectHandles">
        /// The unique identification of the objects including the objects
        /// identifier to be appended
        /// </param>
        /// <param name="parent">
        /// The common parent of all objects to be appended
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true. If no object was found in the working
        /// context the value returned is false.
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.AppendWorkingContextObjects2']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.AppendWorkingContextObjects(ITransaction currentSystemTransaction,
                                                                        IAutomationWorkingContext workingContext,
                                                                        IList<AutomationObjectSmartPointerIncludingIdentifier> objectHandles,
                                                                        AutomationObjectSmartPointer parent,
                                                                        out bool found)
        {
            // Here the working context is checked before the transaction. When both are null, the
            // working context is named in the exception.
            if (objectHandles == null)
            {
                throw new ArgumentNullException(nameof(objectHandles));
            }

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            int noOfObjectsToAppend = objectHandles.Count;
            // The list is copied into an array for marshaling, keeping list order. The count is
            // passed next to it because the native side gets only a pointer. An empty list is
            // passed on as a zero-length array with a count of 0.
            AutomationObjectSmartPointerIncludingIdentifier[] internalObjectHandles = new AutomationObjectSmartPointerIncludingIdentifier[noOfObjectsToAppend];
            for (int i = 0; i < noOfObjectsToAppend; i++)
            {
                internalObjectHandles[i] = objectHandles[i];
            }

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It is one flag covering all appended objects.
            found = false;

            return DataExchangeDll.AppendWorkingContextObjects2 (currentSystemTransactionWrapper,
                                                                 workingContextWrapper,
                                                                 internalObjectHandles,
                                                                 noOfObjectsToAppend,
                                                                 parent,
                                                                 ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->AppendWorkingContextObjectsToBeSortedByName1-2
        /// <summary>
        /// Appends a list of automation objects to an existing working context.
        /// All those objects will have the same parent. The operation is only available
        /// for transactions of mode optimized recorded.
        /// </summary>
        /// <param name="currentSystemTransaction"> 
        /// The current system transaction to use
        /// </param>
        /// <param name="workingContext">
        /// The working context to append the object to
        /// </param>
        /// <param name="objectHandles">
        /// The unique identification of the objects to be appended
        /// </param>
        /// <param name="parent">
        /// The common parent of all objects to be appended
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true. If no object was found in the working
        /// context the value returned is false.
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.AppendWorkingContextObjectsToBeSortedByName']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.AppendWorkingContextObjectsToBeSortedByName(ITransaction currentSystemTransaction,
                                                                                        IAutomationWorkingContext workingContext,
                                                                                        IList<AutomationObjectSmartPointerAndObjectName> objectHandles,
                                                                                        AutomationObjectSmartPointer parent,
                                                                                        out bool found)
        {
            if (objectHandles == null)
            {
                throw new ArgumentNullException(nameof(objectHandles));
            }

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            int noOfObjectsToAppend = objectHandles.Count;
            // The same array copy as in the other list overloads. Each element carries a handle
            // and an object name, and order is kept as given.
            AutomationObjectSmartPointerAndObjectName[] internalObjectHandles = new AutomationObjectSmartPointerAndObjectName[noOfObjectsToAppend];
            for (int i = 0; i < noOfObjectsToAppend; i++)
            {
                internalObjectHandles[i] = objectHandles[i];
            }

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;

            // The transaction mode named in the summary is not tested here. The transaction is
            // passed on as given.
            return DataExchangeDll.AppendWorkingContextObjectsToBeSortedByName (currentSystemTransactionWrapper,
                                                                                workingContextWrapper,
                                                                                internalObjectHandles,
                                                                                noOfObjectsToAppend,
                                                                                parent,
                                                                                ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->DeleteWorkingContextObject1-2-3
        /// <summary>
        /// This function marks the specified object for deletion
        /// </summary>
        /// <param name="workingContext">
        /// The working context of which the object is to be deleted
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the object to be deleted
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true if no object was found in the working
        /// context the value returned is false
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.DeleteWorkingContextObject']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.DeleteWorkingContextObject(IAutomationWorkingContext workingContext,
                                                                       AutomationObjectSmartPointer objectHandle,
                                                                       out bool found)
        {
            // Only the working context is checked. The handle is passed to the native side as
            // given.
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. The caller sees false unless the native side sets it.
            found = false;

            return DataExchangeDll.DeleteWorkingContextObject (workingContextWrapper,
                                                               objectHandle,
                                                               ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->FlagObjectAsInstance1-2-3
        /// <summary>
        /// Marks the specified object to be an instance
        /// </summary>
        /// <param name="workingContext">
        /// The working context of which the object must be flagged as instance
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the object to flag as instance
        /// </param>
        /// <param name="templateHandle">
        /// The unique identification of the corresponding template object
        /// </param>
        /// <param name="usedOptionalTemplateElements">
        /// Used optional elements
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true if no object was found in the working
        /// context the value returned is false
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.FlagObjectAsInstance']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.FlagObjectAsInstance(IAutomationWorkingContext workingContext,
                                                                 AutomationObjectSmartPointer objectHandle,
                                                                 AutomationObjectSmartPointer templateHandle,
                                                                 IList<UsedOptionalTemplateElem> usedOptionalTemplateElements,
                                                                 out bool found)
        {
            // The working context is checked first, then the element list. Both are dereferenced
            // before the native call.
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // An empty list is accepted and passes a zero-length array with a count of 0. Only
            // null is rejected.
            if (usedOptionalTemplateElements == null)
            {
                throw new ArgumentNullException(nameof(usedOptionalTemplateElements));
            }

            // This holds the number of used optional template elements, and it is passed as the
            // length of the array built below.
            int noOfOptionalAttributes = usedOptionalTemplateElements.Count;
            // The array form is required for marshaling. Elements are copied in list order.
            UsedOptionalTemplateElem[] internalUsedOptionalTemplateElements = new UsedOptionalTemplateElem[noOfOptionalAttributes];
            for (int i = 0; i < noOfOptionalAttributes; i++)
            {
                internalUsedOptionalTemplateElements[i] = usedOptionalTemplateElements[i];
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;

            return DataExchangeDll.FlagObjectAsInstance (
                workingContextWrapper,
                objectHandle,
                templateHandle,
                internalUsedOptionalTemplateElements,
                noOfOptionalAttributes,
                ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetCurrentSystemTransaction1-2-3
        /// <summary>
        /// Gets the current system transaction of a working context
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the current system transaction from
        /// </param>
        /// <param name="currentSystemTransaction">
        /// The current system transaction of the given working context
        /// </param>
        /// <param name="currentSystemTransactionMode">
        /// The mode of the current system transaction
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetCurrentSystemTransaction']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetCurrentSystemTransaction(IAutomationWorkingContext workingContext, out ITransaction currentSystemTransaction, out TransactionMode currentSystemTransactionMode)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            // This is the starting value handed to the native side. It is only read back when the
            // call reports SUCCEEDED.
            currentSystemTransactionWrapper.TransactionID = 0;

            // The out parameter must be assigned before it can be passed by ref. ExplicitRecording
            // is what the caller sees if the native side does not write a mode.
            currentSystemTransactionMode = TransactionMode.ExplicitRecording;

            ResultCode retVal = DataExchangeDll.GetCurrentSystemTransaction (
                workingContextWrapper,
                ref currentSystemTransactionWrapper,
                ref currentSystemTransactionMode);
   
            // currentSystemTransaction is null whenever the native call does not report SUCCEEDED,
            // so callers must check the result code before using it.
            if (retVal == ResultCode.SUCCEEDED)
            {
                // The ID filled in by the native side is wrapped in a new AutomationTransaction. A
                // new object is created on every successful call, even when the ID is the same.
                currentSystemTransaction = new AutomationTransaction(currentSystemTransactionWrapper);
            }
            else
            {
                currentSystemTransaction = null;
            }

            return retVal;
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetSystemTransactionMode.GetSystemTransactionMode1-2-3
        /// <summary>
        /// Gets the mode of a simple system transaction
        /// </summary>
        /// <param name="currentSystemTransaction">
        /// The simple system transaction to get the mode from
        /// </param>
        /// <param name="currentSystemTransactionMode">
        /// The mode of the given simple system transaction
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetSystemTransactionMode']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetSystemTransactionMode(ITransaction currentSystemTransaction, out TransactionMode currentSystemTransactionMode)
        {
            // The transaction is dereferenced for its ID, so null is rejected up front.
            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            // initalize wrapper for the native call
            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            // The out parameter needs a value before the ref pass. ExplicitRecording is what the
            // caller sees if the native side does not write a mode, including on a failed call
            // that leaves it untouched.
            currentSystemTransactionMode = TransactionMode.ExplicitRecording;

            // Call native DataExchangeFramework.dll
            ResultCode retVal = DataExchangeDll.GetSystemTransactionMode (
                currentSystemTransactionWrapper,
                ref currentSystemTransactionMode);

            // Unlike GetCurrentSystemTransaction, the mode is returned whatever the result code
            // is, so callers must check the result before trusting it.
            return retVal;
        }


        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetCurrentTransaction.GetCurrentTransaction1-2-3
        /// <summary>
        /// Gets the user transaction of a simple system transaction for a specific SmartPointer address type
        /// </summary>
        /// <param name="currentSystemTransaction">
        /// The simple system transaction to get the user transaction from
        /// </param>
        /// <param name="addressType">
        /// The relative AddressType to get the user transaction for
        /// </param>
        /// <param name="currentTransaction">
        /// The user transaction for the SmartPointer address type of the given simple system transaction
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetCurrentTransaction']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetCurrentTransaction(ITransaction currentSystemTransaction, int addressType, ref Transaction currentTransaction)
        {
            // The transaction is dereferenced for its ID, so null is rejected up front.
            // addressType is passed on unchecked.
            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            TransactionWrapper currentTransactionWrapper;
            // A default wrapper is passed by ref for the native side to fill. GetTransaction turns
            // it back into a Transaction only after the call succeeds.
            currentTransactionWrapper = new TransactionWrapper();

            ResultCode result = DataExchangeDll.GetCurrentTransaction (
                currentSystemTransactionWrapper,
                addressType,
                ref currentTransactionWrapper);

            // currentTransaction is a ref parameter and is replaced only on success. On any other
            // result, the caller's value is left exactly as it was passed in.
            if (result == ResultCode.SUCCEEDED)
            {
                currentTransaction = currentTransactionWrapper.GetTransaction ();
            }

            return result;
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetDataExchangeModel1-2
        /// <summary>
        /// Gets the data exchange model. Contains the name and the version.
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the data exchange model from
        /// </param>
        /// <param name="dataExchangeModel">
        /// The name and the version of the data exchange model
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetDataExchangeModel']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetDataExchangeModel(IAutomationWorkingContext workingContext, ref DataExchangeModel dataExchangeModel)
        {
            // The working context is dereferenced for its ID, so null is rejected before the
            // strings are touched.
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Whatever the caller put in Name and Version is replaced by 257 spaces before the
            // call, so the native side always receives strings of that fixed length.
            dataExchangeModel.Name = new String(' ', 257);
            dataExchangeModel.Version = new String(' ', 257);

            ResultCode retVal = DataExchangeDll.GetDataExchangeModel(workingContextWrapper, ref dataExchangeModel);

            // The strings are cut at the first 0 character only when the call reports SUCCEEDED.
            // On any other result, the caller gets Name and Version back uncut, exactly as the
            // native call left them.
            if (retVal == ResultCode.SUCCEEDED)
            {
                // cut all strings on first 0-character
                dataExchangeModel.Name = CppDefinitions.CutString(dataExchangeModel.Name);
                dataExchangeModel.Version = CppDefinitions.CutString(dataExchangeModel.Version);
            }

            return retVal;
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetObjectScope1-2-3
        /// <summary>
        /// Gets the scope of a working context: Whole working context or the automation objects of selected ones.
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the scope from
        /// </param>
        /// <param name="scope">
        /// The scope of a working context obtained
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetObjectScope']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetObjectScope(IAutomationWorkingContext workingContext, out AutomationObjectScope scope)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // The out parameter needs a value before the ref pass. WholeWorkingContext is what the
            // caller sees if the native side does not write a scope.
            scope = AutomationObjectScope.WholeWorkingContext;
            return DataExchangeDll.GetObjectScope (
                workingContextWrapper, ref scope);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetUnattendedMode1-2-3
        /// <summary>
        /// Gets the unattended mode in case the import performed followed be a store
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the scope from
        /// </param>
        /// <param name="unattended">
        /// The scope of a working context obtained
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetUnattendedMode']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetUnattendedMode(IAutomationWorkingContext workingContext, out bool unattended)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. false is the value the caller gets if the native side
            // does not write one.
            unattended = false;

            return DataExchangeDll.GetUnattendedMode(workingContextWrapper, ref unattended);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetDeletionAtTargetSettings1-2-3
        /// <summary>
        /// Gets the delete at target settings in case the import performed followed be a store
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the scope from
        /// </param>
        /// <param name="deleteObjectAtTarget">
        /// Instruction to delete the automation objects identified in the object list at the target
        /// </param>
        /// <param name="deleteExternalReferencAtTarget">
        /// Indicating whether external references should be deleted at the target
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetDeletionAtTargetSettings']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetDeletionAtTargetSettings(IAutomationWorkingContext workingContext, out bool deleteObjectAtTarget, out bool deleteExternalReferencAtTarget)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Both flags start as false before the ref pass. A flag the native side does not write
            // stays false.
            deleteObjectAtTarget = false;
            deleteExternalReferencAtTarget = false;

            return DataExchangeDll.GetDeletionAtTargetSettings(workingContextWrapper, ref deleteObjectAtTarget, ref deleteExternalReferencAtTarget);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->InsertWorkingContextObject_1-2-3
        /// <summary>
        /// Inserts an automation object in an already existing working context at a defined position
        /// (parentChildLink). An automation object can only be inserted at any position if an operation
        /// in this timestamp has been inserted before (e.g. by creating the object)
        /// </summary>
        /// <param name="workingContext">
        /// The working context where object must be inserted
        /// </param>
        /// <param name="objectHandle">
        /// The object which must be inserted
        /// </param>
        /// <param name="parentChildLink">
        /// The identification of the position where the object must be inserted
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true if no object was found in the working
        /// context the value returned is false
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.InsertWorkingContextObject']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.InsertWorkingContextObject(IAutomationWorkingContext workingContext,
                                                                       AutomationObjectSmartPointer objectHandle,
                                                                       AutomationObjectParentChildLink parentChildLink,
                                                                       out bool found)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;
            // parentChildLink is passed without ref here, unlike in ReadWorkingContextObject.
            return DataExchangeDll.InsertWorkingContextObject (workingContextWrapper,
                                                               objectHandle,
                                                               parentChildLink,
                                                               ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->ReadWorkingContextObject_1-2-3
        /// <summary>
        /// This function provides read access to the the specified working context.
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the object from.
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the automation object that is required. 
        /// </param>
        /// <param name="parentChildLink">
        /// The parent/child link to the object fetched from the working context.
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true. If no object was found in the working
        /// context the value returned is false.
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.ReadWorkingContextObject']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.ReadWorkingContextObject(IAutomationWorkingContext workingContext,
                                                                     AutomationObjectSmartPointer objectHandle,
                                                                     ref AutomationObjectParentChildLink parentChildLink,
                                                                     out bool found)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;
            // parentChildLink is passed by ref. The caller's value goes in as the starting
            // content, and the native call can overwrite it.
            return DataExchangeDll.ReadWorkingContextObject (workingContextWrapper,
                                                             objectHandle,
                                                             ref parentChildLink,
                                                             ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->SetCurrentTransaction1-2
        /// <summary>
        /// Sets the user transaction of a simple system transaction for a specific SmartPointer address type
        /// </summary>
        /// <param name="currentSystemTransaction">
        /// The simple system transaction to set the user transaction to
        /// </param>
        /// <param name="addressType">
        /// The SmartPointer address type to get the user transaction for
        /// </param>
        /// <param name="currentTransaction">
        /// The user transaction for the SmartPointer address type of the given simple system transaction
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.SetCurrentTransaction']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.SetCurrentTransaction(ITransaction currentSystemTransaction, int addressType, Transaction currentTransaction)
        {
            // The transaction is dereferenced for its ID, so null is rejected before the wrapper
            // is built.
            if (currentSystemTransaction == null)
            {
                throw new ArgumentNullException(nameof(currentSystemTransaction));
            }

            AutomationTransactionWrapper currentSystemTransactionWrapper;
            currentSystemTransactionWrapper.TransactionID = currentSystemTransaction.TransactionID;

            // The managed Transaction is converted to its wrapper form, because the wrapper is the
            // type the native declaration takes.
            TransactionWrapper currentTransactionWrapper = new TransactionWrapper(currentTransaction);

            return DataExchangeDll.SetCurrentTransaction (
                currentSystemTransactionWrapper,
                addressType,
                currentTransactionWrapper);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->UpdateWorkingContextObject_1-2-3
        /// <summary>
        /// Updates an automation object with the values provided
        /// </summary>
        /// <param name="workingContext">
        /// The working context where object is stored
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the automation object whose values are to be updated
        ///  with the values in the parent child objects
        /// </param>
        /// <param name="parentChildLink">
        /// The identification of the position where the object must be updated. Only values
        /// are used. The parent child structure is not used.
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true if no object was found in the working
        /// context the value returned is false
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.UpdateWorkingContextObject']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.UpdateWorkingContextObject(IAutomationWorkingContext workingContext,
                                                                       AutomationObjectSmartPointer objectHandle,
                                                                       AutomationObjectParentChildLink parentChildLink,
                                                                       out bool found)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;
            // The same argument shape as InsertWorkingContextObject. The two differ only in the
            // native entry point called.
            return DataExchangeDll.UpdateWorkingContextObject (workingContextWrapper,
                                                               objectHandle,
                                                               parentChildLink,
                                                               ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetContextObjects1-2-3
        /// <summary>
        /// Gets the specified context objects reference from the working context
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the context objects reference from
        /// </param>
        /// <param name="addressType">
        /// The address type to get the context objects reference for
        /// </param>
        /// <param name="contextObjectsReference">
        /// A reference to the context objects
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetContextObjects']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetContextObjects(IAutomationWorkingContext workingContext, int addressType, out int contextObjectsReference)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // 0 is the starting value before the ref pass, and it is what the caller sees if the
            // native side does not write a reference.
            contextObjectsReference = 0;
            return DataExchangeDll.GetContextObjects(workingContextWrapper, addressType, ref contextObjectsReference);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->SetContextObjects1-2-3
        /// <summary>
        /// Sets the specified context objects reference in the working context
        /// </summary>
        /// <param name="workingContext">
        /// The working context to get the working context reference in
        /// </param>
        /// <param name="addressType">
        /// The address type to get the working context reference for
        /// </param>
        /// <param name="contextObjectsReference">
        /// A reference to the working context
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.SetContextObjects']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.SetContextObjects(IAutomationWorkingContext workingContext, int addressType, int contextObjectsReference)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // The reference and addressType are passed on unchecked. Only the working context is
            // validated.
            return DataExchangeDll.SetContextObjects(workingContextWrapper, addressType, contextObjectsReference);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetSelectedObjects1-2-3
        /// <summary>
        /// Returns the objects from a working context that are currently selected by the user 
        /// in a corresponding user interface
        /// </summary>
        /// <param name="workingContext">
        /// The working context from which the objects are read
        /// </param>
        /// <returns>
        /// The list of selected objects
        /// </returns>
        IList<AutomationObjectSmartPointerAndTypeInfo> IAutomationObjectService.GetSelectedObjects(IAutomationWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Init native selected object list
            int count = 0;
            // InitSelectedObjects builds a selection list on the native side and returns its
            // length in count. GetSelectedObject takes only an index and RemoveSelectedObjects
            // takes no arguments, so both work on the list this call built. The three calls must
            // stay in this order: init, read each index, then remove.
            if (DataExchangeDll.InitSelectedObjects(workingContextWrapper, ref count) == ResultCode.SUCCEEDED)
            {
                List<AutomationObjectSmartPointerAndTypeInfo> result = new List<AutomationObjectSmartPointerAndTypeInfo>();
                // Valid indices run from 0 to count - 1. When count is 0 the loop is skipped, the
                // native list is still removed, and an empty list is returned.
                for (int i = 0; i < count; i++)
                {
                    // A fresh info is built for each index, so every list entry has its own handle
                    // and its own string buffers.
                    AutomationObjectSmartPointerAndTypeInfo info = new AutomationObjectSmartPointerAndTypeInfo();
                    // ObjectHandle is passed by ref to the native call, so it needs a fresh
                    // starting value for every index.
                    info.ObjectHandle = new AutomationObjectSmartPointer();
                    // Each name is passed as a string of 257 spaces, so the native side gets a
                    // buffer of that many characters to write into. On GetSelectedObject,
                    // MarshalAs(LPWStr) overrides the class-wide CharSet.Ansi for these three
                    // strings, so they cross as wide-character strings.
                    info.ObjectName = new String(' ', 257);
                    info.TypeName = new String(' ', 257);
                    info.SpecializedTypeName = new String(' ', 257);

                    // Get selected object
                    DataExchangeDll.GetSelectedObject(i, ref info.ObjectHandle, info.ObjectName, info.TypeName, info.SpecializedTypeName);

                    // cut all strings on first 0-character and add object with type information to result list
                    info.TypeName = CppDefinitions.CutString(info.TypeName);
                    // CutString keeps only the text before the first 0 character. Without it, each
                    // name would keep the rest of the 257-character buffer.
                    info.SpecializedTypeName = CppDefinitions.CutString(info.SpecializedTypeName);
                    info.ObjectName = CppDefinitions.CutString(info.ObjectName);
                    result.Add(info);
                }

                // Remove native selected object list
                DataExchangeDll.RemoveSelectedObjects();
                // By now the native list has been removed, so the returned entries are the only
                // copy of the selection.
                return result;
            }

            // When InitSelectedObjects does not report SUCCEEDED, null is returned instead of a
            // list, and RemoveSelectedObjects is not called on this path. Callers must treat null
            // (the read failed) differently from an empty list (nothing is selected).
            return null;
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetParentObject1-2-3
        /// <summary>
        /// Gets the parent-child hierarchy entry of an automation object.
        /// The resulting SmartPointer is filled with all 3 values as supported by applications (SourceStandard, SourceCustom and Target). 
        /// The SourceCustom key is one of SourceStandard, SourceCustom1, SourceCustom2 or SourceCustom3 as defined by the SmartPointer constructor. 
        /// The SourceCustom key can also be applied to the GetParentObject function. 
        /// The system replaces the SourceCustom key with the value SourceStandard, so the result SmartPointer contains both values as SourceStandard.
        /// </summary>
        /// <param name="workingContext">
        /// The working context of which the parent must be returned
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the object the parent is required for
        /// </param>
        /// <param name="parentHandle">
        /// A reference to a SmartPointer the result is copied into, if the function succeeds 
        /// and found is true
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true if no object was found in the working
        /// context the value returned is false
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetParent']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetParent(IAutomationWorkingContext workingContext,
                                                      AutomationObjectSmartPointer objectHandle,
                                                      ref AutomationObjectSmartPointer parentHandle,
                                                      out bool found)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;
            // parentHandle is passed by ref, so the native side receives the caller's current
            // value and may overwrite it. Per the summary, it holds the parent only when the call
            // succeeds and found is true, so callers should test both.
            return DataExchangeDll.GetParentObject(workingContextWrapper, objectHandle, ref parentHandle, ref found);
        }

        ///////////////////////////////////////////////////////////////////////
        // id=cs.op.Siemens.AutomationInterface.Logic.Private.AutomationObjectService<->GetCounterpartObject1-2-3
        /// <summary>
        /// Returns the counterpart of an automation object, which must be a template.
        /// Counterpart objects are, e.g., an instance to its template or a copy to its original.
        /// </summary>
        /// <param name="workingContext">
        /// The working context of which the counterpart object must be returned
        /// </param>
        /// <param name="objectHandle">
        /// The unique identification of the object to get the counterpart object 
        /// </param>
        /// <param name="counterpartHandle">
        /// A reference to a SmartPointer the result is copied into
        /// </param>
        /// <param name="found">
        /// If the object was successfully retrieved from the working context
        /// found contains the value true if no object was found in the working
        /// context the value returned is false
        /// </param>
        /// <returns>
        /// <include file="Resultcodes.xml" path="//ResultCode[@FunctionName='IAutomationObjectService.GetCounterpart']/Description/node()" />
        /// </returns>
        ResultCode IAutomationObjectService.GetCounterpart(IAutomationWorkingContext workingContext,
                                                           AutomationObjectSmartPointer objectHandle,
                                                           ref AutomationObjectSmartPointer counterpartHandle,
                                                           out bool found)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            AutomationWorkingContextWrapper workingContextWrapper;
            workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

            // Assigned before the ref pass. It stays false unless the native side sets it.
            found = false;
            // counterpartHandle is passed by ref. The caller's current value goes in and may be
            // overwritten, so check the result code and found before using it.
            return DataExchangeDll.GetCounterpartObject(workingContextWrapper, objectHandle, ref counterpartHandle, ref found);
        }

        /// <summary>
        /// Holds the P/Invoke declarations for the native library. No EntryPoint is given, so each
        /// method name must match the exported function name exactly. Cdecl must match how those
        /// functions are exported, because a mismatched calling convention unbalances the stack.
        /// Parameters of type bool use the default Boolean marshaling, which is a 4-byte Win32
        /// BOOL. Arguments without ref are copied to the native side, and only ref arguments are
        /// copied back.
        /// </summary>
        private class DataExchangeDll
        {
            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetCurrentSystemTransaction
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetCurrentSystemTransaction (
                AutomationWorkingContextWrapper workingContext,
                ref AutomationTransactionWrapper currentSystemTransaction,
                ref TransactionMode currentSystemTransactionMode);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetSystemTransactionMode
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetSystemTransactionMode (
                AutomationTransactionWrapper currentSystemTransaction,
                ref TransactionMode currentSystemTransactionMode);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.SetCurrentTransaction
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SetCurrentTransaction (
                AutomationTransactionWrapper currentSystemTransaction,
                int addressType,
                TransactionWrapper currentTransaction);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetCurrentTransaction
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetCurrentTransaction (
                AutomationTransactionWrapper currentSystemTransaction,
                int addressType,
                ref TransactionWrapper currentTransaction);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetObjectScope
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetObjectScope (AutomationWorkingContextWrapper workingContext, ref AutomationObjectScope scope);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetUnattendedMode
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetUnattendedMode (AutomationWorkingContextWrapper workingContext, ref Boolean unattended);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetDeletionAtTargetSettings
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetDeletionAtTargetSettings (AutomationWorkingContextWrapper workingContext, ref Boolean deleteObjectAtTarget, ref Boolean deleteExternalReferencAtTarget);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetDataExchangeModel
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetDataExchangeModel (AutomationWorkingContextWrapper workingContext, ref DataExchangeModel dataExchangeModel);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetContextObjects
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetContextObjects (AutomationWorkingContextWrapper workingContext, int addressType, ref int contextObjectsReference);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.SetContextObjects
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SetContextObjects (AutomationWorkingContextWrapper workingContext, int addressType, int contextObjectsReference);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.InitSelectedObjects
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode InitSelectedObjects (AutomationWorkingContextWrapper workingContext, ref int count);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetSelectedObject
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetSelectedObject (Int32 index, ref AutomationObjectSmartPointer handle, [MarshalAs (UnmanagedType.LPWStr)] String objectName, [MarshalAs (UnmanagedType.LPWStr)] String typeName, [MarshalAs (UnmanagedType.LPWStr)] String specializedTypeName);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.RemoveSelectedObjects
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void RemoveSelectedObjects ();

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.ReadWorkingContextObject
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ReadWorkingContextObject (AutomationWorkingContextWrapper workingContext,
                                                                      AutomationObjectSmartPointer objectHandle,
                                                                      ref AutomationObjectParentChildLink parentChildLink,
                                                                      ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.AppendWorkingContextObject
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppendWorkingContextObject (AutomationTransactionWrapper currentSystemTransaction,
                                                                        AutomationWorkingContextWrapper workingContext,
                                                                        AutomationObjectSmartPointer objectHandle,
                                                                        AutomationObjectSmartPointer parent,
                                                                        ref bool found);


            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.AppendWorkingContextObject2
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppendWorkingContextObject2 (AutomationTransactionWrapper currentSystemTransaction,
                                                                         AutomationWorkingContextWrapper workingContext,
                                                                         AutomationObjectSmartPointerIncludingIdentifier objectHandle,
                                                                         AutomationObjectSmartPointer parent,
                                                                         ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.AppendWorkingContextObjects
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppendWorkingContextObjects (
                AutomationTransactionWrapper currentSystemTransaction,
                AutomationWorkingContextWrapper workingContext,
                AutomationObjectSmartPointer[] objectHandles,
                int objectHandlesCount,
                AutomationObjectSmartPointer parent,
                ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.AppendWorkingContextObjects2
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppendWorkingContextObjects2 (
                AutomationTransactionWrapper currentSystemTransaction,
                AutomationWorkingContextWrapper workingContext,
                AutomationObjectSmartPointerIncludingIdentifier[] objectHandles,
                int objectHandlesCount,
                AutomationObjectSmartPointer parent,
                ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.AppendWorkingContextObjectsToBeSortedByName
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppendWorkingContextObjectsToBeSortedByName (AutomationTransactionWrapper currentSystemTransaction,
                                                                                         AutomationWorkingContextWrapper workingContext,
                                                                                         AutomationObjectSmartPointerAndObjectName[] objectHandles,
                                                                                         int objectHandlesCount,
                                                                                         AutomationObjectSmartPointer parent,
                                                                                         ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.InsertWorkingContextObject
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode InsertWorkingContextObject (AutomationWorkingContextWrapper workingContext,
                                                                        AutomationObjectSmartPointer objectHandle,
                                                                        AutomationObjectParentChildLink parentChildLink,
                                                                        ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.UpdateWorkingContextObject
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode UpdateWorkingContextObject (AutomationWorkingContextWrapper workingContext,
                                                                        AutomationObjectSmartPointer objectHandle,
                                                                        AutomationObjectParentChildLink parentChildLink,
                                                                        ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.DeleteWorkingContextObject
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DeleteWorkingContextObject (AutomationWorkingContextWrapper workingContext,
                                                                        AutomationObjectSmartPointer objectHandle,
                                                                        ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.FlagObjectAsInstance
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode FlagObjectAsInstance (AutomationWorkingContextWrapper workingContext,
                                                                  AutomationObjectSmartPointer objectHandle,
                                                                  AutomationObjectSmartPointer templateHandle,
                                                                  UsedOptionalTemplateElem[] usedOptionalTemplateElements,
                                                                  int usedOptionalTemplateElementsCount,
                                                                  ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetParent
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetParentObject (AutomationWorkingContextWrapper workingContext,
                                                             AutomationObjectSmartPointer objectHandle,
                                                             ref AutomationObjectSmartPointer parentHandle,
                                                             ref bool found);

            ///////////////////////////////////////////////////////////////////////
            // id=cs.impl.Siemens.AutomationInterface.Logic.Private.AutomationObjectService.GetCounterpart
            [DllImport ("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetCounterpartObject (AutomationWorkingContextWrapper workingContext,
                                                                  AutomationObjectSmartPointer objectHandle,
                                                                  ref AutomationObjectSmartPointer counterpartHandle,
                                                                  ref bool found);

        }

    }


}
