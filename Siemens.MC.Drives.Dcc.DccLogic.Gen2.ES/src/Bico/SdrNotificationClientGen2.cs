/*
 * Declares a Gen2 subtype of SdrNotificationClient that adds no behaviour. Its single constructor
 * passes the drive object, the bico connection synchronizer, the notification controller and the
 * working context unchanged to the base.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.Bico
{
    class SdrNotificationClientGen2 : SdrNotificationClient
    {
        public SdrNotificationClientGen2(ICoreObject driveObject, IBicoConnectionSynchronizer notificationTargetBL, ISdrNotificationController sdrNotificationController, IWorkingContext workingContext) : base(driveObject, notificationTargetBL, sdrNotificationController, workingContext)
        {
        }
    }
}
