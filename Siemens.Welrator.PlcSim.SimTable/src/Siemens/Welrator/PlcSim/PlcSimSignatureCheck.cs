/*
 * Runs the installation signature check over a fixed list of five binaries, named relative to the
 * executing assembly's folder, and leaves reporting of any failures to that check.
 */
namespace Siemens.Welrator.PlcSim
{
   internal class PlcSimSignatureCheck
   {
      private static readonly string[] Files =
      {
          "Siemens.Automation.Basics.dll",
          "Siemens.Welrator.PlcSim.Compact.exe",
          "Siemens.Welrator.PlcSim.VplcHost.exe",
          "Siemens.Welrator.PlcSim.Vplc1200.dll",
          "Siemens.Welrator.PlcSim.Vplc1500.dll",
      };

      public static void Check()
      {
         var signatureCheck = new SignatureCheck();
         signatureCheck.CheckSignature(Files);
      }
   }
}
