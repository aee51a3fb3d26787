namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    /// <summary>
    /// Holds the establish common text constants for the Know-How protection context.
    /// </summary>
    internal static class ChartKhpConstants
    {
        /// <summary>
        /// The maximum password length.
        /// </summary>
        public const ushort s_PasswordMaxLength = 30;

        /// <summary>
        /// The minimum password length.
        /// </summary>
        public const ushort s_PasswordMinLength = 8;       
    }
}
