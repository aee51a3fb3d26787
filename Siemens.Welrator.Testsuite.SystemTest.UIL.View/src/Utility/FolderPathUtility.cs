/*
 * Extension method that removes every U+202A (left-to-right embedding) character from a string;
 * null and empty strings are returned unchanged.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.CommandService;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility
{
    public static class FolderPathUtility
    {
        public static string RemoveLeftToRightEmbeddingUnicodeCharacter(this string input)
        {
            if (!String.IsNullOrEmpty(input))
            {
                return input.Replace("\u202A", "");
            }
            else
            {
                return input;
            }
        }
    }
}
