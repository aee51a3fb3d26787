/*
 * Stands in for a folder-child-relation position under a parent automation object, so dialogs can
 * show that folder as an object of its own. Its name substitute, identifier and type name all come
 * from the FolderChildRelations entry that m_FolderIndex selects in the adapter type. The object's
 * identity comes from its handle, not from a name. Most editing, relation and attribute operations
 * refuse with Failed and give their out parameters empty defaults, while DeleteObject and
 * UpdateAttributes accept with OK and do nothing. Data version, storage location, child creation
 * and import are passed on to the parent object, and import also receives the folder index.
 */
using System.Collections.Generic;
using System.Collections;
using Siemens.Automation.AutomationInterface;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// This IntermediateFolderObject class is just for instantiating objects at a FolderChildRelation 
    /// position if the FolderChildRelations are used in an adapter(type) dialog.
    /// Clicking on the  name of the object calls one of the following light weighted methods:
    /// 		
    ///         AutomationObjectBase GetDisplayNameOfAttribute
    ///         ResultCode GetAttribute
    /// </summary>
    public class IntermediateFolderObject : AutomationObjectBase
    {
        /// <summary>
        /// Index into m_AdapterType.FolderChildRelations; GetIdentifier, GetNameSubstitute and
        /// GetTypeName index the list with it, so a value outside the list makes those calls throw,
        /// and ImportChild hands it to the parent.
        /// </summary>
        protected int m_FolderIndex;
        /// <summary>
        /// Returned by GetSpecializedTypeName as the specialized type of every instance, so callers
        /// can compare against this constant to recognise these objects.
        /// </summary>
        public const string IntermediateFolderName = "IntermediateFolder";

        // required to access the adapters of the parents 
        AutomationObjectBase m_Parent;

        /// <summary>
        /// The parent and folder index are stored first; the handle, adapter, wrapped object and
        /// project go to the base Init.
        /// </summary>
        internal IntermediateFolderObject(AutomationObjectBase parent, object obj, AutomationObjectSmartPointer handle,
                                                    AdapterType adapter, int folderIndex,
                                                    ProjectManager projectManager, ProjectManager.ProjectHandle project)
        {
            m_FolderIndex = folderIndex;
            m_Parent = parent;
            Init(obj, handle, adapter, projectManager, project);
        }

        /// <summary>
        /// Like most operations below, adding relations or objects is refused with Failed.
        /// </summary>
        public override ResultCode AddRelation(IAutomationEnvironment environment, string relationName, AutomationObjectSmartPointer relatedObject)
        {
            return ResultCode.Failed;
        }

        public override ResultCode AddSingleObject(IAutomationEnvironment environment, ref AutomationObjectSmartPointer addedObject)
        {
            return ResultCode.Failed;
        }

        /// <summary>
        /// CanDeepDelete and CanMove answer Failed rather than OK for this folder position.
        /// </summary>
        public override ResultCode CanDeepDelete(IAutomationEnvironment environment)
        {
            return ResultCode.Failed;
        }

        public override ResultCode CanMove(IAutomationEnvironment environment)
        {
            return ResultCode.Failed;
        }

        /// <summary>
        /// Both filter checks report inProjection as false and Failed, so the folder is never
        /// treated as matching a filter.
        /// </summary>
        public override ResultCode CheckAttributeFilter(IAutomationEnvironment environment, string attributeName, int filter, out bool inProjection)
        {
            inProjection = false;
            return ResultCode.Failed;
        }

        public override ResultCode CheckObjectFilter(IAutomationEnvironment environment, int filter, out bool inProjection)
        {
            inProjection = false;
            return ResultCode.Failed;
        }

        /// <summary>
        /// Unlike the other changing operations, deleting returns OK and does nothing, so deleting
        /// the folder position is accepted as a no-op.
        /// </summary>
        public override ResultCode DeleteObject(IAutomationEnvironment environment, AutomationObjectSmartPointer targetRootObject)
        {
            return ResultCode.OK;
        }

        public override ResultCode DoEdit(IAutomationEnvironment environment, AutomationObjectSmartPointer handleOfSecondObject)
        {
            return ResultCode.Failed;
        }

        public override ResultCode DoEditIsSupported(IAutomationEnvironment environment)
        {
            return ResultCode.Failed;
        }

        public override ResultCode GenerateObjects(IAutomationEnvironment environment, IList<AutomationObjectSmartPointer> sources)
        {
            return ResultCode.Failed;
        }

        public override ResultCode GetAppId(IAutomationEnvironment environment, string appName, out string value)
        {
            value = "";
            return ResultCode.Failed;
        }

        /// <summary>
        /// An empty list is returned here, while GetRelations further down returns null; callers
        /// must handle both shapes.
        /// </summary>
        public override ResultCode GetAppIds(IAutomationEnvironment environment, out IList<AutomationObjectAppId> appIds)
        {
            appIds = new List<AutomationObjectAppId>();
            return ResultCode.Failed;
        }

        public override ResultCode GetAttribute(IAutomationEnvironment environment, string attributeName, out string value)
        {
            value = "";
            return ResultCode.Failed;
        }

        public override ResultCode GetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttributeName> attributeNames, out IList<AutomationObjectAttribute> values)
        {
            values = new List<AutomationObjectAttribute>();
            return ResultCode.Failed;
        }

        /// <summary>
        /// This overload returns OK with two empty lists, so callers that enumerate all attributes
        /// get nothing rather than an error; the name-based overload above fails instead.
        /// </summary>
        public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage,
                                                        bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID,
                                                        out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            attributes = new List<ObjectAttribute>();
            multiLingualAttributes = new List<MultilingualObjectAttribute>();
            return ResultCode.OK;
        }

        public override ResultCode GetAttributeValue(IAutomationEnvironment environment, string attributeName, out bool isWellKnown, ref AutomationObjectSmartPointer associatedObject, out string value)
        {
            isWellKnown = false;
            value = "";
            return ResultCode.Failed;
        }

        public override ResultCode GetAutomationObjectReference(IAutomationWorkingContext workingContext, ref AutomationObjectReference objectReference)
        {
            return ResultCode.Failed;
        }

        public override ResultCode GetAutomationObjectSmartPointer(IAutomationEnvironment environment, ref AutomationObjectSmartPointer objectHandle)
        {
            return ResultCode.Failed;
        }

        public override ResultCode GetCounterpart(IAutomationEnvironment environment, ref AutomationObjectReference objectReferenceCounterpart)
        {
            return ResultCode.Failed;
        }

        public override ResultCode GetDataVersion(IAutomationEnvironment environment, out string dataVersion)
        {
            // overwritten to use the data version of the parent object
            return m_Parent.GetDataVersion(environment, out dataVersion);
        }

        public override ResultCode GetDefaultValue(IAutomationEnvironment environment, string attributeName, out string defaultValue)
        {
            defaultValue = "";
            return ResultCode.Failed;
        }

        public override ResultCode GetDigitalSignatureRequested(IAutomationEnvironment environment, ref bool isRequested)
        {
            isRequested = false;
            return ResultCode.Failed;
        }

        /// <summary>
        /// "Name" is returned for whatever attributeName is asked, matching the one attribute a
        /// folder shows.
        /// </summary>
        public override ResultCode GetDisplayNameOfAttribute(IAutomationEnvironment environment, string attributeName, out string displayName)
        {
            displayName = "Name";
            return ResultCode.OK;
        }

        /// <summary>
        /// The type label is fixed to "Folder" and does not depend on specializedTypeName.
        /// </summary>
        public override ResultCode GetDisplayTypeName(IAutomationEnvironment environment, string specializedTypeName, out string displayName)
        {
            displayName = "Folder";
            return ResultCode.OK;
        }

        public override ResultCode GetIcon(IAutomationEnvironment environment, out AIIcon objectIcon)
        {
            // The icon is fetched by the key "Folder" from the project manager's context objects,
            // the same for every intermediate folder.
            objectIcon = m_ProjectManager.ContextObjects.GetIcon("Folder");
            return ResultCode.OK;
        }

        /// <summary>
        /// Two folders sharing a name therefore still get different IDs as long as their handles
        /// differ.
        /// </summary>
        public override ResultCode GetID(IAutomationEnvironment environment, out string ID)
        {
            // Name is not a unique attribute for folders, so we use the handle
            ID = m_Handle.Handle.ToString();
            return ResultCode.OK;
        }

        /// <summary>
        /// Identification uses the name substitute, case-sensitive, because GetObjectName returns
        /// an empty name; the substitute is the Name of the folder relation entry.
        /// </summary>
        public override ResultCode GetIdentificationCriterion(IAutomationEnvironment environment, out bool caseSensitive, out IdentificationCriterion identificationCriterion)
        {
            caseSensitive = true;
            identificationCriterion = IdentificationCriterion.ByNameSubstitute;
            return ResultCode.OK;
        }

        /// <summary>
        /// In the Chart-file browser the displayed name of a folder will be determined by calling "GetIdentifier()" for the
        /// folder.
        /// </summary>
        public override ResultCode GetIdentifier(IAutomationEnvironment environment, out string identifier)
        {
            // GetSortCriterion reports ByIdentifier, so sibling folders are ordered by this
            // Identifier value.
            identifier = m_AdapterType.FolderChildRelations[m_FolderIndex].Identifier;
            return ResultCode.OK;
        }

        public override ResultCode GetNameSubstitute(IAutomationEnvironment environment, out string nameSubstitute)
        {
            nameSubstitute = m_AdapterType.FolderChildRelations[m_FolderIndex].Name;
            return ResultCode.OK;
        }

        public override ResultCode GetObjectName(IAutomationEnvironment environment, out string name)
        {
            // folder objects has no name
            name = "";
            return ResultCode.OK;
        }

        public override ResultCode GetRelation(IAutomationEnvironment environment, string relationName, out bool isWellKnown, out string relatedObject)
        {
            isWellKnown = false;
            relatedObject = "";
            return ResultCode.Failed;
        }

        public override ResultCode GetRelationIcon(IAutomationEnvironment environment, string relationName, out AIIcon relationIcon)
        {
            relationIcon = null;
            return ResultCode.Failed;
        }

        public override ResultCode GetRelations(IAutomationEnvironment environment, out IList<AutomationObjectRelation> relations)
        {
            relations = null;
            return ResultCode.Failed;
        }

        /// <summary>
        /// Sorting by identifier, case-sensitive, is fixed here and does not follow the adapter
        /// type's SortCriterion properties.
        /// </summary>
        public override ResultCode GetSortCriterion(IAutomationEnvironment environment, out bool caseSensitive, out SortCriterion sortCriterion)
        {
            caseSensitive = true;
            sortCriterion = SortCriterion.ByIdentifier;
            return ResultCode.OK;
        }

        public override ResultCode GetSpecializedTypeName(IAutomationEnvironment environment, out string specializedTypeName)
        {
            // Every intermediate folder reports the same specialized type, the
            // IntermediateFolderName constant.
            specializedTypeName = IntermediateFolderName;
            return ResultCode.OK;
        }

        public override ResultCode GetStandardizedValue(IAutomationEnvironment environment, string attributeName, string attributeValue, out string standardizedValue)
        {
            standardizedValue = "";
            return ResultCode.Failed;
        }

        public override ResultCode GetStorageLocation(IAutomationEnvironment environment, out string storageLocation)
        {
            // overwritten to use the storage location of the parent object
            return m_Parent.GetStorageLocation(environment, out storageLocation);
        }

        /// <summary>
        /// dependentOnForeignLanguage is ignored; the type name is the relation entry's Name, the
        /// same text GetNameSubstitute returns.
        /// </summary>
        public override ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out string typeName)
        {
            typeName = m_AdapterType.FolderChildRelations[m_FolderIndex].Name;
            return ResultCode.OK;
        }

        public override ResultCode MoveObject(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
        {
            return ResultCode.Failed;
        }

        /// <summary>
        /// No services are offered; outputParameters is null, not an empty list.
        /// </summary>
        public override ResultCode MultiPurposeFunction(IAutomationEnvironment environment, string serviceName, IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters)
        {
            outputParameters = null;
            return ResultCode.Failed;
        }

        public override ResultCode RelevantToObjectGeneration(IAutomationEnvironment environment, out bool isRelevant, out string objectTypeName)
        {
            isRelevant = false;
            objectTypeName = "";
            return ResultCode.Failed;
        }

        public override ResultCode RemoveRelation(IAutomationEnvironment environment, string relationName, string relationPath)
        {
            return ResultCode.Failed;
        }

        public override ResultCode RemoveRelation(IAutomationEnvironment environment, string relationName, AutomationObjectSmartPointer relatedObject)
        {
            return ResultCode.Failed;
        }

        public override ResultCode SetAppId(IAutomationEnvironment environment, string appName, string value)
        {
            return ResultCode.Failed;
        }

        public override ResultCode SetAttribute(IAutomationEnvironment environment, string attributeName, string value)
        {
            return ResultCode.Failed;
        }

        public override ResultCode SetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttribute> values)
        {
            return ResultCode.Failed;
        }

        public override ResultCode SetCounterpart(IAutomationEnvironment environment, AutomationObjectReference objectReferenceCounterpart)
        {
            return ResultCode.Failed;
        }

        public override ResultCode SetDigitalSignatureRequested(IAutomationEnvironment environment, bool isRequested)
        {
            return ResultCode.Failed;
        }

        public override ResultCode UpdateAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, string attributeName, string attributeValue)
        {
            return ResultCode.Failed;
        }

        /// <summary>
        /// UpdateAttributes returns OK without changing anything, while the single-attribute
        /// UpdateAttribute above fails.
        /// </summary>
        public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            return ResultCode.OK;
        }

        public override ResultCode UpdateRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, string relationName, string relationPath)
        {
            return ResultCode.Failed;
        }

        // This implementions have to be overwritten to take the properties of the parent folder object.
        // With the standard implementation some dialogs has problems in case of empty adapters (refreshing of dialogs).

        public override ResultCode CreateChild(IAutomationEnvironment environment, string typeName1, string specializedTypeName1, AutomationObjectBase predecessorObj, string typeName2, string specializedTypeName2, ref AutomationObjectSmartPointer createdObject)
        {
            // All arguments are passed on unchanged to the parent's CreateChild, so the result is
            // whatever the parent produces; no folder index is added here.
            return m_Parent.CreateChild(environment, typeName1, specializedTypeName1, predecessorObj, typeName2, specializedTypeName2, ref createdObject);
        }

        public override ResultCode ImportChild(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject,
                                                      AutomationObjectBase targetPredecessor, string typeName, string specializedTypeName, ref AutomationObjectSmartPointer createdObject)
        {
            // The parent's ImportChild overload receives m_FolderIndex as an extra argument, in
            // addition to the arguments given here.
            return m_Parent.ImportChild(environment, masterObject, masterRootObject, targetPredecessor, typeName, specializedTypeName, m_FolderIndex, ref createdObject);
        }

        /// <summary>
        /// No folder is ever found below an intermediate folder, and index and result are left
        /// unchanged.
        /// </summary>
        protected override bool FindFolder(AdapterType adapterType, object obj, string name, ref int index, ref AutomationObjectSmartPointer result)
        {
            return false;
        }
        /// <summary>
        /// An empty string is returned as the parent ID for any object and adapter.
        /// </summary>
        internal override string GetIdOfParent(IAutomationEnvironment environment, object obj, AdapterType adapter)
        {
            return "";
        }
    }
}
