namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Publishing state of a pin.
    /// </summary>
    internal enum PublishedStatus
    {
        /// <summary>
        /// The pin is not published.
        /// </summary>
        NotPublished = 0,

        /// <summary>
        /// The pin is published as BICO.
        /// </summary>
        PublishedAsBico = 1,

        /// <summary>
        /// The pin is published.
        /// </summary>
        Published = 2,
    }
}
