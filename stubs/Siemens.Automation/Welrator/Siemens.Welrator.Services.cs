// Stand-in for the engineering platform's Siemens.Welrator.Services (outside host).
namespace Siemens.Welrator.Services
{
    public partial class ContainsKey { }
}
