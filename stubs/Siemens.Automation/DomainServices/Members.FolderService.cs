// Stand-in for the engineering platform's Siemens.Automation.DomainServices.FolderService and DomainModel (outside
// host): folder contracts and the generated data-class identifiers of the folder and library types.
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService.Meta;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.DomainServices.FolderService
{
    public partial interface IFolderBL
    {
        ICoreObject CoreObject { get; set; }
    }

    public partial interface IFolder
    {
        string Description { get; }
        bool IsSystemfolder { get; }
        void CreateAutomaticFolders();
    }

    public partial interface IFolderBusinessLogicSnapIn : IFolderBL, IFolder, IServiceProvider
    {
        IPropertyAdapter Icon { get; }
        IPropertyAdapter Name { get; }
        IPropertyAdapter SortingAttribute { get; }
        void OnObjectChanged(object sender, EventArgs eventArgs);
        void SetCoreAttributes(ICoreAttributes coreAttributes);
        void SetCoreFolderMeta(ICoreFolderMeta coreFolderMeta);
        void SetFolderAttributes(IFolderAttributes folderAttributes);
        void SetFolderService(IFolderService folderService);
        void SetGenericSnapIn(IFolderBusinessLogicSnapIn genericSnapIn);
    }

    public partial interface IFolderBLImplementationFactory
    {
        IFolderBL getInstance();
    }

    public partial interface IFolderService
    {
        IFolderServiceMeta FolderServiceMeta { get; }
        ICoreObject CreateFolder(ICoreObject parent);
        ICoreObject CreateFolder(ICoreObject parent, ICoreFolderMeta folderMeta);
        ICoreObject GetAppropriateFolder(ICoreObject target, string typeName, bool createIfNotExisting, bool createSubFolderIfNotExisting);
        IVirtualFolderFactory CreateGenericVirtualFolderFactory();
    }

    public partial interface IVirtualFolder : IBrowsable, IDomainContext, IServiceProvider
    {
        CommandResult ForcedSubPaste_Execute(ICommand command);
        bool ForcedSubPaste_UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI);
    }

    public partial interface IVirtualFolderFactory
    {
        void Initialize(IFolderService folderService, IVirtualFolderMeta virtualFolderMeta);
        IVirtualFolder CreateInstance(IBrowsable parent);
        IVirtualFolder CreateUniqueInstance(IBrowsable parent);
    }
}

namespace Siemens.Automation.DomainServices.FolderService.Meta
{
    public partial interface IVirtualFolderMeta
    {
        string UniversalType { get; }
    }

    public partial interface IFolderServiceMeta
    {
        ICoreFolderMetaCollection CoreFolders { get; }
    }

    public partial interface ICoreFolderMetaCollection
    {
        ICoreFolderMeta[] this[string[] folderIds] { get; }
        string[] Identify(string folderName);
    }
}

namespace Siemens.Automation.DomainModel
{
    public static partial class FolderData
    {
        public static readonly TypeId TypeId = new TypeId(9001);
        public static readonly string FullName = "Siemens.Automation.DomainModel.FolderData";
        public static readonly RelationId AggregatedElements = new RelationId(9101);
        public static readonly RelationId AggregatingFolder = FolderElementData.AggregatingFolder;
    }

    public static class FolderElementData
    {
        public static readonly RelationId AggregatingFolder = new RelationId(9102);
    }

    public static class FolderParentData
    {
        public static readonly TypeId TypeId = new TypeId(9002);
        public static readonly RelationId Folders = global::Siemens.Automation.ObjectFrame.ProjectData.Folders;
    }

    public static partial class ControllerTargetData
    {
        public static readonly string FullName = "Siemens.Automation.DomainModel.ControllerTargetData";
    }

    public static class LibraryData
    {
        public static readonly TypeId TypeId = new TypeId(9003);
        public static readonly string FullName = "Siemens.Automation.DomainModel.LibraryData";
    }

    public static class LibraryMasterCopyData
    {
        public static readonly RelationId VisibleParts = new RelationId(9103);
    }

    public static class EAMTZTagData
    {
        public static readonly string FullName = "Siemens.Automation.DomainModel.EAMTZTagData";
    }
}
