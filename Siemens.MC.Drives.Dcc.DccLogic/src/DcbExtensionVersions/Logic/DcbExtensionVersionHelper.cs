/*
 * Turns DCC OA application descriptors into display strings for the DCB extension version view. It
 * makes three of them: a library-name key from the display name, a dotted product version and a
 * dotted minimum firmware version. The list provider keys both its offline and online descriptors
 * by GetLibraryNameFromDisplayName, so a library only shares one row when both sides reduce to the
 * same key.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using static Siemens.MC.Drives.Dcc.DccLogic.UI.Resources;

namespace Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic
{
    internal static class DcbExtensionVersionHelper
    {
        private const string s_Tp = "TP";
        private const string s_Sinamics = "_SINAMICS";
        private const char s_Underline = '_';

        private const char s_V = 'V';
        private const char s_v = 'v';

        private const int s_MinCommonNameLength = 1;

        private const string s_Dot = ".";
        private const string s_VersionPatternWithV = @"V\d+_\d+";
        private const string s_VersionPatternWithoutV = @"_\d+_\d+";
        
        internal static string GetLibraryNameFromDisplayName(string text, bool setToLower = true)
        {
            int pos = -1;
            string name = text;

            // Removes a leading "TP", everything from the last "_SINAMICS" on
            // and a version part (e.g. "V3_7") from the display name.
            pos = name.IndexOf(s_Tp, StringComparison.InvariantCultureIgnoreCase);
            
            // Only a "TP" (any case) at the very start is cut, so "SetupTP_X" keeps its text while
            // "tpFoo" becomes "Foo".
            if (pos == 0)
            {
                name = name.Substring(pos + s_Tp.Length);
            }

            pos = name.LastIndexOf(s_Sinamics, StringComparison.InvariantCultureIgnoreCase);

            if (pos > -1)
            {
                name = name.Substring(0, pos);
            }

            // The V form is tried first and the plain form only when it does not match, and
            // Replace removes every match. Example: "TPFoo_V3_7_SINAMICS" goes to "Foo_V3_7", then
            // to "Foo_" because the underscore before V stays. "Foo_3_7" becomes "Foo".
            if(Regex.IsMatch(name, s_VersionPatternWithV))
            {
                name = Regex.Replace(name, s_VersionPatternWithV, "");
            }
            else if(Regex.IsMatch(name, s_VersionPatternWithoutV))
            {
                name = Regex.Replace(name, s_VersionPatternWithoutV, "");
            }

            if (setToLower)
            {
                // Lowering with the DCC culture is on by default, so keys from both sides compare
                // regardless of case.
                name = name.ToLower(DccConstants.DccCultureInfo);
            }

            return name;
        }

        /// <summary>
        /// A null descriptor yields the localized "not available" text instead of a number, so the
        /// grid cell still shows something.
        /// </summary>
        public static string GetVersion(DccOaApplicationDescriptor dccOaApplicationDescriptor)
        {
            if (dccOaApplicationDescriptor == null)
            {
                return new MultiLanguageString(DcbExtensionVersionsDialog_VersionIsNotAvailable).ToString();
            }

            StringBuilder version = new StringBuilder();
            version.Append(dccOaApplicationDescriptor.MajorVersion.ToString());
            version.Append(s_Dot);
            version.Append(dccOaApplicationDescriptor.MinorVersion.ToString());
            version.Append(s_Dot);
            version.Append(dccOaApplicationDescriptor.ServicePackVersion.ToString());

            if (dccOaApplicationDescriptor.HotfixVersion > 0)
            {
                version.Append(s_Dot);
                version.Append(dccOaApplicationDescriptor.HotfixVersion.ToString());
            }

            return version.ToString();
        }

        /// <summary>
        /// Builds the minimum required firmware version and returns the same "not available" text
        /// for null.
        /// </summary>
        public static string GetSinamicsVersion(DccOaApplicationDescriptor dccOaApplicationDescriptor)
        {
            if (dccOaApplicationDescriptor == null)
            {
                return new MultiLanguageString(DcbExtensionVersionsDialog_VersionIsNotAvailable).ToString();
            }

            StringBuilder version = new StringBuilder();
            version.Append(dccOaApplicationDescriptor.MinRequiredFwMajorVersion.ToString());
            version.Append(s_Dot);
            version.Append(dccOaApplicationDescriptor.MinRequiredFwMinorVersion.ToString());

            // Major and minor are always shown, and the service pack only when positive: 5.2 with
            // service pack 0 gives "5.2", and with 3 gives "5.2.3".
            if (dccOaApplicationDescriptor.MinRequiredFwServicePackVersion > 0)
            {
                version.Append(s_Dot);
                version.Append(dccOaApplicationDescriptor.MinRequiredFwServicePackVersion.ToString());
            }

            return version.ToString();
        }

        /// <summary>
        /// Matches "_SINAMICS" anywhere in the display name, case-insensitively. This is the same
        /// search GetLibraryNameFromDisplayName uses to cut the name.
        /// </summary>
        public static bool IsSinamicsOaApplicationDescriptor(DccOaApplicationDescriptor dccOaApplicationDescriptor)
        {
            return dccOaApplicationDescriptor.DisplayName.LastIndexOf(s_Sinamics, StringComparison.InvariantCultureIgnoreCase) > -1;
        }
    }
}
