/*
 * Carries a snapshot's call context and domain object, together with a name-keyed dictionary that
 * is empty at construction and a settable slot for data the target system attaches.
 */
using System;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.TypeManagement;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace
{
    internal sealed class SnapshotContext : ISnapshotContext
    {
        public SnapshotContext(HookCallContext callContext, IDomainObject obj)
        {
            CallContext = callContext;
            Object = obj;
            TargetAttributes = new System.Collections.Generic.Dictionary<string, object>();
        }

        public HookCallContext CallContext { get; }

        public IDomainObject Object { get; }

        public System.Collections.Generic.IDictionary<string, object> TargetAttributes { get; }

        /// <summary>
        /// Starts null; nothing in this class assigns it after construction.
        /// </summary>
        public object TargetSystemData { get; set; }
    }
}
