// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Basics (outside host).
namespace Siemens.Welrator.HwConfiguration.Basics
{
    public partial class Meta { }
}
