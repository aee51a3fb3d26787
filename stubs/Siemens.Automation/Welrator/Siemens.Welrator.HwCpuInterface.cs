// Stand-in for the engineering platform's Siemens.Welrator.HwCpuInterface (outside host).
namespace Siemens.Welrator.HwCpuInterface
{
}
