/*
 * Declares the data-exchange operations in two families. The whole-tree operations (compare,
 * serialize, import, merge, template update and generation) name objects by
 * AutomationObjectReference, usually with a DataExchangeModel and a long filter, and return a
 * ResultCode. The fine-grained operations work on AutomationObjectSmartPointer handles and take an
 * ITransaction and an IAutomationWorkingContext. A caller gets that context and a root handle from
 * OpenAutomationWorkingContextService or CreateAutomationWorkingContextService. Every method takes
 * an unattended flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public interface IDataExchangeService
   {
      /// <summary>
      /// Two outcomes come back separately: the ResultCode reports the call's status, while the out
      /// parameter identical carries whether A and B matched.
      /// </summary>
      ResultCode ComparisonService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, DataExchangeModel dataExchangeModel, long filter, string viewerDialogType, bool unattended, bool useViewerDialog, out bool identical);

      ResultCode SerializationService(AutomationObjectReference objectReference, DataExchangeModel dataExchangeModel, long filter, string fileName, bool unattended);

      /// <summary>
      /// Takes the same parameters as SerializationService plus selectedObjects, which limits the
      /// call to the listed identifiers.
      /// </summary>
      ResultCode SelectiveSerializationService(AutomationObjectReference objectReference, IList<AutomationObjectIdentifier> selectedObjects, DataExchangeModel dataExchangeModel, long filter, string fileName, bool unattended);

      /// <summary>
      /// The direction picks which side receives data. ImportToTarget has the same value as
      /// ImportFromBToA, so passing it moves B into A. Undefined (0) is the value an uninitialised
      /// ImportDirection holds.
      /// </summary>
      ResultCode ImportService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, DataExchangeModel dataExchangeModel, long filter, ImportDirection direction, string viewerDialogType, bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog);

      /// <summary>
      /// Takes the same parameters as ImportService, plus the selectedObjects list that restricts
      /// the import.
      /// </summary>
      ResultCode SelectiveImportService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, IList<AutomationObjectIdentifier> selectedObjects, DataExchangeModel dataExchangeModel, long filter, ImportDirection direction, string viewerDialogType, bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog);

      ResultCode GetObjectReferenceFromXMLFileService(string fileNameWelratorML, bool unattended, out AutomationObjectReference objectReference);

      /// <summary>
      /// The filter returned here has the same long type as the filter parameter of the
      /// serialization and import calls, so it can be passed straight back into them.
      /// </summary>
      IList<AutomationObjectReference> GetSelectedObjectsFromXMLFileService(AutomationObjectReference objectReference, bool unattended, out long filter);

      IList<AutomationObjectName> GetLogicalObjectPathService(AutomationObjectReference objectReference, bool unattended);

      /// <summary>
      /// Its parameter list is the same as ImportService's, so callers can switch between the two
      /// without building different arguments.
      /// </summary>
      ResultCode MergeService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, DataExchangeModel dataExchangeModel, long filter, ImportDirection direction, string viewerDialogType, bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog);

      ResultCode TemplateUpdateService(AutomationObjectReference instanceTree, IList<AutomationObjectOfTemplate> templates, DataExchangeModel dataExchangeModel, long filter, string viewerDialogType, bool unattended, bool useViewerDialog);

      /// <summary>
      /// Reports identical through an out parameter, as ComparisonService does, but takes only one
      /// object reference.
      /// </summary>
      ResultCode GenerationService(AutomationObjectReference objectReference, DataExchangeModel dataExchangeModel, long filter, string viewerDialogType, bool unattended, bool useViewerDialog, out bool identical);

      ResultCode GetDigitalSignatureRequestedService(AutomationObjectReference objectReference, bool unattended, out bool isRequested);

      ResultCode SetDigitalSignatureRequestedService(AutomationObjectReference objectReference, bool unattended, bool isRequested);

      /// <summary>
      /// The returned context and the out root handle are the pair that the handle-based methods
      /// below take as workingContext and objectHandle.
      /// </summary>
      IAutomationWorkingContext OpenAutomationWorkingContextService(AutomationObjectReference rootObjectReference, AutomationObjectScope scope, DataExchangeModel dataExchangeModel, long filter, bool unattended, out AutomationObjectSmartPointer rootObjectHandle);

      /// <summary>
      /// Builds a new root from type names and initializer attributes instead of an existing
      /// reference, and returns a context and a root handle just as
      /// OpenAutomationWorkingContextService does.
      /// </summary>
      IAutomationWorkingContext CreateAutomationWorkingContextService(string typeName, string specializedTypeName, IList<AutomationObjectAttribute> initializers, AutomationObjectScope scope, DataExchangeModel dataExchangeModel, long filter, bool unattended, out AutomationObjectSmartPointer rootObjectHandle);

      /// <summary>
      /// Searches beneath parentHandle for an object whose type names and identifier attributes
      /// match the given values.
      /// </summary>
      AutomationObjectSmartPointer LookUpObjectService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer parentHandle, string typeName, string specializedTypeName, IList<AutomationObjectAttribute> identifiers, bool unattended);

      /// <summary>
      /// This overload returns the counterpart reference directly, and
      /// rootObjectReferenceOfCounterpart gives the tree to look in. The overload below reports a
      /// ResultCode and writes the result through a ref parameter.
      /// </summary>
      AutomationObjectReference GetCounterpartService(AutomationObjectReference objectReference, AutomationObjectReference rootObjectReferenceOfCounterpart, DataExchangeModel dataExchangeModel, bool unattended);

      /// <summary>
      /// Turns a handle that is valid within a working context back into an
      /// AutomationObjectReference, which the reference-based methods can take.
      /// </summary>
      AutomationObjectReference GetObjectReference(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      /// <summary>
      /// This is the reference-based form; the overload below returns a parent handle within a
      /// transaction and a working context.
      /// </summary>
      AutomationObjectReference GetParentService(AutomationObjectReference objectReference, DataExchangeModel dataExchangeModel, bool unattended);

      AutomationObjectSmartPointer GetParentService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      string GetTypeNameService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      string GetSpecializedTypeNameService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      string GetDisplayTypeNameService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      Icon GetObjectIconService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      ResultCode GetCounterpartService(AutomationObjectReference objectReference, ref AutomationObjectReference objectReferenceCounterpart, bool unattended);

      ResultCode SetCounterpartService(AutomationObjectReference objectReference, AutomationObjectReference objectReferenceCounterpart, bool unattended);

      ResultCode IsDoEditSupportedService(AutomationObjectReference objectReference, bool unattended);

      ResultCode DoEditService(AutomationObjectReference objectReference, bool unattended);

      /// <summary>
      /// Returns handles, so the results can be passed back into the other handle-based calls with
      /// the same transaction and context.
      /// </summary>
      IList<AutomationObjectSmartPointer> GetChildObjectsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      /// <summary>
      /// Takes initializers in the same form as CreateAutomationWorkingContextService, but places
      /// the new object under an existing parent handle inside the working context.
      /// </summary>
      AutomationObjectSmartPointer CreateService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer parentObjectHandle, AutomationObjectSmartPointer predecessor, string typeName, string specializedTypeName, IList<AutomationObjectAttribute> initializers, bool unattended);

      /// <summary>
      /// Deletes several handles in one call inside the caller's transaction. The overload below
      /// deletes by reference and takes no transaction.
      /// </summary>
      ResultCode DeleteService(ITransaction transaction, IAutomationWorkingContext workingContext, IList<AutomationObjectSmartPointer> objectHandles, bool unattended);

      ResultCode DeleteService(IList<AutomationObjectReference> objectReferences, bool unattended);

      /// <summary>
      /// The value comes back as a plain string. The plural form below returns every attribute as
      /// an AutomationObjectAttribute entry.
      /// </summary>
      string GetAttributeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string attributeName, bool unattended);

      IList<AutomationObjectAttribute> GetAttributesService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      ResultCode SetAttributeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string attributeName, string attributeValue, bool unattended);

      /// <summary>
      /// Applies a whole list of attributes in one call, whereas SetAttributeService sets a single
      /// name/value pair.
      /// </summary>
      ResultCode SetAttributesService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, IList<AutomationObjectAttribute> attributes, bool unattended);

      string GetDisplayNameOfAttributeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string attributeName, bool unattended);

      IList<AutomationObjectAppId> GetAppIdsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      /// <summary>
      /// App IDs are string values kept per object under a string key. GetAppIdsService returns all
      /// of them, and SetAppIdService writes one.
      /// </summary>
      string GetAppIdService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string key, bool unattended);

      ResultCode SetAppIdService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string key, string value, bool unattended);

      /// <summary>
      /// With a relationName this overload returns only the handles for that relation. The overload
      /// below returns AutomationObjectRelation entries and takes no relation name.
      /// </summary>
      IList<AutomationObjectSmartPointer> GetRelatedObjectsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, bool unattended);

      IList<AutomationObjectRelation> GetRelatedObjectsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended);

      /// <summary>
      /// AddRelationService and RemoveRelationService take identical arguments, so one undoes the
      /// other for the same relation name and related handle.
      /// </summary>
      ResultCode AddRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, AutomationObjectSmartPointer relatedObject, bool unattended);

      ResultCode RemoveRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, AutomationObjectSmartPointer relatedObject, bool unattended);

      string GetDisplayNameOfRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, String relationName, bool unattended);

      Icon GetIconOfRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, bool unattended);

      /// <summary>
      /// Selects the operation by the serviceName string and exchanges data as AutomationParameter
      /// lists. This form acts on an object handle within a transaction, while the overload below
      /// is addressed only by type names.
      /// </summary>
      ResultCode MultiPurposeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string serviceName, IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters, bool unattended);

      ResultCode MultiPurposeService(string typeName, string specializedTypeName, string serviceName, IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters, bool unattended);
   }
}
