// Stand-in for the engineering platform's Siemens.Automation.Compression (outside host).
namespace Siemens.Automation.Compression
{
    public partial class ZlibDeflateStream : System.IO.Stream { }
}
