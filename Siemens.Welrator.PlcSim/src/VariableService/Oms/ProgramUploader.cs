/*
 * Uploads the PLC program tree from the root RID without error checking, returning null for a
 * missing uploader and leaving failures in error.
 */
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   public static class ProgramUploader
   {
      public static Object UploadPlcProgram(ObjectUploader uploader, ref Error error)
      {
         if (uploader == null) return null;

         var root = new Rid(3);
         return uploader.UploadWithoutErrorCheck(root.RID, ref error);
      }
   }
}
