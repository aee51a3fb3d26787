/*
 * Holds the one shared lock object that OMS callers synchronize on.
 */
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   public class OmsLock
   {
      public readonly object Sync = new object();

      public OmsLock()
      {
         this.RegisterSingleton();
      }
   }
}
