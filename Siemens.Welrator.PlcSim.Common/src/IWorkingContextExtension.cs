/*
 * Forwards DLC lookups from a working context to its DLC manager, so the type-to-id table of
 * IDlcManagerExtension applies here too.
 */
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class IWorkingContextExtension
    {
        public static T GetDlc<T>(this IWorkingContext wc, string id = null)
        {
            return wc.DlcManager.Get<T>(id);
        }
    }
}
