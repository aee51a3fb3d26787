namespace Siemens.Welrator.PlcSim.Compact
{
    using System.Diagnostics;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("FodyWeavers.xsd", "6.3.0.0")]
    internal class SiemensWelratorPlcSimCompact_ProcessedByFody
    {
        internal const string FodyVersion = "6.3.0.0";

        internal const string PropertyChanged = "3.3.1.0";
    }
}
