/*
 * Reads an INI-style stream of key=value lines into a dictionary and exposes selected DCB library
 * settings derived from it. The constructor does all the parsing, and every property reads from
 * the resulting dictionary. If the mandatory BI_TYPE_NAME key is missing, the dictionary is
 * dropped to null. Callers therefore check IsIniFile before touching the other properties, which
 * index the dictionary directly.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// This class encapsulate access to ini files that provide info about content of DCB libraries
    /// </summary>
    public class DcbLibraryIniFile
    {
        /// <summary>
        /// False both when BI_TYPE_NAME was missing (dictionary nulled) and, defensively, when the
        /// dictionary is empty.
        /// </summary>
        public bool IsIniFile => m_IniProperties != null && m_IniProperties.Count > 0;

        /// <summary>
        /// Takes the second dot-separated segment of BI_TYPE_NAME. For "X_SINAMICS_4_7_12.3.1" this
        /// yields 3, and MinorVersion yields 1 from the third segment.
        /// </summary>
        public byte MajorVersion => Convert.ToByte(m_IniProperties[s_BiTypeName].Split('.')[1]);

        public byte MinorVersion => Convert.ToByte(m_IniProperties[s_BiTypeName].Split('.')[2]);

        public string LibXmlFileName
        {
            get
            {
                var fileName = m_IniProperties[s_BiTypeFbLibFileName];
                return fileName != null ? Path.GetFileName(fileName) : null;
            }
        }

        public string OaName
        {
            get
            {
                var dllFile = m_IniProperties[s_BiTypeDvEntry0];
                // Keeps only the part after the last backslash and drops the extension, so
                // "C:\libs\foo.dll" becomes "foo".
                return Path.GetFileNameWithoutExtension(dllFile.Substring(dllFile.LastIndexOf('\\') + 1));
            }
        }

        /// <summary>
        /// Parses the BI_TYPE_NAME to obtain the firmware version (something like sinamcs_v45_81_11.4. to 4,5,81)
        /// <exception cref="ArgumentOutOfRangeException">BI_TYPE_NAME value has wrong</exception>">
        /// </summary>
        public Version FwVersion
        {
            get
            {
                var biTypeName = m_IniProperties[s_BiTypeName];
                // Searches for "sinamics" case-insensitively in the whole value but applies that
                // index to the part before the first dot, so the match must lie in that first
                // part. For "X_SINAMICS_4_7_12.3.1": the first part is "X_SINAMICS_4_7_12", the
                // index is 2, giving "SINAMICS_4_7_12", which splits into four pieces and returns
                // 4.7.12.
                var versionString = biTypeName.Split('.')[0].Substring(biTypeName.LastIndexOf("sinamics", StringComparison.InvariantCultureIgnoreCase)).Split('_');
                byte major = byte.Parse(versionString[1]);
                byte minor = byte.Parse(versionString[2]);
                // With only three pieces, such as "SINAMICS_4_7", the build number defaults to 0.
                byte build = (versionString.Length < 4) ? (byte)0 : byte.Parse(versionString[3]);
                return new Version(major, minor, build);
            }
        }

        /// <summary>
        /// Gets the optional display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName
        {
            get
            {
                return m_IniProperties.ContainsKey(s_BiDisplayName)
                    ? m_IniProperties[s_BiDisplayName]
                    : null;
            }
        }

        private readonly Dictionary<string, string> m_IniProperties;

        private static string s_BiTypeName = "BI_TYPE_NAME";
        private static string s_BiTypeFbLibFileName = "BI_TYPE_FBLIBFILENAME";
        private static string s_BiTypeDvEntry0 = "BI_TYPE_DV_ENTRY(0)";
        private static string s_BiDisplayName = "BI_DISPLAY_NAME";

        public DcbLibraryIniFile(Stream sourceStream)
        {
            m_IniProperties = new Dictionary<string, string>();
            using (var fileReader = new StreamReader(sourceStream))
            {
                // store all valid file content to m_IniProperrties
                while (!fileReader.EndOfStream)
                {
                    var currentLine = fileReader.ReadLine();

                    // Skips blank lines, lines starting with ';', '#' or a single quote, and lines
                    // with no '='.
                    if (string.IsNullOrEmpty(currentLine) || currentLine.StartsWith(";") ||
                        currentLine.StartsWith("#") ||
                        currentLine.StartsWith("'") || !currentLine.Contains("="))
                    {
                        continue;
                    }

                    // Splits only at the first '=', so any later '=' characters stay in the value.
                    var equalSignIndex = currentLine.IndexOf('=');
                    var key = currentLine.Substring(0, equalSignIndex).Trim();
                    var value = currentLine.Substring(equalSignIndex + 1).Trim();

                    if ((value.StartsWith("\"") && value.EndsWith("\"")) ||
                        (value.StartsWith("'") && value.EndsWith("'"))) // remove optional quotes
                    {
                        // Strips one pair of matching surrounding quotes, so "\"abc\"" becomes
                        // abc.
                        value = value.Substring(1, value.Length - 2);
                    }

                    // A key that repeats in the stream makes Dictionary.Add throw
                    // ArgumentException, which escapes the constructor.
                    m_IniProperties.Add(key, value);
                }
            }

            if (!m_IniProperties.ContainsKey(s_BiTypeName))
            {
                // problem - mandatory items are missing 
                m_IniProperties = null;
            }
        }
    }
}
