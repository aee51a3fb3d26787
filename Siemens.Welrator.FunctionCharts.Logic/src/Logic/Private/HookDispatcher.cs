using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Dispatches hook executions.
    /// </summary>
    /// <typeparam name="TContext">The context type.</typeparam>
    internal abstract class HookDispatcher<TContext> : IHookExecution<TContext>, IHookOnlineAccess
        where TContext : class
    {
        /// <summary>
        /// Parallel lists: entry i of m_OrderIds is the order ID of entry i of m_HookExecution, and
        /// m_OrderIds stays sorted ascending.
        /// </summary>
        private List<int> m_OrderIds;
        private List<Func<TContext, IEsResult>> m_HookExecution;


        /// <summary>
        /// Gets the target system.
        /// </summary>
        internal TargetProxy TargetSystem { get; private set; }


        /// <summary>
        /// Prepares hook execution.
        /// </summary>
        /// <param name="targetSystem">The target system.</param>
        /// <param name="callContext">The call context.</param>
        /// <param name="checkOnly">A flag indicating whether only a check should be performed (<see cref="CheckOnly"/>).</param>
        /// <returns>The result or <c>null</c> on success.</returns>
        internal IEsResult PrepareHook(TargetProxy targetSystem, HookCallContext callContext, bool checkOnly)
        {
            TargetSystem = targetSystem;
            CallContext = callContext;
            CheckOnly = checkOnly;

            // Without a target system or call context the lists are not rebuilt, so nothing is
            // prepared for a later ExecuteHook call.
            if (TargetSystem == null || CallContext == HookCallContext.None)
            {
                return EsResult.OK;
            }

            var moduleCount = TargetSystem.Modules.Length;

            // The capacity is one entry per module plus the leading placeholder for the target
            // system itself.
            m_OrderIds = new List<int>(moduleCount + 1);
            m_HookExecution = new List<Func<TContext, IEsResult>>(moduleCount + 1);

            // Start with null execution for the target system.

            m_OrderIds.Add(0);
            // This null entry is handed to ExecuteHook(Func) like any other, so implementations
            // must accept a null hook execution.
            m_HookExecution.Add(null);

            // The module list is enumerated under the target's read context.
            using (TargetSystem.Monitor.EnterReadContext())
            {
                foreach (var module in TargetSystem.Modules)
                {
                    // The first failing module stops preparation; later modules are skipped and
                    // entries scheduled so far stay in the lists.
                    var result = PrepareHook(module);

                    if (!EsResultHelper.IsNullOrOK(result))
                    {
                        return result;
                    }
                }
            }

            return EsResult.OK;
        }

        /// <summary>
        /// Prepares the hook for the specified module. 
        /// </summary>
        protected abstract IEsResult PrepareHook(TargetModule module);

        /// <summary>
        /// Executes the hook. 
        /// </summary>
        protected abstract IEsResult ExecuteHook(Func<TContext, IEsResult> hookExecution);

        /// <summary>
        /// Executes the hook. 
        /// </summary>
        /// <returns>The result or <c>null</c> on success.</returns>
        internal IEsResult ExecuteHook()
        {
            var hookExecutions = m_HookExecution;

            // Signal to the caller that the hook has been already executed.

            if (hookExecutions != null)
            {
                // Clearing the field before running means Execute throws from here on, and a
                // second ExecuteHook call returns OK without running anything.
                m_HookExecution = null;

                // Execute actions (stop at the first failure).

                foreach (var hookExecution in hookExecutions)
                {
                    var result = ExecuteHook(hookExecution);

                    if (!EsResultHelper.IsNullOrOK(result))
                    {
                        return result;
                    }
                }
            }

            return EsResult.OK;
        }


        public HookCallContext CallContext { get; private set; }

        public bool CheckOnly { get; private set; }

        public void Execute(Func<TContext, IEsResult> hookExecution)
        {
            // Hooks scheduled without an order ID share order 0 with the target system
            // placeholder.
            Execute(0, hookExecution);
        }

        public void Execute(int orderId, Func<TContext, IEsResult> hookExecution)
        {
            if (hookExecution == null)
            {
                throw new ArgumentNullException(nameof(hookExecution));
            }

            if (m_HookExecution == null)
            {
                throw new InvalidOperationException("Hooks cannot be scheduled for execution at this stage");
            }

            // In check-only mode the call is validated but the hook is dropped and never executed.
            if (CheckOnly == false)
            {
                // With duplicate order IDs, BinarySearch may return any matching index, so hooks
                // that share an order ID have no guaranteed order among themselves.
                var insertPosition = m_OrderIds.BinarySearch(orderId);

                if (insertPosition < 0)
                {
                    // A negative result is the complement of the insertion point. For example, IDs
                    // [0, 5] and orderId 3 give ~2 = -3, and ~(-3) = 2 keeps the list sorted.
                    insertPosition = ~insertPosition;
                }

                m_OrderIds.Insert(insertPosition, orderId);
                m_HookExecution.Insert(insertPosition, hookExecution);
            }
        }

        public OnlineTarget GetOnlineTarget()
        {
            return GetOnlineTarget(TargetSystem.Target);
        }

        public OnlineTarget GetOnlineTarget(object contextObject)
        {
            // Returns null when the broker has no online target proxy for the object.
            return TargetSystem.TargetBroker.GetOnlineTargetProxy(contextObject)?.OnlineTarget;
        }
    }
}
