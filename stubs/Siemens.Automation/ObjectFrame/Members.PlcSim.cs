// Stand-in for the engineering platform's object frame (Siemens.Automation.ObjectFrame, outside host): a core object
// names the working context of its project; the platform's generic "Common.Create" command makes an object of the
// type named by the argument "Type" (a full type name of the project's meta) below the command's first object and
// returns it (DLC "Siemens.Automation.ObjectFrame.ObjectCreation"), with the name and subtype the arguments "Name" and
// "Subtype" give. As the object model defines them: the aggregation a child of a type goes into (a named relation, e.g.
// a sequence's "SequenceRows"), and the hooks of a type (business logic made by the factory DLC registered under the
// hook's id) that initialize a new object.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject : IWorkingContextProvider
    {
        // A relation named as the object model names it is the relation registered under that name.
        private static object RelationKey(CoreContext context, object relation)
            => relation is string name && context.CoreMeta.RelationNamed(name) is Meta.RelationInfo info ? info.Id : relation;

        private List<CoreObject> m_DeletedChildren;
        private CoreObject m_DeletedFrom;
        private int m_DeletedIndex;

        // A deletion (not one of what a deleted object aggregated) is a unit of the platform's undo manager: undone, the
        // object comes back with what it aggregated, at its place below its parent.
        private void RecordDeletion()
        {
            if (m_DeletedFrom?.IsDeleting != true)
            {
                CommonServices.Undo.UndoManager.Current?.Add(new UndoUnit(manager => { Undelete(); manager.Add(new UndoUnit(again => Delete())); }));
            }
        }

        private void Undelete()
        {
            IsDeleted = false;
            m_DeletedFrom?.AddChild(ParentRelation, this, m_DeletedIndex);
            Enumerable.Reverse(m_DeletedChildren).ToList().ForEach(child => child.Undelete());
            m_Context.CorePersistence.NotificationService.Publish(new Notification.ObjectChanges(this).Created());
        }

        internal sealed class UndoUnit : CommonServices.Undo.IUndoUnit
        {
            private readonly Action<CommonServices.Undo.IUndoManager> m_Do;

            public UndoUnit(Action<CommonServices.Undo.IUndoManager> action) { m_Do = action; }

            public int LocalSize => 1;
            public int ServerSize => 0;
            public bool Do(CommonServices.Undo.IUndoManager undoManager) { m_Do(undoManager); return true; }
        }

        internal void RunInitializeHooks()
        {
            foreach (string id in m_Context.CoreMeta.HooksOf(m_Type))
            {
                (GetBusinessLogic(id) as IInitializeHook)?.OnInitialize(this, null);
            }
        }
    }

    public partial interface IInitializeHook { void OnInitialize(ICoreObject coreObject, IInitializeParams initParams); }

    public partial class CoreContext
    {
        internal Meta.CoreMetaInfo CoreMeta => CorePersistence.CoreMeta;

        // A name given at creation that an object of the type below the parent has gets the name service's next free suffix.
        private static readonly IAttributeInfo s_Name = new Meta.AttributeSetInfo(default(Meta.AttributeSetId), typeof(ICoreAttributes).FullName).AddAttribute("Name");

        private static void MakeNameUnique(ICoreObject coreObject) => new NameService.NameServiceDlc().SetUniqueValue(coreObject, s_Name, null, false);
    }

    public class ObjectCreation : ICommandTarget, IDlc
    {
        public bool IsResponsible(ICommand command) => command.CommandID == "Common.Create";
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => IsResponsible(command);

        public CommandResult Execute(ICommand command)
        {
            var parent = command.CommandObjects?.OfType<ICoreObject>().FirstOrDefault();
            var typeName = command.Arguments?["Type"] as string;
            var type = parent == null || typeName == null ? null : parent.Context.Meta.GetObjectType(typeName);
            if (type == null)
            {
                return command.CommandResult = new CommandResult(CommandReturnCodes.ParameterLoadFailed);
            }
            var created = Private.GeneratedCodeHelper.CreateInstance(((CoreContext)parent.Context).CorePersistence.ContextFor(type, parent), type.Id, parent);
            var core = (ICoreAttributes)created.GetAttributeSet(typeof(ICoreAttributes));
            (core.Name, core.Subtype) = (command.Arguments["Name"] as string ?? core.Name, command.Arguments["Subtype"] as string ?? core.Subtype);
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok, created);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.DoUndo;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("Create");
        }

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }
}

namespace Siemens.Automation.ObjectFrame.Meta
{
    using System.Collections.Generic;
    using System.Linq;

    public partial class CoreMetaInfo
    {
        private readonly Dictionary<TypeId, RelationId> m_ChildRelations = new Dictionary<TypeId, RelationId>();
        private readonly Dictionary<TypeId, List<string>> m_Hooks = new Dictionary<TypeId, List<string>>();

        /// <summary>The relation in which objects of the child type are aggregated below their parent.</summary>
        public void RegisterChildRelation(RelationId id, TypeId childType) => m_ChildRelations[childType] = id;

        public RelationId ChildRelationOf(IObjectTypeInfo type) => m_ChildRelations.TryGetValue(type.Id, out var id) ? id : CoreObject.Children;

        public RelationInfo RelationNamed(string name) => m_Relations.Values.FirstOrDefault(r => r.Name == name);

        /// <summary>A hook of objects of the type: the id of the business-logic factory DLC that makes it.</summary>
        public void RegisterHook(TypeId type, string id)
        {
            if (!m_Hooks.TryGetValue(type, out var ids)) m_Hooks[type] = ids = new List<string>();
            ids.Add(id);
        }

        public IEnumerable<string> HooksOf(IObjectTypeInfo type) => m_Hooks.TryGetValue(type.Id, out var ids) ? ids : Enumerable.Empty<string>();
    }
}
