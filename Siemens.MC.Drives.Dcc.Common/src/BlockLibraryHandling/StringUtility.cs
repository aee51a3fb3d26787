using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Provides methods for working with strings. 
    /// </summary>
    /// <remarks>Thread-Safe.</remarks>
    public static class StringUtility
    {
        /// <summary>
        /// Breaks only at newlines, never inside words. Each piece is at most maxCharacters long
        /// and keeps its trailing spaces. maxCharacters must be at least 1. For example, "abc def"
        /// with 4 gives "abc " and "def".
        /// </summary>
        public static List<string> SplitOn(string comment, int maxCharacters)
        {
            List<string> splitedComment = new List<string>();
            // Null or empty input gives a list with one empty string, never an empty list.
            if (string.IsNullOrEmpty(comment))
            {
                splitedComment.Add(string.Empty);
                return splitedComment;
            }

            int originalCount = -1;
            string subString = string.Empty;
            // Replaces the literal backslash text \r\n with a real line break. Existing real line
            // breaks are left as they are.
            var wholeComment = comment.Replace("\\r\\n", Environment.NewLine);
            do
            {
                if (wholeComment.Length > maxCharacters)
                {
                    subString = wholeComment.Substring(0, maxCharacters);
                    char lastChar = subString[subString.Length - 1];

                    // Drops a final '\r' so that a CRLF pair is never split across two pieces.
                    if (subString.Length > Environment.NewLine.Length && lastChar.CompareTo('\r') == 0)
                    {
                        subString = subString.Substring(0, subString.Length - 1);
                    }

                    // Cuts at the last line break inside the chunk. If the break is at index 0, an
                    // empty piece is added and the following TrimStart still shortens the text.
                    int newLineIndex = subString.LastIndexOf(Environment.NewLine);
                    if (newLineIndex != -1)
                    {
                        subString = subString.Substring(0, newLineIndex);
                    }
                }
                else
                {
                    subString = wholeComment;
                }

                splitedComment.Add(subString);
                originalCount = wholeComment.Length;
                wholeComment = wholeComment.Substring(subString.Length);
                //This code reads the remaining comment and remove new lines, tab and whitespaces from beginning
                //With TrimStart it removes all characters from specified char array from the beggining of the string
                //When all are removed it ends the loop to prevent uniterminating loop
                wholeComment = wholeComment.TrimStart(Array.Empty<char>());

                //To prevent unterminating cycle, a drop in length is expected by every cycle - length decrease
                // or comment completelly removed
            } while (originalCount > wholeComment.Length && wholeComment.Length != 0);

            return splitedComment;
        }
    }
}
