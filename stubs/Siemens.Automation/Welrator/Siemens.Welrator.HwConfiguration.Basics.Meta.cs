// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Basics.Meta (outside host).
namespace Siemens.Welrator.HwConfiguration.Basics.Meta
{
    public partial interface IHwcnMetaService { }
}
