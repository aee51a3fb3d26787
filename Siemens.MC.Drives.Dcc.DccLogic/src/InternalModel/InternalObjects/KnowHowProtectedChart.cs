using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>Class that inherits from <see cref="Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects.Chart"/> and is used to store know how protected charts.</summary>
    internal class KnowHowProtectedChart : Chart, IKnowHowProtectedChart, IEquatable<KnowHowProtectedChart>
    {
        /// <summary>1541 Gets or sets the connections.</summary>
        /// <value>
        /// The connections.
        /// </value>
        public HashSet<Connection> Connections { get; set; } = new HashSet<Connection>();

        /// <summary>
        /// Gets or sets the YDB files of a chart.
        /// </summary>
        /// <remarks>
        /// It maps the path of the YDB files to the content of the YDB files.
        /// </remarks>
        internal IDictionary<string, byte[]> YdbFiles { get; set; }

        /// <summary>Gets or sets the controller extension libraries used by this chart.</summary>
        /// <value>The used controller extension libraries.</value>
        internal IList<Library> UsedExtensionLibraries { get; set; }

        /// <summary>1541 Gets or sets the used NVRam hashes.</summary>
        /// <value> The used NVRam hashes.</value>
        public HashSet<string> NVRamHashes { get; set; } = new HashSet<string>();

        /// <summary>
        /// Gets or sets the encryption ID.
        /// </summary>
        public string EncryptionID { get; set; }

        /// <summary>
        /// Gets or sets the salt.
        /// </summary>
        public byte[] Salt { get; set; }

        /// <summary>
        /// Gets or sets the initialization vector.
        /// </summary>
        public byte[] InitializationVector { get; set; }

        /// <summary>
        /// Gets or sets the authentication tag.
        /// </summary>
        public byte[] AuthenticationTag { get; set; }

        /// <summary>
        /// Gets or sets the content of the encrypted binary file.
        /// </summary>
        /// <remarks>
        /// The key is the name of the encrypted binary file,
        /// the data the encrypted binary as byte array.
        /// </remarks>
        internal KeyValuePair<string, byte[]> BinaryFileContent { get; set; }

        /// <summary>
        /// Gets a value indicating whether the know how protected chart
        /// holds encrypted data.
        /// </summary>
        public bool HoldsEncryptedData
        {
            // The constructor sets an empty key, so a new chart reports false until a binary file
            // name is set. A null key also gives false.
            get { return !string.IsNullOrEmpty(BinaryFileContent.Key); }
        }

        /// <summary>
        /// Gets the dictionary that maps every id of a \<see cref="Parameter"/> onto its \<see cref="Parameter"/> object.
        /// </summary>
        public Dictionary<ushort, KnowHowProtectedParameter> MapOfUsedParameters { get; }

        /// <summary>Initializes a new instance of the <see cref="KnowHowProtectedChart" /> class.
        /// </summary>
        public KnowHowProtectedChart()
        {
            ChartNameToChartMap = new Dictionary<string, Chart>(); 
            MapOfUsedParameters = new Dictionary<ushort, KnowHowProtectedParameter>();
            UsedExtensionLibraries = new List<Library>();
            YdbFiles = new Dictionary<string, byte[]>();
            // This starts with an empty name and a zero-length array, not a default pair with a
            // null key, so BinaryFileContent.Key.Equals in Equals does not throw on a fresh chart.
            BinaryFileContent = new KeyValuePair<string, byte[]>(string.Empty, new byte[0]);
            LocalSequencePosition = -1;
        }

        /// <summary>
        /// Determines whether the specified <see cref="KnowHowProtectedChart"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other know how chart.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="KnowHowProtectedChart"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(KnowHowProtectedChart other)
        {
            if (!base.Equals((Chart)other))
            {
                return false;
            }

            // Only the YDB file paths are compared, not their bytes. Two charts with the same
            // paths but different file contents count as equal here.
            if (!InternalModelUtilities.AreListElementsEqual(YdbFiles.Keys, other.YdbFiles.Keys))
            {
                return false;
            }
            
            // Only the parameter objects are compared; the ushort ids they are stored under are
            // not.
            if (!InternalModelUtilities.AreListElementsEqual(MapOfUsedParameters.Values, other.MapOfUsedParameters.Values))
            {
                return false;
            }

            // Salt, initialization vector and tag are compared by content. Connections,
            // NVRamHashes, UsedExtensionLibraries and EncryptionID take no part in equality.
            if (!AreByteArraysEqual(Salt, other.Salt))
            {
                return false;
            }

            if (!AreByteArraysEqual(InitializationVector, other.InitializationVector))
            {
                return false;
            }

            if (!AreByteArraysEqual(AuthenticationTag, other.AuthenticationTag))
            {
                return false;
            }

            // Only the binary file name is compared, not the encrypted bytes.
            if (!BinaryFileContent.Key.Equals(other.BinaryFileContent.Key))
            {
                return false;
            }

            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "This method is not expected to throw exceptions.")]
        public override int GetHashCode()
        {
            // Only ChartContainer and ChartId feed the hash. These two must not change while the
            // chart sits in a hash set or serves as a dictionary key.
            return HashCodeHelper.GetXor(new List<object>() { ChartContainer, ChartId });
        }

        /// <summary>Override of the equality.</summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>true if equal</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "The argument is checked.")]
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any object that is not a KnowHowProtectedChart, a plain Chart included, is unequal.
            KnowHowProtectedChart knowHowProtectedChart = obj as KnowHowProtectedChart;
            return (knowHowProtectedChart != null) && Equals(knowHowProtectedChart);
        }

        /// <summary>Compares two byte arrays by their content; two missing arrays are equal.</summary>
        /// <param name="first">The first array.</param>
        /// <param name="second">The second array.</param>
        /// <returns>true if both are missing or hold the same bytes</returns>
        private static bool AreByteArraysEqual(byte[] first, byte[] second)
        {
            // Two missing arrays are equal. One missing array never equals another array, even an
            // empty one.
            if (first == null || second == null)
            {
                return first == second;
            }

            // The arrays must have the same length and the same bytes in the same order.
            return first.SequenceEqual(second);
        }
    }
}
