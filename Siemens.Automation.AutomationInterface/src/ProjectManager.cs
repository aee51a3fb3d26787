/*
 * Handles the projects the automation interface works on, and packs object references into byte
 * arrays. ObjectReferenceWrapper turns a Reference struct into a tagged, zero-separated byte array
 * and back. Project wraps one open project together with its common-object-id service and command
 * processor, and converts between objects and ids. ProjectManager keeps a list of Project
 * instances whose list positions act as handles. Init wraps the projects already open and
 * OpenOrCreateProject adds new ones. Close closes the projects this manager opened and empties the
 * list, after which no earlier handle is usable. Only one ProjectManager may be constructed per
 * AppDomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Basics;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;

using IDomainObjectP = Siemens.Welrator.ES.Interfaces.IDomainObject;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Packs a Reference into a byte array and back. Byte 0 is a tag: 1 Path, 2 PathAndObjectId, 3
    /// DisplayPathAndObjectId, 4 SelectedExportObject, 5 SelectedImportObject. The fields follow in
    /// a fixed order, in the system's ANSI code page (one byte per ASCII char), each ended by a zero byte.
    /// </summary>
    internal class ObjectReferenceWrapper
    {
        /// <summary>
        /// The enum ordinals differ from the packed tag bytes: DisplayPathAndObjectId is 2 here but
        /// is packed as tag 3, and PathAndObjectId is 3 here but tag 2, so packing and unpacking
        /// map them by explicit cases and neither may be cast to the other.
        /// </summary>
        public enum ReferenceType
        {
            None,
            Path,
            DisplayPathAndObjectId,
            PathAndObjectId,
            SelectedExportObject,
            SelectedImportObject
        }

        /// <summary>
        /// Only the fields used by the chosen type are packed; the others are lost in a round trip
        /// and come back null or false.
        /// </summary>
        public struct Reference
        {
            public ReferenceType ReferenceType;
            public string Path;
            public string DisplayPath;
            public string ObjectId;
            public string TempDir;
            public string AdapterName;
            public string Type;
            public string SpecializedType;
            public bool IsExporting;
        }

        /// <summary>
        /// Every string the chosen type packs must be non-null. None and unknown types return null.
        /// </summary>
        public byte[] MakeReference(Reference reference)
        {
            byte[] retVal;
            int next;

            switch (reference.ReferenceType)
            {
                case ReferenceType.Path:
                    // Size is the two string byte counts plus one tag byte and two terminators,
                    // e.g. Path C:\a (4 bytes) and TempDir T (1 byte) give 8 bytes: 1, C, :, \, a,
                    // 0, T, 0.
                    retVal = new byte[Encoding.Default.GetByteCount(reference.Path) + Encoding.Default.GetByteCount(reference.TempDir) + 3];
                    next = CopyString(retVal, reference.Path, 1);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.TempDir, next);
                    retVal[next++] = 0;

                    retVal[0] = 1;
                    break;

                case ReferenceType.PathAndObjectId:
                    // Plus four covers the tag byte and three terminators; the last terminator is
                    // written by the assignment after the switch.
                    retVal = new byte[Encoding.Default.GetByteCount(reference.Path) + Encoding.Default.GetByteCount(reference.ObjectId) + Encoding.Default.GetByteCount(reference.TempDir) + 4];
                    next = CopyString(retVal, reference.Path, 1);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.ObjectId, next);
                    retVal[next++] = 0;
                    CopyString(retVal, reference.TempDir, next);

                    retVal[0] = 2;
                    break;

                case ReferenceType.DisplayPathAndObjectId:
                    // Plus seven covers the tag byte, four terminators, the IsExporting flag byte
                    // and a trailing zero, giving tag 3, DisplayPath, 0, Path, 0, ObjectId, 0,
                    // TempDir, 0, flag, 0.
                    retVal = new byte[Encoding.Default.GetByteCount(reference.DisplayPath) + Encoding.Default.GetByteCount(reference.Path) +
                        Encoding.Default.GetByteCount(reference.ObjectId) + Encoding.Default.GetByteCount(reference.TempDir) + 7];
                    next = CopyString(retVal, reference.DisplayPath, 1);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.Path, next);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.ObjectId, next);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.TempDir, next);
                    retVal[next++] = 0;
                    // After the TempDir terminator, next equals the length minus two, so the flag
                    // sits in the second-to-last byte and the last byte stays for the closing
                    // zero.
                    retVal[next] = (reference.IsExporting) ? (byte)1 : (byte)0;

                    retVal[0] = 3;
                    break;

                case ReferenceType.SelectedExportObject:
                    // Plus three covers the tag byte, the terminator between ObjectId and
                    // AdapterName, and the closing zero set after the switch.
                    retVal = new byte[Encoding.Default.GetByteCount(reference.ObjectId) + Encoding.Default.GetByteCount(reference.AdapterName) + 3];
                    next = CopyString(retVal, reference.ObjectId, 1);
                    retVal[next++] = 0;
                    CopyString(retVal, reference.AdapterName, next);

                    retVal[0] = 4;
                    break;

                case ReferenceType.SelectedImportObject:
                    // Plus five covers the tag byte and four terminators, the closing one written
                    // after the switch.
                    retVal = new byte[Encoding.Default.GetByteCount(reference.Path) + Encoding.Default.GetByteCount(reference.Type) +
                        Encoding.Default.GetByteCount(reference.SpecializedType) + Encoding.Default.GetByteCount(reference.ObjectId) + 5];
                    next = CopyString(retVal, reference.Path, 1);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.Type, next);
                    retVal[next++] = 0;
                    next = CopyString(retVal, reference.SpecializedType, next);
                    retVal[next++] = 0;
                    CopyString(retVal, reference.ObjectId, next);

                    retVal[0] = 5;
                    break;

                default:
                    return null;
            }

            // Makes every packed array end in a zero, which also provides the final terminator for
            // the cases that do not write one themselves.
            retVal[retVal.Length - 1] = 0;
            return retVal;
        }

        public Reference GetReference(byte[] array)
        {
            Reference retVal = new Reference();
            int index;

            // The first byte selects the layout; an unknown tag leaves a default Reference with
            // ReferenceType None and all strings null, while a null array throws
            // NullReferenceException and an empty one IndexOutOfRangeException before any choice
            // is made.
            switch (array[0])
            {
                case 1:
                    index = ReadString(array, 1, out retVal.Path);
                    index = ReadString(array, index, out retVal.TempDir);
                    retVal.ReferenceType = ReferenceType.Path;
                    break;

                case 2:
                    index = ReadString(array, 1, out retVal.Path);
                    index = ReadString(array, index, out retVal.ObjectId);
                    index = ReadString(array, index, out retVal.TempDir);
                    retVal.ReferenceType = ReferenceType.PathAndObjectId;
                    break;

                case 3:
                    index = ReadString(array, 1, out retVal.DisplayPath);
                    index = ReadString(array, index, out retVal.Path);
                    index = ReadString(array, index, out retVal.ObjectId);
                    index = ReadString(array, index, out retVal.TempDir);
                    // The flag is read from the byte just after the TempDir terminator, the
                    // position MakeReference wrote it to.
                    retVal.IsExporting = array[index] != 0;
                    retVal.ReferenceType = ReferenceType.DisplayPathAndObjectId;
                    break;

                case 4:
                    index = ReadString(array, 1, out retVal.ObjectId);
                    ReadString(array, index, out retVal.AdapterName);
                    retVal.ReferenceType = ReferenceType.SelectedExportObject;
                    break;

                case 5:
                    index = ReadString(array, 1, out retVal.Path);
                    index = ReadString(array, index, out retVal.Type);
                    index = ReadString(array, index, out retVal.SpecializedType);
                    ReadString(array, index, out retVal.ObjectId);
                    retVal.ReferenceType = ReferenceType.SelectedImportObject;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Reads from index up to the next zero byte, or to the end when there is none, in the
        /// system's ANSI code page. Returns the position after the terminator: for [t,'a','b',0] read from index
        /// 1, it yields "ab" and returns 4.
        /// </summary>
        private int ReadString(byte[] array, int index, out string readString)
        {
            // Starts by assuming the string runs to the end of the array; a zero byte found in the
            // loop shortens it.
            int length = array.Length - index;

            for (int i = index; i < index + length; ++i)
            {
                if (array[i] == 0)
                {
                    length = i - index;
                    break;
                }
            }

            readString = Encoding.Default.GetString(array, index, length);

            // The added one steps over the terminator; when no terminator was found, the result
            // points one past the end of the array.
            return index + length + 1;
        }
        private int CopyString(byte[] retVal, string value, int start)
        {
            // Returns the position just after the written bytes. GetBytes throws ArgumentException
            // if the array is too small, which MakeReference avoids by sizing with the same
            // encoding's GetByteCount; a null value throws NullReferenceException on value.Length.
            return start + Encoding.Default.GetBytes(value, 0, value.Length, retVal, start);
        }
    }

    // This class represents an instance of a Automation Interface project
    // During the project open sequence one instance of this class is built for each project
    public class Project
    {
        private ITiaProject m_TiaProject;
        private Siemens.Automation.ObjectFrame.ICoreObject m_ProjectData;
        private Siemens.Automation.ObjectFrame.ICoreObject m_LibData;
        private object m_RootObject;
        private string m_ProjectFile;
        private ICommonObjectIdService m_IdService;
        private ICommandProcessor m_CommandProcessor;
        /// <summary>
        /// True only when this instance opened the project itself through the internal constructor;
        /// Close and Save act only in that case.
        /// </summary>
        private bool m_Opened;

        internal ICommandProcessor CommandProcessor
        {
            get { return m_CommandProcessor; }
        }

        internal bool Opened
        {
            get { return m_Opened; }
        }

        internal string ProjectFile
        {
            get
            {
                return m_ProjectFile;
            }
        }

        internal object RootObject
        {
            get
            {
                return m_RootObject;
            }
        }

        internal Siemens.Automation.ObjectFrame.ICoreObject ProjectRoot
        {
            get
            {
                return m_ProjectData;
            }
        }

        internal Siemens.Automation.ObjectFrame.ICoreObject LibraryRoot
        {
            get
            {
                return m_LibData;
            }
        }

        /// <summary>
        /// Opens the file without prompts, then loads the id service and command processor from the
        /// project's own working context. A non-empty coid selects the root object by id; if that
        /// id does not resolve, or resolves to something other than an ICoreObject, RootObject is
        /// null. A null or empty coid makes the project root the root object.
        /// </summary>
        internal Project(string path, string coid, ITiaProjectManager projectManager)
        {
            m_ProjectFile = path;
            OpenProjectParams parameters = new OpenProjectParams(m_ProjectFile);
            parameters.Silent = true;
            m_TiaProject = projectManager.OpenProject(parameters);
            m_ProjectData = m_TiaProject.RootObject as Siemens.Automation.ObjectFrame.ICoreObject;
            // Must be loaded before the coid lookup further down, because GetObjectFromReference
            // resolves through m_IdService.
            m_IdService = m_TiaProject.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService;
            m_CommandProcessor = m_TiaProject.WorkingContext.DlcManager.Load(
                "Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            m_Opened = true;

            if (coid != null && coid.Length > 0)
            {
                m_RootObject = GetObjectFromReference(coid) as Siemens.Automation.ObjectFrame.ICoreObject;
            }
            else
            {
                m_RootObject = m_ProjectData;
            }
        }


        /// <summary>
        /// Wraps a project that is already open; m_Opened stays false, so Close and Save do nothing
        /// for this instance, and ProjectFile holds the project's DirectoryPath instead of a path
        /// passed when opening.
        /// </summary>
        public Project(ITiaProject prj)
        {
            m_TiaProject = prj;
            m_ProjectData = m_TiaProject.RootObject as Siemens.Automation.ObjectFrame.ICoreObject;
            m_ProjectFile = m_TiaProject.DirectoryPath;
            m_IdService = m_TiaProject.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService;
            m_CommandProcessor = m_TiaProject.WorkingContext.DlcManager.Load(
                "Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            m_RootObject = m_ProjectData;
        }

        internal void Close()
        {
            if (m_Opened)
            {
                CloseProjectParams parameters = new CloseProjectParams();
                parameters.Silent = true;
                // The project is closed without prompts.
                m_TiaProject.Close(parameters);
            }
        }

        internal void Save()
        {
            if (m_Opened)
            {
                SaveProjectParams parameters = new SaveProjectParams();
                parameters.Silent = true;
                m_TiaProject.Save(parameters);
            }
        }

        internal CommonObjectId GetReferenceFromObject(object obj, CommonObjectIdFormat fmt = CommonObjectIdFormat.StoreReadableDisplayableId)
        {
            return m_IdService.GetCommonObjectId(obj, fmt);
        }

        internal object GetObjectFromReference(string coid)
        {
            // Exceptions from parsing the text are not caught here and reach the caller.
            CommonObjectId id = CommonObjectId.Parse(coid);
            return GetObjectFromReference(id, CommonObjectIdFormat.None);
        }

        internal object GetObjectFromReference(CommonObjectId id, CommonObjectIdFormat fmt = CommonObjectIdFormat.StoreReadableDisplayableId)
        {
            // Only UnresolvableIdException becomes null; any other exception from the service
            // propagates.
            try
            {
                return m_IdService.ResolveCommonObjectId(id);
            }
            catch (UnresolvableIdException)
            {
                return null;
            }
        }
    }

    public class ProjectManager
    {
        /// <summary>
        /// Handle is an index into m_Projects and is meaningful only while Valid is true and the
        /// list has not been cleared.
        /// </summary>
        public struct ProjectHandle
        {
            public bool Valid;
            public int Handle;
        };

        private ITiaProjectManager m_TiaProjectManager;
        private List<Project> m_Projects;
        private IWorkingContext m_ApplicationWorkingContext;
        private ContextObjects m_ContextObjects;

        private static IWorkingContext s_GlobalApplicationWorkingContext;
        /// <summary>
        /// Set by the first constructor call and cleared nowhere in this class, so any later
        /// construction in the same AppDomain throws CreateInstanceException.
        /// </summary>
        private static bool s_Instance;

        public ContextObjects ContextObjects
        {
            get { return m_ContextObjects; }
        }
        /// <summary>
        /// A global working context is used only if SetGlobalApplicationWorkingContext ran before
        /// this constructor; otherwise a new standalone working context is created. ContextObjects
        /// stays null until Init.
        /// </summary>
        public ProjectManager()
        {
            if (s_Instance)
                throw new CreateInstanceException("Do not create several instances of class ProjectManager");

            s_Instance = true;

            m_Projects = new List<Project>();

            if (s_GlobalApplicationWorkingContext == null)
            {
                m_ApplicationWorkingContext = new Basics.WorkingContext(false, default(WorkingContextEnvironment), (Basics.ApplicationId)"appid");
            }
            else
            {
                m_ApplicationWorkingContext = s_GlobalApplicationWorkingContext;
            }

            m_TiaProjectManager = m_ApplicationWorkingContext.DlcResolver.Get<ITiaProjectManager>();
            m_ContextObjects = null;
        }

        internal static void SetGlobalApplicationWorkingContext(IWorkingContext wc)
        {
            // Starts at wc's parent and climbs to the topmost ancestor, e.g. wc, then A, then B
            // with no parent stores B; wc must have a parent, or the loop condition dereferences
            // null.
            s_GlobalApplicationWorkingContext = wc.ParentWorkingContext;
            while (s_GlobalApplicationWorkingContext.ParentWorkingContext != null)
            {
                s_GlobalApplicationWorkingContext = s_GlobalApplicationWorkingContext.ParentWorkingContext;
            }
        }

        internal void Init()
        {
            // Wraps projects already open, in the order the project manager reports them, so their
            // list positions become their handles; ContextObjects is created only after the list
            // is filled.
            foreach (ITiaProject prj in m_TiaProjectManager.OpenedProjects)
            {
                m_Projects.Add(new Project(prj));
            }

            m_ContextObjects = new ContextObjects(this);
            ContextObjects.Reinit();
        }

        internal void Close()
        {
            // Only projects this manager opened are closed, and wrapped ones are just dropped;
            // clearing the list invalidates every handle issued so far.
            foreach (Project prj in m_Projects)
            {
                if (prj.Opened)
                {
                    prj.Close();
                }
            }
            m_Projects.Clear();
        }

        public Project GetProject(ProjectHandle handle)
        {
            // An invalid handle gives null; a valid one whose index is outside the list throws
            // ArgumentOutOfRangeException.
            if (!handle.Valid) return null;
            return m_Projects[handle.Handle];
        }

        internal ProjectHandle GetProjectFromObject(string coid)
        {
            CommonObjectId cid = CommonObjectId.Parse(coid);
            // Resolves with the id service of the application working context rather than that of
            // a single project.
            ICommonObjectIdService idService = m_ApplicationWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService;

            ProjectHandle retVal = new ProjectHandle();
            retVal.Valid = false;
            Object obj;
            try
            {
                obj = idService.ResolveCommonObjectId(cid);
            }
            catch (UnresolvableIdException)
            {
                obj = null;
            }

            if (obj is IDomainObjectP)
            {
              // Domain objects are mapped to their core object first, so both kinds reach the
              // project comparison below.
              obj = Tools.MapToCoreObject(obj);
            }

            if (obj is Siemens.Automation.ObjectFrame.ICoreObject)
            {
                // The object's Environment link is compared with each project root and the first
                // match gives the handle; no match, an unresolvable id or a non-core object leaves
                // Valid false with Handle 0.
                Siemens.Automation.ObjectFrame.ICoreObject prj = ((Siemens.Automation.ObjectFrame.ICoreObject)obj).GetLinkedObject(CoreObject.Environment);
                for (int i = 0; i < m_Projects.Count; ++i)
                {
                    if (prj.Equals(m_Projects[i].ProjectRoot))
                    {
                        retVal.Handle = i;
                        retVal.Valid = true;
                        break;
                    }
                }
            }
            return retVal;
        }

        internal void ReleaseContextObjects()
        {
            m_ContextObjects = null;
        }
        internal ICommandProcessor GetCommandProcessor(ProjectHandle handle)
        {
            if (handle.Valid)
            {
                return m_Projects[handle.Handle].CommandProcessor;
            }
            // An invalid handle falls back to the first project; with an empty list this index
            // throws ArgumentOutOfRangeException.
            return m_Projects[0].CommandProcessor;
        }

        internal ProjectHandle OpenOrCreateProject(string path, string coid)
        {
            // A project whose ProjectFile equals path under ordinal string comparison is reused
            // and coid is ignored; otherwise a new project is opened and appended, so with two
            // projects listed the new one gets handle 2.
            for (int i = 0; i < m_Projects.Count; ++i)
            {
                if (m_Projects[i].ProjectFile == path)
                {
                    ProjectHandle retVal;
                    retVal.Handle = i;
                    retVal.Valid = true;
                    return retVal;
                }
            }

            Project newProject = new Project(path, coid, m_TiaProjectManager);
            ProjectHandle newHandle;
            newHandle.Handle = m_Projects.Count;
            newHandle.Valid = true;
            m_Projects.Add(newProject);

            return newHandle;
        }

        internal object GetRootObject(ProjectHandle projectHandle)
        {
            // Uses Handle as an index without checking Valid.
            return m_Projects[projectHandle.Handle].RootObject;
        }

        internal void Save(ProjectHandle projectHandle)
        {
            // Project.Save acts only if this manager opened that project.
            m_Projects[projectHandle.Handle].Save();
        }
    }
}
