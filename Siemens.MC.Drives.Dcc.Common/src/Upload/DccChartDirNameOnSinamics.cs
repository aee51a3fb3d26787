/*
 * Converts between DCC chart upload directory names on a SINAMICS drive and the byte ids encoded
 * in them: PL0, two hex digits of chart id, then two of drive object id.
 * GetAllUploadedDirNameInSinamics scans the CFOCON folder of an upload directory, keeps non-empty
 * subdirectories whose names pass the regex, and builds one instance per name. Instances can also
 * be made from a name string or from the two ids.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.Common.Upload
{
    public class DccChartDirNameOnSinamics
    {
        /// <summary>
        /// Return all directory names of chart uploaded folders for multi dcc chart case.
        /// </summary>
        /// <param name="uploadDirectory"></param>
        /// <returns></returns>
        public static List<DccChartDirNameOnSinamics> GetAllUploadedDirNameInSinamics(string uploadDirectory)
        {
            // I/O and permission failures come back as an empty list, so an unreadable upload
            // directory yields no charts rather than an exception.
            List<DirectoryInfo> uploadedChartDirList = GetDccChartDirectoryNames(uploadDirectory);
            List<DccChartDirNameOnSinamics> result = new List<DccChartDirNameOnSinamics>();

            foreach (DirectoryInfo dirInfo in uploadedChartDirList)
            {
                if (IsValidDirectoryName(dirInfo.Name))
                {
                    result.Add(new DccChartDirNameOnSinamics(dirInfo));
                }
            }

            return result;
        }

        /// <summary>
        /// Check if a file name complies with Sinamics Drive Objects file name rules.
        /// </summary>
        /// <param name="fileName">File name to be checked</param>
        /// <returns>true only if file naming rule is met</returns>
        public static bool IsValidDirectoryName(string fileName)
        {
            // A new Regex is built on every call, and the pattern has no anchors, so any name
            // containing PL0 followed by four hex digits, in any letter case, matches.
            Regex validDirectoryNameRegex = new Regex(s_FileNamePattern, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

            if (validDirectoryNameRegex.IsMatch(fileName))
            {
                return true;
            }

            return false;
        }

        public DccChartDirNameOnSinamics(string directoryName)
        {
            // No validation happens here; a hex group that fails to convert yields 0xFF for that
            // id.
            Tuple <byte, byte> tuple = ParseDoIdAndChartIdFromDccChartDirName(directoryName);
            DirectoryName = directoryName;
            DriveObjectId = tuple.Item1;
            ChartId = tuple.Item2;
        }

        public DccChartDirNameOnSinamics(byte doId, byte chartId)
        {
            // For example doId 3 and chartId 18 give PL01203, chart id first, each as uppercase
            // two-digit hex.
            DirectoryName = GenerateDirectoryName(doId, chartId);
            DriveObjectId = doId;
            ChartId = chartId;
        }

        private DccChartDirNameOnSinamics(DirectoryInfo directoryInfo)
        {
            DirectoryName = directoryInfo.Name;
            Tuple<byte, byte> tuple = ParseDoIdAndChartIdFromDccChartDirName(DirectoryName);
            DriveObjectId = tuple.Item1;
            ChartId = tuple.Item2;
        }

        private string GenerateDirectoryName(ushort driveObjectId, ushort chartId)
        {
            return s_ChartDirPrefix + ConvertIdToHex(chartId) + ConvertIdToHex(driveObjectId);
        }

        private static List<DirectoryInfo> GetDccChartDirectoryNames(string uploadDirectory)
        {
            try
            {
                // Backslash separators are written into the path; charts are looked for under
                // OA\DCC\0001\CFOCON of the upload directory.
                DirectoryInfo storageLocation = new DirectoryInfo(uploadDirectory + "\\OA\\DCC\\0001\\CFOCON\\");

                if (!storageLocation.Exists)
                {
                    return new List<DirectoryInfo>();
                }
                else
                {
                    // ToList forces the lazy enumeration inside the try block, so errors raised
                    // while walking the directories reach the catch clauses below; directories
                    // holding no file are skipped.
                    return storageLocation.EnumerateDirectories(s_ChartDirPattern).Where(chartDir => {
                    return chartDir.Exists && chartDir.EnumerateFiles().Any(); }).ToList();
                }
            }
            catch (IOException ex)
            {
                // Directory not Exist
                Trace.Error(ex.ToString(), null);
            }
            catch (System.Security.SecurityException exp)
            {
                // Do not have permission
                Trace.Error(exp.ToString(), null);
            }
            catch (UnauthorizedAccessException exp)
            {
                // Do not have permission
                Trace.Error(exp.ToString(), null);
            }
            return new List<DirectoryInfo>();
        }

        private Tuple<byte, byte> ParseDoIdAndChartIdFromDccChartDirName(string directoryName)
        {
            Match match = s_FilePatternRegex.Match(directoryName);
            var strDoId = match.Groups["driveObjectId"].Value;
            var strChartId = match.Groups["chartId"].Value;

            // Besides returning the tuple, this assigns both properties directly, which the
            // constructors then assign again with the same values.
            this.DriveObjectId = ConvertFromHexExceptionSafe(strDoId);
            this.ChartId = ConvertFromHexExceptionSafe(strChartId);
            return new Tuple<byte, byte>(this.DriveObjectId, this.ChartId);
        }

        private string ConvertIdToHex(ushort value)
        {
            return value.ToString("X02");
        }

        private static byte ConvertFromHexExceptionSafe(string hexadecimalValue)
        {
            try
            {
                // Two matched hex digits always fit a byte; text that is not hex or is too large
                // is logged and mapped to 0xFF.
                return Convert.ToByte(hexadecimalValue, fromBase: 16);
            }
            catch (FormatException exp)
            {
                Trace.Error(exp.ToString(), null);
            }
            catch (OverflowException exp)
            {
                Trace.Error(exp.ToString(), null);
            }
            return s_InvalidChartAndDriveObjId;
        }

        public byte DriveObjectId { get; private set; }
        public byte ChartId { get; private set; }
        /// <summary>
        /// Packs the chart id into the high byte and the drive object id into the low byte: chart
        /// 0x12 and object 0x03 give 0x1203, which is 4611.
        /// </summary>
        public ushort ChartIdAndDoId { get { return (ushort)(((0 << 16) | (ChartId << 8)) | DriveObjectId); } }
        public string DirectoryName { get; }

        /// <summary>
        /// File-system wildcard pattern used as the coarse first filter before the regex check.
        /// </summary>
        private static readonly string s_ChartDirPattern = "PL?????";
        private static readonly string s_FileNamePattern = @"PL0(?<chartId>[0-9a-f]{2})(?<driveObjectId>[0-9a-f]{2})";
        /// <summary>
        /// Static fields initialise in textual order, so this must stay below s_FileNamePattern,
        /// which would otherwise still be null when the Regex is built.
        /// </summary>
        private static Regex s_FilePatternRegex = new Regex(s_FileNamePattern, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        private static readonly string s_ChartDirPrefix = "PL0";
        private const byte s_InvalidChartAndDriveObjId = 0xFF;
    }
}
