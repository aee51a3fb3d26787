namespace Siemens.Welrator.Testsuite.Common.Services.Utility
{
    /// <summary>
    /// Defines network details object
    /// </summary>
    public class NetworkDetails
    {
        /// <summary>
        /// Gets or sets Ip address property
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets Subnet mask property
        /// </summary>
        public string SubnetMask { get; set; }

        /// <summary>
        /// Gets or sets Default gateway property
        /// </summary>
        public string DefaultGateway { get; set; }

        /// <summary>
        /// Default constructor to initialize the object
        /// </summary>
        /// <param name="ipAddress">Ip address property</param>
        /// <param name="subnetMask">Subnet mask property</param>
        /// <param name="defaultGateway">Default gateway property</param>
        public NetworkDetails(string ipAddress, string subnetMask, string defaultGateway)
        {
            // All three values are stored as given, with no format or null check. Callers must
            // validate the address strings themselves.
            this.IpAddress = ipAddress;
            this.SubnetMask = subnetMask;
            this.DefaultGateway = defaultGateway;
        }
    }
}
