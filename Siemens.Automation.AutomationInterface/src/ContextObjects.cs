/*
 * Maps every object handed out to automation clients to an integer handle and turns handles back
 * into automation objects. Each handle is the position of a HandleData record in m_Handles. That
 * record points into the project's list of CommonObjectIds or, for internal adapters, into the
 * project's list of InternalDomainAdapter instances. A per-project HandleIndex maps an id plus
 * adapter name back to the handle it already has. The CreateSmartPointer methods register a
 * project the first time they see it, append the id and add the handle, reusing the earlier handle
 * when that id and adapter name are already indexed; GetAutomationObject reads the record, fetches
 * the live object from the project and instantiates the adapter class through reflection. Internal
 * assignment adapters and similar text blocks are import state that ImportTermination or
 * ImportCanceled discards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Resources;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.DomainServices.Interfaces.Adapter;

using Siemens.AutomationInterface.Logic.Interfaces;
using PointerAddressType = Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectAddressType;
using ProjectHandle = Siemens.Automation.AutomationInterface.ProjectManager.ProjectHandle;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Manags all objects within the interface layer
    /// </summary>
    public class ContextObjects
    {
        /// <summary>
        /// Handle table: a pointer's Handle is the index of its record here, so entries keep their
        /// position; the list only grows or has a record replaced at the same index.
        /// </summary>
        private List<HandleData> m_Handles;
        /// <summary>
        /// Per project, the ids in the order they were registered; HandleData.ObjectIndex is a
        /// position in the list of its project.
        /// </summary>
        private Dictionary<ProjectHandle, IList<CommonObjectId>> m_ObjectIds;
        /// <summary>
        /// Per project, the internal adapters addressed by HandleData.InternalIndex; emptied when
        /// an import ends or is canceled.
        /// </summary>
        private Dictionary<ProjectHandle, IList<InternalDomainAdapter>> m_InternalAdapters;
        /// <summary>
        /// Keyed by the thisPath given to CreateInternalAssignmentAdapter;
        /// GetInternalAssignmentAdapter searches it by targetPath, then compares each entry's Path
        /// with orgPath.
        /// </summary>
        private Dictionary<string, List<InternalAssignment>> m_InternalAssignments;
        /// <summary>
        /// Keyed by project.Handle, the value HandleData.ProjectIndex stores; AddProjectHandle
        /// fills it together with m_Indices.
        /// </summary>
        private Dictionary<int, ProjectHandle> m_ProjectHandles;

        private ProjectManager m_ProjectManager;
        private AdapterInformation m_AdapterInfo;
        private SelectedObjects m_Selection;

        /// <summary>
        /// Handles of internal assignment adapters that were created but not yet reported as
        /// connected; ImportTermination logs a message for each one still listed.
        /// </summary>
        private List<long> m_OpenInternalAdapters;

        /// <summary>
        /// Cache shared by both GetIcon overloads and keyed only by name, so a resource name and an
        /// adapter icon name that are equal share one entry.
        /// </summary>
        private Dictionary<string, AIIcon> m_Icons;

        /// <summary>
        /// Per project, same key as m_ProjectHandles; maps adapter name and id to an existing
        /// handle so one object is not registered twice.
        /// </summary>
        private Dictionary<int, HandleIndex> m_Indices;

        bool m_IsExporting;

        /// <summary>
        /// Pairs of similar text blocks; reset to null when an import ends or is canceled.
        /// </summary>
        SimilarObjectList m_SimilarTextBlocks;

        /// <summary>
        /// Empty until SetTempDir is called; GetTempDir appends a subfolder to it.
        /// </summary>
        string m_TempDir;

        /// <summary>
        /// Replaces the whole selection with a new SelectedObjects built from the given pointers
        /// and this context.
        /// </summary>
        internal void SetSelection(IList<AutomationObjectSmartPointerAndTypeInfo> selObjs)
        {
            m_Selection = new SelectedObjects(this, selObjs);
        }

        /// <summary>
        /// Returns and object managing all information about types managed by adapters
        /// </summary>
        public AdapterInformation AdapterInformation => m_AdapterInfo;

        /// <summary>
        /// Returns the current selection
        /// </summary>
        public SelectedObjects Selection { get => m_Selection; set => m_Selection = value; }
        public bool IsExporting { get => m_IsExporting; set => m_IsExporting = value; }
        public SimilarObjectList SimilarTextBlocks { get => m_SimilarTextBlocks; set => m_SimilarTextBlocks = value; }

        /// <summary>
        /// Starts with no projects, handles or icons; a project is registered by the first pointer
        /// created for it.
        /// </summary>
        internal ContextObjects(ProjectManager prjManager)
        {
            m_Handles = new List<HandleData>();
            m_ObjectIds = new Dictionary<ProjectHandle, IList<CommonObjectId>>();
            m_InternalAdapters = new Dictionary<ProjectHandle, IList<InternalDomainAdapter>>();
            m_ProjectHandles = new Dictionary<int, ProjectHandle>();
            m_InternalAssignments = new Dictionary<string, List<InternalAssignment>>();
            m_ProjectManager = prjManager;

            m_AdapterInfo = new AdapterInformation();
            m_OpenInternalAdapters = new List<long>();
            m_Icons = new Dictionary<string, AIIcon>();
            m_Indices = new Dictionary<int, HandleIndex>();

            m_IsExporting = false;
            m_SimilarTextBlocks = null;

            m_TempDir = "";
        }

        /// <summary>
        /// Returns an icon managed by the interface layer
        /// </summary>
        /// <param name="iconType">Name of the desired icon</param>
        internal AIIcon GetIcon(string iconType)
        {
            AIIcon icon;
            // Each name is loaded once and cached; later calls return the same AIIcon instance.
            if (!m_Icons.TryGetValue(iconType, out icon))
            {
                System.Drawing.Icon imageIcon;

                // Create a resource manager for the compiled resx file class
                ResourceManager rm = new ResourceManager(typeof(Resource));

                // Get image from resource
                imageIcon = (System.Drawing.Icon)rm.GetObject(iconType);
                icon = new AIIcon(imageIcon);

                // and save it
                m_Icons.Add(iconType, icon);
            }

            return icon;
        }

        /// <summary>
        /// Init Adapter Information
        /// </summary>
        internal void Reinit()
        {
            m_AdapterInfo.Init();
        }

        internal void SetDataExchangeModel(DataExchangeModel model)
        {
            m_AdapterInfo.SetDataExchangeModel(model);
        }

        /// <summary>
        /// Set TempDir to the given dir
        /// </summary>
        /// <param name="tempDir">path to tempdir</param>
        internal void SetTempDir(string tempDir)
        {
            m_TempDir = tempDir;
        }

        /// <summary>
        /// Get temporary path for ImportExport
        /// </summary>
        /// <returns>temp folder path</returns>
        public string GetTempDir()
        {
            // Appends a fixed subfolder: a temp dir "base" yields "base\Data", and without a prior
            // SetTempDir the result is just "\Data".
            return m_TempDir + @"\Data";
        }

        /// <summary>
        /// The adapter's PropertyValue must be an ImageResource; any other value leaves image null
        /// and the Icon call throws NullReferenceException. Only the first call for a name reads
        /// the adapter, later calls hit the cache.
        /// </summary>
        internal AIIcon GetIcon(IPropertyAdapter adapter, string name)
        {
            ImageResource image = null;
            System.Drawing.Icon imageIcon = null;

            AIIcon icon;
            if (!m_Icons.TryGetValue(name, out icon))
            {
                image = adapter.PropertyValue as ImageResource;
                imageIcon = image.Icon();
                icon = new AIIcon(imageIcon);

                m_Icons.Add(name, icon);
            }

            return icon;
        }

        /// <summary>
        /// Ends an import by logging every internal adapter still open, then dropping the import
        /// state. Logging must come first because resolving those handles through
        /// GetAutomationObject needs m_InternalAdapters, which is cleared afterwards.
        /// </summary>
        internal void ImportTermination(IAutomationWorkingContext workingContext)
        {
            if (m_OpenInternalAdapters.Count > 0)
            {
                ServiceProvider prov = new ServiceProvider();
                IAutomationLogMessageService service = prov.GetService(typeof(IAutomationLogMessageService)) as IAutomationLogMessageService;

                InternalDomainAdapter intAdapter;
                // One pointer is reused for all open handles; only its Handle changes in each
                // pass.
                AutomationObjectSmartPointer parent = new AutomationObjectSmartPointer();
                parent.AddressType = (byte)PointerAddressType.AP_AIHandle;
                foreach (long handle in m_OpenInternalAdapters)
                {
                    parent.Handle = handle;
                    // If the adapter already has a created object, GetAutomationObject returns
                    // that object instead; the as-cast then gives null unless it is itself an
                    // InternalDomainAdapter, and no message is logged.
                    intAdapter = GetAutomationObject(parent) as InternalDomainAdapter;
                    if (intAdapter != null)
                    {
                        intAdapter.LogMessage(service, workingContext);
                    }
                }
            }

            m_SimilarTextBlocks = null;

            // Records in m_Handles stay; only the internal adapter lists, assignments and open
            // list are dropped.
            m_OpenInternalAdapters.Clear();
            m_InternalAssignments.Clear();
            m_InternalAdapters.Clear();
        }

        /// <summary>
        /// Same reset as ImportTermination, but open adapters are discarded without logging.
        /// </summary>
        internal void ImportCanceled()
        {
            m_OpenInternalAdapters.Clear();
            m_SimilarTextBlocks = null;

            m_InternalAssignments.Clear();
            m_InternalAdapters.Clear();
        }

        /// <summary>
        /// Create root object handle
        /// </summary>
        /// <param name="obj">Object the smart pointer should belong to</param>
        internal AutomationObjectSmartPointer CreateRootObjectPointer(object obj, ProjectHandle project)
        {
            // The id is fetched before the type check, so the project lookup runs even for objects
            // that end up with an empty pointer.
            CommonObjectId id = m_ProjectManager.GetProject(project).GetReferenceFromObject(obj, CommonObjectIdFormat.BinaryWoutFoldersAndAts);
            AutomationObjectSmartPointer smartPointer = new AutomationObjectSmartPointer();
            IList<CommonObjectId> ids;
            HandleData data = new HandleData();

            string objType = "";
            // Only core objects and IDomainObject instances get a handle; anything else gets a
            // default pointer and nothing is registered.
            if (obj is ICoreObject)
            {
                objType = ((ICoreObject)obj).GetObjectType().FullName;
            }
            else if ((obj is Siemens.Welrator.ES.Interfaces.IDomainObject))
            {
                objType = ((Siemens.Welrator.ES.Interfaces.IDomainObject)obj).GetObjectType().FullName;
            }
            else
            {
                // Cannot be smart pointer
                return new AutomationObjectSmartPointer();
            }

            // The adapter is chosen by the object's full type name; an empty result falls back to
            // "RootAdapter".
            data.AdapterName = m_AdapterInfo.GetAdapterNameFromObjectType(objType);

            if (data.AdapterName.Length == 0)
            {
                // for extensions!
                data.AdapterName = "RootAdapter";
            }

            data.SpecializedTypeName = "";
            // ParentHandle 0 marks a root; GetParent turns it into a null handle.
            data.ParentHandle = 0;

            // The first pointer created for a project registers it and creates its id list.
            if (!m_ProjectHandles.ContainsValue(project))
            {
                // first object is from that project -> save project

                data.ProjectIndex = project.Handle;
                AddProjectHandle(project);

                ids = new List<CommonObjectId>();
                m_ObjectIds.Add(project, ids);
            }
            else
            {
                // Finds the key of the registered entry equal to project, which AddProjectHandle
                // stored as project.Handle; First cannot fail here because ContainsValue matched.
                data.ProjectIndex = m_ProjectHandles.Where<KeyValuePair<int, ProjectHandle>>(x => x.Value.Equals(project)).First().Key;
                if (!m_ObjectIds.TryGetValue(project, out ids))
                {
                    // The id list is created in the same step as the project registration, so a
                    // missing list means the two maps are out of step.
                    throw new IndexOutOfRangeException();
                }
            }

            // the position the id gets (0 for the first object; a later root of the same registration follows the ids before it)
            data.ObjectIndex = ids.Count;

            // save object id
            ids.Add(id);

            // save handle
            smartPointer.AddressType = (byte)PointerAddressType.AP_AIHandle;
            // If this id is already indexed under the same adapter name, AddHandle hands back the
            // older handle instead of a new one.
            AddHandle(data, id, data.AdapterName, ref smartPointer);

            return smartPointer;
        }

        /// <summary>
        /// Create smart pointer with provided object type for adapter info lookup
        /// </summary>
        /// <param name="obj">Object the smart pointer should belong to</param>
        /// <param name="objType">Type fullname of provided object</param>
        /// <param name="parent">parent of object</param>
        internal AutomationObjectSmartPointer CreateSmartPointer(object obj, string objType, AutomationObjectSmartPointer parent, ProjectHandle project)
        {
            // The adapter is chosen from the object type name, with an empty specialized type
            // name.
            CommonObjectId id = m_ProjectManager.GetProject(project).GetReferenceFromObject(obj, CommonObjectIdFormat.BinaryWoutFoldersAndAts);
            return CreateSmartPointer(id, m_AdapterInfo.GetAdapterNameFromObjectType(objType), "", parent, project);
        }

        /// <summary>
        /// Create smart pointer with provided type info
        /// </summary>
        /// <param name="obj">object</param>
        /// <param name="adapterName">name of adapter associated with object</param>
        /// <param name="specializedTypeName">specialized type name</param>
        /// <param name="parent">parent of object</param>
        internal AutomationObjectSmartPointer CreateSmartPointer(object obj, string adapterName, string specializedTypeName, AutomationObjectSmartPointer parent, ProjectHandle project)
        {
            CommonObjectId id = m_ProjectManager.GetProject(project).GetReferenceFromObject(obj, CommonObjectIdFormat.BinaryWoutFoldersAndAts);
            return CreateSmartPointer(id, adapterName, specializedTypeName, parent, project);
        }

        /// <summary>
        /// Create smart pointer
        /// </summary>
        /// <param name="id">Id the smart pointer should belong to</param>
        /// <param name="adapterName">Name of adapter associated with object</param>
        /// <param name="specializedTypeName">Specialized type name (for more detailed decision for associated adapter)</param>
        /// <param name="parent">parent of object</param>
        internal AutomationObjectSmartPointer CreateSmartPointer(CommonObjectId id, string adapterName, string specializedTypeName, AutomationObjectSmartPointer parent, ProjectHandle project)
        {
            AutomationObjectSmartPointer smartPointer = new AutomationObjectSmartPointer();
            IList<CommonObjectId> ids;
            HandleData data = new HandleData();

            data.AdapterName = adapterName;
            data.SpecializedTypeName = specializedTypeName;
            // Only the parent's handle number is stored; its AddressType is not kept.
            data.ParentHandle = parent.Handle;

            if (!m_ProjectHandles.ContainsValue(project))
            {
                // first object is from that project -> save project

                data.ProjectIndex = project.Handle;
                AddProjectHandle(project);

                ids = new List<CommonObjectId>();
                m_ObjectIds.Add(project, ids);
            }
            else
            {
                data.ProjectIndex = m_ProjectHandles.Where<KeyValuePair<int, ProjectHandle>>(x => x.Value.Equals(project)).First().Key;
                if (!m_ObjectIds.TryGetValue(project, out ids))
                {
                    throw new IndexOutOfRangeException();
                }
            }

            // for GetAutomationSmartPointer and GetAutomationObject faster!
            data.ObjectIndex = ids.Count;

            // save object id
            ids.Add(id);

            // save handle
            smartPointer.AddressType = (byte)PointerAddressType.AP_AIHandle;
            // A duplicate id under the same adapter name returns the earlier handle, as in
            // CreateRootObjectPointer.
            AddHandle(data, id, adapterName, ref smartPointer);

            return smartPointer;
        }

        /// <summary>
        /// Create smart pointer for folder object list.
        /// Object type information for lookup will be provided.
        /// </summary>
        /// <param name="obj">Object the smart pointer should belong to</param>
        /// <param name="adapterName">Name of adapter associated with object</param>
        /// <param name="specializedTypeName">Specialized type name (for more detailed decision for associated adapter)</param>
        /// <param name="folderIndex">index of folder</param>
        /// <param name="parent">parent of object</param>
        internal AutomationObjectSmartPointer CreateSmartPointerForFolder(object obj, string adapterName, string specializedTypeName, int folderIndex, AutomationObjectSmartPointer parent, ProjectHandle project)
        {
            HandleData data = new HandleData();
            IList<CommonObjectId> ids;

            // Stored one higher so 0 can mean "not a folder": folderIndex 0 is kept as 1, and
            // CreateAutomationObject wraps the object in IntermediateFolderObject with 1 - 1 = 0.
            data.FolderIndex = folderIndex + 1;
            data.AdapterName = adapterName;
            data.SpecializedTypeName = specializedTypeName;
            data.ParentHandle = parent.Handle;

            if (!m_ProjectHandles.ContainsValue(project))
            {
                // first object is from that project -> save project

                data.ProjectIndex = project.Handle;
                AddProjectHandle(project);

                ids = new List<CommonObjectId>();
                m_ObjectIds.Add(project, ids);
            }
            else
            {
                data.ProjectIndex = m_ProjectHandles.Where<KeyValuePair<int, ProjectHandle>>(x => x.Value.Equals(project)).First().Key;

                if (!m_ObjectIds.TryGetValue(project, out ids))
                {
                    throw new IndexOutOfRangeException();
                }
            }

            // The position is taken before the id is appended, as in CreateSmartPointer.
            data.ObjectIndex = ids.Count;

            // get object id
            CommonObjectId id = m_ProjectManager.GetProject(project).GetReferenceFromObject(obj, CommonObjectIdFormat.BinaryWoutFoldersAndAts);

            // save object id
            ids.Add(id);

            // save handle
            AutomationObjectSmartPointer ret = new AutomationObjectSmartPointer();
            ret.AddressType = (byte)PointerAddressType.AP_AIHandle;

            // EmptyId bypasses the handle index, so each call creates a fresh handle even for a
            // registered object, and GetSmartPointer cannot find folder handles.
            AddHandle(data, CommonObjectId.EmptyId, adapterName, ref ret);

            return ret;
        }

        /// <summary>
        /// Registers an internal adapter under a new handle. The project must already have a
        /// pointer created earlier, otherwise First throws InvalidOperationException;
        /// GetAutomationObject also needs that project's id list.
        /// </summary>
        internal AutomationObjectSmartPointer CreateSmartPointerForInternalObject(InternalDomainAdapter internalAdapter,
                                                                                    AutomationObjectSmartPointer parent, string adapterName,
                                                                                    string specializedTypeName, ProjectHandle project)
        {
            AutomationObjectSmartPointer smartPointer = new AutomationObjectSmartPointer();
            IList<InternalDomainAdapter> intAdapters;
            HandleData data = new HandleData();

            data.ProjectIndex = m_ProjectHandles.Where<KeyValuePair<int, ProjectHandle>>(x => x.Value.Equals(project)).First().Key;
            data.AdapterName = adapterName;
            data.SpecializedTypeName = specializedTypeName;
            data.ParentHandle = parent.Handle;

            if (!m_InternalAdapters.TryGetValue(project, out intAdapters))
            {
                intAdapters = new List<InternalDomainAdapter>();
                m_InternalAdapters.Add(project, intAdapters);
            }

            // -1 tells GetAutomationObject and MakeSelectedRootObject to use InternalIndex instead
            // of the id list.
            data.ObjectIndex = -1; // Intern Adapter
            data.InternalIndex = intAdapters.Count;
            intAdapters.Add(internalAdapter);

            smartPointer.AddressType = (byte)PointerAddressType.AP_AIHandle;
            // An empty id and adapter name keep internal adapters out of the handle index, so
            // every call gets a new handle.
            AddHandle(data, CommonObjectId.EmptyId, "", ref smartPointer);

            return smartPointer;
        }

        /// <summary>
        /// Return known handle for Object
        /// </summary>
        /// <param name="obj">object to look up</param>
        /// <returns>smart pointer for object</returns>
        internal AutomationObjectSmartPointer GetSmartPointer(object obj, string adapterName, ProjectHandle project)
        {
            // The id is derived in the same format as at registration, so it matches the keys in
            // the handle index.
            CommonObjectId id = m_ProjectManager.GetProject(project).GetReferenceFromObject(obj, CommonObjectIdFormat.BinaryWoutFoldersAndAts);
            return GetSmartPointer(id, adapterName, project);
        }

        /// <summary>
        /// Return known handle for Object
        /// </summary>
        /// <param name="id">id of object to look up</param>
        /// <returns>smart pointer for object</returns>
        internal AutomationObjectSmartPointer GetSmartPointer(CommonObjectId id, string adapterNames, ProjectHandle project)
        {
            AutomationObjectSmartPointer smartPointer;

            // Several adapter names may be given, separated by ';'; they are tried in order and
            // the first hit wins, e.g. "A;B" returns a handle under B only if the id has none
            // under A.
            string[] adapters = adapterNames.Split(';');

            // Throws InvalidOperationException for a project that never got a pointer, since no
            // entry matches.
            int projectHandle = m_ProjectHandles.Where<KeyValuePair<int, ProjectHandle>>(x => x.Value.Equals(project)).First().Key;
            // An id not found under any of the names yields a pointer with Handle -1.
            smartPointer = m_Indices[projectHandle].GetHandleIndex(id, adapters);

            return smartPointer;
        }

        /// <summary>
        /// Resolve handle data and get automation object from backend
        /// </summary>
        internal AutomationObjectBase GetAutomationObject(AutomationObjectSmartPointer handle)
        {
            IList<CommonObjectId> ids;
            // The handle number is used directly as list index, so -1 from a failed lookup or any
            // unknown number throws ArgumentOutOfRangeException.
            HandleData handleData = m_Handles[(int)handle.Handle];
            ProjectHandle project = m_ProjectHandles[handleData.ProjectIndex];
            // Internal handles also need the project's id list to exist.
            if (!m_ObjectIds.TryGetValue(project, out ids))
            {
                throw new IndexOutOfRangeException();
            }

            // check for intern assignment objects
            if (handleData.ObjectIndex < 0)
            {
                IList<InternalDomainAdapter> intAdapters;
                if (!m_InternalAdapters.TryGetValue(project, out intAdapters))
                {
                    throw new IndexOutOfRangeException();
                }

                InternalDomainAdapter intAdapter = intAdapters[handleData.InternalIndex];
                // Once the internal adapter has produced a real object, resolution continues with
                // that object's handle; until then the adapter itself is returned.
                if (intAdapter.CreatedObjectHandle.AddressType != (byte)PointerAddressType.AP_NullHandle)
                {
                    AutomationObjectSmartPointer realPointer = intAdapter.CreatedObjectHandle;

                    return GetAutomationObject(realPointer);
                }
                else
                {
                    return intAdapter;
                }
            }

            CommonObjectId id = ids[handleData.ObjectIndex];

            // The live object is fetched from the project on every call; nothing is cached here.
            object aiCoreObject = m_ProjectManager.GetProject(project).GetObjectFromReference(id, CommonObjectIdFormat.BinaryWoutFoldersAndAts);

            return CreateAutomationObject(aiCoreObject, handle, handleData.FolderIndex, handleData.ProjectIndex, handleData.AdapterName, handleData.SpecializedTypeName);
        }

        // this function is necessary to create the object in the right order:
        // e.g. Comment of AssignmentV15
        private AutomationObjectBase CreateAutomationObject(object obj, AutomationObjectSmartPointer handle, int folderIndex,
         int projectIndex, string adapterName, string specializedTypeName)
        {
            AutomationObjectBase automationObject = null;

            // An id that no longer resolves to an object yields null before any adapter lookup.
            if (obj == null)
            {
                return null;
            }

            AdapterInformation.ClassInfo classInfo;

            AdapterType adapter = m_AdapterInfo.GetAdapter(adapterName, specializedTypeName, true);
            classInfo = m_AdapterInfo.GetClassInfo(adapter.ClassInfoIndex);

            // load assembly
            // if it is the "same" assembly it is just <null>
            Assembly assImplem = Assembly.GetExecutingAssembly();
            Assembly classAssembly;

            // A null Assembly means the class lives in this assembly; otherwise it is loaded from
            // a file in the same directory.
            if (classInfo.Assembly != null)
            {
                // Get path of implementation assembly and remove implementation assembly name
                string path = assImplem.Location;
                // Keeps the directory with its trailing backslash: an assembly at "dir\impl.dll"
                // gives "dir\", and the class assembly name is appended to that.
                int posStart = path.LastIndexOf('\\');
                if (posStart > 0)
                {
                    path = path.Substring(0, posStart + 1);
                }

                // add class assembly name to path
                path += classInfo.Assembly;

                // load assembly
                classAssembly = Assembly.LoadFile(path);
            }
            else
            {
                classAssembly = assImplem;
            }

            // create instance
            automationObject = classAssembly.CreateInstance(classInfo.ClassName) as AutomationObjectBase;

            if (automationObject != null)
            {
                automationObject.Init(obj, handle, adapter, m_ProjectManager, m_ProjectHandles[projectIndex]);
            }

            // Undoes the +1 that CreateSmartPointerForFolder added.
            if (folderIndex > 0)
            {
                automationObject = new IntermediateFolderObject(automationObject, obj, handle, adapter, folderIndex - 1, m_ProjectManager, m_ProjectHandles[projectIndex]);
            }

            return automationObject;
        }

        /// <summary>
        /// HandleData is a struct, so the list indexer returns a copy and the changed copy must be
        /// written back. Removing and reinserting at the same index keeps every other record's
        /// position, which is its handle number.
        /// </summary>
        internal void SetParentHandle(AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parentHandle)
        {
            HandleData data = m_Handles[(int)handle.Handle];
            data.ParentHandle = parentHandle.Handle;
            m_Handles.RemoveAt((int)handle.Handle);
            m_Handles.Insert((int)handle.Handle, data);
        }

        internal AdapterType GetAdapter(string adapterName, string specializedTypeName, bool throwIfNotFound)
        {
            return m_AdapterInfo.GetAdapter(adapterName, specializedTypeName, throwIfNotFound);
        }

        /// <summary>
        /// ParentHandle 0 becomes a null pointer; any other value becomes an interface handle with
        /// that number.
        /// </summary>
        internal AutomationObjectSmartPointer GetParent(AutomationObjectSmartPointer handle)
        {
            AutomationObjectSmartPointer smartPointer = new AutomationObjectSmartPointer();

            HandleData data = m_Handles[(int)handle.Handle];

            if (data.ParentHandle == 0)
            {
                smartPointer.AddressType = (byte)PointerAddressType.AP_NullHandle;
            }
            else
            {
                smartPointer.AddressType = (byte)PointerAddressType.AP_AIHandle;
            }

            smartPointer.Handle = data.ParentHandle;

            return smartPointer;
        }

        #region Internal Assignments

        /// <summary>
        /// Keeps the handle listed as open until InternalAssignmentAdapterConnected removes it.
        /// </summary>
        internal void InternalAssignmentAdapterCreated(AutomationObjectSmartPointer intAdapter)
        {
            m_OpenInternalAdapters.Add(intAdapter.Handle);
        }


        internal void InternalAssignmentAdapterConnected(AutomationObjectSmartPointer intAdapter)
        {
            // Drops the first matching entry; a handle that is not listed is ignored.
            m_OpenInternalAdapters.Remove(intAdapter.Handle);
        }

        /// <summary>
        /// The new handle number is the current count of records, e.g. the fourth record gets 3.
        /// The project must already be registered, because its entry in m_Indices is read.
        /// </summary>
        private void AddHandle(HandleData data, CommonObjectId id, string adapterName,
                                ref AutomationObjectSmartPointer handle)
        {
            handle.Handle = m_Handles.Count;

            // When the id is already indexed under this adapter name, handle now holds the older
            // pointer and no record is added, so the next new handle takes the same count.
            if (id != Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectId.EmptyId &&
                !m_Indices[data.ProjectIndex].AddHandle(id, adapterName, ref handle))
            {
                // that means that the object already belongs to the handle list
                // so there is no need to create a new one
                // we just need the the "old" handle not the new (duplicated) handle pointer

                // do not save handle data
                return;
            }

            m_Handles.Add(data);
        }

        /// <summary>
        /// Files the adapter under thisPath with path as its partner; several adapters may share a
        /// thisPath, and adding the same pair twice keeps both.
        /// </summary>
        internal InternalAssignmentAdapter CreateInternalAssignmentAdapter(string thisPath, string path,
            AdapterType adapter, AutomationDomainObject parent,
            AutomationObjectSmartPointer masterParent)
        {
            InternalAssignmentAdapter intAdapter = new InternalAssignmentAdapter(thisPath, path, adapter, parent, masterParent);

            List<InternalAssignment> intAssignments;
            if (!m_InternalAssignments.TryGetValue(thisPath, out intAssignments))
            {
                intAssignments = new List<InternalAssignment>();
                m_InternalAssignments.Add(thisPath, intAssignments);
            }

            InternalAssignment intAssignment;
            // Every field of the local struct is assigned before it is added to the list.
            intAssignment.Path = path;
            intAssignment.Adapter = intAdapter;
            intAssignments.Add(intAssignment);

            return intAdapter;
        }

        /// <summary>
        /// Returns null when the project has no internal adapters, targetPath has no entries or no
        /// entry's Path equals orgPath; otherwise the first match. The project only gates the
        /// search, since assignments are not stored per project.
        /// </summary>
        internal InternalDomainAdapter GetInternalAssignmentAdapter(string orgPath, string targetPath, ProjectHandle project)
        {
            InternalDomainAdapter intAdapter = null;
            IList<InternalDomainAdapter> intAdapters;

            if (!m_InternalAdapters.TryGetValue(project, out intAdapters))
            {
                return null;
            }

            List<InternalAssignment> intAssignments;
            if (m_InternalAssignments.TryGetValue(targetPath, out intAssignments))
            {
                foreach (InternalAssignment assignment in intAssignments)
                {
                    if (assignment.Path == orgPath)
                    {
                        intAdapter = assignment.Adapter;
                        break;
                    }
                }
            }

            return intAdapter;
        }

        #endregion

        /// <summary>
        /// Handles of internal adapters (ObjectIndex below 0) give an empty root; others give the
        /// project index and the stored id.
        /// </summary>
        internal SelectedObjects.SelectedRoot MakeSelectedRootObject(AutomationObjectSmartPointer objectHandle)
        {
            IList<CommonObjectId> ids;

            HandleData handleData = m_Handles[(int)objectHandle.Handle];
            ProjectHandle project = m_ProjectHandles[handleData.ProjectIndex];
            if (!m_ObjectIds.TryGetValue(project, out ids))
            {
                throw new IndexOutOfRangeException();
            }

            if (handleData.ObjectIndex < 0)
            {
                // invalid selection -> empty object
                return new SelectedObjects.SelectedRoot();
            }

            return new SelectedObjects.SelectedRoot(handleData.ProjectIndex, ids[handleData.ObjectIndex]);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a key already present, so callers register a
        /// project only after checking it is not yet known.
        /// </summary>
        private void AddProjectHandle(ProjectHandle project)
        {
            int projectIndex = project.Handle;
            m_ProjectHandles.Add(projectIndex, project);

            m_Indices.Add(projectIndex, new HandleIndex());
        }

        //--- nested types ---
        private struct HandleData
        {
            /// <summary>
            /// -1 marks an internal adapter handle.
            /// </summary>
            public int ObjectIndex; // Index of ObjectId
            /// <summary>
            /// Read only when ObjectIndex is -1.
            /// </summary>
            public int InternalIndex; // set for internal assignment adapters
            /// <summary>
            /// Key into m_ProjectHandles and m_Indices.
            /// </summary>
            public int ProjectIndex;
            /// <summary>
            /// Stored as folder index + 1; 0 means an ordinary object.
            /// </summary>
            public int FolderIndex; // Index of Folder if the object is an additional folder object

            public string AdapterName;
            public string SpecializedTypeName;

            /// <summary>
            /// 0 for roots and for handles whose parent was never set.
            /// </summary>
            public long ParentHandle;
        }

        /// <summary>
        /// One partner path and the adapter filed with it.
        /// </summary>
        private struct InternalAssignment
        {
            internal string Path;
            internal InternalAssignmentAdapter Adapter;
        }

        /// <summary>
        /// Manages a fast lookup for smart pointers
        /// </summary>
        protected class HandleIndex
        {
            /// <summary>
            /// Outer key is the adapter name and inner key the object id, so one id may have
            /// different handles under different adapter names.
            /// </summary>
            Dictionary<string, Dictionary<CommonObjectId, AutomationObjectSmartPointer>> m_Data;

            internal HandleIndex()
            {
                m_Data = new Dictionary<string, Dictionary<CommonObjectId, AutomationObjectSmartPointer>>();
            }

            /// <summary>
            /// Set handle for object
            /// </summary>
            /// <param name="id">object id</param>
            /// <param name="handle">AI handle</param>
            internal bool AddHandle(CommonObjectId id, string adapterName, ref AutomationObjectSmartPointer handle)
            {
                Dictionary<CommonObjectId, AutomationObjectSmartPointer> ids;

                if (!m_Data.TryGetValue(adapterName, out ids))
                {
                    ids = new Dictionary<CommonObjectId, AutomationObjectSmartPointer>();
                    m_Data.Add(adapterName, ids);
                }
                else
                {
                    if (ids.TryGetValue(id, out AutomationObjectSmartPointer existingHandle))
                    {
                        handle = existingHandle;
                        return false;
                    }
                }

                ids.Add(id, handle);
                return true;
            }

            /// <summary>
            /// Resolve smart pointer
            /// </summary>
            /// <param name="id">id of object</param>
            internal AutomationObjectSmartPointer GetHandleIndex(CommonObjectId id, string[] adapters)
            {
                Dictionary<CommonObjectId, AutomationObjectSmartPointer> ids;

                // Handle -1 marks "not found"; the other fields keep the values the default
                // constructor gives.
                AutomationObjectSmartPointer ret = new AutomationObjectSmartPointer();
                ret.Handle = -1; //Invalid

                foreach (string adapter in adapters)
                {
                    if (m_Data.TryGetValue(adapter, out ids))
                    {
                        if (ids.TryGetValue(id, out AutomationObjectSmartPointer found))
                        {
                            ret = found;
                            break;
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Pointers to two text blocks found to be similar.
        /// </summary>
        public struct SimilarObject
        {
            public AutomationObjectSmartPointer objectA;
            public AutomationObjectSmartPointer objectB;
        }
        /// <summary>
        /// Held in SimilarTextBlocks; parentA starts as a default pointer and the list starts
        /// empty.
        /// </summary>
        public class SimilarObjectList
        {
            public AutomationObjectSmartPointer parentA;
            public IList<SimilarObject> similarTextBlocks;

            public SimilarObjectList()
            {
                parentA = new AutomationObjectSmartPointer();
                similarTextBlocks = new List<SimilarObject>();
            }
        }
    }
}
