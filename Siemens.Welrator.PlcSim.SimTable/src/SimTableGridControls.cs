/*
 * Holds one process-wide map from table core objects to their domain grids; the editor displayer
 * removes a table's entry when that table's frame closes.
 */
namespace Siemens.Welrator.PlcSim.SimTable
{
   using System.Collections.Generic;
   using Siemens.Automation.DomainServices.DomainGrid;
   using Siemens.Automation.ObjectFrame;

   internal static class SimTableGridControls
   {
      private static Dictionary<ICoreObject, IDomainGrid> SimTableGridControlDictionary = new Dictionary<ICoreObject, IDomainGrid>();

      internal static Dictionary<ICoreObject, IDomainGrid> Dictionary
      {
         get => SimTableGridControlDictionary;
         private set => SimTableGridControlDictionary = value;
      }
   }
}
