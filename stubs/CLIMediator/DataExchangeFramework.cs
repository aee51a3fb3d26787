// Stand-in for DataExchangeFramework.dll: the working-context services the adapters call (AutomationObjectService),
// and the objects of exchange files, which have no adapter and are read through CppAutomationObject (see Core.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Siemens.AutomationInterface.Logic.Interfaces;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;

namespace CLIMediator
{
    public static class DataExchangeFramework
    {
        public static int AddressTypeFromString([MarshalAs(UnmanagedType.LPWStr)] string addrType)
        {
            return Core.AddressType(addrType);
        }

        #region Working context services

        public static ResultCode GetDataExchangeModel(AutomationWorkingContextWrapper workingContext, ref DataExchangeModel dataExchangeModel)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            dataExchangeModel = context.Model;
            return ResultCode.OK;
        }

        public static ResultCode GetObjectScope(AutomationWorkingContextWrapper workingContext, ref AutomationObjectScope scope)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            scope = context.Scope;
            return ResultCode.OK;
        }

        public static ResultCode GetUnattendedMode(AutomationWorkingContextWrapper workingContext, ref bool unattended)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            unattended = context.Unattended;
            return ResultCode.OK;
        }

        public static ResultCode GetDeletionAtTargetSettings(AutomationWorkingContextWrapper workingContext, ref bool deleteObjectAtTarget, ref bool deleteExternalReferencAtTarget)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            deleteObjectAtTarget = context.DeleteAtTarget;
            deleteExternalReferencAtTarget = context.DeleteExternalReferences;
            return ResultCode.OK;
        }

        /// <summary>The working context an adapter keeps its objects of an address type under (0: none yet).</summary>
        public static ResultCode GetContextObjects(AutomationWorkingContextWrapper workingContext, int addressType, ref int contextObjectsReference)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            int reference;
            contextObjectsReference = context.ContextObjects.TryGetValue(addressType, out reference) ? reference : 0;
            return ResultCode.OK;
        }

        public static ResultCode SetContextObjects(AutomationWorkingContextWrapper workingContext, int addressType, int contextObjectsReference)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            context.ContextObjects[addressType] = contextObjectsReference;
            return ResultCode.OK;
        }

        public static ResultCode InitSelectedObjects(AutomationWorkingContextWrapper workingContext, ref int count)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            Core.Pending["Selection"] = context.Selection.ToList();
            count = context.Selection.Count;
            return ResultCode.OK;
        }

        public static ResultCode GetSelectedObject(int index, ref AutomationObjectSmartPointer handle, IntPtr objectName, IntPtr typeName, IntPtr specializedTypeName)
        {
            AutomationObjectSmartPointerAndTypeInfo selected = (AutomationObjectSmartPointerAndTypeInfo)Core.Pending["Selection"][index];
            handle = selected.ObjectHandle;
            ServiceInvocation.Write(objectName, selected.ObjectName);
            ServiceInvocation.Write(typeName, selected.TypeName);
            ServiceInvocation.Write(specializedTypeName, selected.SpecializedTypeName);
            return ResultCode.OK;
        }

        public static void RemoveSelectedObjects()
        {
            Core.Pending.Remove("Selection");
        }

        /// <summary>Keeps an adapter's object in the working context, under its parent; found tells whether it was there.</summary>
        public static ResultCode AppendWorkingContextObject(AutomationTransactionWrapper currentSystemTransaction, AutomationWorkingContextWrapper workingContext,
            AutomationObjectSmartPointer objectHandle, AutomationObjectSmartPointer parent, ref bool found)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            found = context.Find(objectHandle) != null;
            context.Append(objectHandle, parent);
            return ResultCode.OK;
        }

        public static ResultCode AppendWorkingContextObjects(AutomationTransactionWrapper currentSystemTransaction, AutomationWorkingContextWrapper workingContext,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] AutomationObjectSmartPointer[] objectHandles, int objectHandlesCount, AutomationObjectSmartPointer parent, ref bool found)
        {
            bool one = false;
            found = false;
            foreach (AutomationObjectSmartPointer handle in objectHandles)
            {
                ResultCode result = AppendWorkingContextObject(currentSystemTransaction, workingContext, handle, parent, ref one);
                if (result != ResultCode.OK)
                    return result;
                found |= one;
            }
            return ResultCode.OK;
        }

        public static ResultCode DeleteWorkingContextObject(AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, ref bool found)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            Node node = context == null ? null : context.Find(objectHandle);
            found = node != null;
            if (found)
                node.Parent.Children.Remove(node);
            return ResultCode.OK;
        }

        public static ResultCode GetParentObject(AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, ref AutomationObjectSmartPointer parentHandle, ref bool found)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            Node node = context == null ? Core.FileNode(objectHandle) : context.Find(objectHandle);
            found = node != null && node.Parent != null && node.Parent.Parent != null;
            parentHandle = found ? node.Parent.Handle : new AutomationObjectSmartPointer();
            return ResultCode.OK;
        }

        /// <summary>The counterpart in this working context of an object of another (an exchange file's, an import's source).</summary>
        public static ResultCode GetCounterpartObject(AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, ref AutomationObjectSmartPointer counterpartHandle, ref bool found)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null)
                return ResultCode.KeyNotFound;
            Node node = Core.FileNode(objectHandle) ?? Core.Contexts.Values.Where(c => c != context).Select(c => c.Find(objectHandle)).FirstOrDefault(n => n != null);
            Node counterpart = node == null ? null : Core.Counterpart(node, context);
            found = counterpart != null;
            if (found)
                counterpartHandle = counterpart.Handle;
            return ResultCode.OK;
        }

        public static ResultCode GetCurrentSystemTransaction(AutomationWorkingContextWrapper workingContext, ref AutomationTransactionWrapper currentSystemTransaction, ref TransactionMode currentSystemTransactionMode)
        {
            Context context = Core.Context(workingContext.WorkingContextID);
            if (context == null || context.Transaction == 0)
                return ResultCode.KeyNotFound;
            currentSystemTransaction.TransactionID = context.Transaction;
            currentSystemTransactionMode = Core.TransactionModes[context.Transaction];
            return ResultCode.OK;
        }

        public static ResultCode GetSystemTransactionMode(AutomationTransactionWrapper currentSystemTransaction, ref TransactionMode currentSystemTransactionMode)
        {
            TransactionMode mode;
            if (!Core.TransactionModes.TryGetValue(currentSystemTransaction.TransactionID, out mode))
                return ResultCode.KeyNotFound;
            currentSystemTransactionMode = mode;
            return ResultCode.OK;
        }

        public static ResultCode GetCurrentTransaction(AutomationTransactionWrapper currentSystemTransaction, int addressType, ref TransactionWrapper currentTransaction)
        {
            Dictionary<int, Transaction> transactions;
            Transaction transaction;
            if (!Core.AdapterTransactions.TryGetValue(currentSystemTransaction.TransactionID, out transactions) || !transactions.TryGetValue(addressType, out transaction))
                return ResultCode.KeyNotFound;
            currentTransaction = new TransactionWrapper(transaction);
            return ResultCode.OK;
        }

        public static ResultCode SetCurrentTransaction(AutomationTransactionWrapper currentSystemTransaction, int addressType, TransactionWrapper currentTransaction)
        {
            Dictionary<int, Transaction> transactions;
            if (!Core.AdapterTransactions.TryGetValue(currentSystemTransaction.TransactionID, out transactions))
                return ResultCode.KeyNotFound;
            transactions[addressType] = currentTransaction.GetTransaction();
            return ResultCode.OK;
        }

        #endregion

        #region Objects of exchange files

        /// <summary>An object of an exchange file: its reference's address is the %N name %T type %S specialized-type form.</summary>
        public static ResultCode PersistentObjectAddress2ObjectHandle(AutomationObjectReferenceWrapper objectReference, ref AutomationObjectSmartPointer objectHandle)
        {
            AutomationObjectReference reference = objectReference.GetAutomationObjectReference();
            byte[] address = reference.Address;
            foreach (Context context in Core.Contexts.Values.Where(c => c.AddressType == Core.FileAddressType))
                foreach (Node node in context.Nodes)
                    if (Core.FileAddress(node.Name, node.Type, node.SpecializedType).SequenceEqual(address))
                    {
                        objectHandle = node.Handle;
                        return ResultCode.OK;
                    }
            return ResultCode.KeyNotFound;
        }

        public static ResultCode ObjectHandle2PersistentObjectAddress(AutomationObjectSmartPointer objectHandle, ref AutomationObjectReferenceWrapper objectReference)
        {
            Node node = Core.FileNode(objectHandle);
            if (node == null)
                return ResultCode.KeyNotFound;
            objectReference = new AutomationObjectReferenceWrapper(new AutomationObjectReference() { AddressType = Core.FileAddressName, Address = Core.FileAddress(node.Name, node.Type, node.SpecializedType) });
            return ResultCode.OK;
        }

        private static ResultCode Text(AutomationObjectSmartPointer handle, IntPtr buffer, Func<Node, string> text)
        {
            Node node = Core.FileNode(handle);
            if (node == null)
                return ResultCode.KeyNotFound;
            string value = text(node);
            if (value == null)
                return ResultCode.KeyNotFound;
            ServiceInvocation.Write(buffer, value);
            return ResultCode.OK;
        }

        public static ResultCode ParentGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref AutomationObjectSmartPointer parentHandle, ref bool found)
        {
            Node node = Core.FileNode(handle);
            found = node != null && node.Parent != null && node.Parent.Parent != null;
            parentHandle = found ? node.Parent.Handle : new AutomationObjectSmartPointer();
            return node == null ? ResultCode.KeyNotFound : ResultCode.OK;
        }

        public static ResultCode ObjectNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, IntPtr wName)
        {
            return Text(handle, wName, n => n.Name);
        }

        public static ResultCode GeneratedObjectNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, IntPtr generatedName)
        {
            return Text(handle, generatedName, n => n.Name);
        }

        public static ResultCode IdentifierGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, IntPtr identifier)
        {
            return Text(handle, identifier, n => n.Name);
        }

        public static ResultCode TypeNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, bool dependentOnForeignLanguage, IntPtr typeName)
        {
            return Text(handle, typeName, n => n.Type);
        }

        public static ResultCode SpecializedTypeNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, IntPtr specializedTypeName)
        {
            return Text(handle, specializedTypeName, n => n.SpecializedType);
        }

        public static ResultCode IdentificationCriterionGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref IdentificationCriterion identificationCriterion, ref bool caseSensitive)
        {
            identificationCriterion = IdentificationCriterion.IdentifiedByTypeAndName;
            caseSensitive = true;
            return Core.FileNode(handle) == null ? ResultCode.KeyNotFound : ResultCode.OK;
        }

        public static ResultCode AttributeGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)] string attrName, IntPtr attrValue)
        {
            return Text(handle, attrValue, n => n.Value(attrName));
        }

        public static ResultCode InitAttributesGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, bool dependentOnForeignLanguage,
            bool indexOfNonScalarAttrToBeConcatenated, bool returnRelAsID, ref int count)
        {
            Node node = Core.FileNode(handle);
            if (node == null)
                return ResultCode.KeyNotFound;
            Core.Pending["FileAttributes"] = node.Attributes.ToList();
            count = node.Attributes.Count;
            return ResultCode.OK;
        }

        public static ResultCode OneAttributeGet(int index, ref ObjectAttributeWrapper attr, ref bool isRelation, ref bool isGeneric, ref bool caseSensitive, ref bool available, ref int subAttributeCount)
        {
            AutomationObjectAttribute attribute = (AutomationObjectAttribute)Core.Pending["FileAttributes"][index];
            attr.name = attribute.Name;
            attr.value = attribute.Value;
            attr.unit = "";
            attr.length = "";
            isRelation = false;
            available = true;
            subAttributeCount = 0;
            return ResultCode.OK;
        }

        public static void AttributesDelete()
        {
            Core.Pending.Remove("FileAttributes");
        }

        public static ResultCode InitAttributesGet2(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle,
            IntPtr attrNames, int inAttrNamesCount, ref int count)
        {
            Node node = Core.FileNode(handle);
            if (node == null)
                return ResultCode.KeyNotFound;
            AutomationObjectAttributeName[] names = ServiceInvocation.Items<AutomationObjectAttributeName>(attrNames, inAttrNamesCount);
            Core.Pending["FileAttributes"] = node.Attributes.Where(a => names.Any(n => n.Name == a.Name)).ToList();
            count = Core.Pending["FileAttributes"].Count;
            return ResultCode.OK;
        }

        public static ResultCode OneAttributeGet2(int index, ref ObjectAttributeValueWrapper attr)
        {
            AutomationObjectAttribute attribute = (AutomationObjectAttribute)Core.Pending["FileAttributes"][index];
            attr.name = attribute.Name;
            attr.value = attribute.Value;
            return ResultCode.OK;
        }

        public static void AttributesDelete2()
        {
            Core.Pending.Remove("FileAttributes");
        }

        public static ResultCode RelationGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)] string relName, ref bool isWellKnown, IntPtr relatedObject)
        {
            return Text(handle, relatedObject, n => n.Relations.Where(r => r.Name == relName).Select(r => r.Node.Name).FirstOrDefault());
        }

        public static ResultCode InitRelationsGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref int count)
        {
            Node node = Core.FileNode(handle);
            if (node == null)
                return ResultCode.KeyNotFound;
            Core.Pending["FileRelations"] = node.Relations.ToList();
            count = node.Relations.Count;
            return ResultCode.OK;
        }

        public static ResultCode OneRelationGet(int index, ref ObjectRelationWrapper relation)
        {
            Link one = (Link)Core.Pending["FileRelations"][index];
            relation.name = one.Name;
            relation.relatedObject = one.Node.Name;
            return ResultCode.OK;
        }

        public static void RelationsDelete()
        {
            Core.Pending.Remove("FileRelations");
        }

        #endregion
    }
}
