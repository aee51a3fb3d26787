/*
 * Per-object contract of an adapter: each member reports its outcome as a ResultCode and hands
 * data back through out or ref parameters. Every member but two takes an IAutomationEnvironment,
 * pairing the working context with the transaction the call runs in; GetAutomationObjectReference
 * and GetSupportedDataExchangeModels take only the working context. Objects are named in two ways,
 * by AutomationObjectSmartPointer handles valid inside a working context and by persistent
 * AutomationObjectReference values. Members cover naming and identity, attributes and relations,
 * adding, deleting and moving objects, app ids, counterparts, signature flags and object
 * generation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// An object of an adapter, as the data-exchange core reads and changes it.
   /// </summary>
   public interface IAutomationObject
   {
      /// <summary>
      /// One of the two members taking a bare working context; the reference travels by ref, so the
      /// caller's struct goes in and can be overwritten with the object's address type name and
      /// bytes.
      /// </summary>
      ResultCode GetAutomationObjectReference(IAutomationWorkingContext workingContext, ref AutomationObjectReference objectReference);
      ResultCode GetAutomationObjectSmartPointer(IAutomationEnvironment environment, ref AutomationObjectSmartPointer objectHandle);
      ResultCode GetStorageLocation(IAutomationEnvironment environment, out string storageLocation);
      ResultCode GetObjectName(IAutomationEnvironment environment, out string name);
      /// <summary>
      /// The Add members take a parent handle and report the added object through a ref handle, so
      /// the caller's pointer variable goes in and comes back holding the result.
      /// </summary>
      ResultCode AddObjects(IAutomationEnvironment environment, AutomationObjectSmartPointer parent, ref AutomationObjectSmartPointer addedObject);
      /// <summary>
      /// Each template arrives with its name, type name and specialized type name next to its
      /// handle, as AutomationObjectSmartPointerAndTypeInfo records.
      /// </summary>
      ResultCode AddObjectsBasedOnTemplates(IAutomationEnvironment environment, AutomationObjectSmartPointer parent, IList<AutomationObjectSmartPointerAndTypeInfo> templates, ref AutomationObjectSmartPointer addedObject);
      /// <summary>
      /// Besides the template instance, takes a list that pairs instance handles with template
      /// handles for the optional elements used.
      /// </summary>
      ResultCode AddCorrespondingTemplate(IAutomationEnvironment environment, AutomationObjectSmartPointer parent, AutomationObjectSmartPointer templateInstance, IList<AutomationObjectSmartPointerOfInstanceAndCorrespondingTemplate> usedOptionalElements, ref AutomationObjectSmartPointer addedObject);
      ResultCode AddSingleObject(IAutomationEnvironment environment, ref AutomationObjectSmartPointer addedObject);
      ResultCode AddRelation(IAutomationEnvironment environment, String relationName, AutomationObjectSmartPointer relatedObject);
      /// <summary>
      /// The filter is a plain Int32 and the answer comes back in inProjection, apart from the
      /// ResultCode, so a call can succeed and still report the attribute as outside the
      /// projection.
      /// </summary>
      ResultCode CheckAttributeFilter(IAutomationEnvironment environment, String attributeName, Int32 filter, out bool inProjection);
      ResultCode CheckObjectFilter(IAutomationEnvironment environment, Int32 filter, out bool inProjection);
      ResultCode DeleteObject(IAutomationEnvironment environment, AutomationObjectSmartPointer targetRootObject);
      /// <summary>
      /// CanDeepDelete and CanMove carry their answer in the ResultCode alone, with no out flag, as
      /// DoEditIsSupported does further down.
      /// </summary>
      ResultCode CanDeepDelete(IAutomationEnvironment environment);
      ResultCode CanMove(IAutomationEnvironment environment);
      ResultCode MoveObject(IAutomationEnvironment environment, AutomationObjectSmartPointer parent);
      ResultCode GetAttribute(IAutomationEnvironment environment, String attributeName, out String value);
      /// <summary>
      /// Batch read: names go in as AutomationObjectAttributeName records and name/value pairs come
      /// back as a new out list.
      /// </summary>
      ResultCode GetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttributeName> attributeNames, out IList<AutomationObjectAttribute> values);
      /// <summary>
      /// Besides the text value, reports whether the attribute is well known and can overwrite
      /// associatedObject, passed by ref, with a handle.
      /// </summary>
      ResultCode GetAttributeValue(IAutomationEnvironment environment, String attributeName, out bool isWellKnown, ref AutomationObjectSmartPointer associatedObject, out string value);
      /// <summary>
      /// The four flags shape the returned attribute list; the overload below takes the same flags
      /// and adds a second out list of multilingual attributes.
      /// </summary>
      ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes);
      ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes);
      ResultCode GetRelation(IAutomationEnvironment environment, String relationName, out bool isWellKnown, out string relatedObject);
      ResultCode GetRelations(IAutomationEnvironment environment, out IList<AutomationObjectRelation> relations);
      ResultCode GetDataVersion(IAutomationEnvironment environment, out String dataVersion);
      ResultCode GetDefaultValue(IAutomationEnvironment environment, String attributeName, out String defaultValue);
      ResultCode GetDisplayNameOfAttribute(IAutomationEnvironment environment, String attributeName, out String displayName);
      ResultCode GetDisplayTypeName(IAutomationEnvironment environment, String specializedTypeName, out String displayName);
      ResultCode GetID(IAutomationEnvironment environment, out string ID);
      /// <summary>
      /// The icon comes back as AIIcon, which may wrap a managed icon or only a native handle.
      /// </summary>
      ResultCode GetIcon(IAutomationEnvironment environment, out AIIcon objectIcon);
      ResultCode GetIdentificationCriterion(IAutomationEnvironment environment, out bool caseSensitive, out IdentificationCriterion identificationCriterion);
      ResultCode GetIdentifier(IAutomationEnvironment environment, out String identifier);
      ResultCode GetNameSubstitute(IAutomationEnvironment environment, out String nameSubstitute);
      ResultCode GetParent(IAutomationEnvironment environment, ref AutomationObjectSmartPointer parent);
      ResultCode GetPrintName(IAutomationEnvironment environment, out String printName);
      ResultCode GetRelationIcon(IAutomationEnvironment environment, String relationName, out AIIcon relationIcon);
      ResultCode GetSortCriterion(IAutomationEnvironment environment, out bool caseSensitive, out SortCriterion sortCriterion);
      ResultCode GetSpecializedTypeName(IAutomationEnvironment environment, out String specializedTypeName);
      ResultCode GetStandardizedValue(IAutomationEnvironment environment, String attributeName, String attributeValue, out String standardizedValue);
      /// <summary>
      /// dependentOnForeignLanguage is the same flag the GetAttributes overloads take.
      /// </summary>
      ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out String typeName);
      /// <summary>
      /// Overloaded: the related object is named either by handle or by a path string;
      /// UpdateRelation further down uses the path form.
      /// </summary>
      ResultCode RemoveRelation(IAutomationEnvironment environment, String relationName, AutomationObjectSmartPointer relatedObject);
      ResultCode RemoveRelation(IAutomationEnvironment environment, String relationName, String relationPath);
      ResultCode SetAttribute(IAutomationEnvironment environment, String attributeName, String value);
      ResultCode SetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttribute> values);
      /// <summary>
      /// The Update members take a masterObject handle next to the new values, whereas SetAttribute
      /// and SetAttributes take the values only.
      /// </summary>
      ResultCode UpdateAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, String attributeName, String attributeValue);
      ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues);
      ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes);
      ResultCode UpdateRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, String relationName, String relationPath);
      /// <summary>
      /// Generic service entry: a service name plus name/value parameter lists in both directions;
      /// the In attribute marks the input list for marshaling to the callee only.
      /// </summary>
      ResultCode MultiPurposeFunction(IAutomationEnvironment environment, String serviceName, [In] IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters);
      ResultCode GetAppIds(IAutomationEnvironment environment, out IList<AutomationObjectAppId> appIds);
      ResultCode GetAppId(IAutomationEnvironment environment, String appName, out String value);
      ResultCode SetAppId(IAutomationEnvironment environment, String appName, String value);
      /// <summary>
      /// Unlike the other list getters, the model list is passed by ref, so the caller supplies the
      /// list variable that the call may replace.
      /// </summary>
      ResultCode GetSupportedDataExchangeModels(IAutomationWorkingContext workingContext, ref IList<DataExchangeModel> supportedDataExchangeModels);
      ResultCode DoEditIsSupported(IAutomationEnvironment environment);
      ResultCode DoEdit(IAutomationEnvironment environment, AutomationObjectSmartPointer handleOfSecondObject);
      /// <summary>
      /// The counterpart is a persistent reference rather than a handle; Get returns it through ref
      /// and Set takes it by value.
      /// </summary>
      ResultCode GetCounterpart(IAutomationEnvironment environment, ref AutomationObjectReference objectReferenceCounterpart);
      ResultCode SetCounterpart(IAutomationEnvironment environment, AutomationObjectReference objectReferenceCounterpart);
      /// <summary>
      /// The flag is read through ref rather than out, so the caller's current value goes in first.
      /// </summary>
      ResultCode GetDigitalSignatureRequested(IAutomationEnvironment environment, ref bool isRequested);
      ResultCode SetDigitalSignatureRequested(IAutomationEnvironment environment, bool isRequested);
      ResultCode RelevantToObjectGeneration(IAutomationEnvironment environment, out bool isRelevant, out string objectTypeName);
      /// <summary>
      /// Source objects are given as a list of working-context handles.
      /// </summary>
      ResultCode GenerateObjects(IAutomationEnvironment environment, IList<AutomationObjectSmartPointer> sources);
   }
}
