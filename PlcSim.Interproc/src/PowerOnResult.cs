namespace PlcSim.Interproc
{
    /// <summary>
    /// What a power-on requested by the project view ended in.
    /// </summary>
    public enum PowerOnResult
    {
        PowerOn_Ok,
        GeneralError,
        RuntimeLimitReachedInSystem,
        ExistingUnconfiguredCpu,
        PlcSimAdvancedIsActive,
        LicenseMissing,
        LicenseWaitOrPersistenceError,
        ProfessionalLicenseMissing,
        BasicLicenseMissing
    }
}
