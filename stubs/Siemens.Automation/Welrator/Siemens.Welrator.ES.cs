// Stand-in for the engineering platform's Siemens.Welrator.ES (outside host).
namespace Siemens.Welrator.ES
{
    public partial class CopyEngine { }
}
