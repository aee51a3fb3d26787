namespace PlcSim.Interproc
{
    /// <summary>
    /// The CPU family as the compact view and the project view exchange it. The first five follow
    /// the order of the runtime's own Family, so the default value is the S7-1200.
    /// </summary>
    public enum Family
    {
        WELRATOR_S7_1200,
        WELRATOR_S7_1500,
        WELRATOR_ET200_CPU_SP,
        WELRATOR_ET200_CPU_PRO,
        WELRATOR_S7_1500_V2,
        UnknownDevice
    }
}
