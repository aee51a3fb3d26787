using System;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Common.Validators
{
    /// <summary> 
    /// This class tests name values.
    /// </summary>
    public class NameValidator
    {
        /// <summary>
        /// Checks whether a name is valid or not.
        /// </summary>
        /// <param name="inputValue">Name to check</param>
        /// <returns>True if the name is valid, otherwise false</returns>
        public bool IsValid(string inputValue)
        {
            // Null throws here, although ValidateNullOrEmpty alone would return true for it.
            if (inputValue == null)
            {
                throw new ArgumentNullException("inputValue");
            }
            if (ValidateNullOrEmpty(inputValue))
            {
                return false;
            }
            // Rejects strings made only of whitespace, tabs included. AuthorValidator, by
            // contrast, counts only spaces.
            if (ValidateWhitespace(inputValue))
            {
                return false;
            }
            // Trim preceding and trailing spaces before checking the length
            inputValue = inputValue.Trim();
            // Length is measured after trimming, so "  abc  " counts as 3 characters. Up to 125
            // are allowed.
            if (ValidateLength(inputValue))
            {
                return false;
            }
            if (ValidateFileSystemReservedKeywords(inputValue))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates null values and empty strings
        /// </summary>
        /// <param name="inputValue">Name to check</param>
        /// <returns>True if null or empty string, otherwise false</returns>
        public bool ValidateNullOrEmpty(string inputValue)
        {
            return string.IsNullOrEmpty(inputValue);
        }

        /// <summary>
        /// Validates a string consisting of white spaces
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns>True if a string consists of white spaces, otherwise false</returns>
        public bool ValidateWhitespace(string inputValue)
        {
            return string.IsNullOrWhiteSpace(inputValue);
        }

        /// <summary>
        /// Validates a string of not valid length
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns> True if a string length is not valid, otherwise false</returns>
        public bool ValidateLength(string inputValue)
        {
            if (inputValue == null)
            {
                throw new ArgumentNullException("inputValue");
            }
            return inputValue.Length < 0 || inputValue.Length > 125;
        }

        /// <summary>
        /// Validates a string containing forbidden filesystem reserved keywords.
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns>True if a string contains a forbidden keyword, otherwise false</returns>
        public bool ValidateFileSystemReservedKeywords(string inputValue)
        {
            // Matches any of " < > : / | ? * or a backslash, which are reserved in Windows file
            // names. Only characters are checked, not reserved names.
            Regex reservedChars = new Regex(@"([""<>:/|?*/\\])");
            return reservedChars.IsMatch(inputValue);
        }
    }
}
