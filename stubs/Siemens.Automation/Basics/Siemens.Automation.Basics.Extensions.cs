// Stand-in for the engineering platform's Siemens.Automation.Basics.Extensions (outside host).
namespace Siemens.Automation.Basics.Extensions
{
    public static partial class BasicsExtensions { }
}
