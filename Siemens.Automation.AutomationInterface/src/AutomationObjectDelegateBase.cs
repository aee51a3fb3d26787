/*
 * Answers the automation interface's questions about one kind of automation object: its
 * identifier, display names, icon, sort and identification rules, relation paths, and creation or
 * import of children. Each instance is bound to one type name and specialized type name and to a
 * manager, and it resolves adapter type definitions once in the constructor. Most queries branch
 * three ways: intermediate folders get fixed answers, types without adapter definitions get
 * generic defaults, and the rest read the adapter type. Queries that need live object data ask a
 * ServiceProvider for an IAutomationObjectFactory and turn the smart pointer into an object first.
 * Calls that act on an existing internal object go through the manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// One delegate serves every object of its type pair, so per-object data comes only from the
    /// currentObject pointer passed to each call, never from fields.
    /// </summary>
    public class AutomationObjectDelegateBase : IAutomationObjectDelegate
    {
        // typeName is the fully qualified TypeName of an AutomationObject
        // (e.g. "VariableTable")
        protected string m_TypeName;
        // specializedTypeName is the fully qualified SpecializedTypeName of
        // an AutomationObject (e.g. "a_s_PLC_ET200_Device")
        protected string m_SpecializedTypeName;

        // The manager, this delegate instance is registered at
        private AutomationObjectManager m_Manager;

        // AdapterType-definitions of this AutomationObject
        private AdapterType m_AdapterType;

        internal AutomationObjectDelegateBase(string typeName,
                                              string specializedTypeName,
                                              AutomationObjectManager manager)
        {
            // The type names are stored before the adapter lookup because that lookup and later
            // branches use them.
            m_TypeName = typeName;
            m_SpecializedTypeName = specializedTypeName;
            m_Manager = manager;
            // Intermediate folders are identified and iconed from fixed rules, so they get no
            // adapter type; every other method treats a null m_AdapterType as the generic fallback
            // case.
            if (specializedTypeName == "IntermediateFolder")
                m_AdapterType = null;
            else
                m_AdapterType = m_Manager.ProjectManager.ContextObjects.AdapterInformation.GetAdapter(typeName, specializedTypeName, true);
        }

        /// <summary>
        /// Determines if a table entry can be replaced by another one
        /// </summary>
        /// <param name="objectA">An automation object</param>
        /// <param name="objectB">Another automation object</param>
        /// <param name="similar">True if given objectTypes are similar, false otherwise</param>
        /// <returns>Error code</returns>
        public ResultCode AreSimilar(IAutomationEnvironment environment,
                                     AutomationObjectSmartPointer objectA,
                                     AutomationObjectSmartPointer objectB,
                                     out bool similar)
        {
            // Defaults to not similar, so any early return reports no similarity.
            similar = false;
            AutomationObjectSmartPointer intermediateFolder, searchObject;
            // The internally addressed pointer is taken as the folder to ask; if objectA is not
            // internal, objectB is used as the folder whatever its own address type.
            if (objectA.AddressType == AutomationObjectAddressType.Internal)
            {
                intermediateFolder = objectA;
                searchObject = objectB;
            }
            else
            {
                intermediateFolder = objectB;
                searchObject = objectA;
            }
            // If the pointer does not resolve to an AutomationObjectBase, the comparison cannot be
            // delegated, so INVALID_ARGUMENT is returned with similar still false.
            AutomationObjectBase folder = m_Manager.GetAutomationObject(environment.WorkingContext, intermediateFolder) as AutomationObjectBase;
            if (folder == null)
                return ResultCode.INVALID_ARGUMENT;
            // The folder object decides similarity, and its result code is passed through
            // unchanged.
            return folder.AreObjectsSimilar(environment, searchObject, out similar);
        }

        public ResultCode CheckAttributeFilter(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, int filter, out bool inProjection)
        {
            // Reports not in projection together with NOT_IMPLEMENTED, so callers that ignore the
            // code still see a defined out value.
            inProjection = false;
            return ResultCode.NOT_IMPLEMENTED;
        }
        
        public ResultCode CheckObjectFilter(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, int filter, out bool inProjection)
        {
            // Every object passes every object filter, whatever filter value is given.
            inProjection = true;
            return ResultCode.SUCCESS;
        }

        public ResultCode GetAssociatedObject(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string relationName, ref AutomationObjectSmartPointer associatedObject)
        {
            return ResultCode.NOT_IMPLEMENTED;
        }

        public ResultCode GetDefaultValue(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, out string defaultValue)
        {
            defaultValue = "";
            return ResultCode.NOT_IMPLEMENTED;
        }

        public ResultCode GetDisplayNameOfAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, out string displayName)
        {
            // The display name is resolved in this order: adapter resource text, then a local
            // resource looked up by the attribute name, then the raw attribute name when no
            // adapter type exists.
            if (m_AdapterType != null)
            {
                string resourceName;
                AdapterType adapterType;
                bool matchesType;
                // The lookup may find the resource on a different adapter type than this one, so
                // the text is taken from the adapterType it returns, and matchesType is passed
                // along to that call.
                if (m_AdapterType.GetResourceNameOfAttribute(attributeName, out resourceName, out adapterType, out matchesType))
                {
                    displayName = adapterType.GetDisplayText(resourceName, matchesType);
                }
                else
                {
                    displayName = CheckLocalResource(attributeName);
                }
            }
            else
            {
                // Without adapter definitions there are no resources to consult, so the internal
                // attribute name is shown as is.
                displayName = attributeName;
            }
            return ResultCode.SUCCESS;
        }

        public ResultCode GetDisplayTypeName(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string specializedTypeName, out string displayName)
        {
            displayName = specializedTypeName;
            return ResultCode.SUCCESS;
        }

        public ResultCode GetIcon(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out AIIcon objectIcon)
        {
            string iconName;
            // Icon choice: folders show "Folder", unknown types or adapters with a null or empty
            // Icon show "Unknown", and otherwise the adapter's icon name is used; the name is then
            // mapped to an AIIcon by the context objects.
            if (m_AdapterType == null)
            {
                if (m_SpecializedTypeName == "IntermediateFolder")
                    iconName = "Folder";
                else
                    iconName = "Unknown";
            }
            else if (m_AdapterType.Icon == null || m_AdapterType.Icon.Length == 0)
                iconName = "Unknown";
            else
                iconName = m_AdapterType.Icon;
            objectIcon = m_Manager.ProjectManager.ContextObjects.GetIcon(iconName);
            return ResultCode.SUCCESS;
        }

        public ResultCode GetIdentificationCriterion(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out bool caseSensitive, out IdentificationCriterion identificationCriterion)
        {
            // Folders are matched as folders and unknown types by object name, both
            // case-sensitively; adapter types supply their own criterion and case rule.
            if (m_SpecializedTypeName == "IntermediateFolder")
            {
                identificationCriterion = IdentificationCriterion.Folder;
                caseSensitive = true;
            }
            else if (m_AdapterType == null)
            {
                identificationCriterion = IdentificationCriterion.ObjectName;
                caseSensitive = true;
            }
            else
            {
                identificationCriterion = m_AdapterType.Identification.Criterion;
                caseSensitive = m_AdapterType.Identification.CaseSensitive;
            }
            return ResultCode.SUCCESS;
        }

        public ResultCode GetIdentifier(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out string identifier)
        {
            // INVALID_ARGUMENT doubles as a marker that no identifier part has been produced yet;
            // each handled item replaces it with SUCCESS.
            ResultCode rc = ResultCode.INVALID_ARGUMENT;
            identifier = "";

            // For IntermediateFolders we can determine the identifier completely
            // from the typeName
            if (m_SpecializedTypeName == "IntermediateFolder")
            {
                // The folder identifier comes from the adapter information keyed by the type name
                // alone, so no object lookup or prefix is involved.
                identifier = m_Manager.ProjectManager.ContextObjects.AdapterInformation.GetFolderIdentifier(m_TypeName);
                return ResultCode.SUCCESS;
            }

            // For all composite objects the algorithm is the following:
            // Find out which values are specified in the AdapterTypeDefinition
            // to identify the object and concatenate these values in the order
            // they appear in the AdapterInformation.

            // first we have to find the master object and its root object
            ServiceProvider serviceProvider = new ServiceProvider();
            object obj = serviceProvider.GetService(typeof(IAutomationObjectFactory));
            IAutomationObjectFactory factory = obj as IAutomationObjectFactory;
            if (factory == null)
            {
                return ResultCode.FAIL;
            }
            // Every identifier part below is read from this resolved object.
            IAutomationObject master = factory.GetAutomationObject(environment.WorkingContext, currentObject);

            // now evaluate each IdentificationItem of the AdapterType
            int id;
            string identifierPart;
            // Composite identifiers need adapter definitions, so without them ERROR is returned
            // with an empty identifier.
            if (m_AdapterType == null)
                return ResultCode.ERROR;
            // Parts are concatenated in the order the adapter lists them, with no separator. For
            // example, items String "DB" then AttributeId 1 on an object named "Motor" with prefix
            // "P_" yield "P_DBMotor".
            foreach (AdapterInformation.IdentificationItem item in m_AdapterType.Identification.Identifiers)
            {
                switch (item.Type)
                {
                    case AdapterInformation.IdentifierType.AttributeId:
                        // Attribute id 1 is handled as the object name; any other id is matched
                        // against the adapter's attribute list to find the attribute name to read.
                        id = System.Convert.ToInt32(item.Value);
                        if (id == 1)
                        {
                            if (master.GetObjectName(environment, out identifierPart) != ResultCode.SUCCESS)
                                return ResultCode.ERROR;
                            identifier = identifier + identifierPart;
                            rc = ResultCode.SUCCESS;
                        }
                        else
                        {
                            foreach (AdapterInformation.AttributeInformation attribute in m_AdapterType.Attributes)
                            {
                                if (attribute.Id == id)
                                {
                                    // Any failing read aborts the whole identifier with ERROR, so
                                    // a partial identifier is never returned as success.
                                    if (master.GetAttribute(environment, attribute.Name, out identifierPart) != ResultCode.SUCCESS)
                                        return ResultCode.ERROR;
                                    identifier = identifier + identifierPart;
                                    rc = ResultCode.SUCCESS;
                                    // The first attribute with a matching id wins; if none
                                    // matches, nothing is appended and rc keeps its previous
                                    // value.
                                    break;
                                }
                            }
                        }
                        break;
                    case AdapterInformation.IdentifierType.AttributeName:
                        // Named attributes go through GetSpecialAttribute, which returns an empty
                        // string on failure, so an empty part is treated as an error.
                        identifierPart = GetSpecialAttribute(environment, master, item.Value).ToString();
                        if (identifierPart.Length == 0)
                            return ResultCode.ERROR;
                        identifier = identifier + identifierPart;
                        rc = ResultCode.SUCCESS;
                        break;
                    case AdapterInformation.IdentifierType.LinkedObjectName:
                        // The item's value is a relation id; the related object with that id gives
                        // the relation name whose path is appended. If no relation matches,
                        // nothing is appended.
                        foreach (AdapterInformation.RelatedObject relation in m_AdapterType.RelatedObjects)
                        {
                            id = System.Convert.ToInt32(item.Value);
                            if (relation.RelationId == id)
                            {
                                bool isWellKnown;
                                if (master.GetRelation(environment, relation.Name, out isWellKnown, out identifierPart) != ResultCode.SUCCESS)
                                    return ResultCode.ERROR;
                                identifier = identifier + identifierPart;
                                rc = ResultCode.SUCCESS;

                                break;
                            }
                        }
                        break;
                    case AdapterInformation.IdentifierType.String:
                        identifier = identifier + item.Value;
                        rc = ResultCode.SUCCESS;
                        break;
                    // Path items add no text but still count as a produced part, so an identifier
                    // made only of them is reported as success with an empty body.
                    case AdapterInformation.IdentifierType.ObjectPath:
                        rc = ResultCode.SUCCESS;
                        break;
                    case AdapterInformation.IdentifierType.LinkedObjectPath:
                        rc = ResultCode.SUCCESS;
                        break;
                    default:
                        // An identifier type this switch does not handle aborts with FAIL.
                        return ResultCode.FAIL;
                }
            }
            if (rc == ResultCode.INVALID_ARGUMENT && m_AdapterType.Identification.IdentifierPrefix.Length > 0) // empty identifier is now allowed if prefix is set
                rc = ResultCode.SUCCESS;
            // The prefix is always put in front, even when the result code is not success.
            identifier = m_AdapterType.Identification.IdentifierPrefix + identifier;
            return rc;
        }

        public ResultCode GetNameSubstitute(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out string nameSubstitute)
        {
            IAutomationObjectFactory factory;
            // master stays null if the factory returns nothing, and then the type name is used
            // below.
            IAutomationObject master = null;
            ResultCode result = ResultCode.NOT_IMPLEMENTED;

            nameSubstitute = "";

            // first we have to find the master object
            ServiceProvider serviceProvider = new ServiceProvider();
            object obj = serviceProvider.GetService(typeof(IAutomationObjectFactory));
            factory = obj as IAutomationObjectFactory;
            if (factory == null)
            {
                // A missing factory is the only case that returns a non-success code; here
                // nameSubstitute is still empty.
                return ResultCode.FAIL;
            }
            master = factory.GetAutomationObject(environment.WorkingContext, currentObject);
            if (master != null)
            {
                result = master.GetObjectName(environment, out nameSubstitute);
            }

            // Any failure to get a name, including a null master, falls back to the type name, so
            // callers always get a non-empty substitute when m_TypeName is set, and SUCCESS.
            if (result != ResultCode.SUCCESS)
                nameSubstitute = m_TypeName;
            return ResultCode.SUCCESS;
        }

        public ResultCode GetPrintName(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out string printName)
        {
            // The print name is the same as the name substitute, including the type name fallback.
            return GetNameSubstitute(environment, currentObject, out printName);
        }

        public ResultCode GetRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string relationName, out bool isWellKnown, out string relationPath)
        {
            bool displayFullPath = false;
            isWellKnown = false;
            relationPath = "";

            // first we have to find the master object
            ServiceProvider serviceProvider = new ServiceProvider();
            object obj = serviceProvider.GetService(typeof(IAutomationObjectFactory));
            IAutomationObjectFactory factory = obj as IAutomationObjectFactory;
            if (factory == null)
            {
                return ResultCode.FAIL;
            }
            IAutomationObject theObject = factory.GetAutomationObject(environment.WorkingContext, currentObject);

            // The object name is preferred; if it cannot be read, the localized-independent type
            // name is tried, and only when both fail is ERROR returned.
            if (theObject.GetObjectName(environment, out relationPath) != ResultCode.SUCCESS &&
                theObject.GetTypeName(environment, false, out relationPath) != ResultCode.SUCCESS)
                return ResultCode.ERROR;

            // A resolved relation is always reported as well known.
            isWellKnown = true;

            string nameOfParent;
            // Only a related object entry whose name equals relationName can switch on full path
            // display; without adapter definitions, only the object's own name is returned.
            if (m_AdapterType != null)
            foreach (AdapterInformation.RelatedObject relatedObject in m_AdapterType.RelatedObjects)
            {
                if (relatedObject.Name == relationName)
                {
                    displayFullPath = relatedObject.ShowFullPath;
                    break;
                }
            }
            if (displayFullPath)
            {
                IAutomationObject masterParent;
                // A zero handle starts the parent walk; GetParent then fills this same pointer on
                // each step.
                AutomationObjectSmartPointer parent = new AutomationObjectSmartPointer();
                parent.Handle = 0;
                StringBuilder relationPathBuilder = new StringBuilder();
                // The walk ends when GetParent fails or returns an illegal address, which is taken
                // to mean the top was reached.
                while (theObject.GetParent(environment, ref parent) == ResultCode.SUCCESS && parent.AddressType != AutomationObjectAddressType.Illegal)
                {
                    masterParent = factory.GetAutomationObject(environment.WorkingContext, parent);
                    string type;
                    if (masterParent.GetTypeName(environment, false, out type) != ResultCode.SUCCESS)
                        return ResultCode.FAIL;
                    // Despite its name, nameOfParent holds the current object's name, not the
                    // parent's; unnamed objects are skipped but the walk still moves up.
                    if (theObject.GetObjectName(environment, out nameOfParent) != ResultCode.SUCCESS || nameOfParent == null || nameOfParent.Length == 0)
                    {
                        // no name - ignore it
                        theObject = masterParent;
                        continue;
                    }
                    relationPathBuilder.Insert(0, nameOfParent);
                    // The separator put before a name depends on the parent's type: "." under
                    // variable roots and members, "/" otherwise. For example, x under member s
                    // under root db under a folder gives "/db.s.x", with a leading separator kept.
                    if (type == "VariableRoot" || type == "VariableMember")
                    {
                        relationPathBuilder.Insert(0, '.');
                    }
                    else
                    {
                        relationPathBuilder.Insert(0, '/');
                    }
                    theObject = masterParent;
                }
                // When full path display is on, the path built here replaces the plain name set
                // earlier; if no step added a name, the result is empty.
                relationPath = relationPathBuilder.ToString();
            }
            return ResultCode.SUCCESS;
        }


        public ResultCode GetRelationIcon(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string relationName, out AIIcon relationIcon)
        {
            // All relations share one fixed icon, whatever the relation or object.
            relationIcon = m_Manager.ProjectManager.ContextObjects.GetIcon("BrowserIcon2");
            return ResultCode.SUCCESS;
        }


        /// <summary>
        /// Get the criteria used for sorting the automation objects.
        /// </summary>
        /// <remarks>
        /// The method is used to sort automation objects in the object tree.
        /// </remarks>
        /// <param name="environment">It contains the language ID (System.Globalization.CultureInfo), selected plcProcessorType 
        /// (Siemens.AutomationInterface.Logic.Interfaces.ActiveObject), etc.</param>
        /// <param name="currentObject">Current automation object.</param>
        /// <param name="caseSensitive">true, if sorting shall be case sensitive.</param>
        /// <param name="sortCriterion">The sorting criterion (sorting is performed by the calling application).</param>
        public ResultCode GetSortCriterion(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out bool caseSensitive, out SortCriterion sortCriterion)
        {
            // Folders and types without adapter definitions are sorted by position,
            // case-sensitively; adapter types supply their own criterion.
            if (m_SpecializedTypeName == "IntermediateFolder")
            {
                sortCriterion = SortCriterion.Position;
                caseSensitive = true;
            }
            else if (m_AdapterType == null)
            {
                sortCriterion = SortCriterion.Position;
                caseSensitive = true;
            }
            else
            {
                sortCriterion = m_AdapterType.SortCriterion;
                caseSensitive = m_AdapterType.SortCriterionCaseSensitive;
            }
            return ResultCode.SUCCESS;
        }

        public ResultCode GetStandardizedValue(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, string attributeValue, out string standardizedValue)
        {
            // We do not know the semantic of the given attributes
            standardizedValue = attributeValue;
            // The value is returned unchanged for every attribute.
            return ResultCode.SUCCESS;
        }

        public ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out string typeName)
        {
            // The stored type name is returned as is; dependentOnForeignLanguage has no effect.
            typeName = m_TypeName;
            return ResultCode.SUCCESS;
        }

        public ResultCode CreateObject(
                IAutomationEnvironment environment,
                AutomationObjectSmartPointer targetParent,
                AutomationObjectSmartPointer targetPredecessor,
                string typeName,
                string specializedTypeName,
                IList<AutomationObjectAttribute> initializers,
                ref AutomationObjectSmartPointer createdObject)
        {
            // Only internally addressed parents can receive new children; other address types
            // return NOT_IMPLEMENTED.
            if (targetParent.AddressType == AutomationObjectAddressType.Internal)
            {
                AutomationObjectBase parent = null;
                AutomationObjectBase predecessor = null;
                
                // A zero handle means no object, so parent and predecessor stay null in that case
                // instead of being looked up.
                if (targetParent.AddressType == AutomationObjectAddressType.Internal && targetParent.Handle != 0)
                {
                    parent = m_Manager.GetAutomationObject(environment.WorkingContext, targetParent) as AutomationObjectBase;
                }
                // The predecessor is optional; a null predecessor is passed on to the parent,
                // which decides where the child is placed.
                if (targetPredecessor.AddressType == AutomationObjectAddressType.Internal && targetPredecessor.Handle != 0)
                {
                    predecessor = m_Manager.GetAutomationObject(environment.WorkingContext, targetPredecessor) as AutomationObjectBase;
                }
                
                if (parent != null)
                {
                    // Creation is handed to the parent object, which receives the type pair twice;
                    // the initializers list is not passed on.
                    return parent.CreateChild(environment, typeName, specializedTypeName, predecessor, typeName, specializedTypeName, ref createdObject);
                }
                else
                {
                    // Without a resolvable parent object nothing is created and createdObject is
                    // left unchanged.
                    return ResultCode.NOT_IMPLEMENTED;
                }
            }
            return ResultCode.NOT_IMPLEMENTED;
        }

        public ResultCode ImportObject(IAutomationEnvironment environment,
                AutomationObjectSmartPointer masterObject,
                AutomationObjectSmartPointer masterRootObject,
                AutomationObjectSmartPointer targetParent,
                AutomationObjectSmartPointer targetPredecessor,
                string typeName,
                string specializedTypeName,
                ref AutomationObjectSmartPointer createdObject)
        {
            // Follows the same parent and predecessor resolution as CreateObject, but hands the
            // master object and its root to the parent so it can import the child from them.
            if (targetParent.AddressType == AutomationObjectAddressType.Internal)
            {
                AutomationObjectBase parent = null;
                AutomationObjectBase predecessor = null;
                if (targetParent.AddressType == AutomationObjectAddressType.Internal && targetParent.Handle != 0)
                {
                    parent = m_Manager.GetAutomationObject(environment.WorkingContext, targetParent) as AutomationObjectBase;
                }
                if (targetPredecessor.AddressType == AutomationObjectAddressType.Internal && targetPredecessor.Handle != 0)
                {
                    predecessor = m_Manager.GetAutomationObject(environment.WorkingContext, targetPredecessor) as AutomationObjectBase;
                }

                if (parent != null)
                {
                    return parent.ImportChild(environment, masterObject, masterRootObject, predecessor, typeName, specializedTypeName, ref createdObject);
                }
                else
                {
                    return ResultCode.NOT_IMPLEMENTED;
                }
            }
            return ResultCode.NOT_IMPLEMENTED;
        }

        // helper methods
        private string GetSpecialAttribute(
            IAutomationEnvironment environment, IAutomationObject master, string attributeName)
        {
            // An empty string is the failure value; GetIdentifier treats it as an error.
            string str = "";
            //special position handling for data object
            if (attributeName == "TextIdentifier")
            {
                IList<ObjectAttribute> attributes;
                IList<MultilingualObjectAttribute> cultureAttributes;
                // -1 marks a coordinate not yet found; both real coordinates are taken to be
                // non-negative for the early break to work.
                System.Drawing.Point dataPos = new System.Drawing.Point(-1, -1);
                // Attributes are read once, and culture-dependent attributes come back in the same
                // call.
                if (master.GetAttributes(environment, true, false, false, false, out attributes, out cultureAttributes) != ResultCode.SUCCESS)
                    return "";
                foreach (ObjectAttribute attribute in attributes)
                {
                    if (attribute.name == "LocationX")
                    {
                        dataPos.X = System.Convert.ToInt32(attribute.value);
                        // The scan stops as soon as both coordinates are set; a missing coordinate
                        // stays -1 in the result.
                        if (dataPos.Y >= 0) break;
                    }
                    else if (attribute.name == "LocationY")
                    {
                        dataPos.Y = System.Convert.ToInt32(attribute.value);
                        if (dataPos.X >= 0) break;
                    }
                }

                // Point.ToString gives text like "{X=10,Y=20}", which forms the position part of
                // the text identifier.
                str = dataPos.ToString();
                // not sure if CultureAttributes have to be sorted, but it seems like they are
                if (cultureAttributes != null && cultureAttributes.Count == 1)
                {
                    int i = 0;
                    List<CultureDependentAttributeValue> cultureValues = new List<CultureDependentAttributeValue>();
                    foreach (CultureDependentAttributeValue cdav in cultureAttributes[0].values)
                    {
                        // Insertion sort by LCID, ascending: each value goes before the first
                        // stored value with a larger LCID, so equal LCIDs keep their input order.
                        // For example, inputs 1033 then 1031 end up as 1031, 1033.
                        for (i = 0; i < cultureValues.Count; ++i)
                        {
                            if (cdav.cultureinfo.LCID < cultureValues[i].cultureinfo.LCID)
                                break;
                        }
                        cultureValues.Insert(i, cdav);
                    }
                    foreach(CultureDependentAttributeValue cdav in cultureValues)
                    {
                        // Each culture adds its culture name followed by its text, for example
                        // "de-DE" plus the German text, giving a stable order whatever order the
                        // object returned them in.
                        str = str + cdav.cultureinfo.Name + cdav.value;
                    }
                }
            }
            else
            {
                // Other names are read as plain attributes, and a failed read yields the empty
                // string.
                if (master.GetAttribute(environment, attributeName, out str) != ResultCode.SUCCESS)
                    str = "";
            }
            return str;
        }

        private string CheckLocalResource(string attributeName)
        {
            // The attribute name serves as the resource key in the local Resource type.
            Siemens.Automation.Basics.MultiLanguageString resource = new Siemens.Automation.Basics.MultiLanguageString(attributeName, typeof(Resource));
            // Localized text is used only when validation succeeds; otherwise the attribute name
            // itself is the display name.
            if (resource.ForceValidation())
                return resource.ToString();
            else
                return attributeName;
        }
    }
}
