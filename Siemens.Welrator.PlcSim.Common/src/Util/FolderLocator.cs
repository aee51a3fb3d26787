using System.Linq;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Resources;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    /// <summary>
    /// The project's folders for simulation tables, sequences and event tables, directly below the project root
    /// (the open project's, unless a root is given). A folder is made when it is first asked for.
    /// </summary>
    public class FolderLocator
    {
        private readonly CurrentProject Project;

        public FolderLocator(CurrentProject project)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            Project = project;
        }

        public ICoreObject GetSimTableFolder(ICoreObject root = null) => GetFolder(root, OMResources.ID_SimTableFolderText);

        public ICoreObject GetSequenceFolder(ICoreObject root = null) => GetFolder(root, OMResources.ID_SequenceFolderText);

        public ICoreObject GetEventTableFolder(ICoreObject root = null) => GetFolder(root, OMResources.ID_EventTableFolderText);

        private ICoreObject GetFolder(ICoreObject root, string name)
        {
            root = root ?? Project.RootObject;
            using (var children = root.GetLinkedObjects(CoreObject.Children))
            {
                var folder = children.FirstOrDefault(c => c.IsTypeOf(FolderData.TypeId) && c.GetAttributes<ICoreAttributes>()?.Name == name);
                if (folder != null)
                {
                    return folder;
                }
            }
            var created = GeneratedCodeHelper.CreateInstance(root.Context, FolderData.TypeId, root);
            created.GetAttributes<ICoreAttributes>().Name = name;
            return created;
        }
    }
}
