using System;
using System.Text;

namespace Siemens.Welrator.Testsuite.Common.Services.Utility
{
    /// <summary>
    /// Provides string sanitizer to avoid malicious content in Text related to TextProperty.
    /// </summary>
    public static class StringSanitizer
    {
        /// <summary>
        /// Sanitizes Text and normalizes to avoid malicious contents in Text related to TextProperty.
        /// </summary>
        /// <param name="inputText">Input text need to be sanitized.</param>
        /// <returns>It returns sanitized text.</returns>
        public static string SanitizeText(this string inputText)
        {
            // Null, empty and already normalized (form C) text are returned unchanged, so the
            // per-element rebuild only runs when needed.
            if (string.IsNullOrEmpty(inputText) || IsNormalized(inputText))
            {
                return inputText;
            }

            return NormalizeString(inputText);
        }

        #region PrivateFunctions
        /// <summary>
        /// It indicate whether string is normalized or not.
        /// </summary>
        /// <param name="inputText">Input text need to be validate.</param>
        private static bool IsNormalized(string inputText)
        {
            try
            {
                // string.IsNormalized throws ArgumentException on invalid code points such as lone
                // surrogates. That case counts as not normalized, so the rebuild path handles it.
                return inputText.IsNormalized();
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Normalize the input string to avoid malicious contents.
        /// </summary>
        /// <param name="inputText">Input text need to be normalized.</param>
        private static string NormalizeString(string inputText)
        {
            StringBuilder sanitizedText = new StringBuilder();
            // The text is split into text elements so that one bad element can be dropped without
            // losing the rest of the string.
            System.Globalization.TextElementEnumerator charEnum = System.Globalization.StringInfo.GetTextElementEnumerator(inputText);

            while (charEnum.MoveNext())
            {
                string charElement = charEnum.GetTextElement();

                try
                {
                    // An element that cannot be normalized is left out, so the result can be
                    // shorter than the input.
                    sanitizedText.Append(charElement.Normalize());
                }
                catch (ArgumentException)
                {
                    //--do no action to avoid the processing of input string.
                }
            }

            return sanitizedText.ToString();
        }

        #endregion
    }
}
