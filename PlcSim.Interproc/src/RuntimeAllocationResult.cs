namespace PlcSim.Interproc
{
    /// <summary>
    /// Whether a runtime slot could be taken for a power-on.
    /// </summary>
    public enum RuntimeAllocationResult
    {
        Successful,
        RuntimeLimitReachedInSystem,
        NotConfigured,
        PlcSimAdvancedIsActive,
        LicenseMissing,
        LicenseReservationFailed
    }
}
