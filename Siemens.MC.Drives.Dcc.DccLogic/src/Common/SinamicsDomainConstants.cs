namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Holds domain specific constants.
    /// </summary>
    internal static class SinamicsDomainConstants
    {
        /// <summary>
        /// Note type ids.
        /// </summary>
        public enum NoteTypeIds
        {
            /// <summary>
            /// This value is used as an identifier, so keep it at 88.
            /// </summary>
            SinamicsIntegratedForWelratorDC = 88,
        }
    }
}
