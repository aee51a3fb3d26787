// Stand-in for the engineering platform's folder service (Siemens.Automation.DomainServices.FolderService, outside
// host): the folder a kind of objects is kept in below a target (one per target and type name, a folder object in the
// target's folders, FolderParentData.Folders, made on request) and plain folders below a parent. Folder metas and virtual folders are the platform's own:
// the stand-in has none.
using System;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices.FolderService.Meta;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.DomainServices.FolderService
{
    public partial class FolderService : ServiceDlc, IFolderService
    {
        public IFolderServiceMeta FolderServiceMeta => null;

        public ICoreObject CreateFolder(ICoreObject parent) => CreateFolder(parent, null);

        public ICoreObject CreateFolder(ICoreObject parent, ICoreFolderMeta folderMeta)
        {
            var meta = (CoreMetaInfo)parent.Context.Meta;
            IObjectTypeInfo folderType = meta.GetObjectType(DomainModel.FolderData.FullName) ?? meta.RegisterObjectType(DomainModel.FolderData.TypeId, DomainModel.FolderData.FullName);
            // a folder below a folder is one of its elements, of the parent's subfolder kind; below another object one of its folders
            CoreFolderMeta kind = folderMeta as CoreFolderMeta ?? Folders.FirstOrDefault(f => f.Id == KindOf(parent)?.Subfolder);
            ICoreObject folder = parent.Context.CreateInstance(folderType, parent, new CreateParams { ChildRelationId = parent.IsTypeOf(DomainModel.FolderData.TypeId) ? DomainModel.FolderData.AggregatedElements : DomainModel.FolderParentData.Folders });
            ((ICoreAttributes)folder.GetAttributeSet(typeof(ICoreAttributes))).Subtype = kind?.Id;
            return folder;
        }

        public ICoreObject GetAppropriateFolder(ICoreObject target, string typeName, bool createIfNotExisting, bool createSubFolderIfNotExisting)
        {
            // the folder of the kind that keeps the type is named as its kind
            CoreFolderMeta kind = Folders.FirstOrDefault(f => f.ObjectType == typeName);
            foreach (ICoreObject child in target.GetLinkedObjects(DomainModel.FolderParentData.Folders))
            {
                if (child.IsTypeOf(DomainModel.FolderData.TypeId) && ((ICoreAttributes)child.GetAttributeSet(typeof(ICoreAttributes))).Name == (kind?.Id ?? typeName))
                {
                    return child;
                }
            }
            if (!createIfNotExisting)
            {
                return null;
            }
            ICoreObject folder = CreateFolder(target, kind);
            ((ICoreAttributes)folder.GetAttributeSet(typeof(ICoreAttributes))).Name = kind?.Id ?? typeName;
            return folder;
        }

        public IVirtualFolderFactory CreateGenericVirtualFolderFactory() => throw new NotSupportedException("The platform stand-in has no virtual folders.");
    }
}
