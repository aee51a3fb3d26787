// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Basics.Basics (outside host).
namespace Siemens.Welrator.HwConfiguration.Basics.Basics
{
    public partial interface IHwcnBasicsFacade { }
}
