/*
 * Turns create, paste, delete and update requests for system test suites into commands that the
 * target core object's working context loads and executes, and lists the children of a system test
 * folder. The create paths build one set of create parameters per entry, from either a flat
 * attribute dictionary or an existing core object. They check the undo description taken from the
 * first entry, run one command on the parent, then register the returned objects for undo/redo
 * notifications and convert them to storage data. Listing registers its children the same way. The
 * handler dictionary is shared by every registering method and is released by Dispose.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.Testsuite.Model;
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.SystemTest.CoreStorage.Notification;
using System.Linq;
using Siemens.Automation.DomainModel;

namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage
{
    /// <summary>
    /// System test storage(generator) access.
    /// </summary>
    internal partial class SystemTestStorageAccess : IStorageAccess
    {
        /// <summary>
        /// Holds one UndoRedoHandler per registered core object. RegisterForNotifications adds an
        /// entry only for a valid object not already present, so listing the same children twice
        /// creates no second handler. Dispose disposes each handler and then empties the
        /// dictionary.
        /// </summary>
        private readonly Dictionary<ICoreObject, UndoRedoHandler> m_CoreObjectNotifications;
        /// <summary>
        /// Converter shared by AddNewObjects and Get to turn created or listed core objects into
        /// storage data.
        /// </summary>
        private readonly ConvertUtility m_ConvertUtility;
        /// <summary>
        /// Handed to each UndoRedoHandler this instance creates.
        /// </summary>
        private readonly string m_InstanceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTestStorageAccess" /> class.
        /// </summary>
        internal SystemTestStorageAccess(string instanceId)
        {
            // An empty id is rejected like a null one, and both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException(nameof(instanceId));
            }

            m_InstanceId = instanceId;
            m_CoreObjectNotifications = new Dictionary<ICoreObject, UndoRedoHandler>();
            m_ConvertUtility = new ConvertUtility();
        }

        /// <summary>
        /// Adds the new objects.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="informationList">The information list.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">parent</exception>
        /// <exception cref="System.ArgumentException">PlatformObject</exception>
        public List<IStorageData> AddNewObjects(IPlatformWrapper parent, List<TestsuiteInformation> informationList)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (parent.PlatformObject == null)
            {
                throw new ArgumentException(nameof(parent.PlatformObject));
            }

            var objectParams = new List<ICreateParams>();
            // The undo description and command id are read only from the first entry and apply to
            // the whole batch. An empty list passes the null checks but throws
            // ArgumentOutOfRangeException at this index.
            UndoDescription undoDescription = informationList[0].UndoDescription;
            var commandId = informationList[0].CommandId;
            // Only the create and paste command ids are accepted here. Any other id fails before
            // parameters are built or any command is created.
            if (commandId != "Testsuite.Create" && commandId != "Testsuite.Paste")
            {
                throw new ArgumentException("Invalid command passed");
            }

            // Whitespace-only resource id, assembly or type name fails here, before anything is
            // sent to the command processor.
            ValidateUndoDescription(undoDescription);
            // Builds one create parameter per entry, in list order. GenerateParams throws
            // KeyNotFoundException if an entry's Data lacks any of its six required keys, so the
            // batch fails before the command runs.
            foreach (TestsuiteInformation testsuiteInformation in informationList)
            {
                var objectParam = GenerateParams(testsuiteInformation.Data);
                objectParams.Add(objectParam);
            }

            // The platform object must be an ICoreObject; any other type throws
            // InvalidCastException here.
            var parentCoreObject = (ICoreObject)parent.PlatformObject;
            // The processor and target are both loaded from the parent's working context, so the
            // command runs in the context the parent belongs to.
            var commandsAreaComponenet = GetDlcManager(parentCoreObject);
            var commandProcessor = (ICommandProcessor)commandsAreaComponenet.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)commandsAreaComponenet.Load("Common.CoreObject.Operation");
            // The parent is the command's only target, and ObjectParams carries the children to
            // create. CreateCoreFolder comes from the first entry only and falls back to an empty
            // string when that key is absent. The application context is SystemTest.
            var createCommand = commandProcessor.CreateCommand(
                commandId,
                new ICoreObject[] { parentCoreObject },
                new NameObjectCollection
                {
                    { "ObjectParams", objectParams },
                    { "RequiresInputValidation", false },
                    { "UndoDescription", undoDescription },
                    { "ApplicationContext", ApplicationContext.SystemTest.ToString() },
                    { "CreateCoreFolder", informationList[0].Data.ContainsKey("CreateCoreFolder") ? informationList[0].Data["CreateCoreFolder"] : string.Empty }
                },
                commandTarget);

            // Any return code other than Success gives an empty list rather than an exception, and
            // nothing is registered in that case.
            var processorResponse = commandProcessor.Execute(createCommand).CommandResult;
            if (processorResponse.ReturnCode != CommandReturnCodes.Success)
            {
                return new List<IStorageData>();
            }

            // The return value is cast to List<ICoreObject>, and each created object gets its
            // handler before being converted.
            var coreObjects = (List<ICoreObject>)processorResponse.ReturnValue;
            foreach (var coreObject in coreObjects)
            {
                RegisterForNotifications(coreObject);
            }

            return m_ConvertUtility.ConvertCoreObjectToStorageData(coreObjects);
        }

        /// <summary>
        /// Generates the param from core objects.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private ICreateParams GenerateParamFromCoreObjects(ICoreObject coreObject, string name)
        {
            // Builds a create parameter in the same initializer shape as GenerateParams. The name
            // comes from the argument, while the subtype and the four expando values are read from
            // the source object. For example, copying an object whose subtype is S under the name
            // N gives Name N, Subtype S and the source's four expando values unchanged. The
            // expando attribute set is cast to IGenericAttributeSet, so a source without a
            // compatible set throws.
            var attributeSet = coreObject.GetAttributeSet<ICoreAttributes>();
            var expandoAttributes = (IGenericAttributeSet)coreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
            var createParam = new CreateParams
            {
                Initializer = new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        typeof(ICoreAttributes).ToString(),
                        new Dictionary<string, object>
                        {
                            { "Name", name },
                            { "Subtype", attributeSet.Subtype }
                        }
                    },
                    {
                        typeof(ITestsuiteExpandoAttributes).ToString(),
                        new Dictionary<string, object>
                        {
                            { "TestcaseData", expandoAttributes.GetAttribute("TestcaseData") },
                            { "ApplicationInternalInfo", expandoAttributes.GetAttribute("ApplicationInternalInfo") },
                            { "MetaInfo", expandoAttributes.GetAttribute("MetaInfo") },
                            { "ExecutionInfo", expandoAttributes.GetAttribute("ExecutionInfo") }
                        }
                    }
                }
            };

            return createParam;
        }

        /// <summary>
        /// Adds new objects using core object instead of json
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="informationList">The information list.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// parent
        /// or
        /// informationList
        /// </exception>
        public List<IStorageData> AddNewObjectsWithCoreObject(IPlatformWrapper parent, List<TestsuiteInformation> informationList)
        {
            // A local converter is used here instead of the shared field.
            var converterUtility = new ConvertUtility();
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // As in AddNewObjects, the undo description and command id come from the first entry,
            // and an empty list throws at this index. Unlike that method, the command id is not
            // restricted and the parent's platform object is not checked for null.
            var objectParams = new List<ICreateParams>();
            var undoDescription = informationList[0].UndoDescription;
            var commandId = informationList[0].CommandId;
            ValidateUndoDescription(undoDescription);
            foreach (var testsuiteInformation in informationList)
            {
                // Each entry must carry its source object under CoreObjectData and a Name under
                // Name. A missing key throws KeyNotFoundException, and a null Name throws
                // NullReferenceException from ToString.
                var objectParam = GenerateParamFromCoreObjects(
                    (ICoreObject)testsuiteInformation.Data["CoreObjectData"],
                    testsuiteInformation.Data["Name"].ToString());
                objectParams.Add(objectParam);
            }

            var parentCoreObject = (ICoreObject)parent.PlatformObject;
            var commandsAreaComponenet = GetDlcManager(parentCoreObject);
            var commandProcessor = (ICommandProcessor)commandsAreaComponenet.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)commandsAreaComponenet.Load("Common.CoreObject.Operation");
            // Same command shape as AddNewObjects, except that the application context is
            // VCAutoTests.
            var createCommand = commandProcessor.CreateCommand(
                commandId,
                new[] { parentCoreObject },
                new NameObjectCollection
                {
                    { "ObjectParams", objectParams },
                    { "RequiresInputValidation", false },
                    { "UndoDescription", undoDescription },
                    { "ApplicationContext", ApplicationContext.VCAutoTests.ToString() },
                    { "CreateCoreFolder", informationList[0].Data.ContainsKey("CreateCoreFolder") ? informationList[0].Data["CreateCoreFolder"] : string.Empty }
                },
                commandTarget);

            // A failed command gives an empty list; on success, returned objects are registered
            // and converted as in AddNewObjects.
            var processorResponse = commandProcessor.Execute(createCommand).CommandResult;
            if (processorResponse.ReturnCode != CommandReturnCodes.Success)
            {
                return new List<IStorageData>();
            }

            var coreObjects = (List<ICoreObject>)processorResponse.ReturnValue;
            foreach (var coreObject in coreObjects)
            {
                RegisterForNotifications(coreObject);
            }

            return converterUtility.ConvertCoreObjectToStorageData(coreObjects);
        }

        /// <summary>
        /// Deletes the specified parent.
        /// </summary>
        /// <param name="platformWrapper">The parent.</param>
        /// <param name="informationList">The information list.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">PlatformObject</exception>
        /// <exception cref="System.ArgumentNullException">platformWrapper</exception>
        /// <exception cref="System.ArgumentNullException">informationList</exception>
        public bool Delete(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException(nameof(platformWrapper));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (platformWrapper.PlatformObject == null)
            {
                throw new ArgumentException(nameof(platformWrapper.PlatformObject));
            }

            // Undo description and command id again come from the first entry only, so an empty
            // list throws here after the null checks.
            UndoDescription undoDescription = informationList[0].UndoDescription;
            var commandId = informationList[0].CommandId;
            ValidateUndoDescription(undoDescription);
            // The parent is used only to reach the working context; it is not itself a target of
            // the delete command.
            var parent = (ICoreObject)platformWrapper.PlatformObject;
            var commandsAreaComponenet = GetDlcManager(parent);
            var commandProcessor = (ICommandProcessor)commandsAreaComponenet.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)commandsAreaComponenet.Load("Common.CoreObject.Operation");

            var testcasesToBeDeleted = new List<ICoreObject>();

            // Each id is looked up among the folder children through GetCoreObject, in list order.
            // An id with no match adds null to the target list, and a blank id throws
            // ArgumentNullException.
            foreach (TestsuiteInformation testsuiteInformation in informationList)
            {
                testcasesToBeDeleted.Add((ICoreObject)GetCoreObject(testsuiteInformation.Id, platformWrapper));
            }

            // The resolved children are the command's targets, and no create parameters are
            // passed.
            var command = commandProcessor.CreateCommand(
                commandId,
                testcasesToBeDeleted,
                new NameObjectCollection
                {
                    { "RequiresInputValidation", false },
                    { "UndoDescription", undoDescription }
                },
                commandTarget);

            var processorResponse = commandProcessor.Execute(command).CommandResult;
            // The caller sees only whether the command returned Success.
            return processorResponse.ReturnCode == CommandReturnCodes.Success;
        }

        /// <summary>
        /// Gets the core object.
        /// </summary>
        /// <param name="objectid">The objectid.</param>
        /// <param name="platformWrapper">The platform wrapper.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// objectid
        /// or
        /// platformWrapper
        /// </exception>
        private object GetCoreObject(string objectid, IPlatformWrapper platformWrapper)
        {
            // A whitespace-only id is treated like null and rejected.
            if (string.IsNullOrEmpty(objectid?.Trim()))
            {
                throw new ArgumentNullException(nameof(objectid));
            }

            if (platformWrapper == null)
            {
                throw new ArgumentNullException(nameof(platformWrapper));
            }

            // Searches the undeleted children of the resolved system test folder. Each child's Id
            // is converted to a string and compared exactly with objectid. The first match is
            // returned, or null when none matches.
            return GetChildern(platformWrapper).ToArray().FirstOrDefault(x => x.Id.ToString() == objectid);
        }

        /// <summary>
        /// Gets the execution info of the test case and fills the scopestoragedata list
        /// </summary>
        /// <param name="information">The information.</param>
        /// <param name="platformObject">The platform object.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// information
        /// </exception>
        public List<IBaseScopeStorageData> GenerateScopeStorageData(TestsuiteInformation information, IPlatformWrapper platformObject)
        {
            if (information == null)
            {
                throw new ArgumentNullException(nameof(information));
            }

            // An entry without ExecutionInfo yields an empty list rather than an error.
            if (!information.Data.ContainsKey("ExecutionInfo"))
            {
                return new List<IBaseScopeStorageData>();
            }

            var converterUtility = new ConvertUtility();
            // The value is converted with ToString, so a null value under ExecutionInfo throws
            // NullReferenceException.
            string executionInfo = information.Data["ExecutionInfo"].ToString();

            // Parsing the execution info into scope data is left to the converter, which also
            // receives the entry's Id.
            return converterUtility.GetScopeStorageData(executionInfo, information.Id);
        }

        /// <summary>
        /// Get child objects if any for given attribute set
        /// </summary>
        /// <param name="parentWrapper">parent object wrapper</param>
        /// <returns>list of child storage data objects</returns>
        /// <exception cref="ArgumentNullException">ParentWrapper</exception>
        /// <exception cref="ArgumentNullException">ParentWrapperObject</exception>
        public List<IStorageData> Get(IPlatformWrapper parentWrapper)
        {
            // Both a null wrapper and a null wrapped object are reported as ArgumentNullException
            // for parentWrapper.
            if (parentWrapper == null)
            {
                throw new ArgumentNullException(nameof(parentWrapper));
            }

            if (parentWrapper.PlatformObject == null)
            {
                throw new ArgumentNullException(nameof(parentWrapper));
            }

            // The children are copied to an array once. That same snapshot is registered for
            // notifications and then converted, so both steps see the same objects.
            var childern = GetChildern(parentWrapper).ToArray();
            foreach (var child in childern)
            {
                RegisterForNotifications(child);
            }

            return m_ConvertUtility.ConvertCoreObjectToStorageData(new List<ICoreObject>(childern));
        }

        /// <summary>
        /// Updates the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="information">The information.</param>
        /// <param name="platformWrapper">The platform wrapper.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// platformWrapper
        /// </exception>
        public bool Update(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException(nameof(platformWrapper));
            }

            if (information == null)
            {
                throw new ArgumentNullException(nameof(information));
            }

            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            // The undo description is validated first, so a bad one fails before Data is reshaped
            // or the object is looked up.
            ValidateUndoDescription(information.UndoDescription);
            // Moves the four flat expando keys in information.Data into a list under the expando
            // attribute-set key. The same information object is then sent as UpdateInformation, so
            // the command receives the reshaped Data.
            this.GetTestsuiteExpandoAttributes(information);
            // Resolves the object to update among the folder children by id. No match gives null,
            // which then fails when the working context is requested.
            var testcaseCoreObject = (ICoreObject)this.GetCoreObject(id, platformWrapper);

            // For updates, the command context comes from the object being updated rather than
            // from the parent.
            var commandsAreaComponenet = GetDlcManager(testcaseCoreObject);
            var commandProcessor = (ICommandProcessor)commandsAreaComponenet.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)commandsAreaComponenet.Load("Common.CoreObject.Operation");
            // The whole information object is passed to the command; which fields it applies is
            // decided by the command target.
            var nameObjectCollection = new NameObjectCollection
            {
                { "RequiresInputValidation", false },
                { "UpdateInformation", information },
                { "UndoDescription", information.UndoDescription }
            };

            // Uses the caller's command id without restriction, with the single updated object as
            // target.
            var updateCommand = commandProcessor.CreateCommand(
                information.CommandId,
                new[] { testcaseCoreObject },
                nameObjectCollection,
                commandTarget);

            return commandProcessor.Execute(updateCommand).CommandResult.ReturnCode == CommandReturnCodes.Success;
        }

        /// <summary>
        /// Validates the undo description.
        /// </summary>
        /// <param name="undoDescription">The undo description.</param>
        /// <exception cref="System.ArgumentException">
        /// ResourceId is NULL
        /// or
        /// ResourceAssembly is NULL
        /// or
        /// TypeName is NULL
        /// </exception>
        private static void ValidateUndoDescription(UndoDescription undoDescription)
        {
            // Checks run in order and the first failure is reported. Null, empty and
            // whitespace-only values are all rejected for ResourceId, ResourceAssembly and
            // TypeName.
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
        /// Registers for notifications from core objects.
        /// </summary>
        /// <param name="testcaseCoreObject">The core object.</param>
        private void RegisterForNotifications(ICoreObject testcaseCoreObject)
        {
            // Invalid objects are skipped, and an object already in the dictionary keeps its
            // existing handler.
            if (testcaseCoreObject.IsValid && !this.m_CoreObjectNotifications.ContainsKey(testcaseCoreObject))
            {
                this.m_CoreObjectNotifications.Add(testcaseCoreObject, new UndoRedoHandler(m_InstanceId, testcaseCoreObject));
            }
        }

        /// <summary>
        /// Unregisters the notifications of core object.
        /// </summary>
        /// <param name="testcaseCoreObject">The core object.</param>
        private void UnregisterForNotifications(ICoreObject testcaseCoreObject)
        {
            // Disposes the handler but leaves its entry in the dictionary. Dispose removes all
            // entries afterwards with Clear.
            if (this.m_CoreObjectNotifications.ContainsKey(testcaseCoreObject))
            {
                this.m_CoreObjectNotifications[testcaseCoreObject].Dispose();
            }
        }

        /// <summary>
        /// Generates the parameters.
        /// </summary>
        /// <param name="attributeObjects">The attribute objects.</param>
        /// <returns></returns>
        private ICreateParams GenerateParams(Dictionary<string, object> attributeObjects)
        {
            // Keys the initializer by the string form of each attribute-set type. Data must hold
            // Name, Subtype, TestcaseData, ApplicationInternalInfo, MetaInfo and ExecutionInfo;
            // any missing key throws KeyNotFoundException. Values are passed through without
            // conversion.
            var createParam = new CreateParams
            {
                Initializer = new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        typeof(ICoreAttributes).ToString(),
                        new Dictionary<string, object>
                        {
                            { "Name", attributeObjects["Name"] },
                            { "Subtype", attributeObjects["Subtype"] }
                        }
                    },
                    {
                        typeof(ITestsuiteExpandoAttributes).ToString(),
                        new Dictionary<string, object>
                        {
                            { "TestcaseData", attributeObjects["TestcaseData"] },
                            { "ApplicationInternalInfo", attributeObjects["ApplicationInternalInfo"] },
                            { "MetaInfo", attributeObjects["MetaInfo"] },
                            { "ExecutionInfo", attributeObjects["ExecutionInfo"] }
                        }
                    }
                }
            };

            return createParam;
        }

        /// <summary>
        /// Gets the dlc manager.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <returns></returns>
        private IDlcManager GetDlcManager(ICoreObject coreObject)
        {
            // The DlcManager is reached through the object's working context provider service, and
            // every command path loads its processor and target from it.
            return coreObject.GetService<IWorkingContextProvider>().WorkingContext.DlcManager;
        }

        /// <summary>
        /// Gets the children objects if any for given attribute set
        /// </summary>
        /// <param name="parentWrapper"></param>
        /// <returns>List of child objects</returns>
        private ICoreObjectCollection GetChildern(IPlatformWrapper parentWrapper)
        {
            // Rejects a wrapper whose platform object is not an ICoreObject. A null platform
            // object also fails this pattern match.
            if (!(parentWrapper.PlatformObject is ICoreObject parentCoreObject))
            {
                throw new ArgumentException("Wrapped object is not a core-object");
            }

            // A parent whose subtype is SystemTestFolder (case-insensitive) is used directly.
            // Otherwise, its linked folders are searched and the first one with that subtype
            // replaces it. If none matches, the original parent is kept. For example, a project
            // linking folders A and B, where only B has that subtype, lists B's children.
            if (!parentCoreObject.GetAttributeSet<ICoreAttributes>().Subtype.Equals("SystemTestFolder", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (ICoreObject folder in parentCoreObject.GetLinkedObjects(ProjectData.Folders))
                {
                    if (folder != null && folder.GetAttributeSet<ICoreAttributes>().Subtype.Equals("SystemTestFolder", StringComparison.InvariantCultureIgnoreCase))
                    {
                        parentCoreObject = folder;
                        break;
                    }
                }
            }

            if (parentCoreObject == null)
            {
                throw new ArgumentException("Wrapped object is not a core-object");
            }

            // Only undeleted aggregated elements are returned, so deleted children are excluded
            // from listing and from id lookup.
            return parentCoreObject.GetLinkedObjects("AggregatedElements", GetLinkedObjectsFlags.UndeletedObjects);
        }

        private void GetTestsuiteExpandoAttributes(TestsuiteInformation information)
        {
            // Creates the target list only when the key is missing, so an existing list is
            // appended to. A value of another type under that key throws InvalidCastException at
            // the cast below.
            if (!information.Data.ContainsKey(typeof(ITestsuiteExpandoAttributes).ToString()))
            {
                information.Data.Add(typeof(ITestsuiteExpandoAttributes).ToString(), new List<TestsuiteExpandoInformation>());
            }

            var expandoInformation = (List<TestsuiteExpandoInformation>)information.Data[typeof(ITestsuiteExpandoAttributes).ToString()];

            // Each of the four flat keys is cast to string, appended as a name/value pair and then
            // removed from Data, so a second call adds nothing unless the keys are set again. For
            // example, Data {Name, MetaInfo:"m"} becomes {Name, expando key: [MetaInfo = "m"]}. A
            // non-string value throws InvalidCastException.
            if (information.Data.ContainsKey("TestcaseData"))
            {
                expandoInformation.Add(new TestsuiteExpandoInformation
                {
                    PropertyName = "TestcaseData",
                    PropertyValue = (string)information.Data["TestcaseData"]
                });
                information.Data.Remove("TestcaseData");
            }

            if (information.Data.ContainsKey("ApplicationInternalInfo"))
            {
                expandoInformation.Add(new TestsuiteExpandoInformation
                {
                    PropertyName = "ApplicationInternalInfo",
                    PropertyValue = (string)information.Data["ApplicationInternalInfo"]
                });
                information.Data.Remove("ApplicationInternalInfo");
            }

            if (information.Data.ContainsKey("MetaInfo"))
            {
                expandoInformation.Add(new TestsuiteExpandoInformation
                {
                    PropertyName = "MetaInfo",
                    PropertyValue = (string)information.Data["MetaInfo"]
                });
                information.Data.Remove("MetaInfo");
            }

            if (information.Data.ContainsKey("ExecutionInfo"))
            {
                expandoInformation.Add(new TestsuiteExpandoInformation
                {
                    PropertyName = "ExecutionInfo",
                    PropertyValue = (string)information.Data["ExecutionInfo"]
                });
                information.Data.Remove("ExecutionInfo");
            }
        }

        /// <summary>
        /// Releases every notification handler this instance created and forgets the objects they
        /// watched.
        /// </summary>
        internal void Dispose()
        {
            // UnregisterForNotifications does not change the dictionary, so enumerating Keys here
            // is valid; the entries are then dropped by Clear.
            foreach (var key in this.m_CoreObjectNotifications.Keys)
            {
                this.UnregisterForNotifications(key);
            }

            this.m_CoreObjectNotifications.Clear();
        }
    }
}
