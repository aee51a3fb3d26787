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
        CICONNECTION,

        /// <summary>
        /// The second drive generation's name of a binector connection: fixed values 0 and 1.
        /// </summary>
        SIMPLE = BINNECTION,

        /// <summary>
        /// The second drive generation's name of a connector connection: fixed values 0% and 100%.
        /// </summary>
        PERCENT = CICONNECTION
    }
}
