/*
 * Three outcomes of a license check: no limitation, or which license is required.
 */
namespace PlcSim.Interproc
{
    public enum LicenseCheckResult
    {
        RunWithNoLimitations,
        ProLicenseRequired,
        BasicLicenseRequired
    }
}
