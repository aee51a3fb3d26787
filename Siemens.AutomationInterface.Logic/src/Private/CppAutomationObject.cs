/*
 * Wraps one native object handle, m_Uac, and answers most IAutomationObject and
 * IAutomationObjectDelegate calls by forwarding them, with that handle, to functions imported from
 * the native DLL in the nested DataExchangeDll class. Before each forwarded call, the caller's
 * environment or working context is reduced to a small wrapper struct holding only IDs. The native
 * ResultCode is returned as it comes back. String results travel through preallocated buffers that
 * are trimmed on success and emptied on failure. Icons come back as raw pointers wrapped in
 * AIIcon. Lists come from a native sequence of an Init call that reports a count, one indexed call
 * per item, and a Delete call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;

using Siemens.AutomationInterface.Logic.Interfaces;


namespace Siemens.AutomationInterface.Logic.Private
{
    /// <summary>
    /// Both interfaces act on the one handle. Where an IAutomationObject method and its
    /// IAutomationObjectDelegate counterpart reach the same native function, the delegate version
    /// usually passes the caller's currentObject as the second handle. In the same position, the
    /// IAutomationObject version passes a default, empty AutomationObjectSmartPointer. After
    /// construction the handle is only read, so one instance always addresses the same native
    /// object.
    /// </summary>
    class CppAutomationObject : IAutomationObject, IAutomationObjectDelegate
    {
        /// <summary>
        /// AutomationObjectSmartPointer must be a value type, since its fields are assigned
        /// directly on this unassigned field in the constructors. Every native call therefore
        /// receives a copy. Only the constructors, which pass it by ref, ever change it.
        /// </summary>
        private AutomationObjectSmartPointer m_Uac;
        /// <summary>
        /// Resolves a persistent reference into a live handle through
        /// PersistentObjectAddress2ObjectHandle.
        /// </summary>
        public CppAutomationObject(AutomationObjectReference objectReference)
        {
            // The handle is zeroed first because the conversion's ResultCode is discarded. A
            // failed lookup then leaves a zero handle, unless the native side wrote something
            // else, and that handle is what every later call sends.
            m_Uac.Handle = 0;
            m_Uac.AddressType = 0;

            AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
            DataExchangeDll.PersistentObjectAddress2ObjectHandle(wrapper, ref m_Uac);
        }
        
        /// <summary>
        /// Adopts an existing handle by copying its two fields. No native call is made, so the
        /// handle is not checked here.
        /// </summary>
        public CppAutomationObject(AutomationObjectSmartPointer objectHandle)
        {
            m_Uac.Handle = objectHandle.Handle;
            m_Uac.AddressType = objectHandle.AddressType;
        }

        /// <summary>
        /// Lets the native AddressComplete fill m_Uac from a type name and a specialized type name
        /// in the given working context. m_Uac starts zeroed, as any struct field does. Both the
        /// ResultCode and the supported flag are dropped, so an unsupported type or a failed call
        /// is not reported by this constructor.
        /// </summary>
        public CppAutomationObject(IAutomationWorkingContext workingContext, String typeName, String specializedTypeName)
        {
            bool supported = false;
            DataExchangeDll.AddressComplete(GetAutomationWorkingContextWrapper(workingContext), ref m_Uac, typeName, specializedTypeName, ref supported);      
        }

        #region IAutomationObject Members

        /// <summary>
        /// Converts the handle back into a persistent reference through a fresh wrapper. The
        /// caller's objectReference is overwritten only on OK; on failure it keeps the value the
        /// caller passed in. workingContext takes no part in the call.
        /// </summary>
        ResultCode IAutomationObject.GetAutomationObjectReference(IAutomationWorkingContext workingContext, ref AutomationObjectReference objectReference)
        {
            AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper();
            ResultCode ret = DataExchangeDll.ObjectHandle2PersistentObjectAddress(m_Uac, ref wrapper);
            if (ret == ResultCode.OK)
            {
                objectReference = wrapper.GetAutomationObjectReference();
            }
            return ret;
        }

        /// <summary>
        /// Copies the held handle out field by field and returns OK. The environment is ignored and
        /// no native call is made, so this cannot fail.
        /// </summary>
        ResultCode IAutomationObject.GetAutomationObjectSmartPointer(IAutomationEnvironment environment, ref AutomationObjectSmartPointer objectHandle)
        {
            objectHandle.AddressType = m_Uac.AddressType;
            objectHandle.Handle = m_Uac.Handle;
            return ResultCode.OK;
        }

        ResultCode IAutomationObject.GetStorageLocation(IAutomationEnvironment environment, out string storageLocation)
        {
            // The result buffer is 1024 / 2 + 1 = 513 space characters, handed to the native call
            // as the LPWStr it writes the location into. HandleResultString then passes it through
            // CutString on OK, or replaces it with an empty string on failure, so callers never
            // see the padding after an error.
            storageLocation = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.StorageLocationGet(GetAutomationEnvironmentWrapper(environment), m_Uac, storageLocation);
            HandleResultString(ret, ref storageLocation);
            return ret;
        }

        ResultCode IAutomationObject.GetObjectName(IAutomationEnvironment environment, out string name)
        {
            // Same buffer scheme as GetStorageLocation, but smaller: 512 / 2 + 1 = 257 characters
            // for the object name.
            name = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.ObjectNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, name);
            HandleResultString(ret, ref name);
            return ret;
        }

        /// <summary>
        /// ObjectsAdd receives this handle, the parent handle, and addedObject by ref in the native
        /// rootHandle position. The caller's incoming addedObject is passed in, and whatever the
        /// native side leaves there is what the caller gets back.
        /// </summary>
        ResultCode IAutomationObject.AddObjects(IAutomationEnvironment environment, AutomationObjectSmartPointer parent, ref AutomationObjectSmartPointer addedObject)
        {
            return DataExchangeDll.ObjectsAdd(GetAutomationEnvironmentWrapper(environment), m_Uac, parent, ref addedObject);
        }

        /// <summary>
        /// List2Array copies the templates into an array, and templates.Count travels beside it as
        /// the element count. Both come from the same list, so they agree. For an empty list the
        /// native side gets a zero-length array and a count of 0.
        /// </summary>
        ResultCode IAutomationObject.AddObjectsBasedOnTemplates(IAutomationEnvironment environment, AutomationObjectSmartPointer parent, IList<AutomationObjectSmartPointerAndTypeInfo> templates, ref AutomationObjectSmartPointer addedObject)
        {
            return DataExchangeDll.ObjectsBasedOnTemplatesAdd(GetAutomationEnvironmentWrapper(environment), m_Uac, parent, List2Array<AutomationObjectSmartPointerAndTypeInfo>(templates), templates.Count, ref addedObject);
        }

        /// <summary>
        /// templateInstance is passed as its own handle ahead of the optional-element array. As
        /// with the templates call, array and count both come from usedOptionalElements, and the
        /// resulting handle is written through addedObject.
        /// </summary>
        ResultCode IAutomationObject.AddCorrespondingTemplate(IAutomationEnvironment environment, AutomationObjectSmartPointer parent, AutomationObjectSmartPointer templateInstance, IList<AutomationObjectSmartPointerOfInstanceAndCorrespondingTemplate> usedOptionalElements, ref AutomationObjectSmartPointer addedObject)
        {
            return DataExchangeDll.CorrespondingTemplateAdd(GetAutomationEnvironmentWrapper(environment), m_Uac, parent, templateInstance, List2Array<AutomationObjectSmartPointerOfInstanceAndCorrespondingTemplate>(usedOptionalElements), usedOptionalElements.Count, ref addedObject);
        }

        ResultCode IAutomationObject.AddSingleObject(IAutomationEnvironment environment, ref AutomationObjectSmartPointer addedObject)
        {
            // Unlike AddObjects, no parent handle is passed: only this handle and the ref that
            // receives the result.
            return DataExchangeDll.SingleObjectAdd(GetAutomationEnvironmentWrapper(environment), m_Uac, ref addedObject);
        }

        ResultCode IAutomationObject.AddRelation(IAutomationEnvironment environment, String relationName, AutomationObjectSmartPointer relatedObject)
        {
            // Adds a named relation from this object to relatedObject, passed as a handle. The
            // relation name crosses as UTF-16 text.
            return DataExchangeDll.RelationAdd(GetAutomationEnvironmentWrapper(environment), m_Uac, relationName, relatedObject);
        }
        
        /// <summary>
        /// A default, empty handle takes the second-handle position that the delegate overload
        /// fills with currentObject. The Int32 filter widens implicitly to the Int64 the native
        /// AttributeFilter declares. inProjection is preset to false so the out value is assigned
        /// whatever the native side does.
        /// </summary>
        ResultCode IAutomationObject.CheckAttributeFilter(IAutomationEnvironment environment, String attributeName, Int32 filter, out bool inProjection)
        {
            inProjection = false;
            return DataExchangeDll.AttributeFilter(GetAutomationEnvironmentWrapper(environment), m_Uac, new AutomationObjectSmartPointer(), filter, attributeName, ref inProjection);
        }

        /// <summary>
        /// Same pattern as CheckAttributeFilter, without an attribute name. The native ObjectFilter
        /// takes the filter as int, so no widening happens here.
        /// </summary>
        ResultCode IAutomationObject.CheckObjectFilter(IAutomationEnvironment environment, Int32 filter, out bool inProjection)
        {
            inProjection = false;
            return DataExchangeDll.ObjectFilter(GetAutomationEnvironmentWrapper(environment), m_Uac, new AutomationObjectSmartPointer(), filter, ref inProjection);
        }

        /// <summary>
        /// ObjectDelete takes the target root first and this object's handle second, the reverse of
        /// most calls here. The argument order must stay in line with that native signature.
        /// </summary>
        ResultCode IAutomationObject.DeleteObject(IAutomationEnvironment environment, AutomationObjectSmartPointer targetRootObject)
        {
            return DataExchangeDll.ObjectDelete(GetAutomationEnvironmentWrapper(environment), targetRootObject, m_Uac);
        }

        /// <summary>
        /// The answer is carried only by the ResultCode; no out value is returned.
        /// </summary>
        ResultCode IAutomationObject.CanDeepDelete(IAutomationEnvironment environment)
        {
            return DataExchangeDll.CanDeepDelete(GetAutomationEnvironmentWrapper(environment), m_Uac);
        }

        /// <summary>
        /// As with CanDeepDelete, the ResultCode alone answers the question. MoveObject then
        /// performs the move under a new parent.
        /// </summary>
        ResultCode IAutomationObject.CanMove(IAutomationEnvironment environment)
        {
            return DataExchangeDll.CanMove(GetAutomationEnvironmentWrapper(environment), m_Uac);
        }

        ResultCode IAutomationObject.MoveObject(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
        {
            return DataExchangeDll.ObjectMove(GetAutomationEnvironmentWrapper(environment), m_Uac, parent);
        }

        ResultCode IAutomationObject.GetAttribute(IAutomationEnvironment environment, String attributeName, out String value)
        {
            // 513-character buffer, as in GetStorageLocation, filled with the value of the named
            // attribute.
            value = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.AttributeGet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, value);
            HandleResultString(ret, ref value);
            return ret;
        }

        /// <summary>
        /// Reads values for the named attributes in three native steps. InitAttributesGet2 opens a
        /// listing and reports nCount, OneAttributeGet2 fetches entry i, and AttributesDelete2
        /// releases the listing. The item calls pass only an index, so they read whatever listing
        /// the latest Init left on the native side. With nCount 3 and a failure on entry 1, values
        /// holds entry 0, the listing is still released, and entry 1's code is returned. A failed
        /// Init releases nothing and leaves values empty.
        /// </summary>
        ResultCode IAutomationObject.GetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttributeName> attributeNames, out IList<AutomationObjectAttribute> values)
        {
            values = new List<AutomationObjectAttribute>();
            Int32 nCount = 0;

            ResultCode ret = DataExchangeDll.InitAttributesGet2(GetAutomationEnvironmentWrapper(environment), m_Uac, 
                            List2Array<AutomationObjectAttributeName>(attributeNames), attributeNames.Count, ref nCount);
            if (ret == ResultCode.OK)
            {
                ObjectAttributeValueWrapper objAttr = new ObjectAttributeValueWrapper();
                for (int i = 0; i < nCount; i++)
                {
                    // The single wrapper is reused for every entry. It is put through Init before
                    // each native fill and converted by GetObjectAttributeValue before the next
                    // index overwrites it.
                    objAttr.Init();
                    ret = DataExchangeDll.OneAttributeGet2(i, ref objAttr);
                    if (ret != ResultCode.OK)
                    {
                        break;
                    }

                    values.Add(objAttr.GetObjectAttributeValue());
                }
                DataExchangeDll.AttributesDelete2();
            }

            return ret;
        }

        ResultCode IAutomationObject.GetAttributeValue(IAutomationEnvironment environment, String attributeName, out bool isWellKnown, ref AutomationObjectSmartPointer associatedObject, out string value)
        {
            isWellKnown = false;
            value = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.AttributeValueGet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, ref isWellKnown, value, associatedObject);
            HandleResultString(ret, ref value);
            return ret;
        }

        /// <summary>
        /// Lists all attributes of this object. InitAttributesGet takes the foreign-language,
        /// index-concatenation and relation-as-ID switches and reports the count. The same Init,
        /// per-index, AttributesDelete sequence then follows, with the same rule on failure:
        /// entries read so far are kept and the failing entry's code is returned.
        /// </summary>
        ResultCode IAutomationObject.GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes)
        {

            int count = 0;
            // Passed in the isRelation position of OneAttributeGet. Together with the three flags
            // below it, it is overwritten on every call and fed into GetObjectAttribute.
            bool incicator = false;
            bool isGeneric = false;
            bool bIsCaseSensitive = false;
            bool available = false;
            int subAttributeCount = 0;

            attributes = new List<ObjectAttribute>();

            ResultCode ret = DataExchangeDll.InitAttributesGet(GetAutomationEnvironmentWrapper(environment), m_Uac, dependentOnForeignLanguage, 
                addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, ref count);
            if (ret == ResultCode.OK)
            {
                ObjectAttributeWrapper objAttributeWrapper = new ObjectAttributeWrapper();
                for (int i = 0; i < count; i++)
                {
                    objAttributeWrapper.Init();
                    // Each call refills the wrapper and all five by-ref values for index i. The
                    // ObjectAttribute is therefore built right after its own call, before the next
                    // index replaces them.
                    ret = DataExchangeDll.OneAttributeGet(i, ref objAttributeWrapper, ref incicator, ref isGeneric, ref bIsCaseSensitive, ref available, ref subAttributeCount);
                    if (ret != ResultCode.OK)
                    {
                        break;
                    }
                    attributes.Add(objAttributeWrapper.GetObjectAttribute(incicator, isGeneric, bIsCaseSensitive, available));
                }
                DataExchangeDll.AttributesDelete();
            }

            return ret;
        }

        /// <summary>
        /// Uses the same listing as the overload above, but routes each entry by its
        /// subAttributeCount. Above zero, the entry becomes a MultilingualObjectAttribute filled
        /// from a nested sub-attribute listing; otherwise it goes to attributes. For example, with
        /// count 2, entry 0 reporting 3 sub-attributes and entry 1 reporting 0:
        /// multiLingualAttributes gets one item holding three culture values, and attributes gets
        /// one item.
        /// </summary>
        ResultCode IAutomationObject.GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            int count = 0;
            bool incicator = false;
            bool isGeneric = false;
            bool bIsCaseSensitive = false;
            bool available = false;
            int subAttributeCount = 0;

            attributes = new List<ObjectAttribute>();
            multiLingualAttributes = new List<MultilingualObjectAttribute>();

            ResultCode ret = DataExchangeDll.InitAttributesGet(GetAutomationEnvironmentWrapper(environment), m_Uac, dependentOnForeignLanguage, 
                addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, ref count);
            if (ret == ResultCode.OK)
            {
                ObjectAttributeWrapper objAttributeWrapper = new ObjectAttributeWrapper();
                // Like the attribute wrapper, this sub-attribute wrapper is created once and
                // reinitialised before each use, so one instance serves every nested entry.
                MultiLingualAttributeWrapper multiLingualAttributeWrapper = new MultiLingualAttributeWrapper();
                for (int i = 0; i < count; i++)
                {
                    objAttributeWrapper.Init();
                    ret = DataExchangeDll.OneAttributeGet(i, ref objAttributeWrapper, ref incicator, ref isGeneric, ref bIsCaseSensitive, ref available, ref subAttributeCount);
                    if (ret != ResultCode.OK)
                    {
                        break;
                    }

                    ObjectAttribute objAttr = objAttributeWrapper.GetObjectAttribute(incicator, isGeneric, bIsCaseSensitive, available);
                    // subAttributeCount was just written by this entry's OneAttributeGet call, so
                    // the test refers to the current entry and not to a previous one.
                    if (subAttributeCount > 0)
                    {
                        MultilingualObjectAttribute multiLingualAttr = new MultilingualObjectAttribute();
                        // Only name, availability and icon are taken over from the flat attribute.
                        // Its single value is replaced by the per-culture values read below.
                        multiLingualAttr.name = objAttr.name;
                        multiLingualAttr.available = objAttr.available;
                        multiLingualAttr.attrIcon = objAttr.attrIcon;
                        multiLingualAttr.values = new List<CultureDependentAttributeValue>();
                        // The sub-attribute listing sits inside the open attribute listing.
                        // OneSubAttributeGet reads index j, and SubAttributesDelete releases the
                        // nested listing before the next entry, while the outer listing stays open
                        // until AttributesDelete after the loop.
                        for (int j = 0; j < subAttributeCount; j++)
                        {
                            multiLingualAttributeWrapper.Init();
                            ret = DataExchangeDll.OneSubAttributeGet(j, ref multiLingualAttributeWrapper);
                            multiLingualAttr.values.Add(multiLingualAttributeWrapper.GetSubAttribute());
                        }
                        multiLingualAttributes.Add(multiLingualAttr);
                        DataExchangeDll.SubAttributesDelete();
                    }
                    else
                    {
                        attributes.Add(objAttr);
                    }
                }
                DataExchangeDll.AttributesDelete();
            }
            return ret;

        }

        /// <summary>
        /// The related object comes back as text in a 513-character buffer. isWellKnown is preset
        /// to false so it is assigned whatever the native side does.
        /// </summary>
        ResultCode IAutomationObject.GetRelation(IAutomationEnvironment environment, String relationName, out bool isWellKnown, out string relatedObject)
        {
            isWellKnown = false;
            relatedObject = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.RelationGet(GetAutomationEnvironmentWrapper(environment), m_Uac, relationName, ref isWellKnown, relatedObject);
            HandleResultString(ret, ref relatedObject);
            return ret;
        }

        /// <summary>
        /// Same Init, per-index, Delete sequence as the attribute listings, over InitRelationsGet,
        /// OneRelationGet and RelationsDelete. On a failed item the relations read so far are kept
        /// and that item's code is returned. On a failed Init the list stays empty and nothing is
        /// released.
        /// </summary>
        ResultCode IAutomationObject.GetRelations(IAutomationEnvironment environment, out IList<AutomationObjectRelation> relations)
        {
            relations = new List<AutomationObjectRelation>();
            Int32 nCount = 0;

            ResultCode ret = DataExchangeDll.InitRelationsGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref nCount);
            if (ret == ResultCode.OK)
            {
                ObjectRelationWrapper objRelation = new ObjectRelationWrapper();
                for (int i = 0; i < nCount; i++)
                {
                    objRelation.Init();
                    ret = DataExchangeDll.OneRelationGet(i, ref objRelation);
                    if (ret != ResultCode.OK)
                    {
                        break;
                    }

                    relations.Add(objRelation.GetObjectRelation());
                }
                DataExchangeDll.RelationsDelete();
            }

            return ret;
        }

        ResultCode IAutomationObject.GetDataVersion(IAutomationEnvironment environment, out String dataVersion)
        {
            // 513-character buffer for the data version string, trimmed or emptied by
            // HandleResultString.
            dataVersion = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.DataVersionGet(GetAutomationEnvironmentWrapper(environment), m_Uac, dataVersion);
            HandleResultString(ret, ref dataVersion);
            return ret;
        }

        ResultCode IAutomationObject.GetDefaultValue(IAutomationEnvironment environment, String attributeName, out String defaultValue)
        {
            // 513-character buffer for the default value of the named attribute.
            defaultValue = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.DefaultValueGet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, defaultValue);
            HandleResultString(ret, ref defaultValue);
            return ret;
        }

        ResultCode IAutomationObject.GetDisplayNameOfAttribute(IAutomationEnvironment environment, String attributeName, out String displayName)
        {
            // Display names get the smallest buffer in this class, 128 / 2 + 1 = 65 characters.
            // The empty default handle takes the place of the delegate overload's currentObject.
            displayName = new String(' ', (128 / 2) + 1);
            ResultCode ret = DataExchangeDll.DisplayAttributeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, 
                new AutomationObjectSmartPointer(), attributeName, displayName);
            HandleResultString(ret, ref displayName);
            return ret;
        }

        ResultCode IAutomationObject.GetDisplayTypeName(IAutomationEnvironment environment, String specializedTypeName, out String displayName)
        {
            // 257-character buffer. The specialized type name is passed in, and its display name
            // comes back.
            displayName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.DisplayTypeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, specializedTypeName, displayName);
            HandleResultString(ret, ref displayName);
            return ret;
        }

        ResultCode IAutomationObject.GetID(IAutomationEnvironment environment, out string ID)
        {
            // 257-character buffer for the ID text.
            ID = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.IDGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ID);
            HandleResultString(ret, ref ID);
            return ret;
        }

        /// <summary>
        /// objectIcon stays null unless the call returns OK and a non-zero pointer. An OK call with
        /// a zero pointer therefore yields OK together with a null icon, and callers must allow for
        /// that.
        /// </summary>
        ResultCode IAutomationObject.GetIcon(IAutomationEnvironment environment, out AIIcon objectIcon)
        {
            objectIcon = null;

            IntPtr iconPointer = new IntPtr();
            ResultCode ret = DataExchangeDll.IconGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref iconPointer);
            if ((ret == ResultCode.OK) && (iconPointer != IntPtr.Zero))
            {
                objectIcon = new AIIcon(iconPointer);
            }

            return ret;
        }

        /// <summary>
        /// The out values are preset to Name and case-insensitive so they are defined before the
        /// native call, which receives them by ref and may overwrite both.
        /// </summary>
        ResultCode IAutomationObject.GetIdentificationCriterion(IAutomationEnvironment environment, out bool caseSensitive, out IdentificationCriterion identificationCriterion)
        {
            identificationCriterion = IdentificationCriterion.Name;
            caseSensitive = false;
            return DataExchangeDll.IdentificationCriterionGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref identificationCriterion, ref caseSensitive);
        }

        ResultCode IAutomationObject.GetIdentifier(IAutomationEnvironment environment, out String identifier)
        {
            // 257-character buffer for the identifier.
            identifier = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.IdentifierGet(GetAutomationEnvironmentWrapper(environment), m_Uac, identifier);
            HandleResultString(ret, ref identifier);
            return ret;
        }

        ResultCode IAutomationObject.GetNameSubstitute(IAutomationEnvironment environment, out String nameSubstitute)
        {
            // Answered by GeneratedObjectNameGet, with an empty default handle in the
            // second-handle position.
            nameSubstitute = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.GeneratedObjectNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, 
                new AutomationObjectSmartPointer(), nameSubstitute);
            HandleResultString(ret, ref nameSubstitute);
            return ret;
        }

        /// <summary>
        /// The found flag from ParentGet is discarded. Only the ResultCode and whatever the native
        /// side writes into parent reach the caller.
        /// </summary>
        ResultCode IAutomationObject.GetParent(IAutomationEnvironment environment, ref AutomationObjectSmartPointer parent)
        {
            bool bFound = false;
            return DataExchangeDll.ParentGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref parent, ref bFound);
        }

        ResultCode IAutomationObject.GetPrintName(IAutomationEnvironment environment, out String printName)
        {
            // 257-character buffer. As with the name substitute, an empty default handle stands in
            // the position of the delegate overload's currentObject.
            printName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.PrintNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, 
                new AutomationObjectSmartPointer(), printName);
            HandleResultString(ret, ref printName);
            return ret;
        }

        /// <summary>
        /// Same rule as GetIcon: relationIcon is non-null only for an OK result with a non-zero
        /// pointer.
        /// </summary>
        ResultCode IAutomationObject.GetRelationIcon(IAutomationEnvironment environment, String relationName, out AIIcon relationIcon)
        {
            IntPtr pRelationIcon = new IntPtr();
            relationIcon = null;
            ResultCode ret = DataExchangeDll.RelationIconGet(GetAutomationEnvironmentWrapper(environment), m_Uac, relationName, ref pRelationIcon);

            if ((ret == ResultCode.OK) && (pRelationIcon != IntPtr.Zero))
            {
                relationIcon = new AIIcon(pRelationIcon);
            }

            return ret;
        }

        /// <summary>
        /// Out values are preset to AlphabeticalOrder and case-insensitive before being passed by
        /// ref to the native call.
        /// </summary>
        ResultCode IAutomationObject.GetSortCriterion(IAutomationEnvironment environment, out bool caseSensitive, out SortCriterion sortCriterion)
        {
            sortCriterion = SortCriterion.AlphabeticalOrder;
            caseSensitive = false;
            return DataExchangeDll.SortCriterionGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref sortCriterion, ref caseSensitive);
        }
        ResultCode IAutomationObject.GetSpecializedTypeName(IAutomationEnvironment environment, out String specializedTypeName)
        {
            // 257-character buffer for the specialized type name.
            specializedTypeName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.SpecializedTypeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, specializedTypeName);
            HandleResultString(ret, ref specializedTypeName);
            return ret;
        }

        ResultCode IAutomationObject.GetStandardizedValue(IAutomationEnvironment environment, String attributeName, String attributeValue, out String standardizedValue)
        {
            // StandardizedValueGet takes attribute name and raw value, then the second handle
            // (here empty), and finally the 257-character output buffer. The position of the
            // handle between the strings must match the native signature.
            standardizedValue = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.StandardizedValueGet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, attributeValue, new AutomationObjectSmartPointer(), standardizedValue);
            HandleResultString(ret, ref standardizedValue);
            return ret;
        }

        /// <summary>
        /// dependentOnForeignLanguage is forwarded unchanged; the result uses a 257-character
        /// buffer.
        /// </summary>
        ResultCode IAutomationObject.GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out String typeName)
        {
            typeName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.TypeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, dependentOnForeignLanguage, typeName);
            HandleResultString(ret, ref typeName);
            return ret;
        }

        /// <summary>
        /// Removes the relation that points at a given handle. The overload below names the related
        /// object by path text and uses RelationRemove2 instead.
        /// </summary>
        ResultCode IAutomationObject.RemoveRelation(IAutomationEnvironment environment, String relationName, AutomationObjectSmartPointer relatedObject)
        {
            return DataExchangeDll.RelationRemove(GetAutomationEnvironmentWrapper(environment), m_Uac, relationName, relatedObject);
        }

        ResultCode IAutomationObject.RemoveRelation(IAutomationEnvironment environment, String relationName, String relationPath)
        {
            return DataExchangeDll.RelationRemove2(GetAutomationEnvironmentWrapper(environment), m_Uac, relationName, relationPath);
        }

        ResultCode IAutomationObject.SetAttribute(IAutomationEnvironment environment, String attributeName, String value)
        {
            return DataExchangeDll.AttributeSet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, value);
        }

        /// <summary>
        /// Array and count both come from values, so the native side sees exactly the listed
        /// attributes. An empty list sends a zero-length array with count 0.
        /// </summary>
        ResultCode IAutomationObject.SetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttribute> values)
        {
            return DataExchangeDll.AttributesSet(GetAutomationEnvironmentWrapper(environment), m_Uac, List2Array<AutomationObjectAttribute>(values), values.Count);
        }

        /// <summary>
        /// masterObject leads, and this object's handle is passed last as the target, matching the
        /// parameter order of AttributeUpdate.
        /// </summary>
        ResultCode IAutomationObject.UpdateAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, String attributeName, String attributeValue)
        {
            return DataExchangeDll.AttributeUpdate(GetAutomationEnvironmentWrapper(environment), masterObject, attributeName, attributeValue, m_Uac);
        }

        ResultCode IAutomationObject.UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues)
        {
            // Here this handle comes second, right after the master, followed by the attribute
            // array and its count.
            return DataExchangeDll.AttributesUpdate(GetAutomationEnvironmentWrapper(environment), masterObject, m_Uac, List2Array<AutomationObjectAttribute>(attributeValues), attributeValues.Count);
        }

        ResultCode IAutomationObject.UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            // Makes the same AttributesUpdate call as the overload above.
            return DataExchangeDll.AttributesUpdate(GetAutomationEnvironmentWrapper(environment), masterObject, m_Uac, List2Array<AutomationObjectAttribute>(attributeValues), attributeValues.Count);
        }

        ResultCode IAutomationObject.UpdateRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, String relationName, String relationPath)
        {
            // RelationUpdate takes this handle first and the master second, the opposite order
            // from AttributeUpdate and AttributesUpdate.
            return DataExchangeDll.RelationUpdate(GetAutomationEnvironmentWrapper(environment), m_Uac, masterObject, relationName, relationPath);
        }

        /// <summary>
        /// Runs a named service on this object. MultiPurposeFunctionInit takes the input parameters
        /// as an array plus count and reports how many outputs there are; each output is then
        /// fetched by index, and ServiceParametersDelete releases them. outputParameters stays null
        /// when Init fails, unlike the listing methods, which return an empty list. With nCount 2
        /// and a failure on index 1, the caller gets a one-element list and that failure code.
        /// </summary>
        ResultCode IAutomationObject.MultiPurposeFunction(IAutomationEnvironment environment, String serviceName, [In] IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters)
        {
            outputParameters = null;
            Int32 nCount = 0;

            ResultCode ret = DataExchangeDll.MultiPurposeFunctionInit(GetAutomationEnvironmentWrapper(environment), m_Uac, serviceName, List2Array<AutomationParameter>(inputParameters), inputParameters.Count, ref nCount);
            if (ret == ResultCode.OK)
            {
                outputParameters = new List<AutomationParameter>(nCount);
                for (int i = 0; i < nCount; i++)
                {
                    // A fresh AutomationParameter per index, so each list entry holds only what
                    // its own native call wrote.
                    AutomationParameter outPara = new AutomationParameter();

                    ret = DataExchangeDll.MultiPurposeFunctionGetOneOutPara(i, ref outPara);
                    if (ret != ResultCode.OK)
                    {
                        break;
                    }

                    outputParameters.Add(outPara);
                }

                DataExchangeDll.ServiceParametersDelete();
            }
            return ret;
        }

        /// <summary>
        /// appIds is created before the Init result is checked. A failed Init therefore still
        /// yields an empty list rather than null, with its capacity taken from nCount as Init left
        /// it.
        /// </summary>
        ResultCode IAutomationObject.GetAppIds(IAutomationEnvironment environment, out IList<AutomationObjectAppId> appIds)
        {
            Int32 nCount = 0;

            ResultCode ret = DataExchangeDll.InitAppIdsGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref nCount);
            appIds = new List<AutomationObjectAppId>(nCount);
            if (ret == ResultCode.OK)
            {
                for (int i = 0; i < nCount; i++)
                {
                    AutomationObjectAppId appId = new AutomationObjectAppId();
                    ret = DataExchangeDll.OneAppIdGet(i, ref appId);
                    if (ret != ResultCode.OK)
                    {
                        break;
                    }

                    appIds.Add(appId);
                }
                DataExchangeDll.AppIdsDelete();
            }
            return ret;
        }

        ResultCode IAutomationObject.GetAppId(IAutomationEnvironment environment, String appName, out String value)
        {
            // 513-character buffer holding the value stored under appName. SetAppId below writes
            // such a value.
            value = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.AppIdGet(GetAutomationEnvironmentWrapper(environment), m_Uac, appName, value);
            HandleResultString(ret, ref value);
            return ret;
        }

        ResultCode IAutomationObject.SetAppId(IAutomationEnvironment environment, String appName, String value)
        {
            return DataExchangeDll.AppIdSet(GetAutomationEnvironmentWrapper(environment), m_Uac, appName, value);
        }

        /// <summary>
        /// A failed Init returns at once and leaves the caller's list as passed in. Otherwise the
        /// list is replaced by a new one, filled by index until nCount entries or the first
        /// failure. SupportedDataModelsDelete runs in both of those cases. This is the only listing
        /// here keyed by a working context rather than an environment.
        /// </summary>
        ResultCode IAutomationObject.GetSupportedDataExchangeModels(IAutomationWorkingContext workingContext, ref IList<DataExchangeModel> supportedDataExchangeModels)
        {
            Int32 nCount = 0;
            ResultCode ret = DataExchangeDll.SupportedDataModelsInit(GetAutomationWorkingContextWrapper(workingContext), m_Uac, ref nCount);

            if (ret != ResultCode.OK)
            {
                return ret;
            }

            supportedDataExchangeModels = new List<DataExchangeModel>(nCount);
            for (int i = 0; i < nCount; i++)
            {
                // Reset to the default value on every pass so each entry starts clean before the
                // native call fills it.
                DataExchangeModel nModel = default(DataExchangeModel);
                ret = DataExchangeDll.SupportedDataModelsGetOne(i, ref nModel);

                if (ret != ResultCode.OK)
                {
                    break;
                }

                supportedDataExchangeModels.Add(nModel);
            }

            DataExchangeDll.SupportedDataModelsDelete();
            return ret;
        }

        /// <summary>
        /// The ResultCode alone says whether DoEdit applies to this object.
        /// </summary>
        ResultCode IAutomationObject.DoEditIsSupported(IAutomationEnvironment environment)
        {
            return DataExchangeDll.DoEditIsSupported(GetAutomationEnvironmentWrapper(environment), m_Uac);
        }

        /// <summary>
        /// Passes this handle and a second handle to the native DoEdit, in the order the native
        /// side expects, with this object first.
        /// </summary>
        ResultCode IAutomationObject.DoEdit(IAutomationEnvironment environment, AutomationObjectSmartPointer handleOfSecondObject)
        {
            return DataExchangeDll.DoEdit(GetAutomationEnvironmentWrapper(environment), m_Uac, handleOfSecondObject);
        }

        /// <summary>
        /// Same pattern as GetAutomationObjectReference: the caller's objectReferenceCounterpart is
        /// overwritten only when the native call returns OK.
        /// </summary>
        ResultCode IAutomationObject.GetCounterpart(IAutomationEnvironment environment, ref AutomationObjectReference objectReferenceCounterpart)
        {
            AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper();
            ResultCode ret = DataExchangeDll.GetCounterpart(GetAutomationEnvironmentWrapper(environment), m_Uac, ref wrapper);
            if (ret == ResultCode.OK)
            {
                objectReferenceCounterpart = wrapper.GetAutomationObjectReference();
            }

            return ret;
        }

        ResultCode IAutomationObject.SetCounterpart(IAutomationEnvironment environment, AutomationObjectReference objectReferenceCounterpart)
        {
            // The reference is wrapped in a new AutomationObjectReferenceWrapper and passed by
            // value, so the native side reads it but cannot write back.
            return DataExchangeDll.SetCounterpart(GetAutomationEnvironmentWrapper(environment), m_Uac, new AutomationObjectReferenceWrapper(objectReferenceCounterpart));
        }

        ResultCode IAutomationObject.GetDigitalSignatureRequested(IAutomationEnvironment environment, ref bool isRequested)
        {
            // isRequested goes by ref, so the caller's incoming value is what the native side
            // starts from.
            return DataExchangeDll.GetDigitalSignatureRequested(GetAutomationEnvironmentWrapper(environment), m_Uac, ref isRequested);
        }

        ResultCode IAutomationObject.SetDigitalSignatureRequested(IAutomationEnvironment environment, bool isRequested)
        {
            return DataExchangeDll.SetDigitalSignatureRequested(GetAutomationEnvironmentWrapper(environment), m_Uac, isRequested);
        }

        /// <summary>
        /// Answers IR_NOT_IMPLEMENTED without a native call, with isRelevant false and an empty
        /// type name.
        /// </summary>
        ResultCode IAutomationObject.RelevantToObjectGeneration(IAutomationEnvironment environment, out bool isRelevant, out string objectTypeName)
        {
            isRelevant = false;
            objectTypeName = string.Empty;
            return ResultCode.IR_NOT_IMPLEMENTED;
        }

        /// <summary>
        /// Answers IR_NOT_IMPLEMENTED without a native call, for any list of sources.
        /// </summary>
        ResultCode IAutomationObject.GenerateObjects(IAutomationEnvironment environment, IList<AutomationObjectSmartPointer> sources)
        {
            return ResultCode.IR_NOT_IMPLEMENTED;
        }

        #endregion

        # region IAutomationObjectDelegate implementation

        /// <summary>
        /// This handle is passed along with the two handles being compared. similar is preset to
        /// false before the native call may overwrite it.
        /// </summary>
        ResultCode IAutomationObjectDelegate.AreSimilar(IAutomationEnvironment environment, AutomationObjectSmartPointer objectA, AutomationObjectSmartPointer objectB, out bool similar)
        {
            similar = false;
            return DataExchangeDll.AreObjectsSimilar(GetAutomationEnvironmentWrapper(environment), m_Uac, objectA, objectB, ref similar);
        }

        /// <summary>
        /// Same native AttributeFilter as the IAutomationObject overload, but with currentObject in
        /// the second-handle position instead of an empty handle.
        /// </summary>
        ResultCode IAutomationObjectDelegate.CheckAttributeFilter(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, Int32 filter, out bool inProjection)
        {
            inProjection = false;
            return DataExchangeDll.AttributeFilter(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, filter, attributeName, ref inProjection);
        }

        ResultCode IAutomationObjectDelegate.CheckObjectFilter(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, Int32 filter, out bool inProjection)
        {
            inProjection = false;
            return DataExchangeDll.ObjectFilter(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, filter, ref inProjection);
        }

        /// <summary>
        /// This object's handle is not passed. The new object's place comes from targetParent and
        /// targetPredecessor, the type from the two names, and the initial attributes from
        /// initializers as array plus count. The result is written into createdObject.
        /// </summary>
        ResultCode IAutomationObjectDelegate.CreateObject(IAutomationEnvironment environment, AutomationObjectSmartPointer targetParent, AutomationObjectSmartPointer targetPredecessor, string typeName, string specializedTypeName, IList<AutomationObjectAttribute> initializers, ref AutomationObjectSmartPointer createdObject)
        {
            return DataExchangeDll.ObjectCreate(GetAutomationEnvironmentWrapper(environment), targetParent, targetPredecessor, typeName, specializedTypeName, List2Array<AutomationObjectAttribute>(initializers), initializers.Count, ref createdObject);
        }

        ResultCode IAutomationObjectDelegate.GetAssociatedObject(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String relationName, ref AutomationObjectSmartPointer associatedObject)
        {
            // The associated object reached through relationName from currentObject is written
            // into associatedObject, which the native side receives as handleTypeObject.
            return DataExchangeDll.DerivedAssociatedObjectGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, relationName, ref associatedObject);
        }

        ResultCode IAutomationObjectDelegate.GetDisplayNameOfAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, out string displayName)
        {
            // 65-character buffer, as in the IAutomationObject overload, but with currentObject as
            // the second handle.
            displayName = new String(' ', (128 / 2) + 1);
            ResultCode ret = DataExchangeDll.DisplayAttributeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, attributeName, displayName);
            HandleResultString(ret, ref displayName);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetIcon(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out AIIcon objectIcon)
        {
            objectIcon = null;

            IntPtr iconPointer = new IntPtr();
            // DerivedIconGet takes currentObject as well. The same null-unless-OK-and-non-zero
            // rule applies to the icon.
            ResultCode ret = DataExchangeDll.DerivedIconGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, ref iconPointer);

            if ((ret == ResultCode.OK) && (iconPointer != IntPtr.Zero))
            {
                objectIcon = new AIIcon(iconPointer);
            }

            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetIdentifier(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out String identifier)
        {
            identifier = new String(' ', (512 / 2) + 1);
            // 257-character buffer filled by DerivedIdentifierGet for currentObject.
            ResultCode ret = DataExchangeDll.DerivedIdentifierGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, identifier);
            HandleResultString(ret, ref identifier);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetNameSubstitute(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out String nameSubstitute)
        {
            nameSubstitute = new String(' ', (512 / 2) + 1);
            // Same native GeneratedObjectNameGet as the IAutomationObject version, with
            // currentObject in place of the empty handle.
            ResultCode ret = DataExchangeDll.GeneratedObjectNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, nameSubstitute);
            HandleResultString(ret, ref nameSubstitute);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetPrintName(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out String printName)
        {
            printName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.PrintNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, printName);
            HandleResultString(ret, ref printName);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String relationName, out bool isWellKnown, out string relationPath)
        {
            isWellKnown = false;
            relationPath = new String(' ', (1024 / 2) + 1);
            // 513-character buffer filled by DerivedRelationGet. isWellKnown is preset to false
            // and passed by ref.
            ResultCode ret = DataExchangeDll.DerivedRelationGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, relationName, ref isWellKnown, relationPath);
            HandleResultString(ret, ref relationPath);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetRelationIcon(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String relationName, out AIIcon relationIcon)
        {
            IntPtr iconPointer = new IntPtr();
            relationIcon = null;
            // The relation icon is taken relative to currentObject; it stays null unless OK and a
            // non-zero pointer come back.
            ResultCode ret = DataExchangeDll.DerivedRelationIconGet(GetAutomationEnvironmentWrapper(environment), m_Uac, currentObject, relationName, ref iconPointer);

            if ((ret == ResultCode.OK) && (iconPointer != IntPtr.Zero))
            {
                relationIcon = new AIIcon(iconPointer);
            }

            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetStandardizedValue(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, string attributeValue, out string standardizedValue)
        {
            standardizedValue = new String(' ', (512 / 2) + 1);
            // currentObject goes in the position between the attribute value and the output
            // buffer, where the IAutomationObject overload passes an empty handle.
            ResultCode ret = DataExchangeDll.StandardizedValueGet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, attributeValue, currentObject, standardizedValue);
            HandleResultString(ret, ref standardizedValue);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out String typeName)
        {
            // Identical native call and 257-character buffer to the IAutomationObject GetTypeName.
            typeName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.TypeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, dependentOnForeignLanguage, typeName);
            HandleResultString(ret, ref typeName);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetIdentificationCriterion(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out bool caseSensitive, out IdentificationCriterion identificationCriterion)
        {
            // Same presets and native call as the IAutomationObject overload of
            // GetIdentificationCriterion.
            identificationCriterion = IdentificationCriterion.Name;
            caseSensitive = false;
            return DataExchangeDll.IdentificationCriterionGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref identificationCriterion, ref caseSensitive);
        }

        ResultCode IAutomationObjectDelegate.GetSortCriterion(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out bool caseSensitive, out SortCriterion sortCriterion)
        {
            // Same presets and native call as the IAutomationObject overload of GetSortCriterion.
            sortCriterion = SortCriterion.AlphabeticalOrder;
            caseSensitive = false;
            return DataExchangeDll.SortCriterionGet(GetAutomationEnvironmentWrapper(environment), m_Uac, ref sortCriterion, ref caseSensitive);
        }

        ResultCode IAutomationObjectDelegate.GetDisplayTypeName(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string specializedTypeName, out string displayName)
        {
            displayName = new String(' ', (512 / 2) + 1);
            ResultCode ret = DataExchangeDll.DisplayTypeNameGet(GetAutomationEnvironmentWrapper(environment), m_Uac, specializedTypeName, displayName);
            HandleResultString(ret, ref displayName);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.GetDefaultValue(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String attributeName, out String defaultValue)
        {
            // Same native call and 513-character buffer as the IAutomationObject overload.
            defaultValue = new String(' ', (1024 / 2) + 1);
            ResultCode ret = DataExchangeDll.DefaultValueGet(GetAutomationEnvironmentWrapper(environment), m_Uac, attributeName, defaultValue);
            HandleResultString(ret, ref defaultValue);
            return ret;
        }

        ResultCode IAutomationObjectDelegate.ImportObject(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject, AutomationObjectSmartPointer targetParent, AutomationObjectSmartPointer targetPredecessor, string typeName, string specializedTypeName, ref AutomationObjectSmartPointer createdObject)
        {
            // createdObject is preset to this object's handle, so ObjectImport receives it as the
            // initial target handle and may replace it. This is the only way this object's own
            // handle reaches that call. Master, master root, target parent and predecessor follow
            // in that order.
            createdObject = m_Uac;
            return DataExchangeDll.ObjectImport(GetAutomationEnvironmentWrapper(environment), masterObject, masterRootObject, targetParent, targetPredecessor, typeName, specializedTypeName, ref createdObject);
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Reduces an environment to the working-context ID and transaction ID that the native
        /// calls take. A null environment yields a wrapper with default fields, so calls made
        /// without an environment still reach the native side.
        /// </summary>
        private AutomationEnvironmentWrapper GetAutomationEnvironmentWrapper(IAutomationEnvironment environment)
        {
            AutomationEnvironmentWrapper ret = new AutomationEnvironmentWrapper();

            if (environment != null)
            {
                ret.WorkingContextID = environment.WorkingContext.WorkingContextID;
                ret.TransactionID = environment.Transaction.TransactionID;
            }

            return ret;
        }

        /// <summary>
        /// Working-context counterpart of the environment wrapper, carrying only the ID. A null
        /// context gives a default wrapper.
        /// </summary>
        private AutomationWorkingContextWrapper GetAutomationWorkingContextWrapper(IAutomationWorkingContext workingContext)
        {
            AutomationWorkingContextWrapper ret = new AutomationWorkingContextWrapper();

            if (workingContext != null)
            {
                ret.WorkingContextID = workingContext.WorkingContextID;
            }

            return ret;
        }

        /// <summary>
        /// Copies a collection into a new array of exactly Count elements for marshaling. An empty
        /// list gives a zero-length array, and a null one throws on values.Count before any native
        /// call is made.
        /// </summary>
        private T[] List2Array<T>(ICollection<T> values)
        {
            T[] result = new T[values.Count];
            values.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// OK results are passed through CutString. Any other code replaces the buffer with an
        /// empty string, so the space padding from the preallocated buffer is never returned on
        /// failure.
        /// </summary>
        private void HandleResultString(ResultCode resultCode, ref String resultString)
        {
            if (resultCode == ResultCode.OK)
            {
                resultString = CutString(resultString);
            }
            else
            {
                resultString = String.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Holds the P/Invoke entry points. Each uses the cdecl convention, and although CharSet is
        /// Ansi, every string parameter is marked LPWStr, so text crosses as UTF-16. bool
        /// parameters use default marshaling, a four-byte Win32 BOOL.
        /// </summary>
        private class DataExchangeDll
        {
            /// <summary>
            /// Turns a persistent reference into a handle written through the ref parameter.
            /// ObjectHandle2PersistentObjectAddress below does the reverse.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode PersistentObjectAddress2ObjectHandle(AutomationObjectReferenceWrapper objectReference, ref AutomationObjectSmartPointer objectHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectHandle2PersistentObjectAddress(AutomationObjectSmartPointer objectHandle, ref AutomationObjectReferenceWrapper objectReference);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectsAdd(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parentHandle, ref AutomationObjectSmartPointer rootHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectsBasedOnTemplatesAdd(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parentHandle, AutomationObjectSmartPointerAndTypeInfo[] templates, Int32 templatesCount, ref AutomationObjectSmartPointer rootHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode CorrespondingTemplateAdd(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parentHandle, AutomationObjectSmartPointer templateInstanceHandle, AutomationObjectSmartPointerOfInstanceAndCorrespondingTemplate[] usedOptionalElements, Int32 usedOptionalElementsCount, ref AutomationObjectSmartPointer rootHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SingleObjectAdd(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref AutomationObjectSmartPointer rootHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ParentGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref AutomationObjectSmartPointer parentHandle, ref bool found);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SortCriterionGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref SortCriterion sortCriterion, ref bool caseSensitive);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode IdentificationCriterionGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref IdentificationCriterion identificationCriterion, ref bool caseSensitive);

            /// <summary>
            /// The only import that takes the handle itself by ref, so the native side can fill it
            /// in place during construction.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AddressComplete(AutomationWorkingContextWrapper workingContext, ref AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String typeName, [MarshalAs(UnmanagedType.LPWStr)]String specializedTypeName, ref bool supported);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AreObjectsSimilar(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginalA, AutomationObjectSmartPointer handleOriginalB, ref bool similar);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectCreate(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer targetParentHandle, AutomationObjectSmartPointer targetPredHandle, [MarshalAs(UnmanagedType.LPWStr)]String typeName, [MarshalAs(UnmanagedType.LPWStr)]String specializedTypeName, AutomationObjectAttribute[] initializer, Int32 initializerCount, ref AutomationObjectSmartPointer targetHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectImport(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer masterHandle, AutomationObjectSmartPointer masterRootHandle, AutomationObjectSmartPointer targetParentHandle, AutomationObjectSmartPointer targetPredHandle, [MarshalAs(UnmanagedType.LPWStr)]String typeName, [MarshalAs(UnmanagedType.LPWStr)]String specializedTypeName, ref AutomationObjectSmartPointer targetHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectDelete(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer targetRootHandle, AutomationObjectSmartPointer targetHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode CanDeepDelete(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode CanMove(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectMove(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parent);

            /// <summary>
            /// Declares filter as int, while AttributeFilter further down declares Int64. Callers
            /// pass Int32 to both.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectFilter(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, int filter, ref bool inProjection);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode StorageLocationGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String wStorageLocation);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode ObjectNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String wName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode IdentifierGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String identifier);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DerivedIdentifierGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String identifier);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GeneratedObjectNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String generatedName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode PrintNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String printName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode TypeNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, bool dependentOnForeignLanguage, [MarshalAs(UnmanagedType.LPWStr)]String typeName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DisplayTypeNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String specializedTypeName, [MarshalAs(UnmanagedType.LPWStr)]String displayTypeName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SpecializedTypeNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String specializedTypeName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DataVersionGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String dataVersion);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode IDGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String ID);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode IconGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref IntPtr icon);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DerivedIconGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, ref IntPtr icon);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode RelationIconGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String relationName, ref IntPtr icon);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DerivedRelationIconGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String relationName, ref IntPtr icon);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributeUpdate(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer masterHandle, [MarshalAs(UnmanagedType.LPWStr)]String attrName, [MarshalAs(UnmanagedType.LPWStr)]String attrValue, AutomationObjectSmartPointer targetHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributesUpdate(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer masterHandle, AutomationObjectSmartPointer targetHandle, AutomationObjectAttribute[] attrValues, Int32 inAttrValuesCount);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode RelationUpdate(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer targetHandle, AutomationObjectSmartPointer masterHandle, [MarshalAs(UnmanagedType.LPWStr)]String relationName, [MarshalAs(UnmanagedType.LPWStr)]String relationPath);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributeValueGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String attrName, ref bool attrValueAvailable, [MarshalAs(UnmanagedType.LPWStr)]String attrValue, AutomationObjectSmartPointer targetHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DerivedRelationGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String relName, ref bool relationAvailable, [MarshalAs(UnmanagedType.LPWStr)]String relValue);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DerivedAssociatedObjectGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String relName, ref AutomationObjectSmartPointer handleTypeObject);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DefaultValueGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String attrName, [MarshalAs(UnmanagedType.LPWStr)]String defaultAttrValue);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DisplayAttributeNameGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String attrName, [MarshalAs(UnmanagedType.LPWStr)]String displayAttrName);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode StandardizedValueGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String attrName, [MarshalAs(UnmanagedType.LPWStr)]String attrValue, AutomationObjectSmartPointer handleOriginal, [MarshalAs(UnmanagedType.LPWStr)]String standardizedAttrValue);

            /// <summary>
            /// filter is Int64 here, so the Int32 from the callers widens implicitly.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributeFilter(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer handleOriginal, Int64 filter, [MarshalAs(UnmanagedType.LPWStr)]String attrName, ref bool inProjection);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributeGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String attrName, [MarshalAs(UnmanagedType.LPWStr)]String attrValue);

            /// <summary>
            /// Opens the attribute-value listing. OneAttributeGet2 reads it by index and
            /// AttributesDelete2 releases it, so the three must run in that order.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode InitAttributesGet2(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectAttributeName[] attrNames, Int32 inAttrNamesCount, ref Int32 count);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode OneAttributeGet2(Int32 index, ref ObjectAttributeValueWrapper attr);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void AttributesDelete2();

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode RelationGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String relName, ref bool isWellKnown, [MarshalAs(UnmanagedType.LPWStr)]String relatedObject);

            /// <summary>
            /// Opens the relation listing that OneRelationGet reads by index and RelationsDelete
            /// releases.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode InitRelationsGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref Int32 count);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode OneRelationGet(Int32 index, ref ObjectRelationWrapper relation);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void RelationsDelete();

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributeSet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String attrName, [MarshalAs(UnmanagedType.LPWStr)]String attrValue);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AttributesSet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectAttribute[] attrValues, Int32 inAttrValuesCount);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppIdGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String appName, [MarshalAs(UnmanagedType.LPWStr)]String appValue);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode AppIdSet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String appName, [MarshalAs(UnmanagedType.LPWStr)]String appValue);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode RelationAdd(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String relationName, AutomationObjectSmartPointer relatedObjHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode RelationRemove(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String relationName, AutomationObjectSmartPointer relatedObjHandle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode RelationRemove2(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String relationName, [MarshalAs(UnmanagedType.LPWStr)]String relationPath);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode HeapDelete(AutomationWorkingContextWrapper workingContext, Int16 addrType);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DoEditIsSupported(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode DoEdit(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handleOriginalA, AutomationObjectSmartPointer handleOriginalB);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetCounterpart(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref AutomationObjectReferenceWrapper objectReference);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SetCounterpart(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, AutomationObjectReferenceWrapper objectReference);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode GetDigitalSignatureRequested(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref bool isRequested);
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SetDigitalSignatureRequested(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, bool isRequested);

            /// <summary>
            /// Opens the full attribute listing that OneAttributeGet reads by index and
            /// AttributesDelete releases. It is a separate listing from the one opened by
            /// InitAttributesGet2.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode InitAttributesGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, bool dependentOnForeignLanguage, bool indexOfNonScalarAttrToBeConcatenated, bool returnRelAsID, ref Int32 count);

            /// <summary>
            /// Besides filling the wrapper, writes four flags and subAttributeCount. A count above
            /// zero means a nested listing is open for OneSubAttributeGet until
            /// SubAttributesDelete.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode OneAttributeGet(Int32 index, ref ObjectAttributeWrapper attr, ref bool isRelation, ref bool isGeneric, ref bool caseSensitive, ref bool available, ref int subAttributeCount);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode OneSubAttributeGet(Int32 index, ref MultiLingualAttributeWrapper attr);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SubAttributesDelete();

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void AttributesDelete();

            /// <summary>
            /// Opens the application-ID listing read by OneAppIdGet and released by AppIdsDelete.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode InitAppIdsGet(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, ref Int32 count);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode OneAppIdGet(Int32 index, ref AutomationObjectAppId attr);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void AppIdsDelete();

            /// <summary>
            /// Runs the service and reports the output count. Outputs are then read with
            /// MultiPurposeFunctionGetOneOutPara and released with ServiceParametersDelete.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode MultiPurposeFunctionInit(AutomationEnvironmentWrapper context, AutomationObjectSmartPointer handle, [MarshalAs(UnmanagedType.LPWStr)]String serviceName, AutomationParameter[] inParas, Int32 inParaCount, ref Int32 count);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode MultiPurposeFunctionGetOneOutPara(Int32 index, ref AutomationParameter outPara);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void ServiceParametersDelete();

            /// <summary>
            /// Takes a working-context wrapper rather than an environment. Its listing is read by
            /// SupportedDataModelsGetOne and released by SupportedDataModelsDelete.
            /// </summary>
            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SupportedDataModelsInit(AutomationWorkingContextWrapper workingContext, AutomationObjectSmartPointer handle, ref Int32 count);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode SupportedDataModelsGetOne(Int32 index, ref DataExchangeModel outPara);

            [DllImport("DataExchangeFramework.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SupportedDataModelsDelete();
        }       
    }
}
