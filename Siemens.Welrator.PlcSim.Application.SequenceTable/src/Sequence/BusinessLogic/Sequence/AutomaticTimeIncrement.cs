/*
 * Business logic on a sequence that supplies the automatic time step between rows in milliseconds.
 * The value comes from the IDefaultInterval attributes of a linked "DefaultInterval" object, with
 * a fallback of 50 ms when no such object or attributes exist. It also creates a property adapter
 * from the IoC container on first request.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.Sequence.Adapters;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence
{
    public class AutomaticTimeIncrement : IBusinessLogicObject
    {
        /// <summary>
        /// Default is 50 ms, so DefaultMs is 50; Maximum is one hour, or 3,600,000 ms.
        /// </summary>
        public static readonly TimeSpan Default = TimeSpan.FromMilliseconds(50);
        public static readonly TimeSpan Maximum = TimeSpan.FromHours(1);
        public static readonly int DefaultMs = (int) Default.TotalMilliseconds;
        /// <summary>
        /// The adapter is resolved and initialised with the CoreObject current at first access;
        /// CoreObject must be set by then, and a later change of CoreObject is not passed on to it.
        /// </summary>
        public AutomaticTimeIncrementAdapter PropertyAdapter
        {
            get
            {
                if (null == Adapter)
                {
                    Adapter = Ioc.Resolve<AutomaticTimeIncrementAdapter>();
                    Adapter.Initialize(CoreObject);
                }
                return Adapter;
            }
        }

        private AutomaticTimeIncrementAdapter Adapter;

        public ICoreObject CoreObject { get; set; }

        public static AutomaticTimeIncrement GetBl(ICoreObject sequence)
        {
            return null == sequence ? null : sequence.GetBl<AutomaticTimeIncrement>("PlcSim.Sequence.AutomaticTimeIncrement");
        }

        /// <summary>
        /// Requires a non-null CoreObject. For example, a sequence without a linked interval
        /// returns 50.
        /// </summary>
        public int GetMilliseconds()
        {
            var defaultIntervalObj = CoreObject.GetLinkedObject("DefaultInterval");
            var defaultInterval = null == defaultIntervalObj ? null : defaultIntervalObj.GetAttributes<IDefaultInterval>();
            return ((null == defaultInterval) ? (int) Default.TotalMilliseconds : defaultInterval.Milliseconds);
        }

        public void Initialize()
        {
        }
    }

    [UsedImplicitly]
    public class AutomaticTimeIncrementFactory : SimpleBlFactory<AutomaticTimeIncrement>
    {
    }
}
