using System.Collections.Generic;
using System.Globalization;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling {

    /// <summary>
    /// Class for get localized string for different types
    /// </summary>
    public class DcbTextTable
    {
        /// <summary>
        /// Enum for all supported languages.
        /// </summary>
        private enum LanguageInfo
        {
            /// <summary>
            /// Member names must match TwoLetterISOLanguageName, ignoring case, because GetString
            /// parses that name into this enum.
            /// </summary>
            En,
            De,
            Fr,
            Es,
            It,
            Zh
        }

        /// <summary>
        /// Each key is "_" plus one letter. For example, "_a" selects German and "_b" selects
        /// English.
        /// </summary>
        private static readonly Dictionary<string, LanguageInfo> s_SupportedLanguages = new Dictionary<string, LanguageInfo>
        { { "_" + 'a', LanguageInfo.De },
          { "_" + 'b', LanguageInfo.En },
          { "_" + 'c', LanguageInfo.Fr },
          { "_" + 'd', LanguageInfo.Es },
          { "_" + 'e', LanguageInfo.It },
          { "_" + 'k', LanguageInfo.Zh }
        };

        public static IEnumerable<string> SupportedLanguageSuffixes
        {
            get { return s_SupportedLanguages.Keys; }
        }

        private readonly Dictionary<LanguageInfo, Dictionary<string, string>> m_TextTable =
            new Dictionary<LanguageInfo, Dictionary<string, string>>();

        public void AddTextTable(string languageSuffix, Dictionary<string, string> textTable)
        {
            // An unknown suffix throws KeyNotFoundException. Adding the same language twice throws
            // ArgumentException.
            m_TextTable.Add(s_SupportedLanguages[languageSuffix], textTable);
        }

        /// <summary>
        /// Return language specific text block type. Method also handle no language situations.
        /// </summary>
        /// <param name="entryId">Language ID</param>
        /// <param name="cultureInfo">Requested language</param>
        /// <returns>Requested language or English, when error occurs return empty string</returns>
        public string GetString(string entryId, CultureInfo cultureInfo)
        {
            // This check runs before the culture check, so an empty id with a null culture returns
            // empty instead of throwing.
            if (string.IsNullOrWhiteSpace(entryId))
            {
                return string.Empty;
            }

            string entry = null;
            LanguageInfo lang;

            if (cultureInfo == null)
            {
                throw new System.ArgumentNullException("cultureInfo");
            }
            // A culture whose two-letter name is not in the enum falls through to the English
            // table. This includes the invariant culture ("iv").
            if (System.Enum.TryParse(cultureInfo.TwoLetterISOLanguageName, true, out lang)
                && m_TextTable.ContainsKey(lang)
                && m_TextTable[lang].ContainsKey(entryId))
            {
                entry = m_TextTable[lang][entryId];
            }
            // special handle of fallback to English language
            if (entry == null && m_TextTable.ContainsKey(LanguageInfo.En) && m_TextTable[LanguageInfo.En].ContainsKey(entryId))
            {
                entry = m_TextTable[LanguageInfo.En][entryId];
            }
            // Return empty string instead null. Null is invalid 
            if (entry == null)
            {
                return string.Empty;
            }
            return entry;
        }
    }
}
