namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Holds constants of the engineering framework.
    /// </summary>
    internal static class TiaConstants
    {
        /// <summary>
        /// Well known property adapter names.
        /// </summary>
        internal static class WellKnownPropertyAdapterNames
        {
            /// <summary>
            /// This is a property adapter name, so the string value matters and the constant name
            /// does not.
            /// </summary>
            public const string s_StatusIconPropertyName = "StatusIcon";
        }
    }
}
