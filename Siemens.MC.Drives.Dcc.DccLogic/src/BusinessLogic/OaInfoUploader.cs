/*
 * Reads Oa application descriptors from an online target. It finds the target's online session and
 * returns null when there is none or it is not connected. Otherwise the IDccUploadOaInfos service
 * reads the info path over one channel and uploads the descriptors over another.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal static class OaInfoUploader
    {
        public static List<DccOaApplicationDescriptor> UploadInfo(ICoreObject mainNonProgrammableTarget, IWorkingContext wc)
        {
            var dccUploadOaInfos = wc.DlcResolver.Get<IDccUploadOaInfos>(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc);
            var onlineService = wc.DlcResolver.Get<IOnlineService>(DlcServiceIds.s_OnlineService);

            var targetInSession = onlineService.FindOnlineTarget(mainNonProgrammableTarget);

            if (targetInSession == null)
            {
                return null;
            }

            if (onlineService.GetOnlineState(targetInSession) != Siemens.Automation.DomainModel.TargetOnlineState.Connected)
            {
                return null;
            }

            var cciChannel = dccUploadOaInfos.GetCciChannel(targetInSession);
            var mcConnectionChannel = dccUploadOaInfos.GeMcConnectionChannel(targetInSession);

            // An empty or missing path skips the upload, and the method then returns null.
            dccUploadOaInfos.GetOaAppInfoPath(cciChannel, out var oaAppInfoPath);
            var highestOaInfos = (List<DccOaApplicationDescriptor>)null;

            if (!string.IsNullOrEmpty(oaAppInfoPath))
            {
                // The upload fills highestOaInfos through its out parameter, and that list becomes
                // the return value.
                dccUploadOaInfos.UploadOaInfo(mcConnectionChannel, oaAppInfoPath, false, out highestOaInfos, out var errorMessage);
            }

            return highestOaInfos;
        }
    }
}
