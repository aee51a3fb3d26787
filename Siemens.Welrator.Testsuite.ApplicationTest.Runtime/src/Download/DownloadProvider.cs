using System;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Aid = Siemens.Automation.OMSPlus.Managed.Aid;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download
{
    /// <summary>
    /// IDownload participant whose only effect on the device is writing the originator string in
    /// PreTargetDownload; all other phases report success without transferring data.
    /// </summary>
    internal class DownloadProvider : BaseDlc, IDownload
    {

        private ClientSession m_ClientSession;

        /// <summary>
        ///     Calculates the total size of data for CPU operations.
        /// </summary>
        /// <param name="id">is used to identify connection instance.</param>
        /// <returns>data size in byte.</returns>
        long IDownload.CalculateTotalDownloadSize(int id)
        {
            // Reports a fixed size of 1 byte for every id.
            return 1;
        }

        /// <summary>
        ///     Check whether total size of data can be calculated or not.
        /// </summary>
        /// <param name="id">is used to identify connection instance.</param>
        /// <returns>
        ///     <c>true</c>  if data size can be calculated, otherwise <c>false</c>.
        /// </returns>
        bool IDownload.CanCalculateTotalDownloadSize(int id)
        {
            // Size is reported as calculable only after Init captured a client session.
            return m_ClientSession != null;
        }

        /// <summary>
        ///     Disposes the resources which are used for downloading if
        ///     <see cref="IMessagePathFactory" /> object was set via
        ///     <see cref="M:Siemens.Automation.DomainServices.IDownload.Init(System.Int32,Siemens.Automation.CommonServices.ICommand,Siemens.Automation.DomainServices.IMessagePathFactory,Siemens.Automation.DomainServices.ILoadMessageHeadline,Siemens.Automation.DomainServices.ILoadConnection,Siemens.Automation.DomainServices.IDomainServiceProcessState,Siemens.Automation.DomainServices.ILoadData,Siemens.Automation.DomainServices.ILoadCommonData)" />.
        /// </summary>
        void IDownload.Dispose()
        {
            // Clearing the field after disposing makes a repeated Dispose harmless and makes a
            // later PreTargetDownload fail through the null check instead of using a disposed
            // session.
            m_ClientSession?.Dispose();
            m_ClientSession = null;
        }

        /// <summary>
        ///     Executes download into the device with data can be read from
        ///     corresponding <see cref="ILoadData" /> instance which was set via
        ///     <see cref="M:Siemens.Automation.DomainServices.IDownload.Init(System.Int32,Siemens.Automation.CommonServices.ICommand,Siemens.Automation.DomainServices.IMessagePathFactory,Siemens.Automation.DomainServices.ILoadMessageHeadline,Siemens.Automation.DomainServices.ILoadConnection,Siemens.Automation.DomainServices.IDomainServiceProcessState,Siemens.Automation.DomainServices.ILoadData,Siemens.Automation.DomainServices.ILoadCommonData)" />.
        /// </summary>
        /// <param name="id">is used to identify connection instance.</param>
        /// <returns>
        ///     <c>true</c>if download was successful, otherwise <c>false</c>.
        /// </returns>
        bool IDownload.Download(int id)
        {

            return true;
        }

        /// <summary>
        ///     Initializes the work to do download on the Side of the actual Engineering System.
        /// </summary>
        /// <param name="id">is used to identify connection instance.</param>
        /// <param name="command">The Command that was send.</param>
        /// <param name="messagePathFactory">
        ///     Instance of <see cref="IMessagePathFactory" /> that holds
        ///     <see cref="OomClientEngine.ComponentPathList" /> and <see cref="MessagePathHashTable" />
        /// </param>
        /// <param name="loadMessageHeadline">The Load message bar.</param>
        /// <param name="loadConnection">Is the connection to the device.</param>
        /// <param name="domainServiceProcessState">Is used to display operation messages.</param>
        /// <param name="loadData">Is the downloadable load data of the project.</param>
        /// <param name="loadCommonData">Citrix related data, but not need for this Serivce.</param>
        void IDownload.Init(int id, ICommand command,
                            IMessagePathFactory messagePathFactory,
                            ILoadMessageHeadline loadMessageHeadline,
                            ILoadConnection loadConnection,
                            IDomainServiceProcessState domainServiceProcessState,
                            ILoadData loadData, ILoadCommonData loadCommonData)
        {

            // Only the session is kept; id and the other arguments are ignored. A null connection
            // leaves the field null, so PreTargetDownload then returns false.
            m_ClientSession = loadConnection?.ClientSession;
        }

        /// <summary>
        ///     Does nothing special in this case.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if operation was successful, otherwise <c>false</c>.
        /// </returns>
        bool IDownload.PostDeviceDownload(int id)
        {

            return true;
        }

        /// <summary>
        ///     Does nothing special in this case.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if operation was successful, otherwise <c>false</c>.
        /// </returns>
        bool IDownload.PostTargetDownload(int id)
        {
            return true;
        }

        /// <summary>
        ///     Does nothing special in this case.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if operation was successful, otherwise <c>false</c>.
        /// </returns>
        bool IDownload.PreDeviceDownload(int id)
        {
            return true;
        }

        /// <summary>
        ///     Sets the originator info before the download.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if operation was successful, otherwise <c>false</c>.
        /// </returns>
        bool IDownload.PreTargetDownload(int id)
        {
            // False when there is no usable session or when the remote write reports an error.
            return SetOriginatorInfo().Succeeded;
        }

        /// <summary>
        ///     This method sets Originator-Info-Protokoll to OB-Local-Data.
        /// </summary>
        private Error SetOriginatorInfo()
        {
            return OriginatorInfo("S7-ApplicationTest");
        }

        /// <summary>
        ///     Set originator info parameter.
        /// </summary>
        /// <param name="loadType">load type.</param>
        private Error OriginatorInfo(string loadType)
        {
            // The write needs a live session with a proxy root, because the root is cast to
            // OomClientEngine below.
            if (m_ClientSession == null ||
                m_ClientSession.ObjectState ==
                ObjectStateType.OmsNonExistent ||
                m_ClientSession.ProxyObjectRoot == null)
            {
                return new Error(ErrorCode.OmErrCFactoryClosedCallParm);
            }

            GuardedObject resourcesObject = null;
            // Filled through the ref argument by SetVariableRemote; -1 stays if the call does not
            // set it.
            var           resourceError   = -1;
            var           domain          = ConnectUtil.REMANENT_DOMAIN;
            // The write targets this fixed object id and attribute id in the remanent domain.
            var           resourceRid     = new Rid(0x00000001);
            var           aid             = new Aid(4562);

            ((OomClientEngine)m_ClientSession.ProxyObjectRoot).
                GetObjectFromID(resourceRid.RID, out resourcesObject);

            // we do know the ASID precisely in the meantime
            var oiInfo = new Value();
            // The value is first typed as an empty ST scalar and then filled with the string's
            // bytes.
            oiInfo.SetEmptyValueScalar(ScalarValueType.ST);
            // ASCII encoding gives one byte per character ("S7-ApplicationTest" -> 18 bytes); any
            // non-ASCII character would become '?'.
            var oiInfoBytes = Encoding.ASCII.GetBytes(loadType);
            oiInfo.SetValue(oiInfoBytes);

            var err = m_ClientSession.SetVariableRemote(resourceRid, aid, oiInfo, domain,
                                                        ref resourceError);
            // Value and guarded object are released before returning, in this order: guard
            // released, then object disposed.
            oiInfo.Dispose();
            resourcesObject.ReleaseGuard();
            resourcesObject.Dispose();

            // The error is returned unchanged; PreTargetDownload checks only Succeeded.
            return err;
        }

        /// <summary>
        ///     <c>IDlc2</c>.Clone() does not support a specific environment,
        ///     instead returns same working context specific instance.
        /// </summary>
        /// <param name="workingContext">That will be cloned,
        ///     which also specifies the environment for the component instances returned by <c>Clone()</c></param>
        /// <returns></returns>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // The same instance serves every working context, so all callers share one
            // m_ClientSession.
            return this;
        }

        /// <summary>
        ///     This method simply returns the class name of a DLC object.
        /// </summary>
        protected override string GetClassName()
        {
            return GetType().FullName;
        }
    }
}
