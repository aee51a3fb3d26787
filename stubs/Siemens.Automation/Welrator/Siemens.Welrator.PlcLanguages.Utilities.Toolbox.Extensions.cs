// Stand-in for the engineering platform's Siemens.Welrator.PlcLanguages.Utilities.Toolbox.Extensions (outside host).
namespace Siemens.Welrator.PlcLanguages.Utilities.Toolbox.Extensions
{
    public partial interface ICoreExtensionServiceFacade { }
}
