namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport
{
    using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

    internal static partial class ClipboardUtility
    {
        /// <summary>
        /// The DLC and command data keys the paste writes (074's storage and 033's extension read them by these names).
        /// </summary>
        private static class Constants
        {
            internal const string RulesetBrowsingExtension = "RulesetBrowsingExtension";
            internal const string CoreObjectData = "CoreObjectData";
            internal const string PasteScopeAllowed = CommandArgumentConstants.PasteScopeAllowed;
            internal const string CreateCoreFolder = "CreateCoreFolder";
            internal const string PastedRulesetID = "PastedRulesetID";
        }
    }
}
