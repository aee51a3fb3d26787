/*
 * Holds attribute-name constants. Because of nameof, each string equals its own constant name, so
 * ErrorCount holds "ErrorCount", and renaming a constant also changes its value.
 */
namespace Siemens.Welrator.Testsuite.Openness.Model.Constants
{
    internal static class AttributeName
    {
        internal const string WarningCount = nameof(WarningCount);
        internal const string ErrorCount = nameof(ErrorCount);

        internal const string Icon = nameof(Icon);

        internal const string Path = nameof(Path);

        internal const string SuccessfulFinished = nameof(SuccessfulFinished);

        internal const string Description = nameof(Description);
        internal const string Timestamp = nameof(Timestamp);
    }
}
