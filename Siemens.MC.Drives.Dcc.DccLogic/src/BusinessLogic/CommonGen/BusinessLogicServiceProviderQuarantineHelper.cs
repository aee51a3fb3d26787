using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen
{
    /// <summary>
    /// Resolves text providers for a device through the business-logic service provider of that
    /// device's working context.
    /// </summary>
    internal static class BusinessLogicServiceProviderQuarantineHelper
    {
        /// <summary>
        /// Acquires a text provider for a particular device.
        /// </summary>
        /// <param name="device">The device to acquire text provider for.</param>
        /// <returns>Text provider for the given device.</returns>
        internal static ITextProvider GetTextProvider(this ICoreObject device)
        {
            IWorkingContext deviceWorkingContext = Utilities.GetWorkingContextOfCoreObject(device);
            // The device is handed over as a factory delegate. The text provider is created from
            // the service provider resolved for the device's working context.
            return TargetSystemResolver
                .HackInBLServiceProvider(deviceWorkingContext, () => device)
                .CreateTextProvider();
        }
    }
}
