/*
 * Contract for asking whether a valid license is present, answered as a boolean.
 */
namespace Siemens.Welrator.Testsuite.Common.Licensing
{
    public interface ILicenseChecker
    {
        bool HasValidLicense();
        /// <summary>
        /// In LicenseChecker, the same check as HasValidLicense but without showing license
        /// feedback.
        /// </summary>
        bool HasValidLicense_WithoutFeedback();
    }
}
