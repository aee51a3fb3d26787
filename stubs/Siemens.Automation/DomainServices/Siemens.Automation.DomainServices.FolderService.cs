// Stand-in for the engineering platform's Siemens.Automation.DomainServices.FolderService (outside host).
namespace Siemens.Automation.DomainServices.FolderService
{
    public partial interface IFolder { }
    public partial interface IFolderAttributes { }
    public partial interface IFolderBL { }
    public partial interface IFolderBLImplementationFactory { }
    public partial interface IFolderBusinessLogicSnapIn { }
    public partial interface IFolderService { }
    public partial interface IVirtualFolder { }
    public partial interface IVirtualFolderFactory { }
}
