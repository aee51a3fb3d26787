using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary> Static Helper class for easier Access to the IOnlineService DLC </summary>
    public static class TiaOnlineServiceLoader
    {
        /// <summary> Loads and returns the IOnlineService DLC </summary>
        /// <param name="startingPoint">Starting point to determine the project context</param>
        public static IOnlineService GetOnlineService(ICoreObject startingPoint)
        {
            // The working context, and with it the DLC manager, is derived from the given object.
            var dlcManager = Utilities.GetWorkingContextOfCoreObject(startingPoint).DlcManager;

            // The direct cast throws InvalidCastException if the loaded DLC is not an
            // IOnlineService. A null result is returned as null.
            return (IOnlineService)dlcManager.Load(DlcServiceIds.s_OnlineService);
        }
    }
}
