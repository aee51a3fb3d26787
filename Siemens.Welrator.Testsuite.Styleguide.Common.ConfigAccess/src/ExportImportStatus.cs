/*
 * Pass or fail result of an import or export, with None as zero.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    public enum ExportImportStatus
    {
        None,
        Pass,
        Fail
    }
}
