/*
 * Turns a DCB library XML stream into a DcbLibrary of block types and pins, reporting the outcome
 * as a DcbParserResult instead of throwing for most bad input. Parsing runs entirely inside the
 * constructor through SafeParse, so Result and DcbLibrary are final once construction returns.
 * SafeParse first resolves the OA application descriptor from the root element. It then builds the
 * library, its license list and each DCB_TYPE in turn, and each type parses its PIN elements and
 * checks the pin-count limits. Any non-success result aborts the parse and leaves DcbLibrary null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Xml;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Parses a DCB library stored in the specified stream, stores information into DcbLibraries object.
    /// </summary>
    public class DcbLibraryParser : IDcbLibraryParser
    {
        private readonly Stream m_XmlStream;
        private readonly string m_OaName;
        private readonly byte m_MajorVersion;
        private readonly byte m_MinorVersion;
        private readonly bool m_IsStandardLibrary;
        private readonly DcbParserResult m_ParserResult;
        private DcbLibrary m_DcbLibrary;
        /// <summary>
        /// Either supplied by the first constructor or created during parsing. SafeParse then
        /// stamps the standard-library flag onto it and hands it to the new DcbLibrary.
        /// </summary>
        private Acx.BusinessLogic.Dcc.Interfaces.DccOaApplicationDescriptor m_DccOaApplicationDescriptor;

        // While Dcb library does not specify any generic pin limit, we that the maximal length of 255 pins, because 
        // copying of elements having more generics results into runtime bug (sporadic).
        private const int s_GenericPinLimit = 255;

        // While Dcb library does not specify any limit on number of all pins, we set the limit to 1000.
        // This number was estimated as a trade off between safety and maximal usability 
        private const int s_OverallPinLimit = 1000;

        /// <summary>
        /// Gets the generic pin limit
        /// </summary>
        /// <value>
        /// The generic pin limit
        /// </value>
        public static int GenericPinLimit
        {
            get { return s_GenericPinLimit; }
        }

        /// <summary>
        /// Gets overall pin limit.
        /// </summary>
        /// <value>
        /// The overall pin limit.
        /// </value>
        public static int OverallPinLimit
        {
            get { return s_OverallPinLimit; }
        }

        /// <summary>
        /// Gets result of parsing procedure.
        /// </summary>
        public DcbParserResult Result
        {
            get { return m_ParserResult; }
        }

        /// <summary>
        /// Gets a resulted library being parsed.
        /// </summary>
        public DcbLibrary DcbLibrary
        {
            get { return m_DcbLibrary; }
        }

       /// <summary>
        /// Creates a new DCB parser instance.
        /// </summary>
        /// <param name="xmlStream">File-based stream or in-memory stream, such as MemoryStream or UnmanagedMemoryStream. This method 
        /// does not close this stream.</param>
        /// <param name="isStandardLibrary">if set to <c>true</c> the uploader process standard uploading procedure. Else it sets
        /// flag non standard to library.</param>
        /// <param name="dccOaApplicationDescriptor">The dcc oa application descriptor.</param>
        public DcbLibraryParser(Stream xmlStream, bool isStandardLibrary, Acx.BusinessLogic.Dcc.Interfaces.DccOaApplicationDescriptor dccOaApplicationDescriptor)
        {
            // Only this overload requires a descriptor. The other overload leaves it null, so
            // GetDccOaApplicationDescriptor builds one from the XML.
            ArgumentForSQ.VerifyNotNull(dccOaApplicationDescriptor, "dccOaApplicationDescriptor");

            m_IsStandardLibrary = isStandardLibrary;
            m_DccOaApplicationDescriptor = dccOaApplicationDescriptor;
            m_XmlStream = xmlStream;
            m_MajorVersion = m_DccOaApplicationDescriptor.MajorVersion;
            m_MinorVersion = m_DccOaApplicationDescriptor.MinorVersion;
            m_OaName = m_DccOaApplicationDescriptor.OaName;
            m_DcbLibrary = null;
            // Parsing must come last, because it reads the version, name and flag fields assigned
            // above. The stream is read here but not closed.
            m_ParserResult = SafeParse();
        }

        /// <summary>
        /// Used when only the OA name and versions are known, for example from an ini file. The
        /// descriptor is created during parsing from these values plus the XML attributes.
        /// </summary>
        public DcbLibraryParser(Stream xmlStream, bool isStandardLibrary, byte majorVersion, byte minorVersion, string oaName)
        {
            m_XmlStream = xmlStream;
            m_MajorVersion = majorVersion;
            m_MinorVersion = minorVersion;
            m_OaName = oaName;
            m_IsStandardLibrary = isStandardLibrary;
            m_DcbLibrary = null;
            m_ParserResult = SafeParse();
        }

        private DcbParserResult SafeParse()
        {
            var doc = ReadXmlDocumentSafe(m_XmlStream);
            if (doc == null)
            {
                // Reached only when ReadXmlDocumentSafe swallowed a file-related exception. Other
                // load failures propagate out of the constructor.
                return DcbParserResult.ParseError;
            }

            var xmlLibrary = doc.Root;
            if (xmlLibrary == null || xmlLibrary.Name.LocalName != "DCB_LIBRARY")
            {
                // A document whose root is not DCB_LIBRARY reports Success while DcbLibrary stays
                // null.
                return DcbParserResult.Success;
            }

            var parserResult = this.GetDccOaApplicationDescriptor(xmlLibrary);
            if (parserResult != DcbParserResult.Success)
            {
                return parserResult;
            }

            // Sets the flag on whichever descriptor GetDccOaApplicationDescriptor left in the
            // field, whether it was supplied or newly created.
            m_DccOaApplicationDescriptor.IsStandardLibrary = m_IsStandardLibrary;
            m_DcbLibrary = new DcbLibrary(m_DccOaApplicationDescriptor);
            
            m_DcbLibrary.Licenses = GetRequiredLicenses(xmlLibrary);

            foreach (var dcbType in xmlLibrary.Elements(xmlLibrary.Name.Namespace + "DCB_TYPE"))
            {
                // Passes the field by ref. Each type is added to the library before its pins are
                // parsed, so a failure here discards the whole library and not just that type.
                parserResult = this.ParseDcbType(dcbType, ref m_DcbLibrary);
                if (parserResult != DcbParserResult.Success)
                {
                    m_DcbLibrary = null;
                    return parserResult;
                }
            }

            return DcbParserResult.Success;
        }

        private static List<uint> GetRequiredLicenses(XElement xmlLibrary)
        {
            var licenses = new List<uint>();
            const uint maxNumberOfLicences = 20;
            // Probes the attributes DCB_LIC1 through DCB_LIC20 on the root element.
            for (uint licenseNumber = 1; licenseNumber <= maxNumberOfLicences; licenseNumber++)
            {
                byte licenseTypeValue;
                var licenseTypeStr = GetAttribute(xmlLibrary, $"DCB_LIC{licenseNumber}");
                const byte noLicensesAreRequired = 0;
                const byte noLicenses = 2;
                const byte parserLicense = 3;
                // A missing attribute gives an empty string, which fails TryParse and is skipped.
                // Values 0, 2 and 3 are also skipped; any other byte value, such as DCB_LIC4="1",
                // adds license number 4.
                if (byte.TryParse(licenseTypeStr, out licenseTypeValue) && 
                    licenseTypeValue != noLicensesAreRequired &&
                    licenseTypeValue != noLicenses &&
                    licenseTypeValue != parserLicense)
                {
                    licenses.Add(licenseNumber);
                }
            }

            return licenses;
        }

        private DcbParserResult ParseDcbType(XElement dcbType, ref DcbLibrary library)
        {
            string typeFamily;
            // The overload with the out parameter builds the DcbType and yields its Family
            // attribute, which names the folder the type is filed under.
            var blockType = ParseDcbType(dcbType, ref library, out typeFamily);
            library.AddBlockType(typeFamily, blockType);
            // Pin results decide the outcome of the whole type; the type itself cannot fail.
            return ParseDcbPins(dcbType, blockType, library);
        }

        private static DcbType ParseDcbType(XElement dcbType, ref DcbLibrary library, out string typeFamily)
        {
            Argument.VerifyNotNull(dcbType, "dcbType");

            var common = dcbType.Element(dcbType.Name.Namespace + "Common");
            uint typeId;
            // A missing or non-numeric Id silently becomes 0, and so does a missing Properties
            // value below.
            if (!uint.TryParse(GetAttribute(common, "Id"), out typeId))
            {
                typeId = 0;
            }

            ushort attributes;
            if (!ushort.TryParse(GetAttribute(common, "Properties"), out attributes))
            {
                attributes = 0;
            }

            var name = GetAttribute(common, "Name");

            typeFamily = GetAttribute(common, "Family");
            var xCommonComment = GetAttribute(common, "CommentID");

            MultiLanguageString comment = null;
            if (!string.IsNullOrEmpty(xCommonComment))
            {
                // Comment keys are the library GUID and the CommentID joined by ':'. This relies
                // on library.OaDescriptor already being set by SafeParse.
                var guid = library.OaDescriptor.Guid;
                comment = new MultiLanguageString(guid.ToString() + ":" + xCommonComment, "Siemens.MC.Drives.Dcc.Sinamics.2ndGen.DcbResourceProvider");
            }

            ushort? retainMemorySize = null;
            var xMem = dcbType.Element(dcbType.Name.Namespace + "Memory");
            ushort ret;
            // RetainMemorySize stays null unless a Memory element exists and its attribute parses
            // as a ushort.
            if (xMem != null &&
                ushort.TryParse(GetAttribute(xMem, "RetainMemorySize"), out ret))
            {
                retainMemorySize = ret;
            }

            return new DcbType(dcbType, typeId, attributes, name, comment, retainMemorySize);
        }

        private DcbParserResult ParseDcbPins(XElement dcbType, DcbType blockType, DcbLibrary library)
        {
            var xPins = dcbType.Elements(dcbType.Name.Namespace + "PIN");
            int noOfGenericPins = 0;
            int noOfAllPins = 0;
            
            foreach (var xPin in xPins)
            {
                bool isGeneric;
                // Each pin is added to blockType inside ParseDcbPin, so pins accumulate even when
                // a limit error is returned later.
                var parserResult = ParseDcbPin(xPin, blockType, library, out isGeneric);
                if (parserResult != DcbParserResult.Success)
                {
                    return parserResult;
                }

                noOfAllPins++;

                if (isGeneric)
                {
                    noOfGenericPins++;
                }
            }

            // Limits are checked only after all pins are read. With 256 generic pins this returns
            // GenericPinLimitError. The generic check runs first, so when both limits are exceeded
            // the generic error is reported.
            if (noOfGenericPins > s_GenericPinLimit)
            {
                return DcbParserResult.GenericPinLimitError;
            }
            if (noOfAllPins > s_OverallPinLimit)
            {
                return DcbParserResult.OverallPinLimitError;
            }

            return DcbParserResult.Success;
        }

        private static DcbParserResult ParseDcbPin(XElement xmlPin, DcbType blockType, DcbLibrary library, out bool isGeneric)
        {
            isGeneric = false;

            ushort id;
            // An Id that is missing or outside the ushort range is the only pin-level ParseError.
            if (!ushort.TryParse(GetAttribute(xmlPin, "Id"), out id))
            {
                return DcbParserResult.ParseError;
            }

            var xCommonComment = GetAttribute(xmlPin, "CommentID");

            // Only the exact value "0" marks an input; any other value, or a missing attribute,
            // makes an output pin.
            bool input = GetAttribute(xmlPin, "Direction") == "0";
            var dataType = DataTypeHelper.ConvertToDcc(GetAttribute(xmlPin, "DataType"));
            var name = GetAttribute(xmlPin, "Name");

            MultiLanguageString comment = null;
            if (!string.IsNullOrEmpty(xCommonComment))
            {
                var guid = library.OaDescriptor.Guid;
                comment = new MultiLanguageString(guid.ToString() + ":" + xCommonComment, "Siemens.MC.Drives.Dcc.Sinamics.2ndGen.DcbResourceProvider");
            }

            var pin = new DcbPin(id, input, name, dataType, comment);

            // if the pin is generic save (if exists) generic CFC name
            var genericCfcAttribute = xmlPin.Attribute("GenericCFC");
            // Presence of the GenericCFC attribute alone marks the pin generic, even with an empty
            // value. That marking is what ParseDcbPins counts against the generic limit.
            if (genericCfcAttribute != null)
            {
                pin.GenericCfcName = genericCfcAttribute.Value;
                isGeneric = true;
            }

            var validValues = xmlPin.Element(xmlPin.Name.Namespace + "ValidValues");
            if (validValues != null)
            {
                var xDefaultValue = validValues.Attribute("DefaultValue");
                if (xDefaultValue != null)
                {
                    pin.DefaultValue = ProcessDcbXmlValueStringForCfcUsage(pin, xDefaultValue.Value);
                }

                var xMax = validValues.Attribute("MaximumValue");
                var xMin = validValues.Attribute("MinimumValue");
                // When only one bound is given, the other is filled from the data type's own
                // limit. Both are normalised the same way as the default value.
                if (xMin != null || xMax != null)
                {
                    var maximumValueString = (xMax == null)
                        ? dataType.GetMaxValue().GetCFCStringStorageFormat()
                        : xMax.Value;

                    pin.MaximumValue = ProcessDcbXmlValueStringForCfcUsage(pin, maximumValueString);
                    var minimumValueString = (xMin == null)
                        ? dataType.GetMinValue().GetCFCStringStorageFormat()
                        : xMin.Value;

                    pin.MinimumValue = ProcessDcbXmlValueStringForCfcUsage(pin, minimumValueString);
                }
            }

            // DCB pin property is invisible for freewire
            var xProperties = xmlPin.Attribute(XName.Get("Properties"));
            byte properties;
            if (xProperties != null && byte.TryParse(xProperties.Value, out properties))
            {
                const byte propertyPinInvisibleBit = 1 << 4;
                // Bit 4 (value 16) of Properties hides the pin, so Properties="18" sets
                // IsInvisible because 18 & 16 equals 16.
                if ((properties & propertyPinInvisibleBit) == propertyPinInvisibleBit)
                {
                    pin.IsInvisible = true;
                }
            }
            // DCB pin property is invisible for the axis commissioning
            var xPinPropertiesElement = xmlPin.Element(xmlPin.Name.Namespace + "PIN_Properties");
            var xPropInvis = xPinPropertiesElement?.Attribute(XName.Get("PIN_PROP_HIDE"));
            // When PIN_PROP_HIDE exists it overrides the Properties bit in both directions: "1"
            // hides the pin, and any other value makes it visible again.
            if (xPropInvis != null)
            {
                pin.IsInvisible = xPropInvis.Value.Equals("1");
            }

            blockType.AddPin(pin);
            return DcbParserResult.Success;
        }

        private static string GetAttribute(XElement element, string name)
        {
            // Returns an empty string instead of null for a missing attribute, so callers'
            // TryParse and IsNullOrEmpty checks treat missing and empty alike.
            var attribute = element.Attribute(name);
            if (attribute != null)
            {
                return attribute.Value;
            }

            return string.Empty;
        }

        private static string ProcessDcbXmlValueStringForCfcUsage(DcbPin pin, string value)
        {
            switch (pin.DccDataType)
            {
                case DccDataType.INT:
                case DccDataType.DINT:
                case DccDataType.LINT:
                case DccDataType.SINT:
                case DccDataType.UINT:
                case DccDataType.UDINT:
                case DccDataType.ULINT:
                    // Trim removes U and L characters from both ends, so "100UL" becomes "100".
                    if (value.EndsWith("L") || value.EndsWith("U"))
                    {
                        // remove L, LL, U or UL suffixes
                        value = value.Trim('U', 'L');
                    }
                    break;
                case DccDataType.LREAL:
                    double parsedDoubleValue;
                    // Values that fail invariant parsing are returned unchanged. A parsed value is
                    // rewritten in round-trip form, so "1.5E3" becomes "1500".
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedDoubleValue))
                    {
                        // ensure value is converted to invariant culture
                        value = parsedDoubleValue.ToString("R", CultureInfo.InvariantCulture);
                    }
                    break;
                case DccDataType.REAL:
                    float parsedValue;
                    if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue))
                    {
                        // ensure value is converted to invariant culture
                        value = DataTypeHelper.ConvertToInvariantFormat(parsedValue, false);
                    }
                    break;
            }

            return value;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031: Do not catch general exception types",
            Justification = "It is necessary")]
        private static XDocument ReadXmlDocumentSafe(Stream stream)
        {
            try
            {
                // Only exceptions that ExceptionHandlerForSQ classifies as file exceptions become
                // null; any other exception propagates to the caller.
                return SecureXDocument.Load(stream);
            }
            catch (System.Exception ex)
                // Catch a base class 'Exception' instead of two individual types FileNotFoundException and DirectoryNotFoundException will enhance the readability of the code
                when (ExceptionHandlerForSQ.IsFileException(ex))
            {
                return null;
            }
        }

        private DcbParserResult GetDccOaApplicationDescriptor(XElement xmlLibrary)
        {
            // The Guid constructor throws FormatException when the attribute is missing or
            // malformed, instead of returning ParseError.
            Guid guid = new Guid(GetAttribute(xmlLibrary, "Guid"));
            byte major;
            if (!byte.TryParse(GetAttribute(xmlLibrary, "Major"), out major))
            {
                return DcbParserResult.ParseError;
            }

            byte minor;
            if (!byte.TryParse(GetAttribute(xmlLibrary, "Minor"), out minor))
            {
                return DcbParserResult.ParseError;
            }

            var name = GetAttribute(xmlLibrary, "Name");
            if (string.IsNullOrEmpty(name))
            {
                return DcbParserResult.ParseError;
            }

            // A supplied descriptor is kept only for standard libraries. Otherwise a new one is
            // built from the OA name and versions given to the constructor, plus the XML's Name,
            // Major and Minor.
            if (!m_IsStandardLibrary || m_DccOaApplicationDescriptor == null)
            {
                // There is need to notice that each DCB library (standard or not) must be successfully initialized, 
                // therefore the library oaDescriptor was created here.
                // Else, there can be a crash in the scenario where the user adds the standard block
                // into two different iOas with the same OA as a child (e.g. PNenhancedSlave in PNenhanced and in NamurEnhanced).
                m_DccOaApplicationDescriptor = new Acx.BusinessLogic.Dcc.Interfaces.DccOaApplicationDescriptor(
                                            m_OaName,
                                            name,
                                            guid,
                                            m_MajorVersion,
                                            m_MinorVersion,
                                            major,
                                            minor, 0);
            }

            return DcbParserResult.Success;
        }
    }
}
