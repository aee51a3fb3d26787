/*
 * Displays simulation table editors under the view id and, when a table's frame closes, also
 * removes that table's grid from the shared static map so the entry does not outlive the frame.
 */
namespace Siemens.Welrator.PlcSim.SimTable
{
   using Siemens.Automation.ObjectFrame;
   using Siemens.Welrator.PlcSim.Common.Annotations;
   using Siemens.Welrator.PlcSim.Common.Util;

   [UsedImplicitly]
   internal class SimTableEditorDisplayer : EditorDisplayer
   {
      public SimTableEditorDisplayer()
         : base(SimTableIds.View)
      {
      }

      protected override void FrameClosed(ICoreObject table)
      {
         base.FrameClosed(table);

         SimTableGridControls.Dictionary.Remove(table);
      }
   }
}
