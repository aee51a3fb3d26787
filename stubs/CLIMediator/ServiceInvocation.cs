// Stand-in for ServiceInvocation.dll, the data-exchange core's service entry points (see Core.cs). Each method has the
// signature of the import that calls it; text buffers the caller hands in to be filled, and arrays of structures, are pointers here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Private;
using Siemens.AutomationInterface.UI.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;

namespace CLIMediator
{
    public static class ServiceInvocation
    {
        internal static void Write(IntPtr buffer, string text)
        {
            char[] chars = ((text ?? "") + "\0").ToCharArray();
            Marshal.Copy(chars, 0, buffer, chars.Length);
        }

        /// <summary>The items of an array of structures the caller hands in (Mono marshals no such array into managed code).</summary>
        internal static T[] Items<T>(IntPtr array, int count)
        {
            return Enumerable.Range(0, count).Select(i => (T)Marshal.PtrToStructure(array + i * Marshal.SizeOf(typeof(T)), typeof(T))).ToArray();
        }

        private static Context ContextOf(AutomationWorkingContextWrapper workingContext)
        {
            return Core.Context(workingContext.WorkingContextID);
        }

        private static IAutomationEnvironment Environment(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext)
        {
            return new AutomationEnvironment(workingContext.WorkingContextID, transaction.TransactionID);
        }

        public static ResultCode AIRegister(int lcid)
        {
            return Core.Register();
        }

        public static ResultCode AIUnregister()
        {
            return Core.Unregister();
        }

        #region Transactions

        public static ResultCode Begin(TransactionMode accessMode, ref AutomationTransactionWrapper proxy)
        {
            proxy.TransactionID = Core.Begin(accessMode, CSAdapterMediator.GetRegisteredAddressTypes(Core.Index) ?? new int[0]);
            return ResultCode.OK;
        }

        public static ResultCode Commit(AutomationTransactionWrapper proxy)
        {
            return Core.End(proxy.TransactionID, CSAdapterMediator.TransactionCommit, true);
        }

        public static ResultCode Abort(AutomationTransactionWrapper proxy)
        {
            return Core.End(proxy.TransactionID, CSAdapterMediator.TransactionAbort, true);
        }

        public static ResultCode Checkpoint(AutomationTransactionWrapper proxy)
        {
            return Core.End(proxy.TransactionID, CSAdapterMediator.TransactionCheckpoint, false);
        }

        #endregion

        #region Exchange

        private static ResultCode Serialize(AutomationObjectReferenceWrapper objectReference, IList<AutomationObjectIdentifier> selection, DataExchangeModel model, long filter, string fileName, bool unattended)
        {
            Context context;
            ResultCode result = Core.Open(objectReference.GetAutomationObjectReference(), model, filter, unattended, TransactionMode.Read, selection, out context);
            if (result == ResultCode.OK)
                Core.WriteFile(context, fileName);
            Core.Close(context);
            return result;
        }

        public static ResultCode SerializationService(AutomationObjectReferenceWrapper objectReference, DataExchangeModel dataExchangeModel, long filter,
            [MarshalAs(UnmanagedType.LPWStr)] string fileName, bool unattended)
        {
            return Serialize(objectReference, null, dataExchangeModel, filter, fileName, unattended);
        }

        public static ResultCode SelectiveSerializationService(AutomationObjectReferenceWrapper objectReference,
            IntPtr selectedObjects, int selectedObjectsCount,
            DataExchangeModel dataExchangeModel, long filter, [MarshalAs(UnmanagedType.LPWStr)] string fileName, bool unattended)
        {
            return Serialize(objectReference, Items<AutomationObjectIdentifierWrapper>(selectedObjects, selectedObjectsCount).Select(s => s.GetAutomationObjectIdentifier()).ToList(), dataExchangeModel, filter, fileName, unattended);
        }

        /// <summary>Imports the source (B, or A for the other direction) into the target, both opened as contexts.</summary>
        private static ResultCode Exchange(AutomationObjectReferenceWrapper objectReferenceA, AutomationObjectReferenceWrapper objectReferenceB,
            IList<AutomationObjectIdentifier> selection, DataExchangeModel model, ImportDirection direction, long filter, Core.Mode mode, bool suppressDeletion, bool unattended)
        {
            if (direction == ImportDirection.Undefined)
                return ResultCode.OutOfRange;
            AutomationObjectReference target = (direction == ImportDirection.ImportFromBToA ? objectReferenceA : objectReferenceB).GetAutomationObjectReference();
            AutomationObjectReference source = (direction == ImportDirection.ImportFromBToA ? objectReferenceB : objectReferenceA).GetAutomationObjectReference();
            Context sourceContext, targetContext = null;
            ResultCode result = Core.Open(source, model, filter, unattended, TransactionMode.Read, null, out sourceContext);
            if (result == ResultCode.OK)
                result = Core.Open(target, model, filter, unattended, TransactionMode.ReadWrite, selection, out targetContext);
            if (result == ResultCode.OK)
            {
                targetContext.DeleteAtTarget = !suppressDeletion;
                result = Core.Import(sourceContext, targetContext, mode, suppressDeletion);
                if (result != ResultCode.OK)
                    Core.End(targetContext.Transaction, CSAdapterMediator.TransactionAbort, true);
            }
            if (targetContext != null)
            {
                if (result != ResultCode.OK)
                    targetContext.Transaction = 0;
                Core.Close(targetContext);
            }
            Core.Close(sourceContext);
            return result;
        }

        public static ResultCode ImportService(AutomationObjectReferenceWrapper objectReferenceA, AutomationObjectReferenceWrapper objectReferenceB,
            DataExchangeModel dataExchangeModel, ImportDirection direction, long filter, [MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
            bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog)
        {
            return Exchange(objectReferenceA, objectReferenceB, null, dataExchangeModel, direction, filter, Core.Mode.Import, suppressDeletion, unattended);
        }

        public static ResultCode SelectiveImportService(AutomationObjectReferenceWrapper objectReferenceA, AutomationObjectReferenceWrapper objectReferenceB,
            IntPtr selectedObjects, int selectedObjectsCount,
            DataExchangeModel dataExchangeModel, ImportDirection direction, long filter, [MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
            bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog)
        {
            return Exchange(objectReferenceA, objectReferenceB, Items<AutomationObjectIdentifierWrapper>(selectedObjects, selectedObjectsCount).Select(s => s.GetAutomationObjectIdentifier()).ToList(), dataExchangeModel,
                direction, filter, Core.Mode.Merge, suppressDeletion, unattended);
        }

        public static ResultCode MergeService(AutomationObjectReferenceWrapper objectReferenceA, AutomationObjectReferenceWrapper objectReferenceB,
            DataExchangeModel dataExchangeModel, ImportDirection direction, long filter, [MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
            bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog)
        {
            return Exchange(objectReferenceA, objectReferenceB, null, dataExchangeModel, direction, filter, Core.Mode.Merge, true, unattended);
        }

        /// <summary>Updates the instance tree's objects from each template: attributes only, nothing created or deleted.</summary>
        public static ResultCode TemplateUpdateService(AutomationObjectReferenceWrapper instanceTree,
            IntPtr templates, int templateCount,
            DataExchangeModel dataExchangeModel, long filter, [MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType, bool unattended, bool useViewerDialog)
        {
            ResultCode result = ResultCode.OK;
            foreach (AutomationObjectOfTemplateWrapper template in Items<AutomationObjectOfTemplateWrapper>(templates, templateCount))
            {
                if (result != ResultCode.OK)
                    break;
                result = Exchange(instanceTree, template.ObjectReference, null, dataExchangeModel, ImportDirection.ImportFromBToA, filter, Core.Mode.Update, true, unattended);
            }
            return result;
        }

        public static ResultCode ComparisonService(AutomationObjectReferenceWrapper objectReferenceA, AutomationObjectReferenceWrapper objectReferenceB,
            DataExchangeModel dataExchangeModel, long filter, [MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType, bool unattended, bool useViewerDialog, ref bool identical)
        {
            Session session;
            ResultCode result = Session.Open(objectReferenceA.GetAutomationObjectReference(), objectReferenceB.GetAutomationObjectReference(), dataExchangeModel, filter, unattended, out session);
            if (result == ResultCode.OK)
                identical = session.Root.Status == DifferenceStatus.Identical;
            session.Close();
            if (result == ResultCode.OK && useViewerDialog)
                result = ShowViewer(viewerDialogType, objectReferenceA.GetAutomationObjectReference(), objectReferenceB.GetAutomationObjectReference(), dataExchangeModel, filter);
            return result;
        }

        /// <summary>
        /// The core's viewer dialog: the difference viewer of the named viewer type (the first one the viewer list has,
        /// without a name) in a window of its own, shown until the user closes it.
        /// </summary>
        private static ResultCode ShowViewer(string viewerDialogType, AutomationObjectReference referenceA, AutomationObjectReference referenceB, DataExchangeModel model, long filter)
        {
            UIServiceProvider provider = new UIServiceProvider();
            List<ViewerInfo> viewers = ((IViewerInfoCollection)provider.GetService(typeof(IViewerInfoCollection))).ViewerInfos;
            IDifferenceViewer viewer = (IDifferenceViewer)provider.GetService(typeof(IDifferenceViewer));
            using (Form dialog = new Form() { Text = "Compare", Size = new System.Drawing.Size(800, 600) })
            {
                viewer.Control.Dock = DockStyle.Fill;
                dialog.Controls.Add(viewer.Control);
                // the viewer's close button disposes the viewer, which then closes its window
                viewer.Closing += (sender, e) => { if (dialog.Visible) dialog.Close(); };
                ResultCode result = viewer.Show(viewers.FirstOrDefault(v => v.Name == viewerDialogType) ?? viewers.First(), referenceA, referenceB, model, (int)filter, false);
                if (result == ResultCode.OK)
                    dialog.ShowDialog();
                return result;
            }
        }

        public static ResultCode GetObjectReferenceFromXMLFileService([MarshalAs(UnmanagedType.LPWStr)] string fileNameWelratorML, bool unattended, ref AutomationObjectReferenceWrapper objectReference)
        {
            Context context = Core.NewContext(new DataExchangeModel(), 0, unattended);
            context.File = fileNameWelratorML;
            ResultCode result = System.IO.File.Exists(context.File) ? Core.ReadFile(context) : ResultCode.KeyNotFound;
            if (result == ResultCode.OK)
            {
                System.Xml.Linq.XElement root = System.Xml.Linq.XDocument.Load(context.File).Root;
                objectReference = new AutomationObjectReferenceWrapper(new AutomationObjectReference() { AddressType = (string)root.Attribute("AddressType"), Address = Convert.FromBase64String((string)root.Attribute("Address")) });
            }
            Core.Close(context);
            return result;
        }

        public static ResultCode InitSelectedObjectsFromXMLFile(AutomationObjectReferenceWrapper objectReference, bool unattended, ref int count, ref long filter)
        {
            Context context;
            ResultCode result = Core.Open(objectReference.GetAutomationObjectReference(), new DataExchangeModel(), 0, unattended, TransactionMode.Read, null, out context);
            if (result == ResultCode.OK)
            {
                Core.Pending["SelectedFromFile"] = context.Selection.Select(s => new AutomationObjectReference() { AddressType = Core.FileAddressName, Address = Core.FileAddress(s.ObjectName, s.TypeName, s.SpecializedTypeName) }).ToList();
                count = context.Selection.Count;
                filter = context.Filter;
            }
            Core.Close(context);
            return result;
        }

        public static ResultCode GetSelectedObjectFromXMLFile(int index, ref AutomationObjectReferenceWrapper selectedObjectFromXMLFile)
        {
            selectedObjectFromXMLFile = new AutomationObjectReferenceWrapper((AutomationObjectReference)Core.Pending["SelectedFromFile"][index]);
            return ResultCode.OK;
        }

        public static void RemoveSelectedObjectsFromXMLFile()
        {
            Core.Pending.Remove("SelectedFromFile");
        }

        #endregion

        #region Working contexts

        public static ResultCode OpenAutomationWorkingContextService(AutomationObjectReferenceWrapper rootObjectReference, AutomationObjectScope scope,
            DataExchangeModel dataExchangeModel, long filter, bool unattended, ref AutomationObjectSmartPointer rootObjectHandle, ref AutomationWorkingContextWrapper workingContext)
        {
            Context context;
            ResultCode result = Core.Open(rootObjectReference.GetAutomationObjectReference(), dataExchangeModel, filter, unattended, TransactionMode.Read, null, out context);
            if (result != ResultCode.OK)
            {
                Core.Close(context);
                return result;
            }
            context.Scope = scope;
            if (context.Top.Children.Count > 0)
                rootObjectHandle = context.Top.Children[0].Handle;
            workingContext.WorkingContextID = context.Id;
            return ResultCode.OK;
        }

        public static ResultCode CloseWorkingContext(AutomationWorkingContextWrapper proxy, bool unattended)
        {
            Context context = ContextOf(proxy);
            if (context == null)
                return ResultCode.KeyNotFound;
            Core.Close(context);
            return ResultCode.OK;
        }

        public static ResultCode GetWorkingContextRootObject(AutomationWorkingContextWrapper proxy, bool unattended, ref AutomationObjectSmartPointer objectHandle)
        {
            Context context = ContextOf(proxy);
            if (context == null || context.Top.Children.Count == 0)
                return ResultCode.KeyNotFound;
            objectHandle = context.Top.Children[0].Handle;
            return ResultCode.OK;
        }

        public static ResultCode UpdateWorkingContext(AutomationWorkingContextWrapper proxy, bool unattended)
        {
            Context context = ContextOf(proxy);
            if (context == null)
                return ResultCode.KeyNotFound;
            return context.AddressType == Core.FileAddressType ? ResultCode.OK : Core.Load(context);
        }

        public static ResultCode EnforceDataVersionCheck(AutomationWorkingContextWrapper proxy)
        {
            return ContextOf(proxy) == null ? ResultCode.KeyNotFound : ResultCode.OK;
        }

        public static ResultCode GetObjectReference(AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, ref AutomationObjectReferenceWrapper objectReference)
        {
            Context context = ContextOf(workingContext);
            if (context == null)
                return ResultCode.KeyNotFound;
            byte[] address = null;
            ResultCode result = CSAdapterMediator.ObjectHandle2PersistentObjectAddress(Core.Index, context.WorkingContext, objectHandle, 513, ref address);
            if (result == ResultCode.OK)
                objectReference = new AutomationObjectReferenceWrapper(new AutomationObjectReference() { AddressType = Core.AddressTypeName(objectHandle.AddressType), Address = address });
            return result;
        }

        /// <summary>Writes a message into the working context's log and onto the error output.</summary>
        public static ResultCode LogMessage(AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, LogMessageType messageType,
            [MarshalAs(UnmanagedType.LPWStr)] string objectType, [MarshalAs(UnmanagedType.LPWStr)] string objectName, [MarshalAs(UnmanagedType.LPWStr)] string objectPath,
            [MarshalAs(UnmanagedType.LPWStr)] string message, [MarshalAs(UnmanagedType.LPWStr)] string helpContext)
        {
            string line = string.Format("{0}: {1} {2} {3}: {4}", messageType, objectType, objectName, objectPath, message);
            Context context = ContextOf(workingContext);
            if (context != null)
                context.Log.Add(line);
            Console.Error.WriteLine(line);
            return ResultCode.OK;
        }

        #endregion

        #region Objects

        public static ResultCode CreateObjectService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext,
            AutomationObjectSmartPointer parentObjectHandle, AutomationObjectSmartPointer predecessor, [MarshalAs(UnmanagedType.LPWStr)] string typeName,
            [MarshalAs(UnmanagedType.LPWStr)] string specializedTypeName, IntPtr initializers,
            int initializerCount, ref AutomationObjectSmartPointer objectHandle, bool unattended)
        {
            Context context = ContextOf(workingContext);
            if (context == null)
                return ResultCode.KeyNotFound;
            AutomationObjectSmartPointer created = new AutomationObjectSmartPointer() { AddressType = parentObjectHandle.AddressType };
            bool supported = false;
            ResultCode result = CSAdapterMediator.AddressComplete(Core.Index, context.WorkingContext, ref created, typeName, specializedTypeName, null, ref supported);
            if (result == ResultCode.OK)
                result = CSAdapterMediator.ObjectCreate(Core.Index, Environment(transaction, workingContext), parentObjectHandle, predecessor, typeName, specializedTypeName, Items<AutomationObjectAttribute>(initializers, initializerCount), ref created);
            if (result == ResultCode.OK)
            {
                objectHandle = created;
                Core.Read(context, context.Append(created, parentObjectHandle));
            }
            return result;
        }

        /// <summary>Deletes the object a reference names, through its adapter.</summary>
        public static ResultCode DeleteObjectService1(AutomationObjectReferenceWrapper objectReference, bool unattended)
        {
            AutomationObjectReference reference = objectReference.GetAutomationObjectReference();
            Context context = Core.NewContext(new DataExchangeModel(), 0, unattended);
            AutomationObjectSmartPointer handle = new AutomationObjectSmartPointer() { AddressType = Core.AddressType(reference.AddressType) };
            context.Transaction = Core.Begin(TransactionMode.ReadWrite, new[] { handle.AddressType });
            ResultCode result = CSAdapterMediator.PersistentObjectAddress2ObjectHandle(Core.Index, context.WorkingContext, ref handle, reference.Address);
            if (result == ResultCode.OK)
                result = handle.Handle == 0 ? ResultCode.KeyNotFound : CSAdapterMediator.ObjectDelete(Core.Index, context.Environment, handle, handle);
            if (result != ResultCode.OK)
                Core.End(context.Transaction, CSAdapterMediator.TransactionAbort, true);
            Core.Close(context);
            return result;
        }

        public static ResultCode DeleteObjectService2(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] AutomationObjectSmartPointer[] objectHandles, int handleCount, bool unattended)
        {
            Context context = ContextOf(workingContext);
            if (context == null)
                return ResultCode.KeyNotFound;
            foreach (AutomationObjectSmartPointer handle in objectHandles)
            {
                Node node = context.Find(handle);
                ResultCode result = CSAdapterMediator.ObjectDelete(Core.Index, Environment(transaction, workingContext), context.Top.Children.Count > 0 ? context.Top.Children[0].Handle : handle, handle);
                if (result != ResultCode.OK)
                    return result;
                if (node != null)
                    node.Parent.Children.Remove(node);
            }
            return ResultCode.OK;
        }

        /// <summary>Finds the child of a parent with the given type whose attributes have the identifiers' values.</summary>
        public static ResultCode LookUpObjectService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext,
            AutomationObjectSmartPointer parentHandle, [MarshalAs(UnmanagedType.LPWStr)] string typeName, [MarshalAs(UnmanagedType.LPWStr)] string specializedTypeName,
            IntPtr identifiers, int identifierCount, bool unattended, ref AutomationObjectSmartPointer objectHandleOut)
        {
            Context context = ContextOf(workingContext);
            Node parent = context == null ? null : context.Find(parentHandle) ?? context.Top;
            AutomationObjectAttribute[] wanted = Items<AutomationObjectAttribute>(identifiers, identifierCount);
            Node found = parent == null ? null : parent.Children.FirstOrDefault(c => c.Type == typeName && (string.IsNullOrEmpty(specializedTypeName) || c.SpecializedType == specializedTypeName)
                && wanted.All(i => (i.Name == "Name" ? c.Name : c.Value(i.Name)) == i.Value));
            if (found == null)
                return ResultCode.KeyNotFound;
            objectHandleOut = found.Handle;
            return ResultCode.OK;
        }

        public static ResultCode GetTypeNameService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, IntPtr typeName)
        {
            string text;
            ResultCode result = CSAdapterMediator.TypeNameGet(Core.Index, Environment(transaction, workingContext), objectHandle, false, out text);
            if (result == ResultCode.OK)
                Write(typeName, text);
            return result;
        }

        public static ResultCode GetSpecializedTypeNameService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, IntPtr specializedTypeName)
        {
            string text;
            ResultCode result = CSAdapterMediator.SpecializedTypeNameGet(Core.Index, Environment(transaction, workingContext), objectHandle, out text);
            if (result == ResultCode.OK)
                Write(specializedTypeName, text);
            return result;
        }

        public static ResultCode GetParentServiceFromHandle(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, ref AutomationObjectSmartPointer objectHandleOut)
        {
            return CSAdapterMediator.ParentGet(Core.Index, Environment(transaction, workingContext), objectHandle, ref objectHandleOut);
        }

        public static ResultCode GetAttributeService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle,
            [MarshalAs(UnmanagedType.LPWStr)] string attributeName, bool unattended, IntPtr attributeValue)
        {
            string value;
            ResultCode result = CSAdapterMediator.AttributeGet(Core.Index, Environment(transaction, workingContext), objectHandle, attributeName, out value);
            if (result == ResultCode.OK)
                Write(attributeValue, value);
            return result;
        }

        public static ResultCode SetAttributeService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle,
            [MarshalAs(UnmanagedType.LPWStr)] string attributeName, [MarshalAs(UnmanagedType.LPWStr)] string attributeValue, bool unattended)
        {
            return CSAdapterMediator.AttributeSet(Core.Index, Environment(transaction, workingContext), objectHandle, attributeName, attributeValue);
        }

        public static ResultCode SetAttributesService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle,
            IntPtr inAttributes, int inAttributesCount, bool unattended)
        {
            return CSAdapterMediator.AttributesSet(Core.Index, Environment(transaction, workingContext), objectHandle, Items<AutomationObjectAttribute>(inAttributes, inAttributesCount));
        }

        public static ResultCode InitAttributeObjects(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, ref int count)
        {
            IList<ObjectAttribute> attributes;
            IList<MultilingualObjectAttribute> multilingual;
            ResultCode result = CSAdapterMediator.AttributesGet(Core.Index, Environment(transaction, workingContext), objectHandle, false, false, false, false, out attributes, out multilingual);
            if (result != ResultCode.OK)
                return result;
            Core.Pending["Attributes"] = attributes.Where(a => !a.isRelation).Select(a => new AutomationObjectAttribute() { Name = a.name, Value = a.value }).ToList();
            count = Core.Pending["Attributes"].Count;
            return ResultCode.OK;
        }

        public static ResultCode GetAttribute(int index, ref AutomationObjectAttribute attr)
        {
            attr = (AutomationObjectAttribute)Core.Pending["Attributes"][index];
            return ResultCode.OK;
        }

        public static void RemoveAttributeObjects()
        {
            Core.Pending.Remove("Attributes");
        }

        public static ResultCode InitChildObjects(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, ref int count)
        {
            Context context = ContextOf(workingContext);
            Node node = context == null ? null : context.Find(objectHandle);
            if (node == null)
                return ResultCode.KeyNotFound;
            Core.Pending["Children"] = node.Children.Select(c => c.Handle).ToList();
            count = node.Children.Count;
            return ResultCode.OK;
        }

        public static ResultCode GetChildObject(int index, ref AutomationObjectSmartPointer objectHandle)
        {
            objectHandle = (AutomationObjectSmartPointer)Core.Pending["Children"][index];
            return ResultCode.OK;
        }

        public static void RemoveChildObjects()
        {
            Core.Pending.Remove("Children");
        }

        public static ResultCode InitRelations(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle, bool unattended, ref int count)
        {
            IList<AutomationObjectRelation> relations;
            ResultCode result = CSAdapterMediator.RelationsGet(Core.Index, Environment(transaction, workingContext), objectHandle, out relations);
            if (result != ResultCode.OK)
                return result;
            Core.Pending["Relations"] = relations.ToList();
            count = relations.Count;
            return ResultCode.OK;
        }

        public static ResultCode GetRelation(int index, ref AutomationObjectRelation relation)
        {
            relation = (AutomationObjectRelation)Core.Pending["Relations"][index];
            return ResultCode.OK;
        }

        public static void RemoveRelations()
        {
            Core.Pending.Remove("Relations");
        }

        /// <summary>The objects an object's relation of that name names (in the object's own tree).</summary>
        public static ResultCode InitRelationObjects(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle,
            [MarshalAs(UnmanagedType.LPWStr)] string relationName, bool unattended, ref int count)
        {
            Context context = ContextOf(workingContext);
            Node node = context == null ? Core.FileNode(objectHandle) : context.Find(objectHandle);
            if (node == null)
                return ResultCode.KeyNotFound;
            Core.Pending["RelationObjects"] = node.Relations.Where(r => r.Name == relationName).Select(r => r.Node.Handle).ToList();
            count = Core.Pending["RelationObjects"].Count;
            return ResultCode.OK;
        }

        public static ResultCode GetRelationObject(int index, ref AutomationObjectSmartPointer objectHandle)
        {
            objectHandle = (AutomationObjectSmartPointer)Core.Pending["RelationObjects"][index];
            return ResultCode.OK;
        }

        public static void RemoveRelationObjects()
        {
            Core.Pending.Remove("RelationObjects");
        }

        public static ResultCode AddRelationService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle,
            [MarshalAs(UnmanagedType.LPWStr)] string relationName, AutomationObjectSmartPointer relatedObject, bool unattended)
        {
            return CSAdapterMediator.RelationAdd(Core.Index, Environment(transaction, workingContext), objectHandle, relationName, relatedObject);
        }

        public static ResultCode RemoveRelationService(AutomationTransactionWrapper transaction, AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer objectHandle,
            [MarshalAs(UnmanagedType.LPWStr)] string relationName, AutomationObjectSmartPointer relatedObject, bool unattended)
        {
            return CSAdapterMediator.RelationRemove(Core.Index, Environment(transaction, workingContext), objectHandle, relationName, relatedObject);
        }

        #endregion
    }
}
