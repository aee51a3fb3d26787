using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// Shared flow for every hook: privilege check, online change gatekeeping, the handler
    /// template, then applying the change to an online device.
    /// </summary>
    internal abstract class AbstractHookHandler<GenericHookParameterType> where GenericHookParameterType : IHookParameter
    {
        /// <summary>
        /// Context instance being shared for all handlers
        /// </summary>
        protected readonly DccHookContext m_DccHookContext;
        private readonly IUndoBreaker m_UndoBreaker;

        /// <summary>
        /// Hook handler base class
        /// </summary>
        /// <param name="dccHookContext">the hook context being shared for all handlers</param>
        /// <param name="undoBreaker">call this to break an undo stack</param>
        protected AbstractHookHandler(DccHookContext dccHookContext, IUndoBreaker undoBreaker)
        {
            m_DccHookContext = dccHookContext;
            m_UndoBreaker = undoBreaker;
        }

        /// <summary>
        /// Handles the hook call that is entered by CFC.
        /// </summary>
        /// <param name="workingContext">current working context of CFC</param>
        /// <param name="mode">either CHECK or EXECUTE</param>
        /// <param name="concreteHookParameter">Translates the object-specific hook context</param>
        /// <returns>The overall result; here combined from AbstractHook results (DCC errors) and actual calls (probably DCC internal errors)</returns>
        public IEsResult HandleHook(IWorkingContext workingContext, HookMode mode, GenericHookParameterType concreteHookParameter)
        {
            // While any EschewCompletely token is held, every hook returns OK at once, skipping
            // privilege checks, gatekeeper and the template alike.
            if (HookSemaphore.Instance.IsLocked(HookSemaphoreCategory.EschewCompletely))
            {
                return SinamicsResult.Ok;
            }

            switch (mode)
            {
                case HookMode.Check:
                    return CheckHook(workingContext, concreteHookParameter);
                case HookMode.Execute:
                    return ExecuteHook(workingContext, concreteHookParameter);
                // Modes other than Check and Execute are accepted without action.
                default:
                    return SinamicsResult.Ok;
            }
        }

        private IEsResult CheckHook(IWorkingContext workingContext, GenericHookParameterType concreteHookParameter)
        {
            // Imports skip the privilege check. A handler whose refusal filter returns true turns
            // the permission error into OK.
            if (concreteHookParameter.HookCallContext != HookCallContext.Import && !DccPrivilegeChecker.MayRequestChange(workingContext))
            {
                if (IsUmacOperationToBeRefusedWithFeedbackMessage(concreteHookParameter))
                {
                    return SinamicsResult.Ok;
                }

                return new SinamicsResult(SinamicsResultCode.Error_UserHasInsufficientPermission);
            }

            IDccCompatibleDevice device = concreteHookParameter.GetDevice(workingContext);

            // Check mode only asks whether a change may be requested (force: false). Approval
            // itself is requested in Execute.
            if (ShouldTreatAsOnlineChange(concreteHookParameter, device))
            {
                if (!OnlineChangeGatekeeper.Instance.MayRequestChange(concreteHookParameter, device, workingContext, out SinamicsResult reasoning, isPostChangeCall: false))
                {
                    return reasoning;
                }
            }

            return CheckHookTemplate(workingContext, concreteHookParameter);
        }
        private IEsResult ExecuteHook(IWorkingContext workingContext, GenericHookParameterType concreteHookParameter)
        {
            // Execute checks privileges again with the approval variant, so a passed Check does
            // not exempt Execute.
            if (concreteHookParameter.HookCallContext != HookCallContext.Import && !DccPrivilegeChecker.RequestApprovalForChange(workingContext))
            {
                return new SinamicsResult(SinamicsResultCode.Error_UserHasInsufficientPermission);
            }

            IDccCompatibleDevice device = concreteHookParameter.GetDevice(workingContext);
            // Decided once before the template runs. The same value tells the template whether to
            // collect change infos and decides whether they are sent to the device.
            bool wasOnlineChange = ShouldTreatAsOnlineChange(concreteHookParameter, device);
            if (wasOnlineChange)
            {
                if (!OnlineChangeGatekeeper.Instance.RequestApprovalForChange(concreteHookParameter, device, workingContext, out SinamicsResult reasoning))
                {
                    return reasoning;
                }
            }

            // A failing template returns before anything reaches the device.
            IEsResult hookResult = ExecuteHookTemplate(workingContext, concreteHookParameter, wasOnlineChange, out IEnumerable<ChangeInfo> changeInfos);

            if (!hookResult.IsOK)
            {
                return hookResult;
            }

            if (wasOnlineChange)
            {
                UDevice uDevice = new UDevice(concreteHookParameter.GetDevice(workingContext).CoreObject);
                IModelContextProvider contextProvider = GetContextProvider(concreteHookParameter, workingContext, uDevice);
                hookResult = OnlineChangeHandler.PerformOnlineChange(changeInfos, device, contextProvider);

                if (!hookResult.IsOK)
                {
                    return hookResult;
                }

                // Undo history is broken only after the device accepted the change. Failed online
                // changes return earlier and leave undo intact.
                m_UndoBreaker.BreakUndo(workingContext);
            }

            return hookResult;
        }

        private static bool ShouldTreatAsOnlineChange(GenericHookParameterType hookParameter, IDccCompatibleDevice device)
        {
            // All three must hold: device online, parameter online-relevant, and no
            // EschewOnlineChange token held.
            return device.IsOnline() && hookParameter.IsOnlineRelevant && !HookSemaphore.Instance.IsLocked(HookSemaphoreCategory.EschewOnlineChange);
        }

        /// <summary>
        /// gets the context provider that performs an online change
        /// </summary>
        /// <param name="concreteHookParameter">the parameter object to be translated</param>
        /// <param name="workingContext">the current working context</param>
        /// <param name="uDevice">the device to be changed</param>
        protected virtual IModelContextProvider GetContextProvider(GenericHookParameterType concreteHookParameter, IWorkingContext workingContext, UDevice uDevice)
        {
            // The third argument is always null here. Handlers needing more context override this
            // method.
            return new CFCModelContextProvider(workingContext, uDevice, null);
        }

        /// <summary>
        /// Overridable filter that allows deliverable-specific deny for single-step commands.
        /// Other derived handlers should be excluded. Use with care and explain, as DCC might need to document a reason
        /// that a function is denied on their side that is otherwise allowed.
        /// </summary>
        /// <param name="concreteHookParameter">translated parameter of type for current handler</param>
        /// <returns>True if no further check should be made</returns>
        protected virtual bool IsUmacOperationToBeRefusedWithFeedbackMessage(GenericHookParameterType concreteHookParameter)
        {
            // Default: no handler-specific refusal, so insufficient permissions yield the error.
            return false;
        }

        /// <summary>
        /// Template for running the according hook entry
        /// </summary>
        protected abstract IEsResult CheckHookTemplate(IWorkingContext workingContext, GenericHookParameterType concreteHookParameter);

        /// <summary>
        /// Template for running the according hook entry.
        /// </summary>
        /// <param name="collectChangeInfos">Set this to true to collect the changes that are performed</param>
        protected abstract IEsResult ExecuteHookTemplate(IWorkingContext workingContext, GenericHookParameterType concreteHookParameter, bool collectChangeInfos, out IEnumerable<ChangeInfo> changeInfos);
    }
}
