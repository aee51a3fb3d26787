// Stand-in for the engineering platform's folder service (Siemens.Automation.DomainServices.FolderService, outside host):
// the folder kinds an add-in's registration names (<Folder id="<subtype>" objectType="<type name kept in it>"
// subfolder="<kind of its new folders>" snapIn="<IFolderBLImplementationFactory DLC>" browsing="<its relations' browsing
// extension>" />), the command that makes a new folder in a folder (FolderService.CreateFolder), and the generic folder
// business logic: a folder's name, its relations (served by its kind's browsing extension) and its core object, which
// the kind's snap-in (the add-in's folder business logic) is handed and wraps.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService.Meta;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.DomainServices.FolderService
{
    /// <summary>A folder kind: its subtype, the object type a target keeps in it, its new folders' kind, its snap-in and browsing extension.</summary>
    public sealed class CoreFolderMeta : ICoreFolderMeta
    {
        public string Id { get; set; }
        public string ObjectType { get; set; }
        public string Subfolder { get; set; }
        public string SnapIn { get; set; }
        public string Browsing { get; set; }
    }

    public partial class FolderService : ICommandTarget
    {
        /// <summary>The folder kinds of the registration files.</summary>
        public static readonly List<CoreFolderMeta> Folders = new List<CoreFolderMeta>();

        internal static CoreFolderMeta KindOf(ICoreObject folder)
            => folder != null && folder.IsTypeOf(DomainModel.FolderData.TypeId) ? Folders.FirstOrDefault(f => f.Id == CoreAttributes(folder).Subtype) : null;

        private static ICoreAttributes CoreAttributes(ICoreObject coreObject) => (ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes));

        /// <summary>A folder's business logic: its kind's snap-in around the generic folder logic (null for a folder of no kind).</summary>
        public static IBusinessLogicObject CreateBusinessLogic(ICoreObject folder)
        {
            CoreFolderMeta kind = KindOf(folder);
            if (kind?.SnapIn == null)
            {
                return null;
            }
            var factory = (IFolderBLImplementationFactory)Basics.WorkingContext.ApplicationWorkingContextInBusinessLogic.DlcManager.Load(kind.SnapIn);
            var snapIn = (IFolderBusinessLogicSnapIn)factory.getInstance();
            snapIn.SetGenericSnapIn(new GenericFolder(folder, kind));
            ((CoreObject)folder).SetBusinessLogic(kind.SnapIn, snapIn);
            return (IBusinessLogicObject)snapIn;
        }

        // FolderService.CreateFolder on a folder of a kind: a new folder of its subfolder kind, named as the "Name" argument or "Folder_<n>".
        public bool IsResponsible(ICommand command) => command.CommandID == "FolderService.CreateFolder" && KindOf(Parent(command))?.Subfolder != null;
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => updateUi.Enabled = !Parent(command).IsReadOnly;

        public CommandResult Execute(ICommand command)
        {
            ICoreObject parent = Parent(command);
            ICoreObject folder = CreateFolder(parent);
            var names = new HashSet<string>(parent.GetLinkedObjects(DomainModel.FolderData.AggregatedElements).Where(o => o != folder).Select(o => CoreAttributes(o).Name));
            CoreAttributes(folder).Name = command.Arguments?["Name"] as string ?? Enumerable.Range(1, int.MaxValue).Select(n => "Folder_" + n).First(name => !names.Contains(name));
            return new CommandResult(CommandReturnCodes.Success, folder);
        }

        private static ICoreObject Parent(ICommand command)
        {
            object commandObject = command.CommandObjects?.Count > 0 ? command.CommandObjects[0] : null;
            commandObject = (commandObject as IReplaceCommandObject)?.ReplaceCommandObject(commandObject, command.CommandID, command.Arguments) ?? commandObject;
            return commandObject as ICoreObject ?? (commandObject as IServiceProvider)?.GetService(typeof(ICoreObject)) as ICoreObject;
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.DoUndo;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID);
        }
    }

    /// <summary>The platform's generic folder business logic, which a kind's snap-in is handed (SetGenericSnapIn).</summary>
    internal sealed class GenericFolder : IFolderBusinessLogicSnapIn, IBusinessLogicObject, IBrowsableExtender, IPropertyContainerExtender
    {
        private readonly CoreFolderMeta m_Kind;

        public GenericFolder(ICoreObject folder, CoreFolderMeta kind)
        {
            CoreObject = folder;
            m_Kind = kind;
        }

        public ICoreObject CoreObject { get; set; }
        public string Description => string.Empty;
        // a kind that keeps a target's objects is the target's system folder, the others are user folders
        public bool IsSystemfolder => m_Kind.ObjectType != null;
        public void CreateAutomaticFolders() { }

        public IPropertyAdapter Icon => null;
        public IPropertyAdapter Name => ((ObjectFrame.CoreObject)CoreObject).AttributeProperties[typeof(ICoreAttributes).FullName + ".Name"];
        public IPropertyAdapter SortingAttribute => Name;

        public event EventHandler ObjectChanged;
        public void OnObjectChanged(object sender, EventArgs eventArgs) => ObjectChanged?.Invoke(sender, eventArgs);
        public IList<string> Properties => new[] { "Name" };
        public IPropertyAdapter this[string name] => name == "Name" ? Name : null;

        public void SetCoreAttributes(ICoreAttributes coreAttributes) { }
        public void SetCoreFolderMeta(ICoreFolderMeta coreFolderMeta) { }
        public void SetFolderAttributes(IFolderAttributes folderAttributes) { }
        public void SetFolderService(IFolderService folderService) { }
        public void SetGenericSnapIn(IFolderBusinessLogicSnapIn genericSnapIn) { }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : CoreObject.GetService(serviceType);

        // A folder's relations (the tree's children) are those its kind's browsing extension serves.
        public IBrowsableCollection GetRelatedObjects(string relationName, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            var extension = m_Kind.Browsing == null ? null : (IGenericBrowserBrowsingExtension)Basics.WorkingContext.ApplicationWorkingContextInBusinessLogic.DlcManager.Load(m_Kind.Browsing);
            return extension?.GetChildren((IBrowsable)CoreObject, new[] { relationName }, filter, sorter, collectionBehavior);
        }
    }
}
