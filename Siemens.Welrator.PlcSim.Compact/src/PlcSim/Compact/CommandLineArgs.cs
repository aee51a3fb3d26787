/*
 * Declares the command-line switches that clipr binds, each a string property filled from a short
 * or long named argument.
 */
using clipr;

namespace PlcSim.Compact
{
	public class CommandLineArgs
	{
		[NamedArgument('n', "FileName")]
		public string ProjectFilename { get; set; }

		[NamedArgument('f', "family")]
		public string CpuFamily { get; set; }

		[NamedArgument('c', "cpuMlfb")]
		public string CpuMlfb { get; set; }

		[NamedArgument('v', "cpuFwVersion")]
		public string CpuFwVersion { get; set; }

		[NamedArgument('g', "guid")]
		public string Guid { get; set; }

		[NamedArgument('m', "mnemonic")]
		public string Mnemonic { get; set; }

		[NamedArgument('l', "language")]
		public string Language { get; set; }

		[NamedArgument('s', "StartFromFullView")]
		public string CompactLaunchedByFullView_debugOnly { get; set; }

		[NamedArgument('p', "SemaphoreName")]
		public string SemaphoreName { get; set; }

		/// <summary>
		/// Only the presence of the language switch counts; a launch with -l and no other switches
		/// still reports true.
		/// </summary>
		public bool WasStartedByStep7()
		{
			return Language != null;
		}
	}
}
