/*
 * Chart logic for a program that combines opening checks with a per-session lock state.
 * CanBeOpened validates the editor and target system and, when opening for editing, may show the
 * protection dialog and unlock. OnEditorOpened and OnEditorClosed track open view frames: the lock
 * state moves from Unknown to Locked on open and is reset to Unknown once the last frame closes.
 * The IChartAccessControl members pack the protection as a "mode:hash" string, split it again on
 * write, and check passwords through ProtectionHelper.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.CoreModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ChartLogicProgram : ChartLogic<Program>,
        IChartAccessControl
    {
        /// <summary>
        /// View frames currently showing this program; null whenever none is open, so the list
        /// exists only while an editor is open.
        /// </summary>
        private List<object> m_OpenEditors;
        /// <summary>
        /// Backing field for LockState; assign through the property so the environment-change
        /// notification is raised.
        /// </summary>
        private LockState m_LockState;

        public ChartLogicProgram(Program orgUnit) : base(orgUnit)
        {
        }

        #region IChartLogic

        public override bool CanBeOpened(IWorkingContext uiContext, ValidationCallContext callContext)
        {
            TargetSystem targetSystem = m_OrgUnit.GetTargetSystem();
            // Refuses without an editor, without a target system, or when the target system
            // rejects the program for this call context.
            if (!m_OrgUnit.HasEditor() || targetSystem == null || !targetSystem.ValidateSystem(m_OrgUnit, callContext))
                return false;

            // If the chart is opened for display on editing a process object,
            // there is no protection handling.
            if (callContext == ValidationCallContext.OpenChartForEditing && LockState != LockState.Unlocked)
            {
                // A locked program whose parent's code and tags are inaccessible cannot be
                // unlocked, so the user gets a feedback message and opening fails.
                if (!m_OrgUnit.Parent.IsAccessible(AccessArea.CodeAndTags))
                {
                    EsResultHelper.ShowFeedbackMessage("FunctionCharts", "AccessError", null, null, m_OrgUnit.WorkingContext);
                    return false;
                }
                // Unprotected programs unlock without a dialog; otherwise the dialog decides. A
                // refused dialog leaves the lock state unchanged, but the method still returns
                // true below.
                if (Tools.GetCoreAttributes(m_OrgUnit.CoreObject).Protection == ProtectionMode.None || new ProtectionDialogs(uiContext).Access(m_OrgUnit))
                {
                    LockState = LockState.Unlocked;
                }
            }

            return true;
        }

        public override ICatalogCollection GetCatalog()
        {
            // A deleted program yields no catalog instead of querying its target system.
            if (m_OrgUnit.IsDeleted)
                return null;

            // The catalog wraps the items generated by the target system together with the
            // target's meta data.
            IDisplayItemCollection generated = m_OrgUnit.GetTargetSystem().GetCatalog(m_OrgUnit);
            TargetMeta meta = m_OrgUnit.GetTargetMeta();
            return new CatalogItemCollection(generated, meta);
        }

        public override void OnEditorOpened(IViewFrame viewFrame)
        {
            if (m_OpenEditors == null)
                m_OpenEditors = new List<object>(2);

            // The Contains check keeps a frame that is reported open twice from being counted
            // twice, so one close removes it fully.
            if (!m_OpenEditors.Contains(viewFrame))
                m_OpenEditors.Add(viewFrame);

            // This method is also called when reopening the industry editor.
            // In this case, the editor user has seen the dialog, and thus
            // the program was unlocked for him before. Regardless of whether the 
            // protection has changed in the meantime, he is allowed to unlock the
            // program again, see chart logic methods OpenCompactView, _OnNavigationClicked
            // and _OnEdit in the industry editor.
            if (LockState == LockState.Unknown)
                LockState = LockState.Locked;
        }

        public override void OnEditorClosed(IViewFrame viewFrame)
        {
            if (m_OpenEditors != null)
                m_OpenEditors.Remove(viewFrame);
            // After the last frame closes (or a close arrives with nothing recorded), the state
            // returns to Unknown, so the next open starts again from Locked.
            if (m_OpenEditors == null || m_OpenEditors.Count == 0)
            {
                m_OpenEditors = null;
                LockState = LockState.Unknown;
            }
            m_OrgUnit.Factory.DisplayDataBuffer.Clear(m_OrgUnit);
        }

        #endregion

        #region IChartAccessControl

        public LockState LockState
        {
            get
            {
                return m_LockState;
            }
            set
            {
                // Accessibility is sampled before and after the assignment, so
                // OnEnvironmentChanged runs only when the new state flips it; if both samples give
                // the same result, nothing is raised.
                bool wasAccessible = m_OrgUnit.IsAccessible(AccessArea.CodeAndTags);
                m_LockState = value;
                bool isAccessible = m_OrgUnit.IsAccessible(AccessArea.CodeAndTags);

                if (wasAccessible != isAccessible)
                {
                    m_OrgUnit.OnEnvironmentChanged();
                }
            }
        }

        string IChartAccessControl.GetProtection()
        {
            string hash;
            var mode = m_OrgUnit.GetProtection(out hash);
            // For example, mode "M" with hash "h" gives "M:h", while an empty hash gives just "M";
            // SetProtection splits this form again.
            return String.IsNullOrEmpty(hash) ? mode : mode + ":" + hash;
        }

        IEsResult IChartAccessControl.CanSetProtection()
        {
            return m_OrgUnit.CanSetProtection();
        }

        IEsResult IChartAccessControl.SetProtection(string protection)
        {
            // Splits at the first colon: "M:h" becomes mode "M" and hash "h", and everything after
            // that colon goes to the hash. A string without a colon, or null (index -1), is passed
            // on whole with a null hash.
            var index = protection?.IndexOf(':') ?? -1;
            return
                index < 0 ?
                    m_OrgUnit.SetProtection(protection, null) :
                    m_OrgUnit.SetProtection(protection.Substring(0, index), protection.Substring(index + 1));
        }

        bool IChartAccessControl.ValidatePassword(SecureString password)
        {
            string hash,_;
            hash  = m_OrgUnit.GetProtection(out _);

            // When the string returned by GetProtection is empty, only a null or empty password is
            // accepted; otherwise the check is left to ProtectionHelper.CheckHash.
            return
                String.IsNullOrEmpty(hash) ?
                    password == null || password.Length == 0 :
                    ProtectionHelper.CheckHash(password, hash);
        }

        bool IChartAccessControl.IsAccessGranted()
        {
            return m_OrgUnit.IsAccessible(AccessArea.CodeAndTags);
        }

        void IChartAccessControl.GrantAccess()
        {
            // Unlocking goes through the property, so any change in accessibility is announced.
            LockState = LockState.Unlocked;
        }

        void IChartAccessControl.DenyAccess()
        {
            // Access is denied by resetting to Unknown rather than Locked; an editor opened later
            // turns Unknown into Locked again.
            LockState = LockState.Unknown;
        }

        #endregion
    }
}
