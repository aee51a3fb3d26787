// Stand-in for the engineering platform's project library (Siemens.Automation.DomainModel.LibraryData, outside host):
// a project's library is a root object of its project context with its type system folders (subtypes
// LibraryTypeSystemFolder: the user's types; LibrarySystemTypeSystemFolder: the system types, such as imported block
// libraries) in its folders (FolderParentData.Folders). Made when the project is opened.
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.DomainModel
{
    internal static class ProjectLibrary
    {
        internal static ICoreObject Create(CorePersistence persistence)
        {
            var meta = persistence.CoreMeta;
            IObjectTypeInfo libraryType = meta.GetObjectType(LibraryData.FullName) ?? meta.RegisterObjectType(LibraryData.TypeId, LibraryData.FullName);
            IObjectTypeInfo folderType = meta.GetObjectType(FolderData.FullName) ?? meta.RegisterObjectType(FolderData.TypeId, FolderData.FullName);
            ICoreObject library = persistence.ProjectContext.CreateInstance(libraryType, null);
            foreach (string subtype in new[] { "LibraryTypeSystemFolder", "LibrarySystemTypeSystemFolder" })
            {
                ICoreObject folder = persistence.ProjectContext.CreateInstance(folderType, library, new CreateParams { ChildRelationId = FolderParentData.Folders });
                var attributes = (ICoreAttributes)folder.GetAttributeSet(typeof(ICoreAttributes));
                attributes.Name = subtype;
                attributes.Subtype = subtype;
            }
            return library;
        }
    }
}
