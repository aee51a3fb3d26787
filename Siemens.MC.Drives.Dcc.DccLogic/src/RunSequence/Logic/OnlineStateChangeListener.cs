/*
 * Keeps the run-sequence editor in step with the online state of one environment's control unit.
 * It updates the editor frame state, the environment's online core object and the sequence view
 * together. The listener receives notifications only after RegisterForOnline has subscribed it to
 * the environment's online service, and UnRegisterForOnline detaches it. GoneOnline switches
 * everything online when the connection is established and switches it back when the target
 * reports Offline. GoingOffline resets everything whenever the control unit is among the targets,
 * and other core objects are ignored.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataModel.CoreObjectView;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Argument = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument;


namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    internal class OnlineStateChangeListener : IOnlineNotification
    {

        /// <summary>
        /// Supplies the control unit core object, online service, view frame and sequence view to
        /// every handler. GoneOnline tolerates a null environment, but GoingOffline, the
        /// registration methods and the editor-state helpers dereference it directly.
        /// </summary>
        private readonly BrowsableGridEnvironment m_Environment;

        public OnlineStateChangeListener(BrowsableGridEnvironment environment)
        {
            m_Environment = environment;
        }

        /// <summary>
        /// Going offline is not vetoed for any target.
        /// </summary>
        public bool CanGoOffline(ICoreObject target)
        {
            return true;
        }

        public OnlineUpdatePriority GetUpdatePriority(ICoreObject target)
        {
            return OnlineUpdatePriority.Normal;
        }

        /// <summary>
        /// Tells the listeners that the specified objects are about to go offline.
        /// </summary>
        public void GoingOffline(ICoreObjectCollection targetList)
        {
            Argument.VerifyNotNull(targetList, "targetList");

            foreach (object coreObject in targetList)
            {
                // Matches with Equals against the control unit, while GoneOnline uses reference
                // identity. The environment is reset once for each matching entry in the
                // collection.
                if (coreObject.Equals(m_Environment.ControlUnitCoreObject))
                {
                    m_Environment.ResetOnlineCoreObject();
                    m_Environment.SequenceView.GoOffline();
                    SetEditorOffline();
                }
            }
        }

        public void GoingOnline(ICoreObjectCollection targetList) { }

        public void GoneOnline(ICoreObject target)
        {
            if (m_Environment is null)
            {
                return;
            }

            // Reference identity means only the environment's own control unit instance can change
            // the editor state.
            if (!ReferenceEquals(target, m_Environment.ControlUnitCoreObject))
            {
                return;
            }

            TargetOnlineState targetOnlineState = m_Environment.OnlineService.GetOnlineState(target);

            // The IsOnline guard turns a repeated ConnectionEstablished notification into a no-op,
            // so the view is not switched online twice.
            if (targetOnlineState == TargetOnlineState.ConnectionEstablished
                && !m_Environment.IsOnline)
            {
                SetEditorOnline();
                m_Environment.SetOnlineCoreObject();
                m_Environment.SequenceView.GoOnline();
                return;
            }

            // Any other state, or a state that already matches IsOnline, leaves the editor, the
            // environment and the view unchanged.
            if (targetOnlineState == TargetOnlineState.Offline && m_Environment.IsOnline)
            {
                SetEditorOffline();
                m_Environment.ResetOnlineCoreObject();
                m_Environment.SequenceView.GoOffline();
            }
        }


        /// <summary>
        /// OnlineService is dereferenced here without a check, whereas UnRegisterForOnline
        /// tolerates a missing service.
        /// </summary>
        internal void RegisterForOnline()
        {
            m_Environment.OnlineService.RegisterForOnline(this);
        }

        internal void UnRegisterForOnline()
        {
            m_Environment.OnlineService?.UnregisterForOnline(this);
        }

        private void SetEditorOnline()
        {
            // The editor frame is fetched from the view frame on every call, and the cast assumes
            // that the service is present.
            IEditorFrame editorFrame = (IEditorFrame)m_Environment.ViewFrame.GetService(typeof(IEditorFrame));
            editorFrame.EditorState = EditorState.Online;
        }

        private void SetEditorOffline()
        {
            IEditorFrame editorFrame = (IEditorFrame)m_Environment.ViewFrame.GetService(typeof(IEditorFrame));
            editorFrame.EditorState = EditorState.Offline;
        }


    }
}
