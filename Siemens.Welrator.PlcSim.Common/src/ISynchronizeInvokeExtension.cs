/*
 * Runs an action on the thread that owns syn: through a blocking Invoke when called from another
 * thread, and directly otherwise.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class ISynchronizeInvokeExtension
    {
        public static void Execute(this ISynchronizeInvoke syn, System.Action act)
        {
            if (syn.InvokeRequired)
            {
                syn.Invoke(act, null);
                return;
            }
            act();
        }
    }
}
