/*
 * Hands a fixed list of five relative file names to SignatureCheck. SignatureCheck resolves them
 * beside the running assembly and reports any whose native signature result doesn't match.
 */
namespace Siemens.Welrator.PlcSim
{
    internal class PlcSimSignatureCheck
    {
        private static readonly string[] Files =
        {
            "Siemens.Automation.Basics.dll", "Siemens.Welrator.PlcSim.Compact.exe",
            "Siemens.Welrator.PlcSim.VplcHost.exe", "Siemens.Welrator.PlcSim.Vplc1200.dll",
            "Siemens.Welrator.PlcSim.Vplc1500.dll"
        };

        public static void Check()
        {
            SignatureCheck checker = new SignatureCheck();
            checker.CheckSignature(Files);
        }
    }
}
