using System;

namespace Siemens.Welrator.Testsuite.Common.Validators
{
    /// <summary>
    /// This class allows to test author values.
    /// </summary>
    public class AuthorValidator
    {
        /// <summary>
        /// Check whether a value is valid or not.
        /// </summary>
        /// <param name="property">Value to check</param>
        /// <returns>True if the value is valid, otherwise false</returns>
        public bool IsValid(string property)
        {
            // The space check runs first. Both checks throw ArgumentNullException for null, so a
            // null value throws instead of returning false.
            if (ConsistsOfOnlyWhiteSpaces(property))
            {
                return false;
            }
            if (!IsValidCharacterLength(property))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check if a value consists only of whitespaces
        /// </summary>
        /// <param name="authorValue">Value to check</param>
        /// <returns>True if the value consists only of whitespaces, otherwise false</returns>
        public bool ConsistsOfOnlyWhiteSpaces(string authorValue)
        {
            if (authorValue == null)
            {
                throw new ArgumentNullException("authorValue");
            }
            // An empty string does not count as whitespace, so IsValid accepts an empty author.
            if (authorValue.Length.Equals(0))
            {
                return false;
            }

            bool consistsOfOnlyWhiteSpaces = true;

            foreach (var characterInString in authorValue)
            {
                // Only the space character counts. A tab or line break ends the scan, and the
                // value is then not treated as blank.
                if (!characterInString.Equals(' '))
                {
                    consistsOfOnlyWhiteSpaces = false;
                    break;
                }
            }
            return consistsOfOnlyWhiteSpaces;
        }

        /// <summary>
        /// Check if a value don't has too many characters
        /// </summary>
        /// <param name="authorValue">Value to check</param>
        /// <returns>True if string length is less equal than current character length limitation. Otherwise false</returns>
        public bool IsValidCharacterLength(string authorValue)
        {
            if (authorValue == null)
            {
                throw new ArgumentNullException("authorValue");
            }
            // 125 characters are accepted and 126 are rejected.
            if (authorValue.Length > 125)
            {
                return false;
            }
            return true;
        }
    }
}
