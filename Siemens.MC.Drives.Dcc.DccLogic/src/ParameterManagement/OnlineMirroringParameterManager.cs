/*
 * Pairs a parameter manager for an offline drive object with a second manager for the matching
 * online object, so parameter changes go to both. The second manager exists only when the device
 * was online at construction. The online check happens once, so going online later adds no mirror.
 */
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    /// <summary>
    /// Adds online mirroring if the device is online: parameter changes are also applied to the online object.
    /// </summary>
    internal class OnlineMirroringParameterManager : ParameterManager, IParameterManager
    {
        private readonly IParameterManager m_OnlineMirror = null;


        public OnlineMirroringParameterManager(IWorkingContext workingContext, UDriveObject offlineDriveObject)
            : base(workingContext, offlineDriveObject.CoreObject)
        {
            ICoreObject driveObj = offlineDriveObject.CoreObject;
            IOnlineService onlineService = TiaOnlineServiceLoader.GetOnlineService(driveObj);
            if (onlineService != null)
            {
                if (offlineDriveObject.UDevice.IsOnline(onlineService))
                {
                    var onlineObj = onlineService.FindOnlineObject(driveObj);
                    this.m_OnlineMirror = new ParameterManager(workingContext, onlineObj);
                }
            }
        }

        /// <summary>
        /// The online object is written first and the offline one second; this overload reports no
        /// result.
        /// </summary>
        public void ChangeParameterValue(DccBicoAddress param, object value)
        {
            if (this.m_OnlineMirror != null)
            {
                this.m_OnlineMirror.ChangeParameterValue(param, value);
            }
            base.ChangeParameterValue(param, value);
        }

        /// <summary>
        /// Writes online first and touches the offline object only if that write succeeded, so a
        /// failed online write skips the offline write and returns false. Without a mirror the
        /// result is the offline result alone.
        /// </summary>
        public bool ChangeParameterValue(DccParameterIdentifier param, object value)
        {
            bool hasSuccess = true;
            if (this.m_OnlineMirror != null)
            {
                hasSuccess = this.m_OnlineMirror.ChangeParameterValue(param, value);
            }
            if (hasSuccess)
            {
                hasSuccess = base.ChangeParameterValue(param, value);
            }
            return hasSuccess;
        }
    }
}
