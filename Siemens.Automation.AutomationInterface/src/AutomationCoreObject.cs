/*
 * Adapts an ObjectFrame core object to the automation interface, with the adapter type in
 * m_AdapterType deciding what gets reported. Attribute queries first read the configured attribute
 * sets by reflection. They then add each linked object of the configured relations as a relation
 * attribute. Finally they descend through invisible child relations into each child's own adapter
 * and repeat the same steps. Names come from the core Name attribute, from a single configured
 * attribute, or are empty, depending on the adapter's name source. Import and folder lookup
 * resolve adapters through the project manager's context objects, hand creation to ObjectCreator,
 * and number folders with one running index shared across a parent and its invisible children.
 */
namespace Siemens.Automation.AutomationInterface
{
    using Siemens.AutomationInterface.Logic.Interfaces;
    using Siemens.Automation.ObjectFrame;
    using System;
    using System.Collections.Generic;


    public class AutomationCoreObject : AutomationObjectBase
    {
        /// <summary>
        /// Returns the instance of the assigned core object.
        /// </summary>
        public ICoreObject CoreObject
        {
            get
            {
                // This is null when the base object does not implement ICoreObject, and the
                // members below dereference it without checking, so they need a core-backed base
                // object.
                return BaseObject as ICoreObject;
            }
        }

        /// <summary>
        /// Default Construtcor
        /// </summary>
        public AutomationCoreObject()
        {
        }


        /// <summary>
        /// Both output lists are created fresh on every call, and the multilingual list is never
        /// filled. The method returns FAILED if reading an attribute set reports failure. Otherwise
        /// it returns the result of the last invisible-child gathering that ran, or SUCCEEDED when
        /// none ran.
        /// </summary>
        public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute,
                bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes,
                bool returnRelationAsID,
                out IList<ObjectAttribute> attributes,
                out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            ResultCode result = ResultCode.SUCCEEDED;

            attributes = new List<ObjectAttribute>();
            multiLingualAttributes = new List<MultilingualObjectAttribute>();

            if (m_AdapterType.AttributeSets.Count > 0)
            {
                // Each configured set is resolved from its type name with Type.GetType, so a name
                // that is not assembly-qualified is looked up only in the calling assembly and the
                // core library.
                foreach (AdapterInformation.AttributeSetInformation setInfo in m_AdapterType.AttributeSets)
                {
                    // get attribute set for full name
                    Type setType = Type.GetType(setInfo.Name);
                    IAttributeSet setInstance = CoreObject.GetAttributeSet(setType);

                    if (!GetAttributesInAttributeSet(setInstance, setInfo.Attributes, suppressNameAttribute, attributes))
                    {
                        return ResultCode.FAILED;
                    }
                }
            }

            // Each linked object of each configured relation becomes its own attribute with
            // isRelation set, so a relation with three linked objects yields three attributes with
            // the same name.
            foreach (AdapterInformation.RelatedObject relObj in m_AdapterType.RelatedObjects)
            {
                using (ICoreObjectCollection relatedObjects = CoreObject.GetLinkedObjects(relObj.RelationName, GetLinkedObjectsFlags.WorkingVersion | GetLinkedObjectsFlags.ConsiderFolders))
                {
                    if (relatedObjects != null)
                    {
                        foreach (ICoreObject relObjInstance in relatedObjects)
                        {
                            ObjectAttribute attr = new ObjectAttribute();
                            attr.name = relObj.Name;
                            // With returnRelationAsID the value is an ID built from whichever
                            // candidate adapter matches the linked object's type; otherwise it is
                            // the linked object's core Name.
                            if (returnRelationAsID)
                            {
                                attr.value = GetIdOfObject(environment, relObjInstance, GetAdapterNameOfObject(relObjInstance, relObj.AdapterNames), "");
                            }
                            else
                            {
                                ICoreAttributes coreAttrs = relObjInstance.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
                                attr.value = coreAttrs.Name;
                            }
                            attr.isRelation = true;
                            // Linked objects whose ID or name comes out empty are left out of the
                            // list.
                            if (attr.value.Length > 0)
                            {
                                attributes.Add(attr);
                            }
                        }
                    }
                }
            }

            // For each invisible relation, only the first linked child that is listed in
            // IncludedTypes and whose type equals the resolved adapter's TypeName is used, and its
            // attributes are appended to the same list.
            foreach (AdapterInformation.ChildRelation childDesc in m_AdapterType.InvisibleChildRelation)
            {
                ICoreObject childObj = null;
                AdapterType childAdapter = null;
                using (ICoreObjectCollection children = CoreObject.GetLinkedObjects(childDesc.RelationName, GetLinkedObjectsFlags.WorkingVersion | GetLinkedObjectsFlags.ConsiderFolders))
                {
                    if (children != null)
                    {
                        foreach (ICoreObject child in children)
                        {
                            string childAdapterName;
                            string childSpecializedType;
                            if (CheckChild(childDesc.IncludedTypes, child, out childAdapterName, out childSpecializedType))
                            {
                                childAdapter = m_ProjectManager.ContextObjects.GetAdapter(childAdapterName, childSpecializedType, true);
                                if (child.GetObjectType().FullName == childAdapter.TypeName)
                                {
                                    if (childObj != null)
                                    {
                                        throw new InvalidOperationException("InvisibleChildRelation may not have more than one linked object");
                                    }
                                    childObj = child;
                                    break;
                                }
                            }
                        }
                    }
                }

                // A relation with no matching child is skipped silently here, whereas
                // GetChildAttributeAndRelations logs an error and fails in that case.
                if (childObj != null)
                {
                    result = GetChildAttributeAndRelations(childObj, childAdapter, environment, suppressNameAttribute, returnRelationAsID, attributes);
                    if (result != ResultCode.SUCCEEDED)
                    {
                        // The first failing child stops the loop and its result code is returned,
                        // while the attributes gathered so far remain in the output list.
                        break;
                    }
                }
            }

            return result;
        }


        public override ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out string typeName)
        {
            // When dependentOnForeignLanguage is set, the name comes from the core object's own
            // type; otherwise the adapter's name is used.
            if (dependentOnForeignLanguage)
            {
                typeName = CoreObject.GetObjectType().Name;
            }
            else
            {
                typeName = m_AdapterType.Name;
            }
            return ResultCode.SUCCEEDED;
        }

        /// <summary>
        /// Reports NOTIMPL rather than FAILED when no name can be produced for this object.
        /// </summary>
        public override ResultCode GetNameSubstitute(IAutomationEnvironment environment, out string nameSubstitute)
        {
            if (GetNameSubstitute(environment, CoreObject, m_AdapterType, out nameSubstitute))
            {
                return ResultCode.SUCCEEDED;
            }
            return ResultCode.NOTIMPL;
        }

        /// <summary>
        /// For any object other than this one, the core Name attribute is returned directly. For
        /// this object, the adapter's name source decides through GetObjectName, and false comes
        /// back only when that call fails.
        /// </summary>
        protected bool GetNameSubstitute(IAutomationEnvironment environment, ICoreObject coreObject, AdapterType adapter, out string nameSubstitute)
        {
            if (coreObject != CoreObject)
            {
                ICoreAttributes coreAttrs = coreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
                nameSubstitute = coreAttrs.Name;
                return true;
            }
            return (GetObjectName(environment, out nameSubstitute) == ResultCode.SUCCEEDED);
        }

        public override ResultCode GetObjectName(IAutomationEnvironment environment, out string name)
        {
            name = "";
            // Default reads the core Name. AttributeSet needs exactly one matching attribute, so a
            // set with two matching properties fails. WithoutName yields an empty name. Any other
            // source returns NOTIMPL and leaves the name empty.
            switch (m_AdapterType.ObjectName.Source)
            {
                case AdapterInformation.ObjectNameSource.Default:
                    {
                        ICoreAttributes coreAttrs = CoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
                        name = coreAttrs.Name;

                        break;
                    }
                case AdapterInformation.ObjectNameSource.AttributeSet:
                    {
                        List<ObjectAttribute> attributes = new List<ObjectAttribute>();
                        Type setType = Type.GetType(m_AdapterType.ObjectName.AttributeSet.Name);
                        IAttributeSet attrSet = CoreObject.GetAttributeSet(setType);
                        // Name suppression is off here, so an attribute called Name can serve as
                        // the object name.
                        if (!GetAttributesInAttributeSet(attrSet, m_AdapterType.ObjectName.AttributeSet.Attributes, false, attributes) || attributes.Count != 1)
                        {
                            return ResultCode.FAILED;
                        }
                        name = attributes[0].value;

                        break;
                    }
                case AdapterInformation.ObjectNameSource.WithoutName:

                    name = "";
                    break;

                default:

                    return ResultCode.NOTIMPL;
            }
            return ResultCode.SUCCEEDED;
        }

        public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            return ResultCode.NOTIMPL;
        }

        public override ResultCode GetIcon(IAutomationEnvironment environment, out AIIcon objectIcon)
        {
            // The same icon key is returned for every core object, whatever its type.
            objectIcon = m_ProjectManager.ContextObjects.GetIcon("BrowserIcon2");
            return ResultCode.SUCCEEDED;
        }

        public override ResultCode GetSpecializedTypeName(IAutomationEnvironment environment, out string specializedTypeName)
        {
            specializedTypeName = "";
            return ResultCode.SUCCEEDED;
        }

        public override ResultCode GetStorageLocation(IAutomationEnvironment environment, out string storageLocation)
        {
            storageLocation = CoreObject.Persistence.ProjectPath;
            // Drops the final 14 characters of the project path, so a 20-character path keeps its
            // first 6; a path shorter than 14 characters makes Substring throw.
            storageLocation = storageLocation.Substring(0, storageLocation.Length - 14);
            return ResultCode.SUCCEEDED;
        }

        public override ResultCode GetDisplayTypeName(IAutomationEnvironment environment, string specializedTypeName, out string displayName)
        {
            displayName = CoreObject.GetObjectType().Name;
            return ResultCode.SUCCEEDED;
        }

        public override ResultCode CreateChild(IAutomationEnvironment environment, string typeName1, string specializedTypeName1, AutomationObjectBase predecessorObj, string typeName2, string specializedTypeName2, ref AutomationObjectSmartPointer createdObject)
        {
            IAutomationObjectFactory objFactory;
            ServiceProvider provider = new ServiceProvider();

            createdObject.AddressType = 0;
            createdObject.Handle = 0;

            objFactory = provider.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            if (objFactory == null)
            {
                return ResultCode.FAILED;
            }
            return ResultCode.SUCCEEDED;
        }


        public override ResultCode ImportChild(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject, AutomationObjectBase targetPredecessor, string typeName, string specializedTypeName, ref AutomationObjectSmartPointer createdObject)
        {
            // Delegates to the internal overload with folder index 0.
            return ImportChild(environment, masterObject, masterRootObject, targetPredecessor, typeName, specializedTypeName, 0, ref createdObject);
        }

        internal override ResultCode ImportChild(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject, AutomationObjectBase targetPredecessor, string typeName, string specializedTypeName, int folderIndex, ref AutomationObjectSmartPointer createdObject)
        {
            IAutomationObjectFactory objFactory;
            ServiceProvider provider = new ServiceProvider();

            // The output pointer is zeroed first, so the returns that happen before ImportObject
            // leave a zero handle instead of whatever the caller passed in.
            createdObject.AddressType = 0;
            createdObject.Handle = 0;

            objFactory = provider.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            if (objFactory == null)
            {
                return ResultCode.FAILED;
            }

            // The master handle is turned into an object through the factory so that its name can
            // be read and it can be handed to the creator.
            IAutomationObject master = objFactory.GetAutomationObject(environment.WorkingContext, masterObject);
            AdapterType adapter = m_ProjectManager.ContextObjects.GetAdapter(typeName, specializedTypeName, true);

            // An IntermediateFolder import creates a folder under this core object, named after
            // the master, without going through the adapter's creator class.
            if (specializedTypeName == "IntermediateFolder")
            {
                string name;
                master.GetObjectName(environment, out name);
                createdObject = CreateIntermediateFolder(environment, CoreObject, name);
                return ResultCode.SUCCEEDED;
            }

            // Adapters without a creator class (a negative index) cannot be imported. Both this
            // case and a failed ImportObject return NOTIMPL rather than FAILED.
            if (adapter.CreatorClassIndex < 0)
            {
                return ResultCode.NOTIMPL;
            }
            if (!ObjectCreator.ImportObject(this, environment, adapter, master, targetPredecessor, specializedTypeName, m_ProjectManager, m_ProjectHandle, folderIndex, out createdObject))
            {
                return ResultCode.NOTIMPL;
            }

            return ResultCode.SUCCEEDED;
        }



        /// <summary>
        /// index is a running folder position shared across the recursion. Each non-matching folder
        /// of this adapter advances it by one, and then invisible children are searched with the
        /// same counter. For example, with folders X and Y, name Y and a starting index of 0, the
        /// pointer is created with index 1. On a miss, index ends up past every folder examined.
        /// </summary>
        protected override bool FindFolder(AdapterType adapterType, object obj, string name, ref int index, ref AutomationObjectSmartPointer result)
        {
            ICoreObject coreObj = obj as ICoreObject;
            if (coreObj == null)
            {
                return false;
            }

            foreach (AdapterInformation.FolderChild folder in adapterType.FolderChildRelations)
            {
                if (name == folder.Name)
                {
                    // The pointer is built from coreObj, which is the invisible child when this is
                    // reached by recursion, combined with this object's adapter name, specialized
                    // type and handle.
                    result = m_ProjectManager.ContextObjects.CreateSmartPointerForFolder(coreObj, m_AdapterType.Name, m_AdapterType.SpecializedType, index, m_Handle, m_ProjectHandle);
                    return true;
                }
                index++;
            }

            foreach (AdapterInformation.ChildRelation childDesc in adapterType.InvisibleChildRelation)
            {
                // Only a single linked object per invisible relation is inspected here, and the
                // recursion uses that child's own adapter.
                ICoreObject childObj = coreObj.GetLinkedObject(childDesc.RelationName, GetLinkedObjectsFlags.WorkingVersion | GetLinkedObjectsFlags.ConsiderFolders);

                string childAdapterName;
                string childSpecializedType;
                if (childObj != null && CheckChild(childDesc.IncludedTypes, childObj, out childAdapterName, out childSpecializedType))
                {
                    AdapterType childAdapter = m_ProjectManager.ContextObjects.GetAdapter(childAdapterName, childSpecializedType, false);
                    if (FindFolder(childAdapter, childObj, name, ref index, ref result))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the public properties of the set's runtime type. For each property it takes the
        /// first configured attribute with the same name, so output order follows reflection's
        /// property order, not the configuration order. Unmatched properties are skipped, a null
        /// value becomes an empty string, and other values use ToString. The method always returns
        /// true.
        /// </summary>
        private bool GetAttributesInAttributeSet(IAttributeSet attrSet, List<AdapterInformation.AttributeInformation> setInformation, bool suppressNameAttribute, IList<ObjectAttribute> attributes)
        {
            Type setType = attrSet.GetType();

            var properties = setType.GetProperties();

            foreach (var prop in properties)
            {
                foreach (AdapterInformation.AttributeInformation attrInformation in setInformation)
                {
                    // we cannot determine which attribute is a name attribute in general, so we 
                    // suppress here all attributes that are called "Name"
                    if (suppressNameAttribute && attrInformation.Name == "Name")
                    {
                        continue;
                    }
                    if (attrInformation.Name == prop.Name)
                    {
                        ObjectAttribute attr = new ObjectAttribute();
                        attr.name = attrInformation.Name;
                        object tmp = prop.GetValue(attrSet);
                        if (tmp != null)
                        {
                            attr.value = tmp.ToString();
                        }
                        else
                        {
                            attr.value = "";
                        }
                        attr.isRelation = false;

                        attributes.Add(attr);
                        // Stopping at the first match means a name listed twice in the
                        // configuration still yields one attribute per property.
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The object tree is built before anything is registered, so a failed build leaves the
        /// working context untouched. After that, this object is appended under parent and the
        /// tree's elements are added under this object's handle.
        /// </summary>
        protected override ResultCode AddChildren(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
        {
            IAutomationObjectService objectService;
            ServiceProvider provider = new ServiceProvider();

            objectService = provider.GetService(typeof(IAutomationObjectService)) as IAutomationObjectService;
            if (objectService == null)
            {
                return ResultCode.FAILED;
            }

            // crate a tree for this object 
            ResultCode result;

            ObjectTreeElement buildObj = new ObjectTreeElement();
            buildObj.SetHandle(m_Handle);

            result = buildObj.CreateObjectTree(CoreObject, m_AdapterType.Name, m_AdapterType.SpecializedType, m_ProjectManager, m_ProjectHandle);
            if (result != ResultCode.SUCCEEDED)
            {
                return result;
            }

            bool creationReported;
            result = objectService.AppendWorkingContextObject(environment.Transaction, environment.WorkingContext, m_Handle, parent, out creationReported);
            if (result != ResultCode.SUCCEEDED)
            {
                return result;
            }

            return AddObjectTreeElements(buildObj, objectService, environment, m_Handle);
        }

        /// <summary>
        /// Registers only this object under the given handle, without building or adding children;
        /// the creationReported flag is discarded.
        /// </summary>
        protected override ResultCode AddThisObject(IAutomationEnvironment environment, AutomationObjectSmartPointer handle)
        {
            IAutomationObjectService objectService;
            ServiceProvider provider = new ServiceProvider();

            objectService = provider.GetService(typeof(IAutomationObjectService)) as IAutomationObjectService;
            if (objectService == null)
            {
                return ResultCode.FAILED;
            }

            bool creationReported;
            return objectService.AppendWorkingContextObject(environment.Transaction, environment.WorkingContext, m_Handle, handle, out creationReported);
        }

        /// <summary>
        /// Recursive counterpart of GetAttributes for a child described by its own adapter. It
        /// appends to the caller's list, so the attributes of nested invisible children all end up
        /// in one flat list.
        /// </summary>
        protected ResultCode GetChildAttributeAndRelations(ICoreObject coreObj, AdapterType adapter, IAutomationEnvironment environment, bool suppressName, bool returnRelationAsID, IList<ObjectAttribute> attributes)
        {
            ResultCode result = ResultCode.SUCCEEDED;
            if (adapter.AttributeSets.Count > 0)
            {
                foreach (AdapterInformation.AttributeSetInformation setInfo in adapter.AttributeSets)
                {
                    // get attribute set for full name
                    Type setType = Type.GetType(setInfo.Name);
                    IAttributeSet setInstance = coreObj.GetAttributeSet(setType);

                    if (!GetAttributesInAttributeSet(setInstance, setInfo.Attributes, suppressName, attributes))
                    {
                        return ResultCode.FAILED;
                    }
                }
            }

            foreach (AdapterInformation.RelatedObject relObj in adapter.RelatedObjects)
            {
                using (ICoreObjectCollection relObjs = coreObj.GetLinkedObjects(relObj.RelationName, GetLinkedObjectsFlags.WorkingVersion | GetLinkedObjectsFlags.ConsiderFolders))
                {
                    if (relObjs != null)
                    {
                        foreach (ICoreObject relObjInstance in relObjs)
                        {
                            ObjectAttribute attr = new ObjectAttribute();
                            attr.name = relObj.Name;
                            if (returnRelationAsID)
                            {
                                attr.value = GetIdOfObject(environment, relObjInstance, GetAdapterNameOfObject(relObjInstance, relObj.AdapterNames), "");
                            }
                            else
                            {
                                // Relation values here come from GetNameSubstitute, which returns
                                // the core Name for any object other than this one.
                                GetNameSubstitute(environment, relObjInstance, null, out attr.value);
                            }
                            attr.isRelation = true;
                            if (attr.value.Length > 0)
                            {
                                attributes.Add(attr);
                            }
                        }
                    }
                }
            }

            foreach (AdapterInformation.ChildRelation childDesc in adapter.InvisibleChildRelation)
            {
                ICoreObject childObj = null;
                using (ICoreObjectCollection children = coreObj.GetLinkedObjects(childDesc.RelationName, GetLinkedObjectsFlags.WorkingVersion | GetLinkedObjectsFlags.ConsiderFolders))
                {
                    if (children != null)
                    {
                        // Takes the first child whose full type name appears in IncludedTypes;
                        // unlike GetAttributes, it does not also compare against the adapter's
                        // TypeName.
                        foreach (ICoreObject child in children)
                        {
                            bool take = false;
                            foreach (AdapterInformation.IncludedType inclType in childDesc.IncludedTypes)
                            {
                                if (child.GetObjectType().FullName == inclType.TypeName)
                                {
                                    take = true;
                                    break;
                                }
                            }
                            if (take)
                            {
                                childObj = child;
                                break;
                            }
                        }
                    }
                }

                // Every invisible relation must yield a child at this level. A missing one is
                // logged to the dialog as an error and FAILED is returned.
                if (childObj == null)
                {
                    InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog,
                            coreObj.GetObjectType().Name, "", "", "child not found");
                    return ResultCode.FAILED;
                }

                string childAdapterName;
                string childSpecializedType;
                // The child adapter comes from the included-type entry that matched. The child's
                // attributes are gathered by recursion, and the first failure ends the loop with
                // its code.
                if (CheckChild(childDesc.IncludedTypes, childObj, out childAdapterName, out childSpecializedType))
                {
                    AdapterType childAdapter = m_ProjectManager.ContextObjects.GetAdapter(childAdapterName, childSpecializedType, false);
                    if (childObj != null)
                    {
                        result = GetChildAttributeAndRelations(childObj, childAdapter, environment, suppressName, returnRelationAsID, attributes);
                        if (result != ResultCode.SUCCEEDED)
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the first included-type entry whose TypeName equals the child's full type name and
        /// reports that entry's adapter and specialized type. With no match, both outputs are empty
        /// strings and false is returned.
        /// </summary>
        private bool CheckChild(List<AdapterInformation.IncludedType> includedTypes, ICoreObject childObj, out string adapterName, out string specializedTypeName)
        {
            string childObjTypeName = childObj.GetObjectType().FullName;
            foreach (AdapterInformation.IncludedType includedType in includedTypes)
            {
                if (includedType.TypeName == childObjTypeName)
                {
                    adapterName = includedType.AdapterName;
                    specializedTypeName = includedType.SpecializedType;
                    return true;
                }
            }
            adapterName = "";
            specializedTypeName = "";
            return false;
        }


        /// <summary>
        /// adapterNames is a semicolon-separated list. Each name is resolved with an empty
        /// specialized type, and the first whose TypeName equals the object's full type name wins.
        /// For example, "A;B", where only B's adapter has that type, returns "B"; no match returns
        /// an empty string.
        /// </summary>
        private string GetAdapterNameOfObject(ICoreObject relObj, string adapterNames)
        {
            char[] separators = { ';' };
            string[] namesForRelation = adapterNames.Split(separators);
            string relAdapterName = "";

            ContextObjects contextObjects = m_ProjectManager.ContextObjects;
            AdapterType relatedAdapterType;
            string objTypeName = relObj.GetObjectType().FullName;
            foreach (string relatedAdapterName in namesForRelation)
            {
                relatedAdapterType = contextObjects.GetAdapter(relatedAdapterName, "", false);


                if (relatedAdapterType.TypeName == objTypeName)
                {
                    relAdapterName = relatedAdapterName;
                    break;
                }
            }

            return relAdapterName;
        }

        /// <summary>
        /// Follows the adapter's ParentRelation to its single linked parent, picks the parent's
        /// adapter name from the relation's candidates, and builds the parent's ID from both. obj
        /// is expected to be an ICoreObject.
        /// </summary>
        internal override string GetIdOfParent(IAutomationEnvironment environment, object obj, AdapterType adapter)
        {
            ICoreObject coreObj = obj as ICoreObject;
            ICoreObject relObj = coreObj.GetLinkedObject(adapter.ParentRelation.RelationName, GetLinkedObjectsFlags.WorkingVersion | GetLinkedObjectsFlags.ConsiderFolders);
            string parentAdapterName = GetAdapterNameOfObject(relObj, adapter.ParentRelation.AdapterNames);


            return GetIdOfObject(environment, relObj, parentAdapterName, "");
        }
    }
}
