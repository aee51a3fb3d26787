/* Stand-in for the native libraries of the data-exchange core (ServiceInvocation.dll, DataExchangeFramework.dll,
   DifferenceViewer.dll). Built once per library (LIBRARY names it); each export passes its call on, arguments
   untouched, to the method of the same name in CLIMediator.dll beside it, which does the core's work in managed
   code (the real core reaches the managed side through CLIMediator.dll too). Built with gcc for Mono. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>

/* Asks CLIMediator.Exports.Get(LIBRARY, name) for the entry point, through Mono's embedding functions. */
static void *resolve(const char *name)
{
    static void *method;
    void *(*domain_get)(void) = dlsym(RTLD_DEFAULT, "mono_domain_get");
    void *(*assembly_open)(void *, const char *) = dlsym(RTLD_DEFAULT, "mono_domain_assembly_open");
    void *(*get_image)(void *) = dlsym(RTLD_DEFAULT, "mono_assembly_get_image");
    void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    void *(*get_method)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    void *(*string_new)(void *, const char *) = dlsym(RTLD_DEFAULT, "mono_string_new");
    void *(*invoke)(void *, void *, void **, void **) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    void *(*unbox)(void *) = dlsym(RTLD_DEFAULT, "mono_object_unbox");
    void *domain = domain_get();
    if (!method)
    {
        Dl_info info;
        char path[4096];
        dladdr((void *)resolve, &info);
        strncpy(path, info.dli_fname, sizeof path - 32);
        path[sizeof path - 32] = 0;
        char *slash = strrchr(path, '/');
        strcpy(slash ? slash + 1 : path, "CLIMediator.dll");
        void *image = get_image(assembly_open(domain, path));
        method = get_method(class_from_name(image, "CLIMediator", "Exports"), "Get", 2);
    }
    void *args[2] = { string_new(domain, LIBRARY), string_new(domain, name) };
    void *exception = NULL;
    void *result = invoke(method, NULL, args, &exception);
    return exception ? NULL : *(void **)unbox(result);
}

/* The arguments of the caller (registers and up to 2 KB of stack: reference structs are passed by value) go on
   unchanged; the callee has the same signature. */
#define EXPORT(name) void name(void) { static void *target; if (!target) target = resolve(#name); \
    __builtin_return(__builtin_apply((void (*)())target, __builtin_apply_args(), 2048)); }

#if defined(SERVICEINVOCATION)
EXPORT(AIRegister) EXPORT(AIUnregister) EXPORT(Begin) EXPORT(Commit) EXPORT(Abort) EXPORT(Checkpoint)
EXPORT(SerializationService) EXPORT(SelectiveSerializationService) EXPORT(ImportService) EXPORT(SelectiveImportService)
EXPORT(MergeService) EXPORT(TemplateUpdateService) EXPORT(ComparisonService) EXPORT(GetObjectReferenceFromXMLFileService)
EXPORT(InitSelectedObjectsFromXMLFile) EXPORT(GetSelectedObjectFromXMLFile) EXPORT(RemoveSelectedObjectsFromXMLFile)
EXPORT(OpenAutomationWorkingContextService) EXPORT(GetObjectReference) EXPORT(CloseWorkingContext)
EXPORT(GetWorkingContextRootObject) EXPORT(UpdateWorkingContext) EXPORT(EnforceDataVersionCheck) EXPORT(LogMessage)
EXPORT(CreateObjectService) EXPORT(DeleteObjectService1) EXPORT(DeleteObjectService2) EXPORT(LookUpObjectService)
EXPORT(GetTypeNameService) EXPORT(GetSpecializedTypeNameService) EXPORT(GetParentServiceFromHandle)
EXPORT(GetAttributeService) EXPORT(SetAttributeService) EXPORT(SetAttributesService)
EXPORT(InitAttributeObjects) EXPORT(GetAttribute) EXPORT(RemoveAttributeObjects)
EXPORT(InitChildObjects) EXPORT(GetChildObject) EXPORT(RemoveChildObjects)
EXPORT(InitRelations) EXPORT(GetRelation) EXPORT(RemoveRelations) EXPORT(AddRelationService) EXPORT(RemoveRelationService)
EXPORT(InitRelationObjects) EXPORT(GetRelationObject) EXPORT(RemoveRelationObjects)
#elif defined(DATAEXCHANGEFRAMEWORK)
EXPORT(AddressTypeFromString) EXPORT(GetDataExchangeModel) EXPORT(GetObjectScope) EXPORT(GetUnattendedMode)
EXPORT(GetDeletionAtTargetSettings) EXPORT(GetContextObjects) EXPORT(SetContextObjects)
EXPORT(InitSelectedObjects) EXPORT(GetSelectedObject) EXPORT(RemoveSelectedObjects)
EXPORT(AppendWorkingContextObject) EXPORT(AppendWorkingContextObjects) EXPORT(DeleteWorkingContextObject)
EXPORT(GetParentObject) EXPORT(GetCounterpartObject) EXPORT(GetCurrentSystemTransaction) EXPORT(GetSystemTransactionMode)
EXPORT(GetCurrentTransaction) EXPORT(SetCurrentTransaction)
EXPORT(PersistentObjectAddress2ObjectHandle) EXPORT(ObjectHandle2PersistentObjectAddress) EXPORT(ParentGet)
EXPORT(ObjectNameGet) EXPORT(GeneratedObjectNameGet) EXPORT(IdentifierGet) EXPORT(TypeNameGet) EXPORT(SpecializedTypeNameGet)
EXPORT(IdentificationCriterionGet) EXPORT(AttributeGet) EXPORT(InitAttributesGet) EXPORT(OneAttributeGet) EXPORT(AttributesDelete)
EXPORT(InitAttributesGet2) EXPORT(OneAttributeGet2) EXPORT(AttributesDelete2) EXPORT(RelationGet)
EXPORT(InitRelationsGet) EXPORT(OneRelationGet) EXPORT(RelationsDelete)
#elif defined(DIFFERENCEVIEWER)
EXPORT(LoadObjects) EXPORT(ReloadObjects) EXPORT(ExpandTreeNodeInit) EXPORT(ExpandTreeNodeGetOne) EXPORT(ExpandTreeNodeDelete)
EXPORT(ReadAttributesInit) EXPORT(ReadAttributesGetOne) EXPORT(ReadAttributesDelete) EXPORT(GetFirstDifference)
EXPORT(GetLastDifference) EXPORT(GetNextDifference) EXPORT(GetPreviousDifference) EXPORT(Export) EXPORT(Goto)
EXPORT(GotoCheck) EXPORT(Import) EXPORT(ImportCheck)
#endif
