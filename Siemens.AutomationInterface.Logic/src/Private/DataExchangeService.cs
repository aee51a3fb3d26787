/*
 * Maps the managed IDataExchangeService interface onto flat cdecl entry points of
 * ServiceInvocation.dll, which are declared in the nested ServiceInvocationDll class. Each
 * interface method first turns its arguments into values that can be marshalled. Object references
 * become AutomationObjectReferenceWrapper values, a null transaction becomes ID 0, a working
 * context is reduced to its ID, and input lists are copied into arrays sent with an explicit
 * count. Text results come back through space-filled strings whose length sets the room given to
 * the native side, and are then passed through CutString. List results use a native-held list read
 * in three steps: an Init call that yields a count, one Get call per index, and a Remove call that
 * releases the list. A Remove call always follows a successful Init. Failures reach the caller as
 * the native ResultCode, as null, as a reference with an empty AddressType, or as a reset handle,
 * depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using AutomationObjectSmartPointerAddressType = Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectAddressType;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Common;
using System.Drawing;


namespace Siemens.AutomationInterface.Logic.Private
{
	/// <summary>
	/// Sealed class with no fields whose members all implement IDataExchangeService explicitly, so
	/// callers reach them only through an IDataExchangeService reference. The only state carried
	/// from one call to the next is the native list held between an Init call and its matching
	/// Remove call.
	/// </summary>
	public sealed class DataExchangeService : IDataExchangeService
	{
		#region ServiceInvocation.dll declaration

		/// <summary>
		/// Holds the native declarations. Every entry uses cdecl. CharSet is Ansi, but each string
		/// parameter is marked LPWStr, so strings cross as UTF-16 pointers. Several plain string
		/// parameters are used by the callers below as output buffers, which they pre-size with
		/// spaces before the call.
		/// </summary>
		private class ServiceInvocationDll
		{
		// comparison service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode ComparisonService(
			AutomationObjectReferenceWrapper objectReferenceA,
			AutomationObjectReferenceWrapper objectReferenceB,
			DataExchangeModel dataExchangeModel,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
			bool unattended,
			bool useViewerDialog,
			ref bool identical);

		// export service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SerializationService(
			AutomationObjectReferenceWrapper objectReference,
			DataExchangeModel dataExchangeModel,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)] string fileName,
			bool unattended);		
		
		// selective export service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SelectiveSerializationService(
			AutomationObjectReferenceWrapper objectReference,
			AutomationObjectIdentifierWrapper[] selectedObjects,
			int selectedObjectsCount,
			DataExchangeModel dataExchangeModel,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)] string fileName,
			bool unattended);
		
		// import service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode ImportService(
			AutomationObjectReferenceWrapper objectReferenceA,
			AutomationObjectReferenceWrapper objectReferenceB,
			DataExchangeModel dataExchangeModel,
			ImportDirection direction,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
			bool suppressDeletion,
			bool disableDeletingOfExternalReferences,
			bool unattended,
			bool useViewerDialog);
		
		// selective import service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SelectiveImportService(
			AutomationObjectReferenceWrapper objectReferenceA,
			AutomationObjectReferenceWrapper objectReferenceB,
			AutomationObjectIdentifierWrapper[] selectedObjects,
			int selectedObjectsCount,
			DataExchangeModel dataExchangeModel,
			ImportDirection direction,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
			bool suppressDeletion,
			bool disableDeletingOfExternalReferences,
			bool unattended,
			bool useViewerDialog);
		
		// GetObjectReferenceFromXMLFileService service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetObjectReferenceFromXMLFileService(
			[MarshalAs(UnmanagedType.LPWStr)] string fileNameWelratorML,
			bool unattended,
			ref AutomationObjectReferenceWrapper objectReference);
		
		// GetSelectedObjectsFromXMLFileService - part 1
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitSelectedObjectsFromXMLFile(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended,
			ref int count, 
			ref long filter);
		
		// GetSelectedObjectsFromXMLFileService - part 2
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetSelectedObjectFromXMLFile(
			int index,
			ref AutomationObjectReferenceWrapper selectedObjectFromXMLFile);

		// GetSelectedObjectsFromXMLFileService - part 3
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveSelectedObjectsFromXMLFile();
		
		// GetLogicalObjectPathService - part 1
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitLogicalObjectPath(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended,
			ref int count);
		
		// GetLogicalObjectPathService - part 2
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetLogicalObject(
			int index,
			ref AutomationObjectNameWrapper logicalObject);

		// GetLogicalObjectPathService - part 3
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveLogicalObjectPath();
		
		// Merge service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode MergeService(
			AutomationObjectReferenceWrapper objectReferenceA,
			AutomationObjectReferenceWrapper objectReferenceB,
			DataExchangeModel dataExchangeModel,
			ImportDirection direction,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)]string viewerDialogType,
			bool suppressDeletion,
			bool disableDeletingOfExternalReferences,
			bool unattended,
			bool useViewerDialog);

		// generate service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GenerationService(
			AutomationObjectReferenceWrapper objectReference,
			DataExchangeModel dataExchangeModel,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)]string viewerDialogType,
			bool unattended,
			bool useViewerDialog,
			ref bool identical);

		/// <summary>
		/// Takes a parent handle, a predecessor handle, a type name pair and an initializer array
		/// whose length is passed separately. The new handle comes back through objectHandle.
		/// Unlike the lookup entry, unattended comes last, after the out handle.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode CreateObjectService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer parentObjectHandle,
			AutomationObjectSmartPointer predecessor,
			[MarshalAs(UnmanagedType.LPWStr)]string typeName,
			[MarshalAs(UnmanagedType.LPWStr)]string specializedTypeName,
			AutomationObjectAttribute[] initializers,
			int initializerCount,
			ref AutomationObjectSmartPointer objectHandle,
			bool unattended);

		// DeleteObjectService1
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode DeleteObjectService1(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended);

		/// <summary>
		/// Reads the value stored under key into the value string. The caller passes a
		/// 513-character space-filled string there, and no length argument goes with it.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetAppIdService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string key,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string value);
		
		/// <summary>
		/// Same shape as GetAppIdService, with attributeName as the key and attributeValue as the
		/// caller-sized output string.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetAttributeService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string attributeName,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string attributeValue);

		/// <summary>
		/// Takes a parent handle, the type name pair and an identifier array with its count. The
		/// found handle is written to objectHandleOut, which here comes after unattended.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode LookUpObjectService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer parentHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string typeName,
			[MarshalAs(UnmanagedType.LPWStr)]string specializedTypeName,
			AutomationObjectAttribute[] identifiers,
			int identifierCount,
			bool unattended,
			ref AutomationObjectSmartPointer objectHandleOut);

		/// <summary>
		/// Takes the object reference, a root reference for the counterpart side and the model. It
		/// writes into counterpartReference, whose AddressType the caller pre-sizes to 101
		/// characters.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetCounterpartService(
			AutomationObjectReferenceWrapper objectReference,
			AutomationObjectReferenceWrapper rootObjectReferenceOfCounterpart,
			DataExchangeModel dataExchangeModel,
			bool unattended,
			ref AutomationObjectReferenceWrapper counterpartReference);

		
		/// <summary>
		/// Variant with no root reference and no model. The ref output comes before unattended
		/// here.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetCounterpartService2(
			AutomationObjectReferenceWrapper objectReference,
			ref AutomationObjectReferenceWrapper counterpartReference,
			bool unattended);
		
		/// <summary>
		/// Reports its answer through isRequested, which the managed caller presets to false.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetDigitalSignatureRequestedService(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended,
			ref bool isRequested);

		// GetObjectIconService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetObjectIconService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref IntPtr icon);
		
		/// <summary>
		/// Converts a handle that is valid within workingContext into a reference. Unlike most
		/// handle-based entries it takes no transaction.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetObjectReference(
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref AutomationObjectReferenceWrapper objectReference);

		/// <summary>
		/// Handle-based parent lookup. The parent handle is written to objectHandleOut.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetParentServiceFromHandle(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref AutomationObjectSmartPointer objectHandleOut);

		/// <summary>
		/// Reference-based parent lookup. It needs neither a working context nor a transaction, but
		/// it does take a DataExchangeModel.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetParentServiceFromReference(
			AutomationObjectReferenceWrapper objectReference,
			DataExchangeModel dataExchangeModel,
			bool unattended,
			ref AutomationObjectReferenceWrapper parentReference);

		// GetTypeNameService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetTypeNameService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string typeName);

		// GetSpecializedTypeNameService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetSpecializedTypeNameService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string specializedTypeName);

		
		// template update service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode TemplateUpdateService(
			AutomationObjectReferenceWrapper instanceTree,
			AutomationObjectOfTemplateWrapper[] templates,
			int templateCount,
			DataExchangeModel dataExchangeModel,
			long filter,
			[MarshalAs(UnmanagedType.LPWStr)] string viewerDialogType,
			bool unattended,
			bool useViewerDialog);	
		
		// IsDoEditSupported service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode IsDoEditSupportedService(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended);
		
		// DoEdit service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode DoEditService(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended);

		// CreateAutomationWorkingContextService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode CreateAutomationWorkingContextService(
			[MarshalAs(UnmanagedType.LPWStr)] string typeName,
			[MarshalAs(UnmanagedType.LPWStr)] string specializedTypeName,
			AutomationObjectAttribute[] initializers,
			int initializerCount,
			AutomationObjectScope scope,
			DataExchangeModel dataExchangeModel,
			long filter,
			bool unattended,
			ref AutomationObjectSmartPointer rootObjectHandle,
			ref AutomationWorkingContextWrapper workingContext);
		
		// OpenAutomationWorkingContextService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode OpenAutomationWorkingContextService(
			AutomationObjectReferenceWrapper rootObjectReference,
			AutomationObjectScope scope,
			DataExchangeModel dataExchangeModel,
			long filter,
			bool unattended,
			ref AutomationObjectSmartPointer rootObjectHandle,
			ref AutomationWorkingContextWrapper workingContext);

		
		/// <summary>
		/// Both key and value are inputs here. As with the other setters, unattended comes last.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SetAppIdService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string key,
			[MarshalAs(UnmanagedType.LPWStr)]string value,
			bool unattended);

		/// <summary>
		/// Input-only counterpart of GetAttributeService: attributeValue is sent, not filled.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SetAttributeService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string attributeName,
			[MarshalAs(UnmanagedType.LPWStr)]string attributeValue,
			bool unattended);
		
		// SetAttributesService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SetAttributesService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			AutomationObjectAttribute[] inAttributes,
			int inAttributesCount,
			bool unattended);

		
		/// <summary>
		/// Takes two references built from caller values and links the first to the second. The
		/// result is only the ResultCode.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SetCounterpartService(
			AutomationObjectReferenceWrapper objectReference,
			AutomationObjectReferenceWrapper counterpartReference,
			bool unattended);

		
		/// <summary>
		/// Setter for the flag read by GetDigitalSignatureRequestedService. As in the getter,
		/// unattended comes before the flag.
		/// </summary>
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode SetDigitalSignatureRequestedService(
			AutomationObjectReferenceWrapper objectReference,
			bool unattended,
			bool isRequested);

		// AddRelationService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode AddRelationService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string relationName,
			AutomationObjectSmartPointer relatedObject,
			bool unattended);

		// DeleteObjectService2
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode DeleteObjectService2(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer[] objectHandles,
			int handleCount,
			bool unattended);

		// GetDisplayNameOfAttributeService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetDisplayNameOfAttributeService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string attributeName,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string name);
		
		// GetDisplayNameOfRelationService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetDisplayNameOfRelationService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string relationName,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string name);
		
		// GetDisplayTypeNameService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetDisplayTypeNameService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			[MarshalAs(UnmanagedType.LPWStr)]string name);

		// GetIconOfRelationService
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetIconOfRelationService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string relationName,
			bool unattended,
			ref IntPtr icon);

		// MultiPurposeService 
		[DllImport("ServiceInvocation.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern ResultCode MultiPurposeService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)] string serviceName,
			AutomationParameter[] inputParameters,
			int inputCount,
			AutomationParameter[] outputParameters,
			int outputCount,
			bool unattended);

		// RemoveRelationService 
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode RemoveRelationService(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string relationName,
			AutomationObjectSmartPointer relatedObject,
			bool unattended);

		// retrieve children list
		// detail part 1
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitChildObjects(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref int count);
		
		// detail part 2
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetChildObject(
			int index,
			ref AutomationObjectSmartPointer objectHandle);
		
		// detail part 3
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveChildObjects();

		// initialize app id list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitAppIdObjects(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref int count);
		
		// get app id details information
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetAppId(
			int index,
			ref AutomationObjectAppId appId);
		
		// remove app id list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveAppIdObjects();

		// initialize attribute list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitAttributeObjects(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref int count);
		
		// get attribute details information
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetAttribute(
			int index,
			ref AutomationObjectAttribute attr);
		
		// remove attribute list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveAttributeObjects();

		// initialize relation list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitRelations(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			bool unattended,
			ref int count);

		// get relation details information
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetRelation(
			int index,
			ref AutomationObjectRelation relation);
		
		// remove relation list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveRelations();

		// initialize relation object list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode InitRelationObjects(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer objectHandle,
			[MarshalAs(UnmanagedType.LPWStr)]string relationName,
			bool unattended,
			ref int count);
		
		// get relation object
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode GetRelationObject(
			int index,
			ref AutomationObjectSmartPointer objectHandle);
		
		// remove relation object list
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void RemoveRelationObjects();
		
		// initialize multi purpose service
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode MultiPurposeFunctionInit(
			AutomationTransactionWrapper transaction,
			AutomationWorkingContextWrapper workingContext,
			AutomationObjectSmartPointer handle,
			[MarshalAs(UnmanagedType.LPWStr)] string serviceName,
			AutomationParameter[] inParas, 
			int inParaCount,
			bool unattended,
			ref int count);
		
		// initialize multi purpose service for a type
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode MultiPurposeFunctionInit2(
			[MarshalAs(UnmanagedType.LPWStr)] string typeName,
			[MarshalAs(UnmanagedType.LPWStr)] string specializedTypeName,
			[MarshalAs(UnmanagedType.LPWStr)] string serviceName,
			AutomationParameter[] inParas, 
			int inParaCount,
			bool unattended,
			ref int count);

		// get one output parameter
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern ResultCode MultiPurposeFunctionGetOneOutPara(
			int index,
			ref AutomationParameter outPara);

		// delete output parameters
		[DllImport("ServiceInvocation.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
		public static extern void ServiceParametersDelete();
		}

		#endregion //ServiceInvocation.dll declaration

		#region IDataExchangeService Members
		/// <summary>
		/// Wraps both references and calls the native ComparisonService. The ResultCode is returned
		/// unchanged, and the comparison answer reaches the caller only through identical.
		/// </summary>
		ResultCode IDataExchangeService.ComparisonService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, DataExchangeModel dataExchangeModel,
			long filter ,string viewerDialogType, bool unattended, bool useViewerDialog, out bool identical)
		{
			AutomationObjectReferenceWrapper wrapperA = new AutomationObjectReferenceWrapper(objectReferenceA);
			AutomationObjectReferenceWrapper wrapperB = new AutomationObjectReferenceWrapper(objectReferenceB);
			// Preset so the out parameter is definitely assigned and reads false whenever the
			// native call leaves it untouched.
			identical = false;
			return ServiceInvocationDll.ComparisonService(wrapperA, wrapperB, dataExchangeModel, filter, viewerDialogType, unattended, useViewerDialog, ref identical);
		}

		/// <summary>
		/// Creates a working context from a type description and initializers. It returns null for
		/// any code other than Successful; in that case rootObjectHandle holds whatever the native
		/// call left in the default value set below.
		/// </summary>
		IAutomationWorkingContext IDataExchangeService.CreateAutomationWorkingContextService(string typeName, string specializedTypeName, IList<AutomationObjectAttribute> initializers, AutomationObjectScope scope, DataExchangeModel dataExchangeModel, long filter, bool unattended, out AutomationObjectSmartPointer rootObjectHandle)
		{
			// Checked before anything else because initializers.Count is read next. An empty list
			// is allowed and sends a zero-length array with count 0.
			if (initializers == null)
				throw new ArgumentNullException("initializers");

			// The IList is copied into an array because the native call receives an array pointer
			// plus a count, not a managed list. The count sent must equal the array length.
			int initializerCount = initializers.Count;
			AutomationObjectAttribute[] initializerArray = new AutomationObjectAttribute[initializerCount];
			for(int i = 0; i < initializerCount; i++)
			{
				initializerArray[i] = initializers[i];
			}

			// Assigned before the call so the out parameter has a value on every path, including
			// the null return.
			rootObjectHandle = new AutomationObjectSmartPointer();
			AutomationWorkingContext automationWorkingContext = new AutomationWorkingContext();
			AutomationWorkingContextWrapper workingContext = new AutomationWorkingContextWrapper();
			// The root handle and the working context wrapper are both filled by reference. Only
			// Successful is accepted here, so NotificationSuppressed also yields null, unlike in
			// CreateService.
			if (ServiceInvocationDll.CreateAutomationWorkingContextService(typeName, specializedTypeName, initializerArray, initializerCount, scope, dataExchangeModel, filter, unattended, ref rootObjectHandle, ref workingContext) != ResultCode.Successful)
			{
				return null;
			}
			// Only the ID moves from the native wrapper into the managed AutomationWorkingContext.
			// Later calls rebuild an AutomationWorkingContextWrapper from this ID, so it is the
			// whole link to the native context.
			automationWorkingContext.WorkingContextID = workingContext.WorkingContextID;
			return automationWorkingContext;
		}

		/// <summary>
		/// Creates one object inside a working context and returns its handle. The ResultCode is
		/// not returned; failure shows only as a handle with AddressType ASAPIHandle and Handle 0.
		/// </summary>
		AutomationObjectSmartPointer IDataExchangeService.CreateService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer parentObjectHandle, AutomationObjectSmartPointer predecessor, string typeName, string specializedTypeName, IList<AutomationObjectAttribute> initializers, bool unattended)
		{
			// workingContext must be non-null because its ID is read below. transaction may be
			// null and is then sent as ID 0.
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");
			if (initializers == null)
				throw new ArgumentNullException("initializers");

			// Declared without new. Setting TransactionID on both branches makes it definitely
			// assigned, which the language allows only when that assignment covers all of the
			// struct's fields.
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			// Same list-to-array copy as in CreateAutomationWorkingContextService. An empty list
			// sends count 0.
			int initializerCount = initializers.Count;
			AutomationObjectAttribute[] initializerArray = new AutomationObjectAttribute[initializerCount];
			for(int i = 0; i < initializerCount; i++)
			{
				initializerArray[i] = initializers[i];
			}

			// Starts from a default value, so there is always a defined handle to return or reset.
			AutomationObjectSmartPointer objectHandle = new AutomationObjectSmartPointer();
			AutomationWorkingContextWrapper workingContextWrapper = new AutomationWorkingContextWrapper();
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			// The native call fills objectHandle by reference. Its result is used only to decide
			// whether that handle is kept.
			ResultCode result = DataExchangeService.ServiceInvocationDll.CreateObjectService(transactionWrapper, workingContextWrapper, parentObjectHandle, predecessor, typeName, specializedTypeName, initializerArray, initializerCount, ref objectHandle, unattended);
			// if creation has not executed properly, make sure that this state is recorded
			// in the output parameters
			switch(result)
			{
				// Successful and NotificationSuppressed both keep the handle the native call
				// wrote. For example, a NotificationSuppressed result still gives the caller the
				// created object.
				case ResultCode.Successful:
				case ResultCode.NotificationSuppressed:
					// everything is fine, nothing to do
					break;
				// Every other code, including values not listed, overwrites AddressType and
				// Handle, so callers get the null handle to test for.
				default:
					// error case, make sure that null object is returned
					objectHandle.AddressType = AutomationObjectSmartPointerAddressType.ASAPIHandle;
					objectHandle.Handle = 0;
					break;
			}
			return objectHandle;
		}

		/// <summary>
		/// Deletes objects by reference with one native call each and stops at the first code other
		/// than Successful, returning that code. Objects deleted before the failure stay deleted.
		/// For references r1, r2 and r3 where r2 fails, r1 is gone, r3 is never attempted, and r2's
		/// code is returned.
		/// </summary>
		ResultCode IDataExchangeService.DeleteService(IList<AutomationObjectReference> objectReferences, bool unattended)
		{
			if (objectReferences == null)
				throw new ArgumentNullException("objectReferences");

			// Starts as Successful so an empty list makes no native call and reports success.
			ResultCode result = ResultCode.Successful;
			foreach(AutomationObjectReference objectReference in objectReferences)
			{
				result = DataExchangeService.ServiceInvocationDll.DeleteObjectService1(new AutomationObjectReferenceWrapper(objectReference), unattended);
				// Only Successful continues the loop. NotificationSuppressed, which CreateService
				// accepts, stops it here.
				if (result != ResultCode.Successful)
					break;
			}
			return result;
		}

		/// <summary>
		/// Deletes a batch of handles with one native call, so the native side gets the whole set
		/// at once instead of one object at a time as in the reference overload.
		/// </summary>
		ResultCode IDataExchangeService.DeleteService(ITransaction transaction, IAutomationWorkingContext workingContext, IList<AutomationObjectSmartPointer> objectHandles, bool unattended)
		{
			// objectHandles is checked before workingContext, so a call with both null reports
			// objectHandles.
			if (objectHandles == null)
				throw new ArgumentNullException("objectHandles");
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			// The array length is taken from objectHandles.Count, and that same length is sent as
			// handleCount.
			AutomationObjectSmartPointer[] objectHandleArray = new AutomationObjectSmartPointer[objectHandles.Count];
			for(int i = 0; i < objectHandles.Count; i++)
			{
				objectHandleArray[i] = objectHandles[i];
			}

			// Like the transaction wrapper, declared without new and made definitely assigned by
			// setting WorkingContextID, its only field.
			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

			return DataExchangeService.ServiceInvocationDll.DeleteObjectService2(transactionWrapper, workingContextWrapper, objectHandleArray, objectHandleArray.Length, unattended);
		}

		/// <summary>
		/// Pass-through: wraps the reference and returns the native code unchanged.
		/// </summary>
		ResultCode IDataExchangeService.DoEditService(AutomationObjectReference objectReference, bool unattended)
		{
			return DataExchangeService.ServiceInvocationDll.DoEditService(new AutomationObjectReferenceWrapper(objectReference), unattended);
		}

		/// <summary>
		/// Single-reference form of ComparisonService, with the same handling of identical: preset
		/// to false, then updated by reference.
		/// </summary>
		ResultCode IDataExchangeService.GenerationService(AutomationObjectReference objectReference, DataExchangeModel dataExchangeModel, long filter,
			string viewerDialogType, bool unattended, bool useViewerDialog, out bool identical)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			identical = false;
			return ServiceInvocationDll.GenerationService(wrapper, dataExchangeModel, filter, viewerDialogType, unattended, useViewerDialog, ref identical);
		}

		/// <summary>
		/// Reads one application id value for key. Returns null when the native code is not
		/// Successful; otherwise returns the buffer after CutString.
		/// </summary>
		string IDataExchangeService.GetAppIdService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle,string key, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			// This 513-character space-filled string is the output buffer for the native call,
			// which gets no separate length argument.
			string value = new String(' ',513); //AUTOMATION_MAX_PARAMETER_VALUE_LENGTH+1);

			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

			ResultCode result = DataExchangeService.ServiceInvocationDll.GetAppIdService(transactionWrapper, workingContextWrapper, objectHandle, key, unattended, value);
			if (result != ResultCode.Successful)
				return null;
			// CutString is applied before returning, so callers receive its result rather than the
			// raw 513-character buffer.
			return CppDefinitions.CutString(value);
		}

		/// <summary>
		/// Lists an object's application ids in three steps. InitAppIdObjects yields the count,
		/// GetAppId reads each index from 0 to count-1, and RemoveAppIdObjects releases the native
		/// list. Returns null if Init fails and an empty list if the count is 0.
		/// </summary>
		IList<AutomationObjectAppId> IDataExchangeService.GetAppIdsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle,bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			List<AutomationObjectAppId> appIds;
			int count = 0;
			AutomationObjectAppId workingAppId;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
				transactionWrapper.TransactionID = 0;
			else
				transactionWrapper.TransactionID = transaction.TransactionID;
			// Only a Successful Init leads to reading and to the matching Remove. On failure
			// nothing is read and nothing is released.
			if (DataExchangeService.ServiceInvocationDll.InitAppIdObjects(transactionWrapper, workingContextWrapper, objectHandle, unattended, ref count) == ResultCode.Successful)
			{
				appIds = new List<AutomationObjectAppId>();
				for(int i = 0; i < count; i++)
				{
					// A fresh value per index, with AppName sized to 65 and Value to 513
					// characters, gives GetAppId room to write each entry.
					workingAppId = new AutomationObjectAppId();
					workingAppId.AppName = new String(' ',65); //AUTOMATION_OBJECT_NAME_MAX_LEN+1;
					workingAppId.Value = new String(' ',513); //AUTOMATION_MAX_PARAMETER_VALUE_LENGTH+1;
					// Fills workingAppId by reference at index i. Indices are read in ascending
					// order, so the list keeps the native order.
					DataExchangeService.ServiceInvocationDll.GetAppId(i, ref workingAppId);
					workingAppId.AppName = CutString(workingAppId.AppName);
					workingAppId.Value = CutString(workingAppId.Value);
					appIds.Add(workingAppId);
				}
				// Releases the native list only after every index has been read. No Get call
				// follows it.
				DataExchangeService.ServiceInvocationDll.RemoveAppIdObjects();
			}
			else
			{
				appIds = null;
			}
			return appIds;
		}

		/// <summary>
		/// Same flow as GetAppIdService, with attributeName as the key: null on failure, otherwise
		/// the CutString result of the 513-character buffer.
		/// </summary>
		string IDataExchangeService.GetAttributeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle,string attributeName, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			string value = new String(' ',513); //AUTOMATION_MAX_PARAMETER_VALUE_LENGTH+1);
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			ResultCode result = DataExchangeService.ServiceInvocationDll.GetAttributeService(transactionWrapper, workingContextWrapper, objectHandle, attributeName, unattended, value);
			if (result != ResultCode.Successful)
				return null;
			return CppDefinitions.CutString(value);
		}

		/// <summary>
		/// Reads all attributes of an object through InitAttributeObjects, GetAttribute and
		/// RemoveAttributeObjects. For example, a count of 2 runs GetAttribute for indices 0 and 1
		/// and then removes the list. Returns null when Init fails.
		/// </summary>
		IList<AutomationObjectAttribute> IDataExchangeService.GetAttributesService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			List<AutomationObjectAttribute> attributes;
			int count = 0;
			AutomationObjectAttribute workingAttribute;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			if (DataExchangeService.ServiceInvocationDll.InitAttributeObjects(transactionWrapper, workingContextWrapper, objectHandle, unattended, ref count) == ResultCode.Successful)
			{
				attributes = new List<AutomationObjectAttribute>();
				for(int i = 0; i < count; i++)
				{
					workingAttribute = new AutomationObjectAttribute();
					// Name gets a 257-character buffer, smaller than the 513 characters given to
					// Value. Both are passed through CutString after the read.
					workingAttribute.Name = new String(' ',257); //AUTOMATION_MAX_PARAMETER_NAME_LENGTH+1;
					workingAttribute.Value = new String(' ',513); //AUTOMATION_MAX_PARAMETER_VALUE_LENGTH+1;
					DataExchangeService.ServiceInvocationDll.GetAttribute(i, ref workingAttribute);
					workingAttribute.Name = CutString(workingAttribute.Name);
					workingAttribute.Value = CutString(workingAttribute.Value);
					attributes.Add(workingAttribute);
				}
				DataExchangeService.ServiceInvocationDll.RemoveAttributeObjects();
			}
			else
			{
				attributes = null;
			}
			return attributes;
		}

		/// <summary>
		/// Returns the child handles of objectHandle through InitChildObjects, GetChildObject and
		/// RemoveChildObjects. No string buffers are needed because each entry is a handle. Returns
		/// null when Init fails and an empty list when the count is 0.
		/// </summary>
		IList<AutomationObjectSmartPointer> IDataExchangeService.GetChildObjectsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			List<AutomationObjectSmartPointer> children;
			int count = 0;
			AutomationObjectSmartPointer workingChild;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			if (DataExchangeService.ServiceInvocationDll.InitChildObjects(transactionWrapper, workingContextWrapper, objectHandle, unattended, ref count) == ResultCode.Successful)
			{
				children = new List<AutomationObjectSmartPointer>();
				for(int i = 0; i < count; i++)
				{
					// Each child starts as a default handle that GetChildObject overwrites by
					// reference.
					workingChild = new AutomationObjectSmartPointer();
					DataExchangeService.ServiceInvocationDll.GetChildObject(i, ref workingChild);
					children.Add(workingChild);
				}
				DataExchangeService.ServiceInvocationDll.RemoveChildObjects();
			}
			else
			{
				children = null;
			}
			return children;
		}

		/// <summary>
		/// Looks up a counterpart and always returns a reference object. Failure is marked by an
		/// empty AddressType on the converted wrapper, not by null or a returned code.
		/// </summary>
		AutomationObjectReference IDataExchangeService.GetCounterpartService(AutomationObjectReference objectReference, AutomationObjectReference rootObjectReferenceOfCounterpart, DataExchangeModel dataExchangeModel, bool unattended)
		{
			AutomationObjectReferenceWrapper counterpartReference;
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			AutomationObjectReferenceWrapper wrapperRoot = new AutomationObjectReferenceWrapper(rootObjectReferenceOfCounterpart);
			counterpartReference = new AutomationObjectReferenceWrapper();
			// AddressType is pre-sized to 101 characters as the space the native call writes into.
			// The other wrapper fields keep their defaults.
			counterpartReference.AddressType = new String(' ',101);

			ResultCode result = DataExchangeService.ServiceInvocationDll.GetCounterpartService(wrapper, wrapperRoot, dataExchangeModel, unattended, ref counterpartReference);
			if (result != ResultCode.Successful)
			{
				// in case of an error make sure that an empty reference is returned
				counterpartReference.AddressType = "";
			}
			// On success the native-filled wrapper is converted. On failure the emptied
			// AddressType marks the result, so that is the field callers can test.
			return counterpartReference.GetAutomationObjectReference();
		}

		/// <summary>
		/// Overload that returns the code and also overwrites objectReferenceCounterpart on every
		/// path. When the code is not Successful, that reference has an empty AddressType.
		/// </summary>
		ResultCode IDataExchangeService.GetCounterpartService(AutomationObjectReference objectReference, ref AutomationObjectReference objectReferenceCounterpart, bool unattended)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			AutomationObjectReferenceWrapper counterpartReference = new AutomationObjectReferenceWrapper();
			counterpartReference.AddressType = new String(' ',101);
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetCounterpartService2(wrapper, ref counterpartReference, unattended);
			if (result != ResultCode.Successful)
			{
				// in case of an error make sure that an empty reference is returned!
				counterpartReference.AddressType = "";
			}
			objectReferenceCounterpart = counterpartReference.GetAutomationObjectReference();
			return result;
		}

		/// <summary>
		/// isRequested is preset to false so it is assigned on every path. The native code is
		/// returned unchanged.
		/// </summary>
		ResultCode IDataExchangeService.GetDigitalSignatureRequestedService(AutomationObjectReference objectReference, bool unattended, out bool isRequested)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			isRequested = false;
			return DataExchangeService.ServiceInvocationDll.GetDigitalSignatureRequestedService(wrapper, unattended, ref isRequested);
		}

		/// <summary>
		/// Reads the display name of attributeName into a 65-character buffer, smaller than the 513
		/// characters used for attribute values. Returns null when the code is not Successful.
		/// </summary>
		string IDataExchangeService.GetDisplayNameOfAttributeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string attributeName, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			string name = new String(' ',65); //AUTOMATION_OBJECT_NAME_MAX_LEN+1);
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetDisplayNameOfAttributeService(transactionWrapper, workingContextWrapper, objectHandle, attributeName, unattended, name);
			if (result != ResultCode.Successful)
				return null;
			return CppDefinitions.CutString(name);
		}

		/// <summary>
		/// Same flow for a relation: the 65-character relatedObject buffer receives the display
		/// name and is returned after CutString, or null on failure.
		/// </summary>
		string IDataExchangeService.GetDisplayNameOfRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			string relatedObject = new String(' ',65); //AUTOMATION_OBJECT_NAME_MAX_LEN+1);
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetDisplayNameOfRelationService(transactionWrapper, workingContextWrapper, objectHandle, relationName, unattended, relatedObject);
			if (result != ResultCode.Successful)
				return null;
			return CppDefinitions.CutString(relatedObject);
		}

		/// <summary>
		/// Reads the display type name of the object into a 65-character buffer. Returns null when
		/// the code is not Successful.
		/// </summary>
		string IDataExchangeService.GetDisplayTypeNameService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			string typeName = new String(' ',65); //AUTOMATION_OBJECT_NAME_MAX_LEN+1);
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetDisplayTypeNameService(transactionWrapper, workingContextWrapper, objectHandle, unattended, typeName);
			if (result != ResultCode.Successful)
				return null;
			return CppDefinitions.CutString(typeName);
		}

		/// <summary>
		/// Fetches a native icon handle for a relation and wraps it with Icon.FromHandle. Returns
		/// null when the call fails or yields a zero handle.
		/// </summary>
		Icon IDataExchangeService.GetIconOfRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			// Starts as a zero handle, so a call that returns without writing it is caught by the
			// zero test below.
			IntPtr icon = new IntPtr(0);
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetIconOfRelationService(transactionWrapper, workingContextWrapper, objectHandle, relationName, unattended, ref icon);
			// A Successful call that leaves the handle at 0 also returns null, since there is no
			// icon to wrap.
			if (result != ResultCode.Successful || icon.ToInt32() == 0)
				return null;
			return Icon.FromHandle(icon);				
		}

		/// <summary>
		/// Same flow as GetIconOfRelationService, but for the object's own icon, so no relation
		/// name is sent.
		/// </summary>
		Icon IDataExchangeService.GetObjectIconService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended) {
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			IntPtr icon = new IntPtr(0);
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetObjectIconService(transactionWrapper, workingContextWrapper, objectHandle, unattended, ref icon);
			if (result != ResultCode.Successful || icon.ToInt32() == 0)
				return null;
			return Icon.FromHandle(icon);				
		}

		/// <summary>
		/// Converts a handle within a working context into a reference without sending a
		/// transaction. On failure the returned reference has an empty AddressType.
		/// </summary>
		AutomationObjectReference IDataExchangeService.GetObjectReference(IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			AutomationObjectReferenceWrapper objectReference = new AutomationObjectReferenceWrapper();
			objectReference.AddressType = new String(' ',101);
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetObjectReference(workingContextWrapper, objectHandle, unattended, ref objectReference);
			if (result != ResultCode.Successful)
			{
				objectReference.AddressType = "";
			}
			return objectReference.GetAutomationObjectReference();
		}

		/// <summary>
		/// Returns the parent handle. On failure only AddressType is set to ASAPIHandle, and Handle
		/// keeps whatever the native call or the default value left. CreateService, by contrast,
		/// also zeroes Handle.
		/// </summary>
		AutomationObjectSmartPointer IDataExchangeService.GetParentService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationObjectSmartPointer parentHandle;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			parentHandle = new AutomationObjectSmartPointer();
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetParentServiceFromHandle(transactionWrapper, workingContextWrapper, objectHandle, unattended, ref parentHandle);
			if (result != ResultCode.Successful)
			{
				parentHandle.AddressType = AutomationObjectSmartPointerAddressType.ASAPIHandle;
			}
			return parentHandle;
		}

		/// <summary>
		/// Reference-based parent lookup that needs no working context. On failure it returns a
		/// reference whose AddressType is empty.
		/// </summary>
		AutomationObjectReference IDataExchangeService.GetParentService(AutomationObjectReference objectReference, DataExchangeModel dataExchangeModel, bool unattended)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			AutomationObjectReferenceWrapper parentReference = new AutomationObjectReferenceWrapper();
			parentReference.AddressType = new String(' ',101);
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetParentServiceFromReference(wrapper, dataExchangeModel, unattended, ref parentReference);
			if (result != ResultCode.Successful)
			{
				parentReference.AddressType = "";
			}
			return parentReference.GetAutomationObjectReference();
		}

		/// <summary>
		/// Lists the relations of an object through InitRelations, one GetRelation per index, and
		/// RemoveRelations. Each entry gets a 257-character Name buffer and a 513-character
		/// RelatedObject buffer, both passed through CutString afterwards. Returns null when Init
		/// fails.
		/// </summary>
		IList<AutomationObjectRelation> IDataExchangeService.GetRelatedObjectsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			List<AutomationObjectRelation> relations;
			int count = 0;
			AutomationObjectRelation workingRelation;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			if (DataExchangeService.ServiceInvocationDll.InitRelations(transactionWrapper, workingContextWrapper, objectHandle, unattended, ref count) == ResultCode.Successful)
			{
				relations = new List<AutomationObjectRelation>();
				for(int i = 0; i < count; i++)
				{
					workingRelation = new AutomationObjectRelation();
					workingRelation.Name = new String(' ',257); 
					workingRelation.RelatedObject = new String(' ',513); 
					DataExchangeService.ServiceInvocationDll.GetRelation(i, ref workingRelation);
					workingRelation.Name = CutString(workingRelation.Name);
					workingRelation.RelatedObject = CutString(workingRelation.RelatedObject);
					relations.Add(workingRelation);
				}
				DataExchangeService.ServiceInvocationDll.RemoveRelations();
			}
			else
			{
				relations = null;
			}
			return relations;
		}

		/// <summary>
		/// Overload taking relationName. It lists the handles the native side returns for that
		/// relation through InitRelationObjects, GetRelationObject and RemoveRelationObjects.
		/// Returns null when Init fails and an empty list when the count is 0.
		/// </summary>
		IList<AutomationObjectSmartPointer> IDataExchangeService.GetRelatedObjectsService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			List<AutomationObjectSmartPointer> relatedObjects;
			int count = 0;
			AutomationObjectSmartPointer workingRelation;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			if (DataExchangeService.ServiceInvocationDll.InitRelationObjects(transactionWrapper, workingContextWrapper, objectHandle, relationName, unattended, ref count) == ResultCode.Successful)
			{
				relatedObjects = new List<AutomationObjectSmartPointer>();
				for(int i = 0; i < count; i++)
				{
					workingRelation = new AutomationObjectSmartPointer();
					DataExchangeService.ServiceInvocationDll.GetRelationObject(i, ref workingRelation);
					relatedObjects.Add(workingRelation);
				}
				DataExchangeService.ServiceInvocationDll.RemoveRelationObjects();
			}
			else
			{
				relatedObjects = null;
			}
			return relatedObjects;

		}

		/// <summary>
		/// Reads the specialized type name into a 65-character buffer. Returns null when the code
		/// is not Successful.
		/// </summary>
		string IDataExchangeService.GetSpecializedTypeNameService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			string specializedTypeName = new String(' ',65); //AUTOMATION_OBJECT_NAME_MAX_LEN+1);
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetSpecializedTypeNameService(transactionWrapper, workingContextWrapper, objectHandle, unattended, specializedTypeName);
			if (result != ResultCode.Successful)
				return null;
			return CppDefinitions.CutString(specializedTypeName);
		}

		/// <summary>
		/// Reads the type name into a 65-character buffer. Returns null when the code is not
		/// Successful.
		/// </summary>
		string IDataExchangeService.GetTypeNameService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			string typeName = new String(' ',65); //AUTOMATION_OBJECT_NAME_MAX_LEN+1);
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			ResultCode result = DataExchangeService.ServiceInvocationDll.GetTypeNameService(transactionWrapper, workingContextWrapper, objectHandle, unattended, typeName);
			if (result != ResultCode.Successful)
				return null;
			return CppDefinitions.CutString(typeName);
		}

		/// <summary>
		/// Wraps both references and forwards the other arguments. The native call takes direction
		/// before filter, although this interface signature lists filter first, so the order must
		/// be kept when editing the call.
		/// </summary>
		ResultCode IDataExchangeService.ImportService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, DataExchangeModel dataExchangeModel, long filter, ImportDirection direction, string viewerDialogType, bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog)
		{
			AutomationObjectReferenceWrapper wrapperA = new AutomationObjectReferenceWrapper(objectReferenceA);
			AutomationObjectReferenceWrapper wrapperB = new AutomationObjectReferenceWrapper(objectReferenceB);
			return ServiceInvocationDll.ImportService(wrapperA, wrapperB, dataExchangeModel, direction, filter, viewerDialogType, suppressDeletion, disableDeletingOfExternalReferences, unattended, useViewerDialog);
		}

		/// <summary>
		/// Like ImportService, but also sends selectedObjects, each converted into an
		/// AutomationObjectIdentifierWrapper, as an array with its length.
		/// </summary>
		ResultCode IDataExchangeService.SelectiveImportService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, IList<AutomationObjectIdentifier> selectedObjects, DataExchangeModel dataExchangeModel, long filter, ImportDirection direction, string viewerDialogType, bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog)
		{
			// Checked first because selectedObjects.Count sizes the array. An empty list is
			// allowed and sends a zero-length array.
			if (selectedObjects == null)
			{
                throw new ArgumentNullException("selectedObjects");
			}

			AutomationObjectReferenceWrapper wrapperA = new AutomationObjectReferenceWrapper(objectReferenceA);
			AutomationObjectReferenceWrapper wrapperB = new AutomationObjectReferenceWrapper(objectReferenceB);

			AutomationObjectIdentifierWrapper[] objectsArray = new AutomationObjectIdentifierWrapper[selectedObjects.Count];
			for (int i = 0; i < selectedObjects.Count; i++)
			{
				objectsArray[i] = new AutomationObjectIdentifierWrapper(selectedObjects[i]);
			}

			return ServiceInvocationDll.SelectiveImportService(wrapperA, wrapperB, objectsArray, objectsArray.Length, dataExchangeModel, direction, filter, viewerDialogType, suppressDeletion, disableDeletingOfExternalReferences, unattended, useViewerDialog);
		}

		/// <summary>
		/// Reads a reference from the file named fileNameWelratorML. objectReference is first set
		/// to a new default value, so on failure the caller gets that default together with the
		/// code, not a converted wrapper.
		/// </summary>
		ResultCode IDataExchangeService.GetObjectReferenceFromXMLFileService(string fileNameWelratorML, bool unattended, out AutomationObjectReference objectReference)
		{
			objectReference = new AutomationObjectReference();

			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper();
			// 101 characters is the AddressType buffer size used for every reference this class
			// receives from native code.
			wrapper.AddressType = new String(' ',101);
			
			ResultCode result = ServiceInvocationDll.GetObjectReferenceFromXMLFileService(fileNameWelratorML, unattended, ref wrapper);
			if (result == ResultCode.Successful)
			{
				objectReference = wrapper.GetAutomationObjectReference();
			}
			return result;
		}

		/// <summary>
		/// Reads the selected objects for objectReference through InitSelectedObjectsFromXMLFile,
		/// one GetSelectedObjectFromXMLFile per index, and RemoveSelectedObjectsFromXMLFile. Init
		/// also reports filter by reference. Returns null when Init fails.
		/// </summary>
		IList<AutomationObjectReference> IDataExchangeService.GetSelectedObjectsFromXMLFileService(AutomationObjectReference objectReference, bool unattended, out long filter)
		{
            // Preset so the out parameter has a value even when Init fails or does not write it.
            filter = 0;

			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			List<AutomationObjectReference> selectedObjects = null;
			int count = 0;
			if (DataExchangeService.ServiceInvocationDll.InitSelectedObjectsFromXMLFile(wrapper, unattended, ref count, ref filter) == ResultCode.Successful)
			{
				selectedObjects = new List<AutomationObjectReference>();
				for (int i = 0; i < count; i++)
				{
					AutomationObjectReferenceWrapper selectedObjectFromXMLFile;
					selectedObjectFromXMLFile = new AutomationObjectReferenceWrapper();
					// Each entry gets its own 101-character AddressType buffer before the native
					// call fills it, and is converted to an AutomationObjectReference right away.
					selectedObjectFromXMLFile.AddressType = new String(' ',101);
					ServiceInvocationDll.GetSelectedObjectFromXMLFile(i, ref selectedObjectFromXMLFile);
					selectedObjects.Add(selectedObjectFromXMLFile.GetAutomationObjectReference());
				}
				ServiceInvocationDll.RemoveSelectedObjectsFromXMLFile();
			}
			return selectedObjects;
		}

		/// <summary>
		/// Builds the logical path of an object as a list of names through InitLogicalObjectPath,
		/// one GetLogicalObject per index, and RemoveLogicalObjectPath. Returns null when Init
		/// fails.
		/// </summary>
		IList<AutomationObjectName> IDataExchangeService.GetLogicalObjectPathService(AutomationObjectReference objectReference, bool unattended)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			List<AutomationObjectName> logicalObjects = null;
			int count = 0;
			if (DataExchangeService.ServiceInvocationDll.InitLogicalObjectPath(wrapper, unattended, ref count) == ResultCode.Successful)
			{
				logicalObjects = new List<AutomationObjectName>();
				for (int i = 0; i < count; i++)
				{
					AutomationObjectNameWrapper logicalObject;
					logicalObject = new AutomationObjectNameWrapper();
					// All three string fields get 257-character buffers. CutString is not called
					// here; the wrapper is converted directly by GetAutomationObjectName.
					logicalObject.Name = new String(' ',257); //AUTOMATION_MAX_PARAMETER_NAME_LENGTH+1;
					logicalObject.TypeName = new String(' ',257); //AUTOMATION_MAX_PARAMETER_NAME_LENGTH+1;
					logicalObject.SpecializedTypeName = new String(' ',257); //AUTOMATION_MAX_PARAMETER_NAME_LENGTH+1;
					ServiceInvocationDll.GetLogicalObject(i, ref logicalObject);
					logicalObjects.Add(logicalObject.GetAutomationObjectName());
				}
				ServiceInvocationDll.RemoveLogicalObjectPath();
			}
			return logicalObjects;
		}
		
		/// <summary>
		/// Same argument handling as ImportService, forwarded to the native MergeService with
		/// direction placed before filter.
		/// </summary>
		ResultCode IDataExchangeService.MergeService(AutomationObjectReference objectReferenceA, AutomationObjectReference objectReferenceB, DataExchangeModel dataExchangeModel, long filter, ImportDirection direction, string viewerDialogType, bool suppressDeletion, bool disableDeletingOfExternalReferences, bool unattended, bool useViewerDialog)
		{
			AutomationObjectReferenceWrapper wrapperA = new AutomationObjectReferenceWrapper(objectReferenceA);
			AutomationObjectReferenceWrapper wrapperB = new AutomationObjectReferenceWrapper(objectReferenceB);
			return ServiceInvocationDll.MergeService(wrapperA, wrapperB, dataExchangeModel, direction, filter, viewerDialogType, suppressDeletion, disableDeletingOfExternalReferences, unattended, useViewerDialog);
		}

		/// <summary>
		/// Wraps the instance tree reference and converts each template into an
		/// AutomationObjectOfTemplateWrapper, then sends the array with its length. Throws before
		/// any native call if templates is null.
		/// </summary>
		ResultCode IDataExchangeService.TemplateUpdateService(AutomationObjectReference instanceTree, IList<AutomationObjectOfTemplate> templates, DataExchangeModel dataExchangeModel, long filter,
            string viewerDialogType, bool unattended, bool useViewerDialog)
		{
			if (templates == null)
			{
				throw new ArgumentNullException("templates");
			}

			AutomationObjectReferenceWrapper instTree = new AutomationObjectReferenceWrapper(instanceTree);

			AutomationObjectOfTemplateWrapper[] templatesArray = new AutomationObjectOfTemplateWrapper[templates.Count];
			for (int i = 0; i < templates.Count; i++)
			{
				templatesArray[i] = new AutomationObjectOfTemplateWrapper(templates[i]);
			}

			return ServiceInvocationDll.TemplateUpdateService(instTree, templatesArray, templatesArray.Length, dataExchangeModel, filter,
                viewerDialogType, unattended, useViewerDialog);
		}

		/// <summary>
		/// The answer is the ResultCode itself; there is no separate flag.
		/// </summary>
		ResultCode IDataExchangeService.IsDoEditSupportedService(AutomationObjectReference objectReference, bool unattended)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			return ServiceInvocationDll.IsDoEditSupportedService(wrapper, unattended);
		}

		/// <summary>
		/// Finds an object below parentHandle by type names and identifier attributes. On failure
		/// only AddressType is reset to ASAPIHandle and Handle is not zeroed, as in
		/// GetParentService.
		/// </summary>
		AutomationObjectSmartPointer IDataExchangeService.LookUpObjectService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer parentHandle, string typeName, string specializedTypeName, IList<AutomationObjectAttribute> identifiers, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");
			// identifiers.Count sizes the array below, so a null list is rejected before any
			// native call. An empty list sends count 0.
			if (identifiers == null)
				throw new ArgumentNullException("identifiers");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			int identifierCount = identifiers.Count;
			AutomationObjectAttribute[] identifierArray= new AutomationObjectAttribute[identifierCount];
			for(int i = 0; i < identifierCount; i++)
			{
				identifierArray[i] = identifiers[i];
			}

			AutomationObjectSmartPointer objectHandle = new AutomationObjectSmartPointer();
			ResultCode result = DataExchangeService.ServiceInvocationDll.LookUpObjectService(transactionWrapper, workingContextWrapper, parentHandle, typeName, specializedTypeName, identifierArray, identifierCount, unattended, ref objectHandle);
			if (result != ResultCode.Successful)
			{
				objectHandle.AddressType = AutomationObjectSmartPointerAddressType.ASAPIHandle;
			}
			return objectHandle;
		}

		/// <summary>
		/// Runs a named service on an object. MultiPurposeFunctionInit takes the input array and
		/// yields an output count, MultiPurposeFunctionGetOneOutPara reads each output, and
		/// ServiceParametersDelete is called at the end on every path that reaches it.
		/// </summary>
		ResultCode IDataExchangeService.MultiPurposeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string serviceName, IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");
			if (inputParameters == null)
				throw new ArgumentNullException("inputParameters");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;

			// Reset at the start. It is replaced by a list on every path that returns, so callers
			// get a list, possibly empty, rather than null.
			outputParameters = null;
			AutomationParameter[] inParasArray = new AutomationParameter[inputParameters.Count];
			int i = 0;
			// foreach with a manual index copies inputs in the order of the list's enumerator. The
			// array length comes from Count.
			foreach (AutomationParameter para in inputParameters)
			{
				inParasArray[i++] = para;
			}
			int count = 0;
			// The loop below runs for whatever count Init left, which stays 0 if it is never
			// written. result keeps Init's code unless an output read fails.
			ResultCode result = DataExchangeService.ServiceInvocationDll.MultiPurposeFunctionInit(transactionWrapper, workingContextWrapper, objectHandle, serviceName, inParasArray, inParasArray.Length, unattended, ref count);
			// The list is created with capacity count. It ends up shorter when a read stops the
			// loop.
			outputParameters = new List<AutomationParameter>(count);
			for (i = 0; i < count; i++)
			{
				AutomationParameter para = new AutomationParameter();
				para.Name = new String(' ',257); //AUTOMATION_MAX_PARAMETER_NAME_LENGTH+1;
				para.Value = new String(' ',513); //AUTOMATION_MAX_PARAMETER_VALUE_LENGTH+1;
				// Reads output i by reference into pre-sized buffers: 257 characters for Name and
				// 513 for Value.
				ResultCode outResult = DataExchangeService.ServiceInvocationDll.MultiPurposeFunctionGetOneOutPara(i, ref para);
				para.Name = CppDefinitions.CutString(para.Name);
				para.Value = CppDefinitions.CutString(para.Value);
				// The first failing read replaces result and stops the loop. With a count of 3 and
				// index 1 failing, the list holds only output 0 and the method returns index 1's
				// code.
				if (outResult != ResultCode.Successful)
				{
					result = outResult;
					break;
				}
				else
					outputParameters.Add(para);
			}
			// Releases the native output parameters after the loop, whether the loop finished,
			// stopped early or never ran.
			ServiceInvocationDll.ServiceParametersDelete();
			return result;
		}

		/// <summary>
		/// Type-level variant. MultiPurposeFunctionInit2 takes the type name pair instead of a
		/// transaction, working context and handle; reading, the failure rule and cleanup follow
		/// the handle-based overload.
		/// </summary>
		ResultCode IDataExchangeService.MultiPurposeService(string typeName, string specializedTypeName, string serviceName, IList<AutomationParameter> inputParameters, out IList<AutomationParameter> outputParameters, bool unattended)
		{
			if (inputParameters == null)
				throw new ArgumentNullException("inputParameters");

			outputParameters = null;
			AutomationParameter[] inParasArray = new AutomationParameter[inputParameters.Count];
			int i = 0;
			foreach (AutomationParameter para in inputParameters)
			{
				inParasArray[i++] = para;
			}
			int count = 0;
			ResultCode result = DataExchangeService.ServiceInvocationDll.MultiPurposeFunctionInit2(typeName, specializedTypeName, serviceName, inParasArray, inParasArray.Length, unattended, ref count);
			outputParameters = new List<AutomationParameter>(count);
			for (i = 0; i < count; i++)
			{
				AutomationParameter para;
				para = new AutomationParameter();
				para.Name = new String(' ',257); //AUTOMATION_MAX_PARAMETER_NAME_LENGTH+1;
				para.Value = new String(' ',513); //AUTOMATION_MAX_PARAMETER_VALUE_LENGTH+1;
				ResultCode outResult = DataExchangeService.ServiceInvocationDll.MultiPurposeFunctionGetOneOutPara(i, ref para);
				para.Name = CppDefinitions.CutString(para.Name);
				para.Value = CppDefinitions.CutString(para.Value);
				if (outResult != ResultCode.Successful)
				{
					result = outResult;
					break;
				}
				else
					outputParameters.Add(para);
			}
			// As in the handle-based overload, cleanup runs after the loop on every path.
			ServiceInvocationDll.ServiceParametersDelete();
			return result;
		}

		/// <summary>
		/// Opens a working context on an existing root reference instead of creating one from a
		/// type. Returns null for any code but Successful; otherwise returns a new
		/// AutomationWorkingContext carrying only the native ID.
		/// </summary>
		IAutomationWorkingContext IDataExchangeService.OpenAutomationWorkingContextService(AutomationObjectReference rootObjectReference, AutomationObjectScope scope, DataExchangeModel dataExchangeModel, long filter, bool unattended, out AutomationObjectSmartPointer rootObjectHandle)
		{
			AutomationObjectReferenceWrapper rootObjectReferenceWrapper = new AutomationObjectReferenceWrapper(rootObjectReference);
			// Assigned before the call so the out parameter has a value on the null path as well.
			rootObjectHandle = new AutomationObjectSmartPointer();
			AutomationWorkingContext automationWorkingContext = new AutomationWorkingContext();
			AutomationWorkingContextWrapper workingContext;
			workingContext = new AutomationWorkingContextWrapper();
			if (ServiceInvocationDll.OpenAutomationWorkingContextService(rootObjectReferenceWrapper, scope, dataExchangeModel, filter, unattended, ref rootObjectHandle, ref workingContext) != ResultCode.Successful)
			{
				return null;
			}
			automationWorkingContext.WorkingContextID = workingContext.WorkingContextID;
			return automationWorkingContext;
		}

		/// <summary>
		/// Builds the transaction and context wrappers and passes everything on. The native code is
		/// returned unchanged.
		/// </summary>
		ResultCode IDataExchangeService.AddRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, AutomationObjectSmartPointer relatedObject, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			return DataExchangeService.ServiceInvocationDll.AddRelationService(transactionWrapper, workingContextWrapper, objectHandle, relationName, relatedObject, unattended);
		}

		/// <summary>
		/// Same wrapper building as AddRelationService, sent to the native RemoveRelationService
		/// with the same argument order.
		/// </summary>
		ResultCode IDataExchangeService.RemoveRelationService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string relationName, AutomationObjectSmartPointer relatedObject, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			return DataExchangeService.ServiceInvocationDll.RemoveRelationService(transactionWrapper, workingContextWrapper, objectHandle, relationName, relatedObject, unattended);
		}

		/// <summary>
		/// Wraps only objectReference. The model, filter, fileName and unattended go to the native
		/// SerializationService unchanged.
		/// </summary>
		ResultCode IDataExchangeService.SerializationService(AutomationObjectReference objectReference, DataExchangeModel dataExchangeModel, long filter, string fileName, bool unattended)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			return ServiceInvocationDll.SerializationService(wrapper, dataExchangeModel, filter, fileName, unattended);			
		}
		
		/// <summary>
		/// Converts each selected object into an AutomationObjectIdentifierWrapper and sends the
		/// array with its length. A null list throws before any native call.
		/// </summary>
		ResultCode IDataExchangeService.SelectiveSerializationService(AutomationObjectReference objectReference, IList<AutomationObjectIdentifier> selectedObjects, DataExchangeModel dataExchangeModel, long filter, string fileName, bool unattended)
		{
			if (selectedObjects == null)
				throw new ArgumentNullException("selectedObjects");

			AutomationObjectIdentifierWrapper[] objectsArray = new AutomationObjectIdentifierWrapper[selectedObjects.Count];
			for (int i = 0; i < selectedObjects.Count; i++)
			{
				objectsArray[i] = new AutomationObjectIdentifierWrapper(selectedObjects[i]);
			}

			return ServiceInvocationDll.SelectiveSerializationService(new AutomationObjectReferenceWrapper(objectReference), objectsArray, objectsArray.Length, dataExchangeModel, filter, fileName, unattended);
		}

		/// <summary>
		/// Sends key and value as inputs with the transaction and context IDs. The native code is
		/// returned unchanged.
		/// </summary>
		ResultCode IDataExchangeService.SetAppIdService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string key, string value, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			return DataExchangeService.ServiceInvocationDll.SetAppIdService(transactionWrapper, workingContextWrapper, objectHandle, key, value, unattended);
		}

		/// <summary>
		/// Sets one attribute by name. A null transaction is sent as ID 0, and the native code is
		/// returned unchanged.
		/// </summary>
		ResultCode IDataExchangeService.SetAttributeService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, string attributeName, string attributeValue, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;
			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			return DataExchangeService.ServiceInvocationDll.SetAttributeService(transactionWrapper, workingContextWrapper, objectHandle, attributeName, attributeValue, unattended);
		}

		/// <summary>
		/// Sends all attributes in one native call instead of one SetAttributeService call each.
		/// The foreach copy keeps the order of the list's enumerator.
		/// </summary>
		ResultCode IDataExchangeService.SetAttributesService(ITransaction transaction, IAutomationWorkingContext workingContext, AutomationObjectSmartPointer objectHandle, IList<AutomationObjectAttribute> attributes, bool unattended)
		{
			if (workingContext == null)
				throw new ArgumentNullException("workingContext");
			if (attributes == null)
				throw new ArgumentNullException("attributes");

			AutomationWorkingContextWrapper workingContextWrapper;
			AutomationTransactionWrapper transactionWrapper;
			if (transaction == null)
                transactionWrapper.TransactionID = 0;
			else
                transactionWrapper.TransactionID = transaction.TransactionID;

			workingContextWrapper.WorkingContextID = workingContext.WorkingContextID;
			AutomationObjectAttribute[] attributesArray = new AutomationObjectAttribute[attributes.Count];
			int i = 0;
			foreach (AutomationObjectAttribute attribute in attributes)
			{
				attributesArray[i++] = attribute;
			}
			return DataExchangeService.ServiceInvocationDll.SetAttributesService(transactionWrapper, workingContextWrapper, objectHandle, attributesArray, attributesArray.Length, unattended);
		}

		/// <summary>
		/// Wraps both references and returns the native code unchanged.
		/// </summary>
		ResultCode IDataExchangeService.SetCounterpartService(AutomationObjectReference objectReference, AutomationObjectReference objectReferenceCounterpart, bool unattended)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			AutomationObjectReferenceWrapper wrapperCounterpart = new AutomationObjectReferenceWrapper(objectReferenceCounterpart);
			return DataExchangeService.ServiceInvocationDll.SetCounterpartService(wrapper, wrapperCounterpart, unattended);
		}

		/// <summary>
		/// unattended comes before isRequested here, matching the native declaration's order.
		/// </summary>
		ResultCode IDataExchangeService.SetDigitalSignatureRequestedService(AutomationObjectReference objectReference, bool unattended, bool isRequested)
		{
			AutomationObjectReferenceWrapper wrapper = new AutomationObjectReferenceWrapper(objectReference);
			return DataExchangeService.ServiceInvocationDll.SetDigitalSignatureRequestedService(wrapper, unattended, isRequested);
		}

		#endregion

	}
}
