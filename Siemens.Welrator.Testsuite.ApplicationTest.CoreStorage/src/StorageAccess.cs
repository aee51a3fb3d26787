/*
 * Creates, copies, deletes, lists and updates application-test core objects, and reads their
 * execution scopes, on behalf of one storage instance id. The create, copy, delete and update
 * methods check their input and the undo description, load a command processor and a command
 * target from the working-context DLC manager of a core object, and run one command whose
 * parameters travel in a NameObjectCollection. For list inputs, the command id, the undo
 * description and the CreateCoreFolder value come from the first entry only. Lookups by id and
 * listing go through GetChildern, which switches to an ApplicationTestFolder linked below the
 * parent when the parent is not one itself. Objects that are created or listed are kept in a
 * dictionary that maps each one to an UndoRedoHandler, and Dispose disposes those handlers and
 * empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.ObjectFrame.Meta.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Notification;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data;
using Siemens.Welrator.Testsuite.Model;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage
{
    /// <summary>
    /// Storage Access class to perform all operations on core store 
    /// for testcase
    /// </summary>
    internal class StorageAccess : IStorageAccess
    {
        #region Fields 

        /// <summary>
        /// Dictionary for holding the coreobjects registered for 
        /// notifications
        /// </summary>
        private readonly Dictionary<ICoreObject, UndoRedoHandler> m_CoreObjectNotifications;

        /// <summary>
        /// Instance id of core store storage.
        /// </summary>
        private readonly string m_InstanceId;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instanceId">Instance id.</param>
        internal StorageAccess(string instanceId)
        {
            // IsNullOrEmpty rejects both null and an empty string, and both raise
            // ArgumentNullException; a whitespace-only id passes. The id is handed to every
            // UndoRedoHandler this instance creates.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            m_InstanceId = instanceId;
            // Keyed by the core object itself, so each object has at most one handler;
            // RegisterForNotifications skips keys already present, so repeated listing does not
            // stack handlers.
            m_CoreObjectNotifications = new Dictionary<ICoreObject, UndoRedoHandler>();
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Adds new testcases and folders below the given parent
        /// </summary>
        /// <param name="platformWrapper">Contains the list of core 
        /// objects</param>
        /// <param name="informationList">Information of all new objects to be added</param>        
        /// <returns>List of IStorageData, empty list otherwise.</returns>
        public List<IStorageData> AddNewObjects(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            if (platformWrapper.PlatformObject == null)
            {
                throw new ArgumentException("PlatformObject");
            }

            var objectParams = new List<ICreateParams>();
            // Only the first entry supplies the command id and the undo description; the other
            // entries contribute just their Data. An empty list passes the null check and then
            // throws ArgumentOutOfRangeException here.
            var undoDescription = informationList[0].UndoDescription;
            var commandId = informationList[0].CommandId;

            var multipleTestcaseScope = new List<List<object>>();

            // Only the create and paste commands are accepted here, and the check runs before the
            // undo description is validated or any command exists.
            if (commandId != "Testsuite.Create" && commandId != "Testsuite.Paste")
            {
                throw new ArgumentException("Invalid command passed");
            }

            // Throws ArgumentException when ResourceId, ResourceAssembly or TypeName is blank,
            // before anything is sent to the command processor, so a failure leaves the store
            // unchanged.
            ValidateUndoDescription(undoDescription);

            foreach (var information in informationList)
            {
                // GenerateParams indexes Name, Subtype, TestcaseData, ApplicationInternalInfo and
                // MetaInfo directly, so an entry missing any of them throws KeyNotFoundException.
                var objectParameter = GenerateParams(information.Data);
                objectParams.Add(objectParameter);

                // Scope is optional per entry and entries without it add nothing, so for three
                // entries where only the second has Scope, multipleTestcaseScope holds one list
                // while objectParams holds three; the two lists then do not line up by index.
                if (information.Data.ContainsKey("Scope"))
                {
                    // The cast needs the stored value to be a List<object>; any other collection
                    // type throws InvalidCastException.
                    multipleTestcaseScope.Add((List<object>)information.Data["Scope"]);
                }
            }

            var parent = (ICoreObject)platformWrapper.PlatformObject;

            var dlcManager = GetDlcManager(parent);

            // Both the processor and the target are loaded by string id from the parent's DLC
            // manager; the target is passed to CreateCommand together with the parameter bag.
            var commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

            // ObjectParams holds one create parameter set per entry in input order, and the parent
            // is the single object the command is created on. CreateCoreFolder is read from the
            // first entry only and falls back to string.Empty when that entry lacks the key.
            var command = commandProcessor.CreateCommand(commandId, new[] { parent },
                    new NameObjectCollection {
                            { "ObjectParams", objectParams },
                            { "RequiresInputValidation", false },
                            { "UndoDescription", undoDescription },
                            { "Scope", multipleTestcaseScope },
                            { "ApplicationContext", ApplicationContext.Applicationtest.ToString()},
                            {"CreateCoreFolder", informationList[0].Data.ContainsKey("CreateCoreFolder") ? informationList[0].Data["CreateCoreFolder"] : string.Empty}
                            }, commandTarget);

            // A non-Ok return code yields an empty list instead of an exception, so a failed
            // command and one that returned no objects both reach the caller as an empty list.
            var retValue = commandProcessor.Execute(command).CommandResult;
            if (retValue.ReturnCode != CommandReturnCodes.Ok)
            {
                return new List<IStorageData>();
            }

            // The command's ReturnValue is expected to be a List<ICoreObject>; any other type
            // throws InvalidCastException.
            var coreObjectList = (List<ICoreObject>)retValue.ReturnValue;

            foreach (var testcaseCoreObject in coreObjectList)
            {
                // Each returned object gets an UndoRedoHandler bound to this instance id; invalid
                // objects and objects already registered are skipped by RegisterForNotifications.
                RegisterForNotifications(testcaseCoreObject);
            }

            return ConvertUtility.ConvertCoreObjectToStorageData(coreObjectList);
        }

        /// <summary>
        /// Adds copies of the given testcase core objects below the given parent
        /// </summary>
        /// <param name="parent">Contains the CoreObject.</param>
        /// <param name="informationList">Information of all new objects to be added</param>        
        /// <returns>List of IStorageData, empty list otherwise.</returns>
        public List<IStorageData> AddNewObjectsWithCoreObject(IPlatformWrapper parent, List<TestsuiteInformation> informationList)
        {
            // Unlike AddNewObjects, PlatformObject is not null-checked here and the command id is
            // not limited to create or paste.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            var objectParams = new List<ICreateParams>();
            // As in AddNewObjects, an empty list throws ArgumentOutOfRangeException here, and
            // later entries never change the command id or undo description.
            var undoDescription = informationList[0].UndoDescription;
            var commandId = informationList[0].CommandId;

            ValidateUndoDescription(undoDescription);

            var multipleTestcaseScope = new List<List<object>>();

            foreach (var information in informationList)
            {
                // Every entry must carry CoreObjectData as an ICoreObject and a Name; the source
                // object's subtype and expando attributes are copied into new create parameters
                // under that name.
                var testcaseCoreObject = (ICoreObject)information.Data["CoreObjectData"];

                var objectParameter = GenerateParamFromCoreObjects(testcaseCoreObject, information.Data["Name"].ToString());
                objectParams.Add(objectParameter);

                // A scope list is appended only for entries whose required PasteScopeAllowed flag
                // is true.
                SetScopeDataIfRequired(information, testcaseCoreObject, multipleTestcaseScope);
            }

            var parentCoreObject = (ICoreObject)parent.PlatformObject;

            var dlcManager = GetDlcManager(parentCoreObject);

            var commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

            var command = commandProcessor.CreateCommand(commandId,
                    new[] { parentCoreObject },
                    new NameObjectCollection {
                            { "ObjectParams", objectParams },
                            { "RequiresInputValidation", false },
                            { "UndoDescription", undoDescription },
                            { "ApplicationContext", ApplicationContext.Applicationtest.ToString() },
                            { "Scope", multipleTestcaseScope },
                            {"CreateCoreFolder", informationList[0].Data.ContainsKey("CreateCoreFolder") ? informationList[0].Data["CreateCoreFolder"] : string.Empty}
                            }, commandTarget);

            // Failure handling matches AddNewObjects: a non-Ok return code gives an empty list and
            // registers nothing.
            var retValue = commandProcessor.Execute(command).CommandResult;
            if (retValue.ReturnCode != CommandReturnCodes.Ok)
            {
                return new List<IStorageData>();
            }

            var coreObjectList = (List<ICoreObject>)retValue.ReturnValue;

            foreach (var testcaseCoreObject in coreObjectList)
            {
                RegisterForNotifications(testcaseCoreObject);
            }

            return ConvertUtility.ConvertCoreObjectToStorageData(coreObjectList);
        }

        /// <summary>
        /// Deletes the core object represented by platform wrapper and the 
        /// child core objects.
        /// </summary>
        /// <param name="platformWrapper">Contains the list of core objects
        /// </param>
        /// <param name="informationList">Information of all new objects to be deleted</param>  
        /// <returns>true if successful, false otherwise</returns> 
        public bool Delete(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            if (platformWrapper.PlatformObject == null)
            {
                throw new ArgumentException("PlatformObject");
            }

            // Command id and undo description come from the first entry; an empty list throws
            // ArgumentOutOfRangeException here.
            var undoDescription = informationList[0].UndoDescription;
            var commandId = informationList[0].CommandId;

            ValidateUndoDescription(undoDescription);

            // The wrapped object is the parent: its DLC manager runs the command, while the
            // objects to delete are looked up among its children.
            var coreObj = (ICoreObject)platformWrapper.PlatformObject;

            var dlcManager = GetDlcManager(coreObj);

            var commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

            var coreObjects = new List<ICoreObject>();

            foreach (var information in informationList)
            {
                // GetCoreObject searches the parent's aggregated elements, or those of its
                // ApplicationTestFolder, by id string; an id with no match yields null, which is
                // added to the list as it is.
                var testcaseCoreObject = GetCoreObject(information.Id, platformWrapper);
                coreObjects.Add((ICoreObject)testcaseCoreObject);
            }

            // All objects go into one command with one undo description, and only the first
            // entry's command id is used for all of them.
            var command = commandProcessor.CreateCommand(commandId, coreObjects, new NameObjectCollection{
                            {"RequiresInputValidation", false},
                            {"UndoDescription", undoDescription}
                            }, commandTarget);

            var retValue = commandProcessor.Execute(command).CommandResult;

            // Only the return code is reported; handlers of deleted objects stay in
            // m_CoreObjectNotifications until Dispose.
            return retValue.ReturnCode == CommandReturnCodes.Ok;
        }

        /// <summary>
        /// Gets the list of all testcases and folders for given parent Id
        /// </summary>
        /// <param name="parentWrapper">Parent Wrapper.</param>
        /// <returns>List of IStorageData.</returns>
        public List<IStorageData> Get(IPlatformWrapper parentWrapper)
        {
            if (parentWrapper == null)
            {
                throw new ArgumentNullException("parentWrapper");
            }

            // A null PlatformObject is reported with the parameter name parentWrapper, the same as
            // a null wrapper.
            if (parentWrapper.PlatformObject == null)
            {
                throw new ArgumentNullException("parentWrapper");
            }

            // ToArray takes a snapshot of the linked collection, which is then used both for
            // registration and for conversion.
            var aggregatedCoreObjects = GetChildern(parentWrapper).ToArray();

            foreach (var testcaseCoreObject in aggregatedCoreObjects)
            {
                // Every listed child is registered on each call; children already in the
                // dictionary or no longer valid are skipped.
                RegisterForNotifications(testcaseCoreObject);
            }

            return ConvertUtility.ConvertCoreObjectToStorageData(new List<ICoreObject>(aggregatedCoreObjects));
        }

        /// <summary>
        /// Updates the target core object.
        /// </summary>
        /// <param name="id">Id of TestcaseStorageData.</param>
        /// <param name="information">Information of object to be updated</param>
        /// <param name="platformWrapper">CoreObject wrapper.</param>
        /// <returns>returns true if successful, false otherwise</returns>
        public bool Update(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }

            if (information == null)
            {
                throw new ArgumentNullException("information");
            }

            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            // Validation runs before GetTestsuiteExpandoAttributes because that call changes
            // information.Data; a bad undo description therefore leaves the caller's Data as it
            // was.
            ValidateUndoDescription(information.UndoDescription);

            // Moves TestcaseData, ApplicationInternalInfo and MetaInfo out of Data into the
            // expando-attributes list stored in Data. For example Data {Name, MetaInfo = "m"}
            // becomes {Name, ITestsuiteExpandoAttributes = [MetaInfo = "m"]}, and the change is
            // visible to the caller.
            GetTestsuiteExpandoAttributes(information);

            // The target is searched among the wrapped parent's children; an id with no match
            // yields null.
            var coreObj = (ICoreObject)GetCoreObject(id, platformWrapper);

            var dlcManager = GetDlcManager(coreObj);

            var commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

            // UpdateInformation carries the whole information object, including the reshaped Data
            // built by GetTestsuiteExpandoAttributes.
            var namedObjectCollection = new NameObjectCollection {
                {"RequiresInputValidation", false},
                {"UpdateInformation", information},
                {"UndoDescription", information.UndoDescription}
                };
            // The command id comes straight from information and is not checked against a fixed
            // set.
            var command = commandProcessor.CreateCommand(information.CommandId, new[] { coreObj }, namedObjectCollection, commandTarget);

            var retValue = commandProcessor.Execute(command).CommandResult;

            return retValue.ReturnCode == CommandReturnCodes.Ok;
        }

        /// <summary>
        /// Updates the target core object.
        /// </summary>
        /// <param name="id">Id of TestcaseStorageData.</param>
        /// <param name="information">Information of object to be updated</param>
        /// <param name="platformWrapper">CoreObject wrapper.</param>
        /// <returns>storagedata object on success, null otherwise.</returns>
        public IStorageData UpdateWithCoreObject(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }

            if (information == null)
            {
                throw new ArgumentNullException("information");
            }

            // Data must contain at least one entry, and it must contain CoreObjectData, which is
            // read below.
            if (information.Data.Count == 0)
            {
                throw new ArgumentException("Input parameter information Data is empty");
            }

            var attributeObjects = new List<TestsuiteExpandoInformation>();
            var testCaseDataAttribute = new TestsuiteExpandoInformation();
            var metaInfoAttribute = new TestsuiteExpandoInformation();

            ValidateUndoDescription(information.UndoDescription);

            // The id is not checked here; GetCoreObject throws ArgumentNullException for a null,
            // empty or whitespace id.
            var targetCoreObject = (ICoreObject)GetCoreObject(id, platformWrapper);

            var testcaseCoreObject = (ICoreObject)information.Data["CoreObjectData"];
            // The source object and its expando attributes are read before Data is cleared, since
            // the only reference to the source lives in Data.
            var testsuiteExpandoAttributes = (IGenericAttributeSet)testcaseCoreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));

            // Clearing discards every caller-supplied entry, CoreObjectData included; Data
            // afterwards holds only Scope, Name and the expando list built below.
            information.Data.Clear();
            // Scope is set from a wrapper created over a new empty list.
            ISplWrapper splWrapper = new SplWrapper(new List<object>());

            information.Data["Scope"] = splWrapper.SplObjects;
            // The target receives the name of the source object, not a name chosen by the caller.
            information.Data["Name"] = testcaseCoreObject.GetName();

            // Only TestcaseData and MetaInfo are copied from the source; ApplicationInternalInfo
            // is not, while GenerateParamFromCoreObjects copies all three.
            testCaseDataAttribute.PropertyName = "TestcaseData";
            testCaseDataAttribute.PropertyValue = testsuiteExpandoAttributes.GetAttribute("TestcaseData");
            attributeObjects.Add(testCaseDataAttribute);

            metaInfoAttribute.PropertyName = "MetaInfo";
            metaInfoAttribute.PropertyValue = testsuiteExpandoAttributes.GetAttribute("MetaInfo");
            attributeObjects.Add(metaInfoAttribute);

            // The key matches the attribute-set name used by GetTestsuiteExpandoAttributes and by
            // the create initializers.
            information.Data.Add("Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes", attributeObjects);

            var dlcManager = GetDlcManager(targetCoreObject);


            var commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

            // Unlike Update, this parameter bag has no RequiresInputValidation entry.
            var command = commandProcessor.CreateCommand(information.CommandId, new[] { targetCoreObject },
                new NameObjectCollection{
                    { "UpdateInformation", information},
                    {"UndoDescription", information.UndoDescription}
                    },
                    commandTarget);

            // On a non-Ok return code the method returns null; on success it converts the target
            // object.
            var retValue = commandProcessor.Execute(command).CommandResult;

            // The converted object is the updated target.
            return retValue.ReturnCode == CommandReturnCodes.Ok ? ConvertUtility.ConvertCoreObjectToStorageData(targetCoreObject) : null;
        }

        /// <summary>
        /// Returns the list of scope data for a testcase
        /// </summary>
        /// <param name="information">Information of testcase whose scope data has to be fetched
        /// </param>
        /// <param name="platformObject">Parent object</param>        
        /// <returns>List of scope store objects in successful</returns>
        public List<IBaseScopeStorageData> GenerateScopeStorageData(TestsuiteInformation information, IPlatformWrapper platformObject)
        {
            // platformObject is not checked here; GetCoreObject throws ArgumentNullException when
            // it is null.
            if (information == null)
            {
                throw new ArgumentNullException("information");
            }

            var coreObject = (ICoreObject)GetCoreObject(information.Id, platformObject);

            // Reads the scopes linked to the testcase through the execution scope relation.
            var executionScopes = coreObject.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation);

            var scopeStorageObjectList = new List<IBaseScopeStorageData>();

            // The result is never empty: a testcase with two scopes gives two entries, and one
            // with none, or a null link collection, gives a single placeholder entry.
            if (executionScopes != null && executionScopes.Count > 0)
            {
                foreach (ICoreObject scope in executionScopes)
                {
                    // Each entry holds the scope id, the scope name, the scope object and the
                    // owning testcase's id.
                    var scopeStorageData = new ScopeStorageData(
                        scope.Id.ToString(),
                        scope.GetName(),
                        scope,
                        coreObject.Id.ToString()
                    );
                    scopeStorageObjectList.Add(scopeStorageData);
                }
            }
            else
            {
                // The placeholder has empty strings for every id and name and a null scope object.
                var scopeStorageData = new ScopeStorageData(string.Empty, string.Empty, null, string.Empty);
                scopeStorageObjectList.Add(scopeStorageData);
            }

            return scopeStorageObjectList;
        }
        #endregion Public methods
        #region Private methods

        /// <summary>
        /// Returns the child core object with the given id
        /// </summary>
        /// <param name="objectid">Id of the core object</param>
        /// <param name="platformWrapper">Wrapped object of parent</param>
        /// <returns>Matching core object, null otherwise</returns>
        private object GetCoreObject(string objectid, IPlatformWrapper platformWrapper)
        {
            // The null-conditional Trim turns null into null, so null, empty and whitespace ids
            // all end in ArgumentNullException.
            if (string.IsNullOrEmpty(objectid?.Trim()))
            {
                throw new ArgumentNullException("objectid");
            }

            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }

            // Ids are compared as strings with ordinal, case-sensitive equality; the first match
            // wins and no match returns null.
            return GetChildern(platformWrapper).ToArray().FirstOrDefault(coreObject => coreObject.Id.ToString() == objectid);
        }

        /// <summary>
        /// Get the dlcmanager from the core object
        /// </summary>
        /// <param name="coreObject">ICoreObject to get corresponding dlcManager</param>
        /// <returns>returns the dlcmanager</returns>
        private IDlcManager GetDlcManager(ICoreObject coreObject)
        {
            // Every command in this class is built through the DLC manager of the working context
            // that the object's IWorkingContextProvider service exposes.
            return coreObject.GetService<IWorkingContextProvider>().WorkingContext.DlcManager;
        }

        /// <summary>
        /// Method to register core objects for notification
        /// </summary>
        /// <param name="testcaseCoreObject">Core Object of type testcase
        /// </param>
        private void RegisterForNotifications(ICoreObject testcaseCoreObject)
        {
            // The IsValid test skips objects that are no longer valid, and the ContainsKey test
            // prevents the ArgumentException that Dictionary.Add raises for a key already present.
            if (testcaseCoreObject.IsValid &&
                !m_CoreObjectNotifications.ContainsKey(testcaseCoreObject))
            {
                m_CoreObjectNotifications.Add(testcaseCoreObject, new UndoRedoHandler(m_InstanceId, testcaseCoreObject));
            }
        }

        /// <summary>
        /// This message removes the object from notification list 
        /// </summary>
        /// <param name="testcaseCoreObject">Core Object to be removed</param>
        private void UnregisterForNotifications(ICoreObject testcaseCoreObject)
        {
            // Only disposes the handler and leaves the entry in place; Dispose clears the
            // dictionary after its loop, because removing keys while enumerating them would throw
            // InvalidOperationException.
            if (m_CoreObjectNotifications.ContainsKey(testcaseCoreObject))
            {
                m_CoreObjectNotifications[testcaseCoreObject].Dispose();
            }
        }

        /// <summary>
        /// Generate object parameters for testcase core object
        /// </summary>
        /// <param name="attributeObjects">Attributes required to create testcase core object
        /// </param>
        /// <returns>CreateParams corresponding for the testcase</returns>
        private ICreateParams GenerateParams(Dictionary<string, object> attributeObjects)
        {
            // Builds create parameters whose Initializer maps two attribute-set names to their
            // initial values: Name and Subtype for the core attributes, and TestcaseData,
            // ApplicationInternalInfo and MetaInfo for the expando attributes.
            return new CreateParams
            {
                Initializer = new Dictionary<string, IDictionary<string, object>>
       {
              {
               "Siemens.Automation.ObjectFrame.ICoreAttributes", new Dictionary<string, object>
            {
                {"Name", attributeObjects["Name"]},
                {"Subtype", attributeObjects["Subtype"]}
                }
                },

              {
                "Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes", new Dictionary<string, object>
                {
                    {"TestcaseData", attributeObjects["TestcaseData"]},
                    {"ApplicationInternalInfo", attributeObjects["ApplicationInternalInfo"]},
                    {"MetaInfo", attributeObjects["MetaInfo"]}
                }
              }
             }
            };
        }

        /// <summary>
        /// Returns the aggregated object for a wrapped object
        /// </summary>
        /// <param name="parentWrapper">Wrapped object of parent</param>
        /// <returns>returns aggregated core object of parentwrapper</returns>
        private ICoreObjectCollection GetChildern(IPlatformWrapper parentWrapper)
        {
            // The as-cast gives null for any object that is not an ICoreObject, which is rejected
            // just below.
            var parent = parentWrapper.PlatformObject as ICoreObject;

            if (parent == null)
            {
                throw new ArgumentException("Wrapped object is not a core-object");
            }

            // When the parent is not itself an ApplicationTestFolder, compared without regard to
            // case, the first such folder among its Folders links replaces it. For a parent with
            // folders [Misc, ApplicationTestFolder], the second folder's elements are returned;
            // with no such folder the parent's own elements are returned.
            if (!parent.GetAttributeSet<ICoreAttributes>().Subtype.Equals("ApplicationTestFolder", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (ICoreObject subCoreObject in parent.GetLinkedObjects(ProjectData.Folders))
                {
                    // Null links are skipped, and the break keeps the first match.
                    if (subCoreObject != null && subCoreObject.GetAttributeSet<ICoreAttributes>().Subtype.Equals("ApplicationTestFolder", StringComparison.InvariantCultureIgnoreCase))
                    {
                        parent = subCoreObject;
                        break;
                    }
                }
            }

            if (parent == null)
            {
                throw new ArgumentException("Wrapped object is not a core-object");
            }

            // Returns the parent's AggregatedElements links, with the IncludeAggregation flag
            // passed to GetLinkedObjects.
            return parent.GetLinkedObjects(
                "AggregatedElements",
                GetLinkedObjectsFlags.IncludeAggregation
            );
        }

        /// <summary>
        /// Method to get testsuite expando attributes
        /// </summary>
        /// <param name="information">Testsuite Information to be parsed</param>
        private void GetTestsuiteExpandoAttributes(TestsuiteInformation information)
        {
            // The list is created when absent; when the key is already present, its value must be
            // a List<TestsuiteExpandoInformation> or the cast below throws.
            if (!information.Data.ContainsKey("Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes"))
            {
                information.Data.Add("Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes", new List<TestsuiteExpandoInformation>());
            }
            var expandoInformationList = (List<TestsuiteExpandoInformation>)information.Data["Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes"];

            if (information.Data.ContainsKey("TestcaseData"))
            {
                // The value must be a string or the cast throws InvalidCastException. The flat key
                // is removed after copying, so calling this method twice on the same information
                // does not add the value twice.
                expandoInformationList.Add(new TestsuiteExpandoInformation { PropertyName = "TestcaseData", PropertyValue = (string)information.Data["TestcaseData"] });
                information.Data.Remove("TestcaseData");
            }

            if (information.Data.ContainsKey("ApplicationInternalInfo"))
            {
                expandoInformationList.Add(new TestsuiteExpandoInformation { PropertyName = "ApplicationInternalInfo", PropertyValue = (string)information.Data["ApplicationInternalInfo"] });
                information.Data.Remove("ApplicationInternalInfo");
            }

            if (information.Data.ContainsKey("MetaInfo"))
            {
                expandoInformationList.Add(new TestsuiteExpandoInformation { PropertyName = "MetaInfo", PropertyValue = (string)information.Data["MetaInfo"] });
                information.Data.Remove("MetaInfo");
            }
        }

        /// <summary>
        /// Method to generate the param for the Testcases based on the coreobject and name
        /// </summary>
        /// <param name="coreObject">Corresponding core object of the testcases
        /// </param>
        /// <param name="name">Name for the testcase
        /// </param>
        /// <returns>ICreateParams for the corresponding testcase</returns>
        private ICreateParams GenerateParamFromCoreObjects(ICoreObject coreObject, string name)
        {
            // The subtype and the three expando values are read from the source object; expando
            // values are fetched by attribute name through the generic attribute set.
            var testCoreAttributes = coreObject.GetAttributeSet<ICoreAttributes>();
            var testsuiteExpandoAttributes = (IGenericAttributeSet)coreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));

            return new CreateParams
            {
                Initializer = new Dictionary<string, IDictionary<string, object>>
       {
              {
               "Siemens.Automation.ObjectFrame.ICoreAttributes", new Dictionary<string, object>
            {
                {"Name", name},
                {"Subtype", testCoreAttributes.Subtype}
                }
                },

              {
                "Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes", new Dictionary<string, object>
                {
                    {"TestcaseData", testsuiteExpandoAttributes.GetAttribute("TestcaseData")},  
                    {"ApplicationInternalInfo", testsuiteExpandoAttributes.GetAttribute("ApplicationInternalInfo")},  
                    {"MetaInfo", testsuiteExpandoAttributes.GetAttribute("MetaInfo")}  
                }
              }
             }
            };
        }

        /// <summary>
        /// Validates the parametes of undo description
        /// </summary>
        /// <param name="undoDescription">Object representing the object contains undo , redo and group properties</param>  
        private static void ValidateUndoDescription(UndoDescription undoDescription)
        {
            // The checks run in order and the first blank field throws; null, empty and
            // whitespace-only values are all treated as blank.
            if (string.IsNullOrEmpty(undoDescription.ResourceId?.Trim()))
            {
                throw new ArgumentException("ResourceId is NULL");
            }

            if (string.IsNullOrEmpty(undoDescription.ResourceAssembly?.Trim()))
            {
                throw new ArgumentException("ResourceAssembly is NULL");
            }

            if (string.IsNullOrEmpty(undoDescription.TypeName?.Trim()))
            {
                throw new ArgumentException("TypeName is NULL");
            }
        }

        /// <summary>
        /// This method sets the scope data for only testcases and if required
        /// </summary>
        /// <param name="information">TestsuiteInformation corresponding to the testcase
        /// </param>
        /// <param name="coreObject">ICoreObject to fetch relation data</param>  
        /// <param name="multipleTestcaseScope">Sets the main executed tests
        /// </param>
        private static void SetScopeDataIfRequired(
            TestsuiteInformation information,
            ICoreObject coreObject,
            ICollection<List<object>> multipleTestcaseScope)
        {
            // PasteScopeAllowed is required in every entry; a missing key throws
            // KeyNotFoundException and a non-bool value throws InvalidCastException.
            var isPasteScopeAllowed = (bool)information.Data["PasteScopeAllowed"];

            if (!isPasteScopeAllowed)
            {
                return;
            }

            var scopeObjectList = coreObject.GetLinkedObjects(
                TestsuiteData.ExecutionScopeRelation).Cast<object>().ToList();

            // Each allowed entry appends exactly one list; with no linked scopes that list is
            // empty.
            if (scopeObjectList.Any())
            {
                multipleTestcaseScope.Add(scopeObjectList);
            }
            else
            {
                multipleTestcaseScope.Add(new List<object>());
            }
        }
        #endregion Private methods

        #region IDisposable implementation

        /// <summary>
        /// Release objects.
        /// </summary>
        internal void Dispose()
        {
            // Enumeration is safe only because UnregisterForNotifications disposes handlers
            // without removing keys from the dictionary.
            foreach (var coreObject in m_CoreObjectNotifications.Keys)
            {
                UnregisterForNotifications(coreObject);
            }

            // After clearing, the instance can register objects again on later calls.
            m_CoreObjectNotifications.Clear();
        }
        #endregion IDisposable implementation
    }
}
