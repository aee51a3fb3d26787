/*
 * Wraps another IDccBicoServerAdapter and forwards calls to it. The two calls that apply
 * connections, ExecutePendingChanges and SetConnection, first turn off parameter notifications for
 * one device and turn them back on in a finally block. Notifications are therefore turned back on
 * even when the inner call throws. AddToPendingChanges and the read members pass through without
 * touching notifications. Two members throw NotSupportedException instead of forwarding. All three
 * constructor arguments are required.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// A wrapper for <see cref="IDccBicoServerAdapter"/> that silently disables notifications when checking/writing
    /// parameters. This is useful, if the notifications come from an unexpected source (e.g. the UC) that would cause
    /// an endless loop otherwise.
    /// </summary>
    internal class SilentBicoServerAdapter : IDccBicoServerAdapter
    {

        #region Fields

        /// <summary>
        /// Inner adapter; it receives every supported call unchanged.
        /// </summary>
        private readonly IDccBicoServerAdapter m_BicoServer;

        /// <summary>
        /// Turns notifications off and back on for m_DeviceToToggle around the two applying calls.
        /// </summary>
        private readonly ISdrNotificationController m_NotificationToggler;

        /// <summary>
        /// Notifications are turned off only for this device, not for other devices.
        /// </summary>
        private readonly ICoreObject m_DeviceToToggle;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Each argument is checked on its own; the first null one throws ArgumentNullException
        /// with its name.
        /// </summary>
        public SilentBicoServerAdapter(
            IDccBicoServerAdapter bicoServer,
            ISdrNotificationController notificationToggler,
            ICoreObject deviceToToggle)
        {
            m_BicoServer = bicoServer ?? throw new ArgumentNullException(nameof(bicoServer));
            m_NotificationToggler = notificationToggler ?? throw new ArgumentNullException(nameof(notificationToggler));
            m_DeviceToToggle = deviceToToggle ?? throw new ArgumentNullException(nameof(deviceToToggle));
        }

        #endregion Construction

        #region IDccBicoServerAdapter methods

        public bool ExecutePendingChanges()
        {
            // Called before the try, so if turning off fails, the re-enable call is never made.
            DisableParameterNotifications();
            try
            {
                // The inner result is returned unchanged once notifications are back on.
                return m_BicoServer.ExecutePendingChanges();
            }
            finally
            {
                ReenableParameterNotifications();
            }
        }

        /// <summary>
        /// Same off, forward, on pattern as ExecutePendingChanges, but for a single connection.
        /// </summary>
        public void SetConnection(DccParameterReference sinkReference, DccBicoSourceReference sourceReference)
        {
            DisableParameterNotifications();
            try
            {
                m_BicoServer.SetConnection(sinkReference, sourceReference);
            }
            finally
            {
                ReenableParameterNotifications();
            }
        }

        #region Simple forwards

        /// <summary>
        /// Expression-bodied forward, so the inner factory is read on every access.
        /// </summary>
        public IDccBicoReferenceFactory DccBicoReferenceFactory => m_BicoServer.DccBicoReferenceFactory;

        /// <summary>
        /// Only queues the change without turning off notifications. Queued changes are applied
        /// later by ExecutePendingChanges, which does turn them off.
        /// </summary>
        public void AddToPendingChanges(DccParameterReference sinkReference, DccBicoSourceReference sourceReference)
        {
            m_BicoServer.AddToPendingChanges(sinkReference, sourceReference);
        }

        public string GetBicoSinkDisplayTextInAbsoluteFormat(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier)
        {
            // Throws for every input, so callers of this adapter cannot get a sink display text in
            // absolute format.
            throw new NotSupportedException();
        }

        public Tuple<ICoreObject, IDccParameter> GetSourceParameterConnectedToSync(
            ICoreObject sinkCoreObject,
            DccParameterIdentifier sinkParameterIdentifier,
            DccBicoAddress sourceBicoAddress = null)
        {
            // Also throws when sourceBicoAddress is left at its null default.
            throw new NotSupportedException();
        }

        public object GetBicoSinkValue(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdentifier)
        {
            // Read-only forwards like this one leave notifications on.
            return m_BicoServer.GetBicoSinkValue(driveObject, sinkParameterIdentifier);
        }

        public System.Collections.Generic.Dictionary<DccParameterIdentifier, System.Collections.Generic.Dictionary<ICoreObject, System.Collections.Generic.List<IDccParameter>>> GetSinkParametersConnectedTo(ICoreObject sourceCoreObject, System.Collections.Generic.IEnumerable<DccParameterIdentifier> sourceParameters)
        {
            // Returns the inner adapter's dictionary as it comes back.
            return m_BicoServer.GetSinkParametersConnectedTo(sourceCoreObject, sourceParameters);
        }

        public System.Collections.Generic.IDictionary<DccBicoSourceReference, System.Collections.Generic.IEnumerable<DccBicoConnectionInfo>> GetSinkParametersConnectedToSync(System.Collections.Generic.IEnumerable<DccBicoSourceReference> sourceReferences)
        {
            // Synchronous lookup forwarded with the given source references unchanged.
            return m_BicoServer.GetSinkParametersConnectedToSync(sourceReferences);
        }

        public DccBicoConnectionInfo GetSourceParameterConnectedToSyncGeneric(ICoreObject sinkCoreObject, DccParameterIdentifier sinkParameterIdentifier)
        {
            return m_BicoServer.GetSourceParameterConnectedToSyncGeneric(sinkCoreObject, sinkParameterIdentifier);
        }

        public string GetUnitOfSink(ICoreObject driveObject, DccParameterIdentifier sinkParameterIdentifier)
        {
            return m_BicoServer.GetUnitOfSink(driveObject, sinkParameterIdentifier);
        }

        public DccBicoConnectionInfo GetSourceParameterConnectedToSync(DccParameterReference sinkReference)
        {
            return m_BicoServer.GetSourceParameterConnectedToSync(sinkReference);
        }

        public DccBicoConnectionInfo GetDefaultConnection(DccParameterReference sinkReference)
        {
            return m_BicoServer.GetDefaultConnection(sinkReference);
        }

        public string GetBicoSinkDisplayText(ushort sinkDoNumber, DccParameterIdentifier sinkParameterIdentifier, object value)
        {
            return m_BicoServer.GetBicoSinkDisplayText(sinkDoNumber, sinkParameterIdentifier, value);
        }

        public string GetBicoSourceDisplayText(ushort sinkDriveObjectNumber, bool appendDriveObjectName, IDccParameterDescription parameterDescription)
        {
            return m_BicoServer.GetBicoSourceDisplayText(sinkDriveObjectNumber, appendDriveObjectName, parameterDescription);
        }

        #endregion

        #endregion

        #region Private members

        /// <summary>
        /// Ends the suppression started by DisableParameterNotifications for the same device.
        /// </summary>
        private void ReenableParameterNotifications()
        {
            m_NotificationToggler.ReenableNotificationsForDevice(m_DeviceToToggle);
        }

        private void DisableParameterNotifications()
        {
            // Each call here is matched by a ReenableParameterNotifications call in a finally
            // block.
            m_NotificationToggler.DisableNotificationsForDevice(m_DeviceToToggle);
        }

        #endregion 
    }
}
