/*
 * Runs the signature check on a fixed list of five installation files, each resolved relative to
 * the directory of the executing assembly.
 */
namespace Siemens.Welrator.PlcSim
{
	internal class PlcSimSignatureCheck
	{
		private static readonly string[] Files = new string[5] { "Siemens.Automation.Basics.dll", "Siemens.Welrator.PlcSim.Compact.exe", "Siemens.Welrator.PlcSim.VplcHost.exe", "Siemens.Welrator.PlcSim.Vplc1200.dll", "Siemens.Welrator.PlcSim.Vplc1500.dll" };

		public static void Check()
		{
			SignatureCheck signatureCheck = new SignatureCheck();
			signatureCheck.CheckSignature(Files);
		}
	}
}
