/*
 * Static string constants whose values match their identifiers; being const, callers compile the
 * text in directly.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public static class CommandArgumentConstants
    {
        public const string CopySourceType = "CopySourceType";
        public const string ExtensionCheckSupport = "ExtensionCheckSupport";
        public const string PasteScopeAllowed = "PasteScopeAllowed";
    }
}
