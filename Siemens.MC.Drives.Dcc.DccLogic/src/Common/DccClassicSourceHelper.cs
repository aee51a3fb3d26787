using Siemens.Automation.Compression;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Helper class containing all methods dealing with accessing the ES files of existing Classic DCB libraries (DOs)
    /// </summary>
    public static class DccClassicSourceHelper
    {
        /// <summary>
        /// The first output buffer is the file size times this factor, e.g. a 2,000-byte file gets
        /// 20,000 bytes; larger output grows it in the loop below.
        /// </summary>
        const int s_AssumedBestCaseZlibCompressionFactor = 10;
        private static readonly Regex s_XmlEncodingRetrieverRegex = new Regex("<\\?xml.*encoding=\"(.*?)\"");
        private static readonly Regex s_XmlPlanTagDoNameFinderRegex = new Regex("<PLAN Format.* DOName=\"(.*?)\"");
        /// <summary>
        /// Greedy and Singleline, so it spans from the first :00000000 tag to the last :00000007
        /// tag across line breaks; only that span is kept as chart contents.
        /// </summary>
        private static readonly Regex s_XmlPlanAllContentsFinderRegex = new Regex("<[A-F\\d]{32}:00000000>.*<[A-F\\d]{32}:00000007>", RegexOptions.Singleline);

        /// <summary>
        /// The greedy .* takes the last DOName on the line, e.g. &lt;PLAN Format="1"
        /// DOName="CU_1"&gt; gives "CU_1"; without a match the name stays empty and false is
        /// returned.
        /// </summary>
        internal static bool TryGetDoNameFromSourceFile(string starterChartSourceXml, out string driveObjectName)
        {
            driveObjectName = string.Empty;

            Match regexMatch = s_XmlPlanTagDoNameFinderRegex.Match(starterChartSourceXml);

            if (regexMatch.Success && regexMatch.Groups.Count == 2)
            {
                driveObjectName = regexMatch.Groups[1].Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Retrieves the XML data of the provided Classic DCC chart source file path
        /// </summary>
        internal static SinamicsResult RetrieveXmlDataFromUploadedChartSource(string starterSourceFilePath, out string extractedChartContents)
        {
            extractedChartContents = null;

            using (var fileStream = File.Open(starterSourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Initialize a byte array to store the decompressed source data chunks as well as the encoding for said data
                byte[] decompressedDataBuffer = new byte[fileStream.Length * s_AssumedBestCaseZlibCompressionFactor];
                // This reads the header through its own deflate stream and moves the file
                // position, hence the seek back to the same offset before the full decompression.
                Encoding acceptedStringFormat = DetermineChartSourceEncoding(fileStream);

                fileStream.Seek(46, SeekOrigin.Begin);

                // Decompress the stream representing the file upload / snippet copy data into the initialized buffer in chunks (potentially requiring multiple attempts at Read)
                // until possibly resizing the buffer (duplicating its size) if not all data was read in a single pass
                using (var deflateStream = new ZlibDeflateStream(fileStream, CompressionMode.Decompress, true))
                {
                    int bytesDecompressed;
                    int totalBytesRead = 0;

                    // Reads continue until the stream ends; once the buffer is full it
                    // doubles and the next read fills the new half, e.g.
                    // 20,000 grows to 40,000 with the read starting at offset 20,000.
                    while ((bytesDecompressed = deflateStream.Read(decompressedDataBuffer, totalBytesRead, decompressedDataBuffer.Length - totalBytesRead)) > 0)
                    {
                        totalBytesRead += bytesDecompressed;
                        if (totalBytesRead == decompressedDataBuffer.Length)
                        {
                            Array.Resize(ref decompressedDataBuffer, totalBytesRead * 2);
                        }
                    }
                }

                // Convert the binary decompressed data into a string, by using the "best guess" encoding matching what has been found in the XMLPlan tag's header
                // Otherwise use ASCII as a fallback. Should the string prove to be garbage (unhandled encoding?) a ArgumentException is thrown, which gets converted to
                // an unknown format error result to be returned.
                string chartSource = string.Empty;

                try
                {
                    // The whole buffer is decoded, including any unfilled tail; the match below
                    // keeps only the chart span.
                    chartSource = acceptedStringFormat.GetString(decompressedDataBuffer);
                }
                catch (ArgumentException)
                {
                    return new SinamicsResult(SinamicsResultCode.ClassicUpload_Error_Generic, Path.GetFileNameWithoutExtension(starterSourceFilePath), 4367);
                }

                // Extract the actual chart data from the chart source (all before the beginning of the XMLPLan tag is discarded)
                Match xmlPlanRegexMatch = s_XmlPlanAllContentsFinderRegex.Match(chartSource);

                if (xmlPlanRegexMatch.Success && xmlPlanRegexMatch.Groups.Count > 0)
                {
                    extractedChartContents = xmlPlanRegexMatch.Groups[0].Value;
                }
                else
                {
                    // Check for Know-How Protection by using a regex to detect an empty Chart
                    if (CheckUploadedChartKnowHowProtection(chartSource))
                    {
                        return new SinamicsResult(SinamicsResultCode.Import_Error_KnowHowProtected);
                    }
                    else
                    {
                        return new SinamicsResult(SinamicsResultCode.Import_Error_UnknownFormat);
                    }
                }

                return SinamicsResult.Ok;
            }
        }

        // Tries to determine the encoding of the input stream data in a "best guess" kind of manner by utilizing the encoding attribute of the XML chart
        private static Encoding DetermineChartSourceEncoding(FileStream fileStream)
        {
            // Only the first 1024 decompressed bytes are searched, so the encoding declaration
            // must appear near the start of the chart.
            byte[] acceptedStringFormatHeader = new byte[1024];

            // Retrieve the header of the uploaded file to determine its encoding
            fileStream.Seek(46, SeekOrigin.Begin);

            // fileStream is read again by the caller, so it has to stay open when this stream is
            // disposed.
            using (var zlibDeflateStream = new ZlibDeflateStream(fileStream, CompressionMode.Decompress, true))
            {
                int dummy = zlibDeflateStream.Read(acceptedStringFormatHeader, 0, 1024);
                DummyFunctionForSQ.DoNothing(dummy);
            }

            string acceptedStringFormatHeaderString = null;
            try
            {
                acceptedStringFormatHeaderString = Encoding.ASCII.GetString(acceptedStringFormatHeader, 0, 1024);
            }
            catch (DecoderFallbackException)
            {
            }

            // Return the encoding proposed by XML if parsable and set within the Chart's header, otherwise return ASCII
            Encoding returnEncoding = Encoding.GetEncoding(Encoding.ASCII.CodePage, new EncoderReplacementFallback("?"), new DecoderReplacementFallback("?"));

            // ASCII with "?" replacement stays the result when no declaration is found; the
            // replacement fallbacks map undecodable bytes to "?" instead of throwing.
            if (acceptedStringFormatHeaderString != null)
            {
                Match match = s_XmlEncodingRetrieverRegex.Match(acceptedStringFormatHeaderString);

                if (match.Success && (match.Groups.Count == 2))
                {
                    string acceptedStringFormatName = match.Groups[1].Value;

                    try
                    {
                        // The declared name, e.g. "UTF-8", gets the same fallbacks; an unknown
                        // name throws, and when the filter accepts that exception the ASCII
                        // fallback is returned.
                        returnEncoding = Encoding.GetEncoding(acceptedStringFormatName, new EncoderReplacementFallback("?"), new DecoderReplacementFallback("?"));
                    }
                    catch (Exception e) when (ExceptionHandlerForSQ.IsException(e))
                    {
                        return returnEncoding;
                    }
                }
            }

            return returnEncoding;
        }

        // Tries to determine if the underlying chart is knowhow protected
        private static bool CheckUploadedChartKnowHowProtection(string xmlChartData)
        {
            return InternalModelConstants.s_ClassicUploadedKnowHowProtectedChartContentRegex.Match(xmlChartData).Success;
        }
    }
}
