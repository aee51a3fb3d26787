namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Provides the constant values for CPU
    /// </summary>
    public class CpuConstants
    {
        /// <summary>
        /// Represents the name of the S7300 CPU
        /// </summary>
        public const string S7300_CPU = "S7300.CPU";

        /// <summary>
        /// Represents the name of the S7300 CPU
        /// </summary>
        public const string S7300_CPU_Unspecific = "S7300.CPU.Unspecific";

        /// <summary>
        /// Represents the name of the S7400 CPU
        /// </summary>
        public const string S7400_CPU = "S7400.CPU";

        /// <summary>
        /// Represents the name of the S7400 CPU
        /// </summary>
        public const string S7400_CPU_Unspecific = "S7400.CPU.Unspecific";

        /// <summary>
        /// Represents the name of the S71200 CPU
        /// </summary>
        public const string S71200_CPU = "S71200.CPU";

        /// <summary>
        /// Represents the name of the S71200 CPU
        /// </summary>
        public const string S71200_CPU_Unspecific = "S71200.CPU.Unspecific";

        /// <summary>
        /// Represents the name of the S71500 CPU
        /// </summary>
        public const string S71500_CPU = "S71500.CPU";

        /// <summary>
        /// Represents the name of the S71500 CPU
        /// </summary>
        public const string S71500_CPU_Unspecific = "S71500.CPU.Unspecific";

        /// <summary>
        /// Represents the name of the ET200SP CPU
        /// </summary>
        public const string ET200SP_CPU = "ET200SP.CPU";

        /// <summary>
        /// Represents the name of the ET200SP CPU
        /// </summary>
        public const string ET200SP_CPU_Unspecific = "ET200SP.CPU.Unspecific";

        /// <summary>
        /// Represents the name of the ET200S CPU
        /// </summary>
        public const string ET200S_CPU = "ET200S.CPU";

        /// <summary>
        /// Represents the name of the ET200S CPU
        /// </summary>
        public const string ET200S_CPU_Unspecific = "ET200S.CPU.Unspecific";

        /// <summary>
        /// Represents the name of the ET200Pro CPU
        /// </summary>
        public const string ET200_Pro_CPU = "ET200Pro.CPU";

        /// <summary>
        /// Represents the name of the ET200Pro CPU
        /// </summary>
        public const string ET200Pro_CPU_Unspecific = "ET200Pro.CPU.Unspecific";

        /// <summary>
        /// The WinLC ProductSubGroup.
        /// </summary>
        public const string WinLC_PLC = "PC.CPU.WinLC";

        /// <summary>
        /// The unspecific the WinLC ProductSubGroup
        /// </summary>
        public const string WinLC_PLC_UnSpecific = "PC.CPU.Unspecific";
    }
}
