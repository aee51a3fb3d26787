/*
 * Business-logic factory for TimeFormatAdapter; all its behaviour comes from the generic
 * SimpleBlFactory base. UsedImplicitly marks the class as used even though nothing references it
 * directly.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.DataExchange;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   [UsedImplicitly]
   class TimeFormatAdapterBlFactory : SimpleBlFactory<TimeFormatAdapter>
   {
   }
}
