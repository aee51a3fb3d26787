/*
 * Two yes-or-no queries on the current device: whether it is write-protected and whether it is
 * know-how protected, each asked on its own.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.Welrator.ES.InstanceStorageBaseServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    internal interface IDeviceProtectionStateProvider
    {
        bool IsDeviceWriteProtected();
        bool IsDeviceKnowhowProtected();
    }
}
