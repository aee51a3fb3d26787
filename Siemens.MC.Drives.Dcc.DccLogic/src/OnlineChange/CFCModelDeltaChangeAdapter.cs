/*
 * Applies online-change deltas to the device's model. The only change it handles is an attribute
 * change to the Value attribute of a VariableMember object: it finds the pin named by the change's
 * identifier and writes the new string value to it. The write goes through PerformWhenAppropriate,
 * which either runs it at once or passes it to the delayed-execution delegate given at
 * construction. ExecuteAfterTransaction sends callers' actions down the same path. Every other
 * attribute change ends in an ArgumentException.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using HookHandlers;
    using Siemens.Automation.Basics;
    using BusinessLogic;
    using Common.Navigation;
    using InternalModel;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Represents the injection point of online changes into the CFC model
    /// and implements control for exceptions in the process.
    /// </summary>
    internal class CFCModelDeltaChangeAdapter : IDeltaChangeModelAdapter, IPostTransactionExecutor
    {
        /// <summary>
        /// Passed to the pin lookup together with the device, so pins are resolved within this
        /// context.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;
        private readonly UDevice m_Device;
        //Delegate function which allows us to delay execution to after RT calling context is over
        private readonly Action<Action> m_RegisterDelayedExecution;
        
        /// <summary>
        /// With no delayedExecutionFunction, every action passed to PerformWhenAppropriate runs
        /// synchronously on the caller's thread.
        /// </summary>
        public CFCModelDeltaChangeAdapter(IWorkingContext workingContext, UDevice device, Action<Action> delayedExecutionFunction = null)
        {
            m_WorkingContext = workingContext;
            m_Device = device;
            m_RegisterDelayedExecution = delayedExecutionFunction;
        }

        public void ApplyChange(AttributeChangeInfo changeInfo)
        {
            UBlockPin actualPin;
            switch (changeInfo.ObjectTypeId)
            {

                case DomainObjectIds.VariableMember.Type:
                    // The pin is looked up before the attribute id is checked, so a missing pin
                    // throws UnexpectedModelStateException even when the attribute would not be
                    // supported.
                    actualPin = CFCNavigationHelper.GetPin(m_Device, (PinIdentifier)changeInfo.ObjectIdentifier, m_WorkingContext);
                    if (actualPin == null)
                    {
                        throw new UnexpectedModelStateException("(DCC_CMDCA_001)");
                    }

                    switch (changeInfo.AttributeId)
                    {
                        case DomainObjectIds.VariableMember.Attributes.Value:
                            // The cast of changeInfo.Value to string happens inside the lambda, so
                            // a non-string value fails only when the action runs. With a delay
                            // delegate set, that is outside this call.
                            PerformWhenAppropriate(
                                () =>
                                    {
                                        // The token is released by the using block even if
                                        // SetValueWithoutHook throws.
                                        using (HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewOnlineChange))
                                        {
                                            actualPin.SetValueWithoutHook((string)changeInfo.Value);
                                        }
                                    });
                            // Returning here skips the ArgumentException below, which every
                            // unmatched object type or attribute id falls through to.
                            return;
                    }
                    break;
            }
            throw new ArgumentException("Change type not supported by this delta change adapter!");
        }

        public void ApplyChange(BlockCreationInfo creationChangeInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(TextblockCreationInfo creationChangeInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(ConnectionDeletionInfo connectionDeletionInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(ConnectionCreationInfo connectionCreationInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(BlockDeletionInfo blockDeletionInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(TextblockDeletionInfo blockDeletionInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(BlockSequenceChangeInfo blockSequenceChangeInfo)
        {
            throw new NotImplementedException();
        }

        public void ApplyChange(BlockGenericPinInfo blockGenericPinInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives other callers the same immediate-or-delayed choice used for pin writes.
        /// </summary>
        public void ExecuteAfterTransaction(Action action)
        {
            PerformWhenAppropriate(action);
        }

        /// <summary>
        /// A null delegate means immediate execution. Otherwise the action is only registered, and
        /// any exception it throws surfaces wherever the delegate later runs it.
        /// </summary>
        private void PerformWhenAppropriate(Action action)
        {
            if (m_RegisterDelayedExecution == null)
            {
                action();
                return;
            }
            m_RegisterDelayedExecution(action);
        }
    }
}
