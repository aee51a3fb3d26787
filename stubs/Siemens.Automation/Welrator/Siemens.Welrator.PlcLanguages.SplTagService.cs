// Stand-in for the engineering platform's Siemens.Welrator.PlcLanguages.SplTagService (outside host).
namespace Siemens.Welrator.PlcLanguages.SplTagService
{
    public partial interface ISplTagService { }
}
