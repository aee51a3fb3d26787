/*
 * Declares the members through which DCC logic reaches a drive device without depending on its
 * concrete type. Implementations expose the underlying core object and hand out the channel and
 * service objects for CCI access, file transfer, consistency checks, the online proxy and
 * monitoring. The boolean queries report the device's online state and its write and know-how
 * protection.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
    /// <summary>
    /// A drive device that DCC charts run on: its online channels, consistency, monitoring and
    /// protection state.
    /// </summary>
    internal interface IDccCompatibleDevice
    {
        ICoreObject CoreObject { get; }

        IDccCciChannel GetCCIInterface();

        IDccMcConnectionChannel GetFileTransferConnection();

        IConsistencyServices GetConsistencyServices();

        RealOnlineDeviceProxy GetRealOnlineDeviceProxy();

        IDccMonitoringModeService GetMonitoringModeService();

        bool IsOnline();

        OnlineEngineeringDeviceInformation GetOnlineEngineeringDeviceInformation();

        bool IsWriteProtected();

        bool IsKnowHowProtected();
    }
}
