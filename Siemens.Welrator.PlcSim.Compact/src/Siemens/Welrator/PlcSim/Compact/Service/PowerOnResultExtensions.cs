/*
 * Maps runtime-allocation and license-check outcomes onto PowerOnResult so callers report a single
 * result type. Any value without its own case becomes GeneralError.
 */
using PlcSim.Interproc;

namespace Siemens.Welrator.PlcSim.Compact.Service {
 public static class PowerOnResultExtensions {
  public static PowerOnResult AsPowerOnResult(this RuntimeAllocationResult r) {
   switch (r) {
   case RuntimeAllocationResult.Successful:
    return PowerOnResult.PowerOn_Ok;
   case RuntimeAllocationResult.RuntimeLimitReachedInSystem:
    return PowerOnResult.RuntimeLimitReachedInSystem;
   case RuntimeAllocationResult.LicenseMissing:
    return PowerOnResult.LicenseMissing;
   case RuntimeAllocationResult.LicenseReservationFailed:
    // A failed license reservation is reported as LicenseWaitOrPersistenceError, not
    // LicenseMissing.
    return PowerOnResult.LicenseWaitOrPersistenceError;
   default:
    return PowerOnResult.GeneralError;
   }
  }

  /// <summary>
  /// RunWithNoLimitations is the only license outcome that maps to PowerOn_Ok.
  /// </summary>
  public static PowerOnResult AsPowerOnResult(this LicenseCheckResult r) {
   switch (r) {
   case LicenseCheckResult.RunWithNoLimitations:
    return PowerOnResult.PowerOn_Ok;
   case LicenseCheckResult.ProLicenseRequired:
    return PowerOnResult.ProfessionalLicenseMissing;
   case LicenseCheckResult.BasicLicenseRequired:
    return PowerOnResult.BasicLicenseMissing;
   default:
    return PowerOnResult.GeneralError;
   }
  }
 }
}
