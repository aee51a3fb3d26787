namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// DCC Chart Connection types
    /// </summary>
    internal enum BicoConnectionType
    {
            /// <summary>
        /// Binector Connection type
        /// </summary>
        BINNECTION,

            /// <summary>
        /// Connector Connection type
        /// </summary>
        CICONNECTION
    }
}
