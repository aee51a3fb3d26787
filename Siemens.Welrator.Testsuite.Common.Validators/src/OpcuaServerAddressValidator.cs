using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Common.Validators
{
    /// <summary>
    /// This class allows to validate if a given string is a valid OPCUA server address.
    /// </summary>
    public class OpcuaServerAddressValidator
    {
        private const string OpcuaScheme = "opc.tcp";
        private const string DefaultFolderPath = "/";

        /// <summary>
        /// Validates if a given string is a valid OPCUA server address, that is a string with the format:
        /// opc.tcp://&lt;server&gt;:&lt;port&gt;[/&lt;path&gt;]
        /// or 
        /// opc.tcp://&lt;server&gt;:&lt;port&gt;[/]
        /// </summary>
        /// <param name="serverAddress">string to test</param>
        /// <returns>True if the given string is an OPCUA server address, otherwise false</returns>
        public bool Validate(string serverAddress)
        {
            if (string.IsNullOrEmpty(serverAddress))
            {
                return false;
            }

            var isValidUri = Uri.TryCreate(serverAddress, UriKind.Absolute, out Uri serverAddressUri);
            if (!isValidUri)
            {
                return false;
            }

            if (serverAddressUri.Scheme != OpcuaScheme)
            {
                return false;
            }

            if (serverAddressUri.Port == -1)
            {
                return false;
            }

            return ValidateHostnameAndFolderPath(serverAddressUri);
        }

        private bool ValidateHostnameAndFolderPath(Uri serverAddressUri)
        {
            // Hosts made only of digits and dots take the IP path, so "10.0.0" is rejected there
            // instead of being checked as a host name.
            var isIpAddressAsHostname = Regex.IsMatch(serverAddressUri.Host, @"^[\d.]+$");
            if (isIpAddressAsHostname)
            {
                return ValidateHostnameAndFolderPathForIpAddress(serverAddressUri);

            }

            // Unknown means the host is neither a DNS name nor an IP address.
            var hostnameValidationResult = Uri.CheckHostName(serverAddressUri.Host);
            if (hostnameValidationResult == UriHostNameType.Unknown)
            {
                return false;
            }

            return Uri.IsWellFormedUriString(serverAddressUri.AbsolutePath, UriKind.Relative);
        }

        private static bool ValidateHostnameAndFolderPathForIpAddress(Uri serverAddressUri)
        {
            // TryParse rejects octets above 255, such as 300.1.1.1.
            var isValidIPv4Address =
                Regex.IsMatch(serverAddressUri.Host, @"^\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3}$")
                && IPAddress.TryParse(serverAddressUri.Host, out IPAddress _);

            return isValidIPv4Address && (serverAddressUri.AbsolutePath == DefaultFolderPath);
        }
    }
}
