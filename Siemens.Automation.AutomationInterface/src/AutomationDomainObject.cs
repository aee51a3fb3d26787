/*
 * Exposes one domain object of the function-chart model through the automation interface, using
 * the adapter type in m_AdapterType to decide which domain attributes, target attributes,
 * relations and invisible child objects belong to the exposed object. Reads go from the domain
 * object through WriteAttribute into flat or multilingual attribute lists, and descend recursively
 * into invisible children picked by CheckChild. Writes go the other way: SetDomainAttributes and
 * SetTargetAttributes turn incoming strings into typed values with ConvertValue and collect them
 * in dictionaries. SetAttributeValues then sends those dictionaries as one command through the
 * command processor of the object's working context, and deletion uses the same command route.
 * Relation lookup, folder lookup and identifier building walk the same tree of invisible child
 * relations.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Permissions;
using System.Xml.Serialization;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
	/// <summary>
	/// Derived classes supply the special attributes, which are adapter attributes whose Id is -1,
	/// by overriding GetSpecialAttribute. Without an override those attributes read as null, so
	/// they are skipped when attributes are read and cause rejection when identifiers or names are
	/// built from them.
	/// </summary>
	public class AutomationDomainObject : AutomationObjectBase
	{
		/// <summary>
		/// Yields null when the base object is not an IDomainObject. Most members below dereference
		/// it without a null check, so the base object must be a domain object before any of them
		/// is called.
		/// </summary>
		public IDomainObject DomainObject
		{
			get { return BaseObject as IDomainObject; }
		}

        public AutomationDomainObject()
            :base()
        {
        }

        /// <summary>
        /// Destroy the object
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="targetRootObject">The target root object.</param>
        public override ResultCode DeleteObject(IAutomationEnvironment environment, AutomationObjectSmartPointer targetRootObject)
        {
            // Starts as NoError and changes only when the delete command reports a failure.
            ResultCode ret = ResultCode.NoError;

            // When the adapter type does not allow deletion, nothing is deleted and NoError is
            // still returned, so the caller gets the same code as for a completed delete.
            if (!m_AdapterType.CanDelete)
            {
                return ResultCode.NoError;
            }
            else
            {
                // The command processor is loaded from the DlcManager of the domain object's own
                // working context. The deletion is done by the "AutomationInterface.DeleteObject"
                // command, which gets the domain object as its only command object and an empty
                // argument collection.
                ICommandProcessor commandProcessor = Tools.GetWorkingContext(DomainObject).DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                ICommand command = commandProcessor.CreateCommand("AutomationInterface.DeleteObject");
                command.CommandObjects = new List<Object>();
                command.CommandObjects.Add(DomainObject);
                command.Arguments = new NameObjectCollection();
                command = commandProcessor.Execute(command);
                // Any return code other than OK becomes Rejected. No other detail of the command
                // result is passed back to the caller.
                if (command.CommandResult.ReturnCode != Siemens.Automation.CommonServices.CommandReturnCodes.OK)
                {
                    ret = ResultCode.Rejected;
                }
		}

            return ret;
        }


        /// <summary>
        /// Returns all object attributes
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="suppressNameAttribute">if true, no name attribute is returned</param>
        /// <param name="dependentOnForeignLanguage">if true, language dependend attributes are translated to the target language</param>
        /// <param name="addIndexToNameAttributeInCaseOfNonScalarAttributes">TRUE:  adds the index in case of non scalar attributes
        ///                                                                  FALSE: for compatibility in case of non scalar attributes</param>
        /// <param name="returnRelationAsID">if true, relations are determined as ID and not as nameSubstitute</param>
        /// <param name="attributes">returns additional attributes (description, hint, entry date, layout information, relations to other objects, ...)
        ///    AttributeName             | AttributeType   | Description
        ///    --------------------------+-----------------+-------------
        ///    Description               | String          |
        ///    Hint              | String          | hint text
        ///    EntryDate         | DateTime        |
        ///    Company           | String          | company name
        ///    LocationX         | Int32           | x ordinate of the top left corner
        ///    LocationY         | Int32           | y ordinate of the top left corner
        ///    SizeWidth         | Int32           |
        ///    SizeHeight        | Int32           |
        ///    SourceLocationX   | Int32           | x ordinate of the top left corner of start connector
        ///    SourceLocationY   | Int32           |
        ///    SourceSizeWidth   | Int32           |
        ///    SourceSizeHeight  | Int32           |
        ///    SinkLocationX     | Int32           | x ordinate of the top left corner of end connector
        ///    SinkLocationY     | Int32           |
        ///    SinkSizeWidth     | Int32           |
        ///    SinkSizeHeight    | Int32           |
        ///    Cardinality       | String          | Cardinality of connection
        /// </param>
        /// <returns>S_OK</returns>
        public override ResultCode GetAttributes(IAutomationEnvironment environment, 
            bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, 
            bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            // Both output lists are created before any branch, so every return path hands back
            // non-null lists, including the early return for a protected library.
            attributes = new List<ObjectAttribute>();
            multiLingualAttributes = new List<MultilingualObjectAttribute>();

            ResultCode ret = ResultCode.NoError;

            // design attributes
            ICustomAttributeSet awlAttributeSet = DomainObject.GetCustomAttributeSet(701);

            // check if protected library
            IChartAccessControl accessControl = (IChartAccessControl)DomainObject.GetService(typeof(IChartAccessControl));
            // A protection object returned by the chart access-control service marks the object as
            // part of a protected library. Such an object exposes at most its Name. No other
            // attribute, relation or multilingual value is returned for it.
            bool isProtectedLibrary = (accessControl != null && accessControl.GetProtection() != null);
            if (isProtectedLibrary)
            {
                attributes = new List<ObjectAttribute>();
                if (!suppressNameAttribute)
                {
                    ObjectAttribute tempAttr = new ObjectAttribute();
                    tempAttr.name = "Name";
                    tempAttr.value = DomainObject.Name;
                    tempAttr.isRelation = false;
                    attributes.Add(tempAttr);
                }
                return ResultCode.NoError;
            }

            // first determine domain object attributes
            foreach (AdapterInformation.AttributeInformation attr in m_AdapterType.Attributes)
            {
                object attributeValue = null;

                // Name suppression here matches on the resource name of the attribute, while
                // GetChildAttributeAndRelations matches on the attribute name itself.
                if (attr.ResourceName == "Name" && suppressNameAttribute)
                {
                    continue;
                }
                // An Id of -1 marks a special attribute that GetSpecialAttribute computes. That
                // method returns null in this class, so such attributes are left out unless a
                // derived class supplies them.
                if (attr.Id == -1)
                {
                    // special attribute
                    attributeValue = GetSpecialAttribute(environment, DomainObject, attr.SpecialName);
                }
                else
                {
                    // direct attribute
                    attributeValue = DomainObject.GetAttribute(attr.Id);
                }
                // Null values are left out rather than written as empty strings. WriteAttribute
                // may split a Point or Size value into two separate entries, for example Location
                // into LocationX and LocationY.
                if (attributeValue != null)
                {
                    WriteAttribute(attributeValue, attr.Name, attributes, multiLingualAttributes);
                }
            }

            // then determnine target attributes
            foreach (AdapterInformation.AttributeInformation attr in m_AdapterType.TargetAttributes)
            {
                object attributeValue = null;

                if (attr.ResourceName == "Name" && suppressNameAttribute)
                {
                    continue;
                }

                // Target attributes come from the custom attribute set fetched at the top of the
                // method. They are looked up by name, not by id.
                attributeValue = awlAttributeSet.GetAttribute(attr.Name);
                if (attributeValue != null)
                {
                    WriteAttribute(attributeValue, attr.Name, attributes, multiLingualAttributes);
                }
            }

            // then determine the 'main' relations
            foreach (AdapterInformation.RelatedObject relation in m_AdapterType.RelatedObjects)
            {
                using (IDomainObjectCollection relations = DomainObject.GetLinkedObjects(relation.RelationId))
                {
                    // get the relations
                    if (relations != null)
                    {

                        // A single attribute value is reused for every linked object. It is filled
                        // again and added once for each object that yields a non-empty value, so a
                        // relation with three linked objects can add three entries that share the
                        // relation name.
                        ObjectAttribute attr = new ObjectAttribute();
                        foreach (IDomainObject relObj in relations)
                        {
                            attr.name = relation.Name;
                            attr.isRelation = true;

                            // Find adapter for relation object. Each object has a unique adapter name.
                            string adapterName = GetAdapterNameOfObject(relObj, relation.AdapterNames);
                            // An object whose type id matches none of the relation's adapter names
                            // gets an empty adapter name back and is left out.
                            if (adapterName != null && adapterName.Length >= 1)
                            {
                                if (returnRelationAsID)
                                {
                                    attr.value = GetIdOfObject(environment, relObj, adapterName, "");
                                    // When the related object has no identifier yet, its name
                                    // substitute is used instead, so the relation is still
                                    // reported.
                                    if (attr.value.Length == 0)
                                    {
                                        // no valid id found.
                                        // -> Takes temporary nameSubstitute
                                        ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                                        AdapterType adapter = contextObjects.GetAdapter(adapterName, "", true);
                                        GetNameSubstitute(environment, relObj, adapter, out attr.value);
                                    }
                                }
                                else
                                {
                                    ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                                    AdapterType adapter = contextObjects.GetAdapter(adapterName, "", true);
                                    GetNameSubstitute(environment, relObj, adapter, out attr.value);
                                }
                                // Empty results are dropped, so a related object with neither an
                                // id nor a name substitute adds no entry.
                                if (attr.value.Length > 0)
                                {
                                    attributes.Add(attr);
                                }
                            }
                        }
                    }
                }
            }

            // then determine attributes, relations of child objects
            foreach (AdapterInformation.ChildRelation relinfo in m_AdapterType.InvisibleChildRelation)
            {
                // Each invisible child relation adds at most one linked child. The child's
                // attributes and relations are appended to the same lists as if they belonged to
                // this object.
                ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                AdapterType childAdapter = null;
                IDomainObject child = DomainObject.GetLinkedObject(relinfo.RelationId);
                if (child != null)
                {
                    string childAdapterName;
                    string spezializedType;
                    if (CheckChild(relinfo.IncludedTypes, child, out childAdapterName, out spezializedType) == true)
                    {
                        childAdapter = contextObjects.GetAdapter(childAdapterName, spezializedType, true);

                        // A child is read only when the full name of its runtime type equals the
                        // adapter's type name. Otherwise the child is skipped and ret stays
                        // NoError.
                        if (child.GetObjectType().FullName == childAdapter.TypeName)
                    {
                            ret = GetChildAttributeAndRelations(child, childAdapter, environment, suppressNameAttribute, returnRelationAsID, attributes, multiLingualAttributes);
                    }
                        // The first child that fails stops the loop, and its code is returned.
                        // Attributes gathered before the failure stay in the output lists.
                        if (ret != ResultCode.NoError)
                        {
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sealed entry point for writing attributes. The overload below collects this object's
        /// changes into the two dictionaries and, along the way, writes any values that belong to
        /// invisible children. Afterwards this object's own values are written with one
        /// SetAttributeValues call.
        /// </summary>
        public sealed override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject,
            IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            IDictionary<int, object> domainAttributes = new Dictionary<int, object>();
            IDictionary<string, object> targetAttributes = new Dictionary<string, object>();
            // Values for child objects are written inside this call. That happens before this
            // object's own dictionaries are sent, so child values reach the model first.
            ResultCode ret = UpdateAttributes(environment, masterObject, attributeValues, multiLingualAttributes, ref domainAttributes, ref targetAttributes);
            if (ret == ResultCode.NoError)
            {
                // No command is issued when nothing was collected, for example when every incoming
                // value equals the stored one or is read-only.
                if (domainAttributes.Count > 0 || targetAttributes.Count > 0)
        {
                    ret = SetAttributeValues(DomainObject, domainAttributes, targetAttributes);
                }
            }
            return ret;
        }

        /// <summary>
        /// Derived classes can override this to add more values to the two dictionaries before the
        /// sealed overload writes them. The dictionaries are passed by ref, and the caller owns
        /// them.
        /// </summary>
        public virtual ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject,
            IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes,
            ref IDictionary<int, object> domainAttributes, ref IDictionary<string, object> targetAttributes)
        {
            ResultCode ret = ResultCode.NoError;
            // attrsSet counts the entries of attributeValues that have been handled, whether
            // written, unchanged or read-only, across this object and its children. mlAttrsSet
            // counts handled multilingual attributes in the same way.
            int attrsSet = 0;
            int mlAttrsSet = 0;
            ret = SetDomainAttributes(DomainObject, m_AdapterType, attributeValues, multiLingualAttributes, ref attrsSet, ref mlAttrsSet, ref domainAttributes);
            if (ret != ResultCode.NoError)
            {
                //just stop setting attributes
                return ret;
            }
            // Target attributes are handled only after the domain attributes succeed. A failing
            // domain pass returns before any target value is collected.
            ret = SetTargetAttributes(DomainObject, m_AdapterType, attributeValues, multiLingualAttributes, ref attrsSet, ref mlAttrsSet, ref targetAttributes);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }
            // Children are visited only while some plain values are still unhandled. Position and
            // size components never raise attrsSet, so any incoming layout value starts the child
            // walk. For example, three values of which two matched here gives 2 < 3, so the
            // children are searched for the third.
            if (attrsSet < attributeValues.Count)
            {
                // iterate through all direct invisible child objects
                foreach (AdapterInformation.ChildRelation relinfo in m_AdapterType.InvisibleChildRelation)
                {
                    ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                    AdapterType childAdapter = null;
                    // Each matching child is written at once by UpdateChildAttributes with its own
                    // command. This object's values are instead collected for a later write.
                    IDomainObject child = DomainObject.GetLinkedObject(relinfo.RelationId);
                    if (child != null)
                    {
                        string childAdapterName;
                        string spezializedType;
                        if (CheckChild(relinfo.IncludedTypes, child, out childAdapterName, out spezializedType) == true)
                        {
                            childAdapter = contextObjects.GetAdapter(childAdapterName, spezializedType, true);

                            ret = UpdateChildAttributes(child, childAdapter, attributeValues, ref attrsSet, ref mlAttrsSet);
                            if (ret != ResultCode.NoError)
                            {
                                // The first child that fails ends the walk, and its code is
                                // returned. Children visited before it keep the values already
                                // written to them.
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets relations dependend of an object.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="relations">if successfull releations assigned to the object
        ///     RelationName     | objRefType    | masterRefType
        ///     Relation         | Block         | AwlObject</param>
        /// <returns>S_OK if successfull
        /// AI_S_NODATA if there are no relations to the object</returns>
        public override ResultCode GetRelations(IAutomationEnvironment environment, out IList<AutomationObjectRelation> relations)
        {
            // Every object linked through any related-object entry of the adapter becomes one
            // relation named "Relation" that carries the linked object's name. NoError is returned
            // even when the list stays empty.
            relations = new List<AutomationObjectRelation>();
            foreach (AdapterInformation.RelatedObject robj in m_AdapterType.RelatedObjects)
            {
                using (IDomainObjectCollection coll = DomainObject.GetLinkedObjects(robj.RelationId))
                {
                    if (coll != null)
                    {
                        // This is a struct filled field by field, so each Add stores a copy, and
                        // reusing the variable for the next object is harmless.
                        AutomationObjectRelation reln;
                        foreach (IDomainObject relObj in coll)
                        {
                            reln.Name = "Relation";
                            reln.RelatedObject = relObj.Name;
                            relations.Add(reln);
                        }
                    }
                }
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// Gets the object's hand-over NOUN.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="dependentOnForeignLanguage">if true then the NOUN is dependent
        /// on the foreign language.</param>
        /// <param name="typeName">if successful returns the NOUN</param>
        public override ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out string typeName)
        {
            // The true branch returns the domain object's type name. The false branch returns the
            // adapter type's name.
            if (dependentOnForeignLanguage)
            {
                typeName = DomainObject.GetObjectType().Name;
            }
            else
            {
                typeName = m_AdapterType.Name;
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// This method returns the language dependent name of the attribute.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="attributeName">the internal attribute name</param>
        /// <param name="displayName">if successful</param>
        public override ResultCode GetDisplayNameOfAttribute(IAutomationEnvironment environment, string attributeName, out string displayName)
        {
            // Only the split layout names that WriteAttribute produces, plus Cardinality, are
            // looked up in Resource. Every other attribute name falls through to the base class.
            switch (attributeName)
            {
                case "LocationX":
                case "LocationY":
                case "SizeWidth":
                case "SizeHeight":
                case "SourceLocationX":
                case "SourceLocationY":
                case "SourceSizeWidth":
                case "SourceSizeHeight":
                case "SinkLocationX":
                case "SinkLocationY":
                case "SinkSizeWidth":
                case "SinkSizeHeight":
                case "Cardinality":
                    displayName = Resource.GetString(attributeName).ToString();
                    break;
                default:
                    return base.GetDisplayNameOfAttribute(environment, attributeName, out displayName);
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// This method returns the language dependent hand over name of the (sub)region
        ///   It this method is not overridden the NOUN (hand-over) will be used.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="specializedTypeName">specializes the typeName, if absent set it to an empty string</param>
        /// <param name="displayName">if successfull the display name</param>
        public override ResultCode GetDisplayTypeName(IAutomationEnvironment environment, string specializedTypeName, out string displayName)
        {
            // The "IntermediateFolder" marker counts as no specialization, so in that case the
            // domain object's type name is used, just as for an empty string.
            if (specializedTypeName.Length > 0 && specializedTypeName != "IntermediateFolder")
            {
                displayName = specializedTypeName;
            }
            else
            {
                displayName = DomainObject.GetObjectType().Name;
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// Builds the identifier by appending one piece for each identification item of the
        /// adapter, in list order, and then putting IdentifierPrefix in front of the result.
        /// </summary>
        public override ResultCode GetIdentifier(IAutomationEnvironment environment, out string identifier)
        {
            object attributeValue;
            IDomainObject obj;
            int id;

            ResultCode ret = ResultCode.NoError;
            identifier = "";
            // A piece that cannot be resolved sets Rejected, but the loop goes on, so the caller
            // gets a partial identifier along with the error. For example, a String item "A"
            // followed by an AttributeId item whose stored value is 12, with prefix "P_", gives
            // "P_A12".
            foreach (AdapterInformation.IdentificationItem identifierItem in m_AdapterType.Identification.Identifiers)
            {
                switch (identifierItem.Type)
                {
                    case AdapterInformation.IdentifierType.AttributeName:
                    {
                        attributeValue = GetSpecialAttribute(environment, DomainObject, identifierItem.Value);
                        if (attributeValue == null)
                        {
                            ret = ResultCode.Rejected;
                        }
                        else
                        {
                            identifier += attributeValue.ToString();
                        }
                        break;
                    }

                    case AdapterInformation.IdentifierType.AttributeId:
                    {
                        // Value holds the numeric attribute id as text. Convert.ToInt32 throws
                        // FormatException for text that is not a number.
                        id = Convert.ToInt32(identifierItem.Value);
                        attributeValue = DomainObject.GetAttribute(id);
                        if (attributeValue == null)
                        {
                            ret = ResultCode.Rejected;
                        }
                        else
                        {
                            identifier += attributeValue.ToString();
                        }
                        break;
                    }

                    case AdapterInformation.IdentifierType.LinkedObjectName:
                    {
                        // Here Value is the relation id, and the piece is the name of the object
                        // linked through that relation.
                        id = Convert.ToInt32(identifierItem.Value);
                        obj = DomainObject.GetLinkedObject(id);
                        if (obj == null)
                        {
                            ret = ResultCode.Rejected;
                        }
                        else
                        {
                            identifier += obj.Name;
                        }
                        break;
                    }

                    // A literal piece is copied into the identifier unchanged.
                    case AdapterInformation.IdentifierType.String:
                        identifier += identifierItem.Value;
                        break;

                    case AdapterInformation.IdentifierType.ObjectPath:
                        // ToParent is converted to an int before it is handed to GetObjectPath
                        // together with this domain object.
                        identifier += GetObjectPath(DomainObject, Convert.ToInt32(identifierItem.ToParent));
                        break;

                    case AdapterInformation.IdentifierType.LinkedObjectPath:
                    {
                        // Same as LinkedObjectName, except that the path of the linked object is
                        // appended instead of its name.
                        id = Convert.ToInt32(identifierItem.Value);
                        obj = DomainObject.GetLinkedObject(id);
                        if (obj == null)
                        {
                            ret = ResultCode.Rejected;
                        }
                        else
                        {
                            identifier += GetObjectPath(obj, Convert.ToInt32(identifierItem.ToParent));
                        }
                        break;
                    }
                }
            }
            // The prefix is added even when one of the pieces failed.
            identifier = m_AdapterType.Identification.IdentifierPrefix + identifier;

            return ret;
        }

        public override ResultCode GetNameSubstitute(IAutomationEnvironment environment, out string nameSubstitute)
        {
            // The helper's false, which covers a null adapter, a null attribute value or an
            // unknown name source, is mapped to Rejected.
            if (GetNameSubstitute(environment, DomainObject, m_AdapterType, out nameSubstitute))
            {
                return ResultCode.NoError;
            }
            else
            {
                return ResultCode.Rejected;
            }
        }

        public override ResultCode GetObjectName(IAutomationEnvironment environment, out string name)
        {
            name = "";
            object attributeValue;

            // Compared with GetNameSubstitute, Default returns the name even when it is empty, and
            // WithoutName returns an empty string instead of the type name.
            switch (m_AdapterType.ObjectName.Source)
            {
                case AdapterInformation.ObjectNameSource.Default:
                    name = DomainObject.Name;
                    break;

                case AdapterInformation.ObjectNameSource.Attribute:
                    if (m_AdapterType.ObjectName.Attribute.Id == -1)
                    {
                        // special attribute
                        attributeValue = GetSpecialAttribute(environment, DomainObject, m_AdapterType.ObjectName.Attribute.SpecialName);
                    }
                    else
                    {
                        // direct attribute
                        attributeValue = DomainObject.GetAttribute(m_AdapterType.ObjectName.Attribute.Id);
                    }
                    // A missing attribute value rejects the call and leaves name empty.
                    if (attributeValue == null)
                    {
                        return ResultCode.Rejected;
                    }
                    else
                    {
                        name = attributeValue.ToString();
                    }
                    break;

                case AdapterInformation.ObjectNameSource.LinkedObject:
                    // The name comes from the first object linked through the relation configured
                    // for the object name.
                    IDomainObject obj = DomainObjectTools.GetFirstLinkedObject(DomainObject, m_AdapterType.ObjectName.RelationId);
                    name = obj.Name;
                    break;

                case AdapterInformation.ObjectNameSource.WithoutName:
                    // returns S_OK and an empty string
                    break;

                // Any name source not handled above is rejected, and name stays empty.
                default:
                    return ResultCode.Rejected;
            }

            return ResultCode.NoError;
        }


        public override ResultCode GetIcon(IAutomationEnvironment environment, out AIIcon objectIcon)
        {
            objectIcon = null;
            // An icon named by the adapter takes priority. Only when the adapter names none is the
            // object's "Icon" property used to look up an icon for its type name.
            if (m_AdapterType.Icon == null || m_AdapterType.Icon.Length == 0)
            {
                IPropertyContainer propertyContainer = DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                if (propertyContainer != null)
                {
                    IPropertyAdapter prop = propertyContainer["Icon"];
                    if (prop != null)
                    {
                        objectIcon = m_ProjectManager.ContextObjects.GetIcon(prop, DomainObject.GetObjectType().Name);
                    }
                }
            }
            // If no icon was found, the adapter's icon name is used, or "Unknown" when the adapter
            // has none. The method therefore always returns NoError, whichever branch supplied the
            // icon.
            if (objectIcon == null)
            {
                string name;
                if (m_AdapterType.Icon == null || m_AdapterType.Icon.Length == 0)
                {
                    name = "Unknown";
                }
                else
                {
                    name = m_AdapterType.Icon;
                }
                objectIcon = m_ProjectManager.ContextObjects.GetIcon(name);
            }
            return ResultCode.NoError;
        }

        public override ResultCode GetSpecializedTypeName(IAutomationEnvironment environment, out string specializedTypeName)
        {
            specializedTypeName = "";

            // The result stays an empty string when the adapter has no specialized type.
            if (m_AdapterType.SpecializedType.Length > 0)
            {
                specializedTypeName = m_AdapterType.SpecializedType;
            }

            return ResultCode.NoError;
        }

        public override ResultCode GetStorageLocation(IAutomationEnvironment environment, out string storageLocation)
        {
            // The path comes from the persistence of the core object that the domain object's
            // representative maps to.
            ICoreObject coreObject = Tools.MapToCoreObject(DomainObject.GetRepresentative());
            storageLocation = coreObject.Persistence.ProjectPath;
            // The last 14 characters of the project path are cut off. A path shorter than 14
            // characters makes Substring throw ArgumentOutOfRangeException.
            storageLocation = storageLocation.Substring(0, storageLocation.Length - 14);
            return ResultCode.NoError;
        }

        /// <summary>
        /// Moves the object to a new parent.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="parent">Handle to previous parent of the object.</param>
        /// <returns>S_OK
        /// AI_E_REJECTED
        /// AI_E_INVALID_STATE</returns>
        public override ResultCode MoveObject(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
        {
            // This implementation rejects every move and leaves the object where it is.
            return ResultCode.Rejected;
        }

        /// <summary>
        /// This method creates a new object which is the child of the object and
        ///			predeccessor to another child of that object.
        ///			Only a subset of the child classes supports the insertion of a new child.
        /// </summary>
        /// <param name="environment">the environment interface</param>
        /// <param name="typeName1">The type name1.</param>
        /// <param name="specializedTypeName1">The specialized type name1.</param>
        /// <param name="predecessorObj">The predecessor obj.</param>
        /// <param name="typeName2">The type name2.</param>
        /// <param name="specializedTypeName2">The specialized type name2.</param>
        /// <param name="createdObject">The created object.</param>
        /// <returns>S_OK
        /// AI_E_FAIL
        /// AI_E_REJECTED The object cannot have a child of this type.
        ///           AI_E_REJECTED may be returned if the create relation is not successfull.
        ///           In this case the object is not created.
        ///           The client can configure the relationship between the object and
        ///	the child by using SetRelationship.
        /// AI_E_INVALID_STATE</returns>
        public override ResultCode CreateChild(IAutomationEnvironment environment, string typeName1, string specializedTypeName1, AutomationObjectBase predecessorObj, string typeName2, string specializedTypeName2, ref AutomationObjectSmartPointer createdObject)
        {
            // This implementation creates no child and rejects every request, whatever the type
            // names and predecessor.
            return ResultCode.Rejected;
        }

        public override ResultCode ImportChild(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject,
                AutomationObjectBase targetPredecessor, string typeName, string specializedTypeName, ref AutomationObjectSmartPointer createdObject)
        {
            // Delegates to the internal overload with folder index 0.
            return ImportChild(environment, masterObject, masterRootObject, targetPredecessor, typeName, specializedTypeName, 0, ref createdObject);
        }

        public override ResultCode RemoveRelation(IAutomationEnvironment environment, string relationName, string relationPath)
        {
            AdapterInformation.RelatedObject relInfo = new AdapterInformation.RelatedObject();
            IDomainObject parent;
            AdapterType adapter;

            // To delete a relation, we need get the relation from search, because we may not delete the relation of the object.
            // For example: We have a relation Block->MREF_CP->MREF_CP, A system may generate the second MREF_CP object after the first MREF_CP.
            // but put the relation of with the first MRef_CP.
            // If we delete the relation of the Block, the relation of the first MREF_CP will also be deleted.
            // So here, we find the relation info and the relation owner to remove.
            if (!FindRelation(relationName, ref relInfo, out parent, out adapter))
            {
                // Rejected when neither this object nor any invisible descendant declares a
                // relation with this name.
                return ResultCode.Rejected;
            }
            // A relation that the adapter marks as not removable is left in place, and NoError is
            // still returned.
            if (relInfo.CanRemove)
            {
                return RemoveRelation(parent, adapter, relInfo, relationPath);
            }
            return ResultCode.NoError;
        }
        public override ResultCode UpdateRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, string relationName, string relationPath)
        {
            // Looks first at this object and then, depth first, at its invisible children for a
            // related-object entry with this name, and creates the relation on the object that
            // declares it.
            return UpdateChildRelation(environment, DomainObject, m_AdapterType, masterObject, relationName, relationPath);
        }

        /// <summary>
        /// Recursive reader for invisible child objects. It appends to the caller's lists, so a
        /// child's values follow those of its parent and come before those of any later sibling
        /// relation.
        /// </summary>
        protected ResultCode GetChildAttributeAndRelations(IDomainObject domObj, AdapterType adapter, IAutomationEnvironment environment, bool suppressName, bool returnRelationAsID, 
            IList<ObjectAttribute> attributes, IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            // design attributes
            ICustomAttributeSet awlAttributeSet = domObj.GetCustomAttributeSet(701);
            ObjectAttribute attr;
            ResultCode ret = ResultCode.NoError;

            // first determine domain object attributes
            foreach (AdapterInformation.AttributeInformation Attr in adapter.Attributes)
            {
                // Unlike GetAttributes, suppression compares Attr.Name, and target attributes
                // below are never suppressed.
                if (suppressName && Attr.Name == "Name")
                {
                    continue;
                }

                attr = new ObjectAttribute();
                attr.name = Attr.Name;

                object attributeValue;
                // A special attribute, marked by Id -1, goes through GetSpecialAttribute. Any
                // other attribute is read directly by id.
                attributeValue = Attr.Id == -1 ? GetSpecialAttribute(environment, domObj, Attr.SpecialName) : domObj.GetAttribute(Attr.Id);
                if (attributeValue != null)
                {
                    WriteAttribute(attributeValue, Attr.Name, attributes, multiLingualAttributes);
                }
            }

            // then determnine target attributes
            foreach (AdapterInformation.AttributeInformation Attr in adapter.TargetAttributes)
            {
                attr = new ObjectAttribute();
                attr.name = Attr.Name;
                object attributeValue = awlAttributeSet.GetAttribute(Attr.Name);
                if (attributeValue != null)
                {
                    WriteAttribute(attributeValue, Attr.Name, attributes, multiLingualAttributes);
                }
            }

            // then determine the 'main' relations
            foreach (AdapterInformation.RelatedObject relation in adapter.RelatedObjects)
            {
                using (IDomainObjectCollection relations = domObj.GetLinkedObjects(relation.RelationId))
                {
                    // get the relations
                    if (relations != null)
                    {
                        foreach (IDomainObject relObj in relations)
                        {
                            attr = new ObjectAttribute();
                            attr.name = relation.Name;

                            // Find adapter for relation object. Each object has a unique adapter name.
                            string adapterName = GetAdapterNameOfObject(relObj, relation.AdapterNames);

                            // Unlike the top level, an empty id is not replaced by a name
                            // substitute, and the adapter name is not checked for being empty. The
                            // Length check below then drops any empty value.
                            if (returnRelationAsID)
                            {
                                attr.value = GetIdOfObject(environment, relObj, adapterName, "");
                            }
                            else
                            {
                                ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                                AdapterType relAdapter = contextObjects.GetAdapter(adapterName, "", true);
                                GetNameSubstitute(environment, relObj, relAdapter, out attr.value);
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

            // then determine attributes, relations of child objects
            foreach (AdapterInformation.ChildRelation relinfo in adapter.InvisibleChildRelation)
            {
                ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                AdapterType childAdapter = null;
                IDomainObject child = domObj.GetLinkedObject(relinfo.RelationId);
                if (child != null)
                {
                    string childAdapterName;
                    string spezializedType;
                    if (CheckChild(relinfo.IncludedTypes, child, out childAdapterName, out spezializedType) == true)
                    {
                        childAdapter = contextObjects.GetAdapter(childAdapterName, spezializedType, true);

                        // Children are read without the type-name check that the top level
                        // applies. The first failure stops the walk.
                        ret = GetChildAttributeAndRelations(child, childAdapter, environment, suppressName, returnRelationAsID, attributes, multiLingualAttributes);
                        if (ret != ResultCode.NoError)
                        {
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Turns one raw attribute value into output entries. It returns false, and writes nothing,
        /// for a Point or Size whose name is not one of the three known layout names. The callers
        /// in this class ignore the result.
        /// </summary>
        private bool WriteAttribute(object obj, string name, IList<ObjectAttribute> attributes, IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            // A culture dictionary becomes one multilingual entry that holds only its non-empty
            // translations. If every translation is empty, no entry is written.
            if (obj is IDictionary<System.Globalization.CultureInfo, string>)
            {
                IDictionary<System.Globalization.CultureInfo, string> languages = obj as IDictionary<System.Globalization.CultureInfo, string>;
                MultilingualObjectAttribute attr = new MultilingualObjectAttribute();
                attr.name = name;
                attr.values = new List<CultureDependentAttributeValue>();
                CultureDependentAttributeValue langValue;
                foreach (System.Globalization.CultureInfo culture in languages.Keys)
                {
                    langValue.cultureinfo = culture;
                    langValue.value = languages[culture];
                    if (langValue.value.Length > 0)
                    {
                        attr.values.Add(langValue);
                    }
                }
                if (attr.values.Count > 0)
                {
                    multiLingualAttributes.Add(attr);
                }
            }
            else if (obj is System.Drawing.Point)
            {
                ObjectAttribute attr = new ObjectAttribute();
                System.Drawing.Point pos = (System.Drawing.Point)obj;
                string posXName, posYName;
                // The base name selects the pair of split names. For example, "SourceLocation"
                // becomes SourceLocationX and SourceLocationY.
                switch (name)
                {
                    case "Location":
                        posXName = "LocationX"; posYName = "LocationY"; break;
                    case "SourceLocation":
                        posXName = "SourceLocationX"; posYName = "SourceLocationY"; break;
                    case "SinkLocation":
                        posXName = "SinkLocationX"; posYName = "SinkLocationY"; break;
                    default:
                        return false;
                }
                // Negative coordinates are left out. For example, Location (-1, 40) yields only
                // LocationY with the value "40".
                if (pos.X >= 0)
                {
                    attr.name = posXName;
                    attr.value = pos.X.ToString();
                    attr.isRelation = false;
                    attributes.Add(attr);
                }
                if (pos.Y >= 0)
                {
                    attr.name = posYName;
                    attr.value = pos.Y.ToString();
                    attr.isRelation = false;
                    attributes.Add(attr);
                }
            }
            else if (obj is System.Drawing.Size)
            {
                ObjectAttribute attr = new ObjectAttribute();
                System.Drawing.Size size = (System.Drawing.Size)obj;
                string sizeWName, sizeHName;
                switch (name)
                {
                    case "Size":
                        sizeWName = "SizeWidth"; sizeHName = "SizeHeight"; break;
                    case "SourceSize":
                        sizeWName = "SourceSizeWidth"; sizeHName = "SourceSizeHeight"; break;
                    case "SinkSize":
                        sizeWName = "SinkSizeWidth"; sizeHName = "SinkSizeHeight"; break;
                    default:
                        return false;
                }
                // A zero width or height is still written. Only negative values are left out.
                if (size.Width >= 0)
                {
                    attr.name = sizeWName;
                    attr.value = size.Width.ToString();
                    attr.isRelation = false;
                    attributes.Add(attr);
                }
                if (size.Height >= 0)
                {
                    attr.name = sizeHName;
                    attr.value = size.Height.ToString();
                    attr.isRelation = false;
                    attributes.Add(attr);
                }
            }
            else
            {
                ObjectAttribute attr = new ObjectAttribute();
                attr.name = name;
                // Any other type is written through ToString, so a DateTime, for example, appears
                // in the current culture's format.
                attr.value = obj.ToString();
                // Truncate value to the maximum attribute length
                if (attr.value.Length > 512)
                {
                    // A value longer than 512 characters keeps only its first 512. For example, a
                    // 600-character string loses its last 88 characters.
                    attr.value = attr.value.Substring(0, 512);
                }
                attr.isRelation = false;
                attributes.Add(attr);
            }
            return true;
        }

        /// <summary>
        /// Depth-first search for a related-object entry named relationName, starting at parent
        /// with its adapter. The first match creates the relation through DomainObjectCreator and
        /// ends the search with Error or NoError.
        /// </summary>
        private ResultCode UpdateChildRelation(IAutomationEnvironment environment, IDomainObject parent, AdapterType adapter,
            AutomationObjectSmartPointer master, string relationName, string relationPath)
        {
            // NotFound remains the result when no level declares the name.
            ResultCode ret = ResultCode.NotFound;
            foreach (AdapterInformation.RelatedObject relInfo in adapter.RelatedObjects)
            {
                if (relInfo.Name == relationName)
                {
                    if (DomainObjectCreator.CreateRelation(environment, this, parent, master, adapter, relInfo, relationPath) == false)
                    {
                        return ResultCode.Error;
                    }
                    else
                    {
                        return ResultCode.NoError;
                    }
                }
            }
            // look in child objects
            foreach (AdapterInformation.ChildRelation relinfo in adapter.InvisibleChildRelation)
            {
                ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                AdapterType childAdapter = null;
                IDomainObject childObj = parent.GetLinkedObject(relinfo.RelationId);
                if (childObj != null)
                {
                    string childAdapterName;
                    string spezializedType;
                    if (CheckChild(relinfo.IncludedTypes, childObj, out childAdapterName, out spezializedType) == true)
                    {
                        childAdapter = contextObjects.GetAdapter(childAdapterName, spezializedType, true);

                        // A child result other than NoError does not stop the loop. After the
                        // loop, ret holds the result of the last child visited.
                        ret = UpdateChildRelation(environment, childObj, childAdapter, master, relationName, relationPath);
                        if (ret == ResultCode.NoError)
                        {
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        private ResultCode RemoveRelation(IDomainObject domObj, AdapterType adapter, AdapterInformation.RelatedObject relInfo, string relationPath)
        {
            // A false result from DomainObjectCreator.RemoveRelation is reported as NotFound.
            if (DomainObjectCreator.RemoveRelation(domObj, adapter, relInfo, relationPath) == true)
            {
                return ResultCode.NoError;
            }
            else
            {
                return ResultCode.NotFound;
            }
        }


        /// <summary>
        /// Returns the declaring object and its adapter together with the relation info. This
        /// object's own relations take precedence over those of any child. Derived classes may
        /// override the lookup.
        /// </summary>
        protected virtual bool FindRelation(string relationName, ref AdapterInformation.RelatedObject relInfo, out IDomainObject origin, out AdapterType adapter)
        {
            ContextObjects contextObjects = m_ProjectManager.ContextObjects;
            // look in myself
            foreach (AdapterInformation.RelatedObject relinfo in m_AdapterType.RelatedObjects)
            {
                if (relinfo.Name == relationName)
                {
                    relInfo = relinfo;
                    origin = DomainObject;
                    adapter = m_AdapterType;
                    return true;
                }
            }
            // look in child objects
            return FindChildRelation(relationName, m_AdapterType, DomainObject, ref relInfo, out origin, out adapter);
        }

        /// <summary>
        /// Walks the invisible child relations depth first. For each linked child whose type id
        /// matches an included type, the child adapter's own relations are checked before the
        /// child's descendants are searched.
        /// </summary>
        private bool FindChildRelation(string relationName, AdapterType parentAdapter, IDomainObject parent, ref AdapterInformation.RelatedObject relInfo, out IDomainObject origin, out AdapterType adapter)
        {
            ContextObjects contextObjects = m_ProjectManager.ContextObjects;
            IDomainObject childObj;
            foreach (AdapterInformation.ChildRelation relinfo in parentAdapter.InvisibleChildRelation)
            {
                childObj = parent.GetLinkedObject(relinfo.RelationId);
                if (childObj == null)
                {
                    continue;
                }
                foreach (AdapterInformation.IncludedType childType in relinfo.IncludedTypes)
                {
                    if (childObj.GetObjectType().Id == childType.TypeId)
                    {
                        // GetAdapter is called with false here. A null result skips that included
                        // type.
                        adapter = contextObjects.GetAdapter(childType.AdapterName, childType.SpecializedType, false);
                        if (adapter != null)
                        {
                            foreach (AdapterInformation.RelatedObject relation in adapter.RelatedObjects)
                            {
                                if (relation.Name == relationName)
                                {
                                    relInfo = relation;
                                    origin = childObj;
                                    return true;
                                }
                            }

                            if (FindChildRelation(relationName, adapter, childObj, ref relInfo, out origin, out adapter) == true)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // On failure both out values are null, and relInfo keeps whatever it held before the
            // call.
            origin = null;
            adapter = null;
            return false;
        }

        /// <summary>
        /// Writes the values for one invisible child at once, then recurses while some values are
        /// still unhandled. No multilingual attributes are passed, so children never receive
        /// multilingual values.
        /// </summary>
        private ResultCode UpdateChildAttributes(IDomainObject domObj, AdapterType adapter, IList<AutomationObjectAttribute> attributes, ref int attrsSet, ref int mlAttrsSet)
        {
            ResultCode ret = ResultCode.NoError;
            IDictionary<int, object> domainAttributes = new Dictionary<int, object>();
            IDictionary<string, object> targetAttributes = new Dictionary<string, object>();
            ret = SetDomainAttributes(domObj, adapter, attributes, null, ref attrsSet, ref mlAttrsSet, ref domainAttributes);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }
            ret = SetTargetAttributes(domObj, adapter, attributes, null, ref attrsSet, ref mlAttrsSet, ref targetAttributes);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }
            // The command runs even when both dictionaries are empty, unlike the top-level write.
            ret = SetAttributeValues(domObj, domainAttributes, targetAttributes);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }
            // The shared attrsSet counter decides whether grandchildren still need to be searched,
            // using the same rule as at the top level.
            if (attrsSet < attributes.Count)
            {
                foreach (AdapterInformation.ChildRelation relinfo in adapter.InvisibleChildRelation)
                {
                    ContextObjects contextObjects = m_ProjectManager.ContextObjects;
                    AdapterType childAdapter = null;
                    IDomainObject child = domObj.GetLinkedObject(relinfo.RelationId);
                    if (child != null)
                    {
                        string childAdapterName;
                        string spezializedType;
                        if (CheckChild(relinfo.IncludedTypes, child, out childAdapterName, out spezializedType) == true)
                        {
                            childAdapter = contextObjects.GetAdapter(childAdapterName, spezializedType, true);

                            ret = UpdateChildAttributes(child, childAdapter, attributes, ref attrsSet, ref mlAttrsSet);
                            if (ret != ResultCode.NoError)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// index is both an input and an output. Each folder child relation of this adapter that
        /// does not match moves it on by one, so a match at the third entry gives index 2 when the
        /// call starts with 0.
        /// </summary>
        protected override bool FindFolder(AdapterType adapterType, object obj, string name, ref int index, ref AutomationObjectSmartPointer result)
        {
            IDomainObject domObj = obj as IDomainObject;
            if (domObj == null)
            {
                return false;
            }

            foreach (AdapterInformation.FolderChild infFolder in adapterType.FolderChildRelations)
            {
                if (name == infFolder.Name)
                {
                    // The folder pointer uses the adapter's name and specialized type for the
                    // level where the folder was found, but always this object's handle and
                    // project handle.
                    result = m_ProjectManager.ContextObjects.CreateSmartPointerForFolder(domObj, adapterType.Name, adapterType.SpecializedType,
                        index, m_Handle, m_ProjectHandle);
                    return true;
                }
                index++;
            }
            // Counting starts again at 0 for the children, so a folder found on a child carries
            // its position in that child adapter's list.
            index = 0;

            foreach (AdapterInformation.ChildRelation childRel in adapterType.InvisibleChildRelation)
            {
                AdapterType childAdapter = null;
                // Only the first object linked through each invisible relation is searched.
                IDomainObject childObj = DomainObjectTools.GetFirstLinkedObject(domObj, childRel.RelationId);
                if (childObj != null)
                {
                    string childAdapterName;
                    string spezializedType;
                    if (CheckChild(childRel.IncludedTypes, childObj, out childAdapterName, out spezializedType) == true)
                    {
                        childAdapter = m_ProjectManager.ContextObjects.GetAdapter(childAdapterName, spezializedType, true);

                        if (FindFolder(childAdapter, childObj, name, ref index, ref result))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// must be overwritten in specialized automation objects
        /// </summary>
        public virtual object GetSpecialAttribute(IAutomationEnvironment environment, IDomainObject domainObject, string attributeName)
        {
            // Returning null here makes callers skip the attribute (GetAttributes), reject the
            // identifier piece (GetIdentifier), or reject the name (GetObjectName and
            // GetNameSubstitute).
            return null;
        }

        protected override ResultCode AddChildren(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
        {
            // transforms object tree into working context
            IAutomationObjectService mgmtSvc;
            // A new ServiceProvider supplies the automation object service. Without that service
            // the call fails with Error before anything changes.
            ServiceProvider lifeCycle = new ServiceProvider();
            mgmtSvc = lifeCycle.GetService(typeof(IAutomationObjectService)) as IAutomationObjectService;
            if (mgmtSvc == null)
            {
                return ResultCode.Error;
            }

            // this is to make sure that the root working context will be set the same as the working context
            int contextID;
            // The context objects registered under key 18 must carry this working context's own
            // ID. They are registered again only when the stored ID differs.
            ResultCode ret = mgmtSvc.GetContextObjects(environment.WorkingContext, 18, out contextID);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }
            if (contextID != environment.WorkingContext.WorkingContextID)
            {
                ret = mgmtSvc.SetContextObjects(environment.WorkingContext, 18, environment.WorkingContext.WorkingContextID);
                if (ret != ResultCode.NoError)
                {
                    return ret;
                }
            }

            bool attached;
            // The object tree for this domain object is built before this object is appended, so a
            // failure while building it returns before the append.
            ObjectTreeElement objectTree = new ObjectTreeElement();
            objectTree.SetHandle(m_Handle);
            ret = objectTree.CreateObjectTree(DomainObject, m_AdapterType.Name, m_AdapterType.SpecializedType, m_ProjectManager, m_ProjectHandle);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }

            // This object's handle is appended under parent first. AddObjectTreeElements then adds
            // the tree's elements beneath that handle.
            ret = mgmtSvc.AppendWorkingContextObject(environment.Transaction, environment.WorkingContext, m_Handle, parent, out attached);
            if (ret != ResultCode.NoError)
            {
                return ret;
            }

            return AddObjectTreeElements(objectTree, mgmtSvc, environment, m_Handle);
        }

        /// <summary>
        /// Produces a display name where possible. Default falls back to the type name for an
        /// object with an empty name, and WithoutName always uses the type name. The result is
        /// false, with an empty string, for a null adapter, a null attribute value or an unknown
        /// name source.
        /// </summary>
        protected bool GetNameSubstitute(IAutomationEnvironment environment, IDomainObject domainObject, AdapterType adapter, out string nameSubstitute)
        {
            nameSubstitute = "";
            if (adapter == null)
            {
                return false;
            }
            
            object attributeValue;
            switch (adapter.ObjectName.Source)
            {
                case AdapterInformation.ObjectNameSource.Default:
                    nameSubstitute = domainObject.Name;
                    if (nameSubstitute.Length == 0)
                    {
                        nameSubstitute = domainObject.GetObjectType().Name;
                    }
                    break;

                case AdapterInformation.ObjectNameSource.Attribute:
                    if (adapter.ObjectName.Attribute.Id == -1)
                    {
                        // special attribute
                        attributeValue = GetSpecialAttribute(environment, domainObject, adapter.ObjectName.Attribute.SpecialName);
                    }
                    else
                    {
                        // direct attribute
                        attributeValue = domainObject.GetAttribute(adapter.ObjectName.Attribute.Id);
                    }
                    if (attributeValue == null)
                    {
                        return false;
                    }
                    else
                    {
                        nameSubstitute = attributeValue.ToString();
                    }
                    break;

                case AdapterInformation.ObjectNameSource.LinkedObject:
                    // The first object linked through the configured relation supplies the
                    // substitute.
                    IDomainObject obj = DomainObjectTools.GetFirstLinkedObject(domainObject, adapter.ObjectName.RelationId);
                    nameSubstitute = obj.Name;
                    break;

                case AdapterInformation.ObjectNameSource.WithoutName:
                    nameSubstitute = domainObject.GetObjectType().Name;
                    break;

                default:
                    return false;
            }

            return true;
        }

        protected virtual ResultCode SetAttributeValues(IDomainObject domObj, IDictionary<int, object> domainAttributes, IDictionary<string, object> targetAttributes)
        {
            // Sends the collected values as one "AutomationInterface.SetAttributes" command on the
            // object's working context. The dictionaries are passed under the argument names
            // "DomainAttributes" and "TargetAttributes", and any return code other than OK becomes
            // Rejected. Derived classes may override the write.
            ICommandProcessor commandProcessor = Tools.GetWorkingContext(domObj).DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            ICommand command = commandProcessor.CreateCommand("AutomationInterface.SetAttributes");
            command.CommandObjects = new List<Object>();
            command.CommandObjects.Add(domObj);
            command.Arguments = new NameObjectCollection();
            command.Arguments.Add("DomainAttributes", domainAttributes);
            command.Arguments.Add("TargetAttributes", targetAttributes);
            command = commandProcessor.Execute(command);
            if (command.CommandResult.ReturnCode != Siemens.Automation.CommonServices.CommandReturnCodes.OK)
            {
                return ResultCode.Rejected;
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// Imports an object. This function is called by ImportChild
        /// </summary>
        internal override ResultCode ImportChild(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject,
                AutomationObjectBase targetPredecessor, string typeName, string specializedTypeName, int folderIndex, ref AutomationObjectSmartPointer createdObject)
        {
            // transform master object into editable object
            IAutomationObjectFactory mgmtSvc;
            ServiceProvider lifeCycle = new ServiceProvider();
            // createdObject is cleared first, so the early failure paths hand back a zeroed
            // pointer.
            createdObject.AddressType = 0;
            createdObject.Handle = 0;
            mgmtSvc = lifeCycle.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            if (mgmtSvc == null)
            {
                return ResultCode.Error;
            }
            // The master object is resolved in the target working context before its type is read
            // or it is imported.
            IAutomationObject localMaster = mgmtSvc.GetAutomationObject(environment.WorkingContext, masterObject);

            // For an intermediate folder only the master's adapter type name, from GetTypeName
            // with false, is needed. No import takes place, and NoError is returned.
            if (specializedTypeName == "IntermediateFolder")
            {
                string masterTypeName;
                localMaster.GetTypeName(environment, false, out masterTypeName);
                createdObject = CreateIntermediateFolder(environment, DomainObject, masterTypeName);
                return ResultCode.NoError;
            }

            AdapterType importType = m_AdapterType.AdapterInformation.GetAdapter(typeName, specializedTypeName, true);

            // A negative CreatorClassIndex rejects the import before ObjectCreator is called.
            if (importType.CreatorClassIndex < 0)
            {
                return ResultCode.Rejected;
            }

            // A false result from ObjectCreator.ImportObject is reported as Error. Otherwise
            // createdObject points to the imported child.
            if (ObjectCreator.ImportObject(this, environment, importType, localMaster, targetPredecessor, specializedTypeName, m_ProjectManager, m_ProjectHandle, folderIndex, out createdObject) == false)
            {
                return ResultCode.Error;
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// Turns the string form of an attribute value into an object of the given type. An
        /// unsupported type name, or a value that fails to parse, yields null, and callers report
        /// null as an invalid value.
        /// </summary>
        public object ConvertValue(int attrId, Type type, string value)
        {
            // convert from string representation to type
            object ret = null;
            // Attribute id 3 is wrapped as a one-entry culture dictionary under the current
            // culture, whatever type is declared.
            if (attrId == 3)
            {
                // we do not set the name here
                Dictionary<System.Globalization.CultureInfo, string> result = new Dictionary<System.Globalization.CultureInfo, string>();
                result.Add(System.Globalization.CultureInfo.CurrentCulture, value);
                ret = result;
            }
            else
            {
                try
                {
                    switch (type.Name)
                    {
                        case "Boolean":
                            // Only the exact text "True" gives true. Texts such as "true" or "1"
                            // give false rather than null.
                            ret = (value == "True");
                            break;
                        case "Byte":
                            // Text that is out of range, such as "300", throws OverflowException,
                            // so the result is null.
                            ret = Convert.ToByte(value);
                            break;
                        case "Int32":
                            // Empty or non-numeric text throws FormatException, so the result is
                            // null.
                            ret = Convert.ToInt32(value);
                            break;
                        case "String":
                            ret = value;
                            break;
                        case "DateTime":
                            // DateTime.Parse reads the text in the current culture's format.
                            ret = DateTime.Parse(value);
                            break;
                        case "Size":
                            {
                                // Example: "{Width=10, Height=11}"
                                value = value.Replace("{", ""); value = value.Replace("}", ""); value = value.Replace("Width=", ""); value = value.Replace("Height=", "");
                                string[] parts = value.Replace("[{}a-zA-Z=]", "").Split(',');
                                // Using the example input, removing the braces and labels leaves
                                // "10, 11". Splitting on the comma gives "10" and " 11". int.Parse
                                // accepts the leading blank, so the result is Size(10,11). Input
                                // with fewer than two parts gives null, as any malformed value.
                                ret = new System.Drawing.Size(int.Parse(parts[0]), int.Parse(parts[1]));
                                break;
                            }
                        case "Point":
                            {
                                // Example: "{X=10, Y=11}"
                                value = value.Replace("{", ""); value = value.Replace("}", ""); value = value.Replace("X=", ""); value = value.Replace("Y=", "");
                                string[] parts = value.Replace("[{}a-zA-Z=]", "").Split(',');
                                // As with Size, "{X=10, Y=11}" becomes Point(10, 11), and a value
                                // without a comma yields null.
                                ret = new System.Drawing.Point(int.Parse(parts[0]), int.Parse(parts[1]));
                                break;
                            }
                        case "OrgUnitKind":
                        case "MainTaskMode":
                        case "SectionType":
                        case "IecDataType":
                        case "VariableFlags":
                        case "PageSize":
                        case "MarginMode":
                        case "StringAlignment":
                        case "VariableKind":
                            // Enum.Parse is case-sensitive here. An unknown name throws
                            // ArgumentException, so the result is null.
                            ret = Enum.Parse(type, value);
                            break;
                    }
                }
                catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException ||
                    ex is IndexOutOfRangeException)
                {
                    // wanted handling if value cannot be converted
                    ret = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the path of an object (via parent objects) relative to another object.
        /// </summary>
        /// <param name="start">The object to determine the path of.</param>
        /// <param name="toParent">The 'other' object to which the path is determined to.</param>
        /// <returns>The path.</returns>
        internal static string GetObjectPath(IDomainObject start, int toParent)
        {
            return PathHelper.GetPath(start);
        }

        private bool CheckChild(System.Collections.Generic.List<AdapterInformation.IncludedType> includedTypes, IDomainObject childObj, out string adapterName, out string specializedTypeName)
        {
            // The first included type whose type id equals the child's type id wins. With no
            // match, both names come back empty and the result is false.
            int objTypeId = childObj.GetObjectType().Id;
            foreach (AdapterInformation.IncludedType childType in includedTypes)
            {
                if (childType.TypeId == objTypeId)
                {
                    adapterName = childType.AdapterName;
                    specializedTypeName = childType.SpecializedType;
                    return true;
                }
            }
            adapterName = "";
            specializedTypeName = "";
            return false;
        }

        private string GetAdapterNameOfObject(IDomainObject relObj, string adapterNames)
        {
            // Find adapter for relation object. Each object has a unique adapter name.
            char[] delimiters = new char[] { ';' };
            // adapterNames is a semicolon-separated list. For example, "A;B" checks adapter A and
            // then B, and returns the first whose Id equals the object's type id, or an empty
            // string if neither does.
            string[] adapterNameArray = adapterNames.Split(delimiters);
            string adapterName = "";
            AdapterType relAdapter;
            int relObjTypeId = relObj.GetObjectType().Id;

            foreach (string name in adapterNameArray)
            {
                relAdapter = m_ProjectManager.ContextObjects.GetAdapter(name, "", false);
                if (relAdapter.Id == relObjTypeId)
                {
                    adapterName = name;
                    break;
                }
            }
            return adapterName;
        }

        /// <summary>
        /// Collects converted values for the domain object into domainAttributes, keyed by
        /// attribute id, without writing them. It also raises the counters for every incoming value
        /// it handles.
        /// </summary>
        public ResultCode SetDomainAttributes(IDomainObject domObj, AdapterType adapter, IList<AutomationObjectAttribute> attributeValues,
            IList<MultilingualObjectAttribute> multiLingualAttributes, ref int attrsSet, ref int mlAttrsSet, ref IDictionary<int, object> domainAttributes)
        {
            ResultCode ret = ResultCode.NoError;
            IDomainObjectType domObjType = domObj.GetObjectType();
            System.Collections.Generic.ICollection<Siemens.Welrator.ES.Interfaces.DomainAttributeInfo> attrInfos = domObjType.GetAttributes();
            System.Collections.Generic.List<AutomationObjectAttribute> attrs = new List<AutomationObjectAttribute>();

            // set position and size together
            int attrLocation = -1, attrSize = -1;
            // A point of (-1, -1) and a size of (0, 0) mark a point or size not yet read from the
            // object.
            System.Drawing.Point pt = new System.Drawing.Point(-1, -1);
            System.Drawing.Size sz = new System.Drawing.Size(0, 0);
            bool posWritten = false, sizeWritten = false;
            // Only one location id and one size id are tracked. When the adapter lists several of
            // each, the last one in its attribute list wins, and every X, Y, width or height value
            // goes to that one.
            foreach (AdapterInformation.AttributeInformation attrInfo in adapter.Attributes)
            {
                switch (attrInfo.Id)
                {
                    case 18: // Location
                    case 30002: // SourceLocation
                    case 30004: // SinkLocation
                        attrLocation = attrInfo.Id;
                        break;

                    case 19: // Size
                    case 30003: // SourceSize
                    case 30005: // SinkSize
                        attrSize = attrInfo.Id;
                        break;

                    default:
                        break;
                }
            }

            foreach (AutomationObjectAttribute attr in attributeValues)
            {
                string attrName = attr.Name;
                switch (attrName)
                {
                    case "LocationX":
                    case "SourceLocationX":
                    case "SinkLocationX":
                        // Layout components are ignored when the adapter lists no location
                        // attribute. They never raise attrsSet either way.
                        if (attrLocation >= 0)
                        {
                            // The first X or Y component loads the stored point, so the other
                            // component keeps its value. For example, a stored point (5, 7) with
                            // only LocationX = 20 gives (20, 7). Convert.ToInt32 throws here on
                            // non-numeric text, because ConvertValue is not used.
                            if (pt.X < 0 && pt.Y < 0)
                            {
                                pt = (System.Drawing.Point)(domObj.GetAttribute(attrLocation));
                            }
                            pt.X = Convert.ToInt32(attr.Value);
                            posWritten = true;
                        }
                        break;

                    case "LocationY":
                    case "SourceLocationY":
                    case "SinkLocationY":
                        if (attrLocation >= 0)
                        {
                            if (pt.X < 0 && pt.Y < 0)
                            {
                                pt = (System.Drawing.Point)(domObj.GetAttribute(attrLocation));
                            }
                            pt.Y = Convert.ToInt32(attr.Value);
                            posWritten = true;
                        }
                        break;

                    case "SizeWidth":
                    case "SourceSizeWidth":
                    case "SinkSizeWidth":
                        if (attrSize >= 0)
                        {
                            // Sizes are merged in the same way, with (0, 0) as the marker for a
                            // size not yet read.
                            if (sz.Width == 0 && sz.Height == 0)
                            {
                                sz = (System.Drawing.Size)(domObj.GetAttribute(attrSize));
                            }
                            sz.Width = Convert.ToInt32(attr.Value);
                            sizeWritten = true;
                        }
                        break;

                    case "SizeHeight":
                    case "SourceSizeHeight":
                    case "SinkSizeHeight":
                        if (attrSize >= 0)
                        {
                            if (sz.Width == 0 && sz.Height == 0)
                            {
                                sz = (System.Drawing.Size)(domObj.GetAttribute(attrSize));
                            }
                            sz.Height = Convert.ToInt32(attr.Value);
                            sizeWritten = true;
                        }
                        break;

                    default:
                        {
                            foreach (AdapterInformation.AttributeInformation attrInfo in adapter.Attributes)
                            {
                                if (attrInfo.Name == attr.Name)
                                {
                                    // A read-only attribute counts as handled but is not written.
                                    if (attrInfo.ReadOnly)
                                    {
                                        attrsSet++;
                                        continue;
                                    }
                                    foreach (DomainAttributeInfo domIdInfo in attrInfos)
                                    {
                                        // An empty incoming value is skipped entirely and does not
                                        // count as handled.
                                        if (attr.Name == domIdInfo.Name && attr.Value.Length > 0)
                                        {
                                            // A value equal to the stored one, compared as
                                            // strings, counts as handled but adds nothing to the
                                            // dictionary.
                                            if (MustAttributeValueBeSet(domObj, domIdInfo.Id, attr.Value))
                                            {
                                                object returnValue = ConvertValue(domIdInfo.Id, domIdInfo.Type, attr.Value);
                                                if (returnValue == null)
                                                {
                                                    // A value that cannot be converted logs a warning
                                                    // and ends the pass with NoError. Later values, the
                                                    // collected layout values and the multilingual
                                                    // values are then not added.
                                                    InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, DomainObject, "Value " + attr.Value + " of attribute " + attr.Name + " is invalid.");
                                                    return ResultCode.NoError;
                                                }
                                                // Dictionary.Add throws ArgumentException if the
                                                // same attribute id is collected twice, for example
                                                // when attributeValues names one attribute twice.
                                                domainAttributes.Add(domIdInfo.Id, returnValue);
                                            }
                                            attrsSet++;

                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                }
            }

            // we have to write location and size together (GuiMasterAttrSet on ObjectFrame level would overwrite location or size with unknown (empty) values)
            if (posWritten)
            {
                // The merged point is stored under the one tracked location id, and the merged
                // size under the one tracked size id.
                domainAttributes.Add(attrLocation, pt);
            }
            if (sizeWritten)
            {
                domainAttributes.Add(attrSize, sz);
            }

            // Multilingual values need no conversion. Each becomes a culture dictionary of its
            // non-empty translations, stored under the attribute's id even when every translation
            // is empty.
            if (multiLingualAttributes != null)
            {
                foreach (MultilingualObjectAttribute attr in multiLingualAttributes)
                {
                    foreach (AdapterInformation.AttributeInformation attrInfo in adapter.Attributes)
                    {
                        if (attrInfo.Name != attr.name)
                        {
                            continue;
                        }
                        if (attrInfo.ReadOnly)
                        {
                            mlAttrsSet++;
                        }
                        else
                        {
                            foreach (DomainAttributeInfo domIdInfo in attrInfos)
                            {
                                if (attr.name == domIdInfo.Name)
                                {
                                    Dictionary<System.Globalization.CultureInfo, string> attribute = new Dictionary<System.Globalization.CultureInfo, string>();
                                    foreach (CultureDependentAttributeValue value in attr.values)
                                    {
                                        if (value.value.Length > 0)
                                        {
                                            attribute.Add(value.cultureinfo, value.value);
                                        }
                                    }
                                    domainAttributes.Add(domIdInfo.Id, attribute);
                                    mlAttrsSet++;

                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        protected virtual bool MustAttributeValueBeSet(IDomainObject domObject, int attrId, string attrValue)
        {
            // Compares the stored value's ToString with the incoming text. For example, a stored
            // Int32 5 and the text "5" skip the write, while "05" or a null stored value force it.
            object x = domObject.GetAttribute(attrId);
            if (x == null || x.ToString() != attrValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Collects target attribute values by name. Each target attribute of the adapter takes the
        /// first incoming value with its name. No comparison with stored values is made, so a value
        /// that matches the stored one is still collected.
        /// </summary>
        public ResultCode SetTargetAttributes(IDomainObject domObj, AdapterType adapter, IList<AutomationObjectAttribute> attributeValues,
            IList<MultilingualObjectAttribute> multiLingualAttributes, ref int attrsSet, ref int mlAttrsSet, ref IDictionary<string, object> targetAttributes)
        {
            ResultCode ret = ResultCode.NoError;

            foreach (AdapterInformation.AttributeInformation attrInfo in adapter.TargetAttributes)
            {
                foreach (AutomationObjectAttribute attr in attributeValues)
                {
                    if (attrInfo.ReadOnly && attrInfo.Name == attr.Name)
                    {
                        attrsSet++;
                        break;
                    }
                    if (attrInfo.Name == attr.Name)
                    {
                        // Id 0 keeps ConvertValue on its type-based path and away from the
                        // culture-dictionary case used for id 3.
                        object returnValue = ConvertValue(0, attrInfo.DataType, attr.Value);
                        if (returnValue == null)
                        {
                            InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, DomainObject, "Value " + attr.Value + " of attribute " + attr.Name + " is invalid.");
                            // As in SetDomainAttributes, a value that cannot be converted logs a
                            // warning and ends the pass with NoError, and the remaining target
                            // attributes are not collected.
                            return ResultCode.NoError;
                        }
                        // Dictionary.Add throws ArgumentException if two target attributes of the
                        // adapter share one name.
                        targetAttributes.Add(attr.Name, returnValue);
                        attrsSet++;

                        break;
                    }
                }
            }
            return ret;
        }

        internal override string GetIdOfParent(IAutomationEnvironment environment, object obj, AdapterType adapter)
        {
            IDomainObject currentObj = obj as IDomainObject;
            // The parent is the first object linked through the adapter's parent relation. Its
            // adapter name is chosen from the relation's list by GetAdapterNameOfObject, and its
            // id is built by GetIdOfObject.
            IDomainObject parent = DomainObjectTools.GetFirstLinkedObject(currentObj, adapter.ParentRelation.RelationId);
            string parentAdapterName = GetAdapterNameOfObject(parent, adapter.ParentRelation.AdapterNames);
            return GetIdOfObject(environment, parent, parentAdapterName, "");
        }
    }
}
