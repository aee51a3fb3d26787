// Stand-in for the controller object-model client's trace (Siemens.Automation.OMSPlus.Managed, outside host): its
// error channel, written to the process's standard error.
namespace Siemens.Automation.OMSPlus.Managed
{
    public static partial class Trace
    {
        public static System.IO.TextWriter Error => System.Console.Error;
    }
}
