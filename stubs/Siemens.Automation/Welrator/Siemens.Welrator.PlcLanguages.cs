// Stand-in for the engineering platform's Siemens.Welrator.PlcLanguages (outside host).
namespace Siemens.Welrator.PlcLanguages
{
}
