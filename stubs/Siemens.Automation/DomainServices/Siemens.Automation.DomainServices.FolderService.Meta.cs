// Stand-in for the engineering platform's Siemens.Automation.DomainServices.FolderService.Meta (outside host).
namespace Siemens.Automation.DomainServices.FolderService.Meta
{
    public partial interface IVirtualFolderMeta { }
}
