/*
 * Builds a tree that mirrors one object's adapter description, then decides for each element
 * whether it is exported. CreateObjectTree recurses from the root: Linked supplies the matching
 * linked objects of each relation, and each child gets a smart pointer created under its parent's
 * Handle. The root's handle should therefore be set before building, because every child pointer
 * is made with it. Export later walks the m_Parent chain upward and checks each ancestor's object
 * and adapter against the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using IChartAccessControl = Siemens.Welrator.FunctionCharts.Logic.Interfaces.IChartAccessControl;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// One object of the tree an adapter object hands to the working context on export. The tree follows the
    /// adapter description: the linked objects of each child relation whose type the relation includes (a chart
    /// folder's browsing proxy as its master's domain object), those of the invisible child relations (their children
    /// count as this object's), and the folder children; nothing below a protected object whose adapter checks
    /// protection (a protected chart).
    /// </summary>
    internal class ObjectTreeElement
    {
        /// <summary>
        /// Export follows this upward. It is null for a root made with the parameterless
        /// constructor, which ends that walk.
        /// </summary>
        private readonly ObjectTreeElement m_Parent;
        private readonly List<ObjectTreeElement> m_Children = new List<ObjectTreeElement>();
        /// <summary>
        /// m_Object and m_Adapter are set only by CreateObjectTree and stay null until then; Export
        /// returns true for any element whose object or adapter is null.
        /// </summary>
        private object m_Object;
        private AdapterType m_Adapter;

        public ObjectTreeElement()
        {
        }

        public ObjectTreeElement(ObjectTreeElement parent)
        {
            m_Parent = parent;
        }

        public AutomationObjectSmartPointer Handle { get; private set; }

        public IList<ObjectTreeElement> Children
        {
            get { return m_Children; }
        }

        public void SetHandle(AutomationObjectSmartPointer handle)
        {
            Handle = handle;
        }

        public void AddChild(ObjectTreeElement child)
        {
            m_Children.Add(child);
        }

        public ResultCode CreateObjectTree(object obj, string adapterName, string specializedType, ProjectManager projectManager, ProjectManager.ProjectHandle project)
        {
            return CreateObjectTree(this, obj, adapterName, specializedType, projectManager, project);
        }

        /// <summary>Builds the children of the element for the object, as the object's adapter describes them.</summary>
        public ResultCode CreateObjectTree(ObjectTreeElement element, object obj, string adapterName, string specializedType, ProjectManager projectManager, ProjectManager.ProjectHandle project)
        {
            ContextObjects contextObjects = projectManager.ContextObjects;
            element.m_Object = obj;
            element.m_Adapter = contextObjects.GetAdapter(adapterName, specializedType, false);
            // Protection is looked up only when the adapter asks for CheckProtection. An object
            // that is not an IServiceProvider, or that offers no access control, counts as
            // unprotected.
            IChartAccessControl access = element.m_Adapter == null || !element.m_Adapter.CheckProtection ? null
                : (obj as System.IServiceProvider)?.GetService(typeof(IChartAccessControl)) as IChartAccessControl;
            // An unknown adapter or a protected object gives a leaf with no children, and the
            // result is still OK rather than a failure.
            if (element.m_Adapter == null || access != null && access.GetProtection() != null)
                return ResultCode.OK;
            foreach (AdapterInformation.ChildRelation relation in element.m_Adapter.ChildRelations)
                foreach (KeyValuePair<object, AdapterInformation.IncludedType> child in Linked(obj, relation))
                {
                    ObjectTreeElement childElement = new ObjectTreeElement(element);
                    // The pointer is created before the recursive call, because that call uses
                    // this child's Handle as the parent of the grandchildren's pointers.
                    childElement.SetHandle(contextObjects.CreateSmartPointer(child.Key, child.Value.AdapterName, child.Value.SpecializedType, element.Handle, project));
                    ResultCode result = CreateObjectTree(childElement, child.Key, child.Value.AdapterName, child.Value.SpecializedType, projectManager, project);
                    // The first failing subtree stops the whole build, and its code is returned up
                    // every level. Children added before the failure stay in the tree.
                    if (result != ResultCode.OK)
                        return result;
                    element.AddChild(childElement);
                }
            foreach (AdapterInformation.ChildRelation relation in element.m_Adapter.InvisibleChildRelation)
                foreach (KeyValuePair<object, AdapterInformation.IncludedType> invisible in Linked(obj, relation))
                {
                    ObjectTreeElement invisibleElement = new ObjectTreeElement(element);
                    // The invisible element reuses this element's handle, so pointers made for its
                    // children name this element as their parent.
                    invisibleElement.SetHandle(element.Handle);
                    ResultCode result = CreateObjectTree(invisibleElement, invisible.Key, invisible.Value.AdapterName, invisible.Value.SpecializedType, projectManager, project);
                    if (result != ResultCode.OK)
                        return result;
                    // Only the invisible element's children are kept. They still hold the
                    // discarded element as m_Parent, so Export's upward walk passes through the
                    // invisible object and its adapter.
                    element.m_Children.AddRange(invisibleElement.m_Children);
                }
            // Folder numbers are one-based: the description entry at index 0 becomes folder 1 in
            // the pointer created below.
            for (int index = 0; index < element.m_Adapter.FolderChildRelations.Count; index++)
            {
                ObjectTreeElement folderElement = new ObjectTreeElement(element);
                // A folder element shares its owner's adapter but has no object. Export therefore
                // returns true for the folder itself and skips it when walking up from its
                // children.
                folderElement.m_Adapter = element.m_Adapter;
                folderElement.SetHandle(contextObjects.CreateSmartPointerForFolder(obj, adapterName, specializedType, index + 1, element.Handle, project));
                foreach (AdapterInformation.FolderRelation relation in element.m_Adapter.FolderChildRelations[index].Relations)
                    foreach (KeyValuePair<object, AdapterInformation.IncludedType> child in Linked(obj, relation))
                    {
                        ObjectTreeElement childElement = new ObjectTreeElement(folderElement);
                        childElement.SetHandle(contextObjects.CreateSmartPointer(child.Key, child.Value.AdapterName, child.Value.SpecializedType, folderElement.Handle, project));
                        ResultCode result = CreateObjectTree(childElement, child.Key, child.Value.AdapterName, child.Value.SpecializedType, projectManager, project);
                        if (result != ResultCode.OK)
                            return result;
                        folderElement.AddChild(childElement);
                    }
                element.AddChild(folderElement);
            }
            return ResultCode.OK;
        }

        /// <summary>The objects linked by the relation whose types it includes, each with the type that matched.</summary>
        private static IEnumerable<KeyValuePair<object, AdapterInformation.IncludedType>> Linked(object obj, AdapterInformation.FolderRelation relation)
        {
            // An object that is neither a domain object nor a core object leaves linked null, and
            // nothing is yielded.
            IEnumerable linked = null;
            if (obj is IDomainObject)
                linked = ((IDomainObject)obj).GetLinkedObjects(relation.RelationId);
            else if (obj is ICoreObject)
                linked = string.IsNullOrEmpty(relation.RelationName)
                    ? ((ICoreObject)obj).GetLinkedObjects((Siemens.Automation.ObjectFrame.Meta.RelationId)relation.RelationId)
                    : ((ICoreObject)obj).GetLinkedObjects(relation.RelationName);
            if (linked == null)
                yield break;
            foreach (object child in linked)
                foreach (AdapterInformation.IncludedType type in relation.IncludedTypes)
                {
                    // A domain child matches on its type id and a core child on its full type
                    // name. A child of any other kind never matches.
                    bool matches = child is IDomainObject
                        ? ((IDomainObject)child).GetObjectType().Id == type.TypeId
                        : child is ICoreObject && ((ICoreObject)child).GetObjectType().FullName == type.TypeName;
                    if (matches)
                    {
                        // a browsing proxy (in a chart folder) stands for its master's domain object (a resource or chart)
                        ICoreObject proxy = child as ICoreObject;
                        yield return new KeyValuePair<object, AdapterInformation.IncludedType>(proxy != null && proxy.IsTypeOf(BrowsingProxyData.TypeId)
                            ? proxy.GetLinkedObject(BrowsingProxyData.BrowsingMaster).MapToDomainObject() : child, type);
                        // Stopping at the first matching type yields each linked child at most
                        // once, paired with the earliest included type that fits it.
                        break;
                    }
                }
        }

        /// <summary>
        /// Whether the element goes into the working context: always without a selection, or when its adapter exports it
        /// unselected; a selected export takes the selected objects (and what lies below them).
        /// </summary>
        public bool Export(ProjectManager projectManager, ProjectManager.ProjectHandle project)
        {
            SelectedObjects selection = projectManager.ContextObjects.Selection;
            // Without a selection, or with an empty one, every element is exported. Elements with
            // no adapter, no object, or an adapter that exports unselected are also exported in
            // every case.
            if (selection == null || !selection.HasObjects() || m_Adapter == null || m_Adapter.ExportIfNotSelected || m_Object == null)
                return true;
            // A selected ancestor that is exported only when selected pulls in everything below
            // it. For example, if a selected chart's adapter lacks ExportIfNotSelected, every
            // descendant returns true here.
            for (ObjectTreeElement element = m_Parent; element != null; element = element.m_Parent)
                if (element.m_Object != null && element.m_Adapter != null && !element.m_Adapter.ExportIfNotSelected && element.IsSelected(projectManager, project))
                    return true;
            return IsSelected(projectManager, project);
        }

        private bool IsSelected(ProjectManager projectManager, ProjectManager.ProjectHandle project)
        {
            // The selection is matched on the project's handle together with the object's binary
            // reference, built without folders.
            return projectManager.ContextObjects.Selection.Contains(project.Handle,
                projectManager.GetProject(project).GetReferenceFromObject(m_Object, Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat.BinaryWoutFoldersAndAts));
        }
    }
}
