using System;
using System.Text;
using System.Text.RegularExpressions;
using CommonResources = Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Data;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// This class contains function for reading the property block
    /// </summary>
    internal class PropertyBlockReader
    {
        /// <summary>
        /// Import/export utility used for removing quotes
        /// </summary>
        private ImportExportUtility m_ImportExportUtility;

        /// <summary>
        /// Function to read the property block
        /// </summary>
        /// <param name="propertyBlockString">Property Block string</param>
        /// <param name="testcaseDetails">Testcase Details</param>
        internal void ReadPropertyBlock(string propertyBlockString, TestsuiteInformation testcaseDetails)
        {
            if (testcaseDetails == null)
            {
                throw new ArgumentNullException("testcaseDetails");
            }
            if (string.IsNullOrEmpty(propertyBlockString))
            {
                return;
            }
            // Created per call because the value helpers below use it; they depend on this method
            // having run first.
            m_ImportExportUtility = new ImportExportUtility();
            string propertyName = string.Empty;
            var propertyValue = new StringBuilder();
            // Split() with no arguments breaks on any whitespace and keeps empty pieces, so runs
            // of whitespace produce empty tokens.
            string[] arrayFoTraversal = propertyBlockString.Split();
            PropertyState currentState = PropertyState.UnInitialized;
            foreach (string value in arrayFoTraversal)
            {
                // A value is stored only when the next allowed name arrives. That is why
                // END_PROPERTY counts as a name: it flushes the last property. The pending value
                // must be fully quoted and the state must not be Invalid, otherwise it is dropped.
                if (IsPropertyValid(value) && !(currentState == PropertyState.ColonRead && propertyValue.ToString().StartsWith("\"")))
                {
                    if (IsPropertyValueValid(propertyValue.ToString()) && currentState != PropertyState.Invalid)
                    {
                        SetPropertyValue(testcaseDetails, propertyName, m_ImportExportUtility.RemoveQuotes(propertyValue.ToString()));
                    }
                    // END_PROPERTY also lands here as a name. SetPropertyValue ignores it, so a
                    // value read after it is discarded on the next flush.
                    propertyName = value.ToUpperInvariant();
                    propertyValue = new StringBuilder();
                    currentState = PropertyState.NameRead;
                }
                else if (value.Equals(":"))
                {
                    //if(value) as :, and currentState = NameRead, then this is a valid property block with whitespace between name and property value
                    //if value = :, and currentState != NameRead, then this is a valid property block with name: : value
                    if (currentState == PropertyState.NameRead)
                    {
                        currentState = PropertyState.ColonRead;
                    }
                    else
                    {
                        // A colon that does not follow a bare name poisons the current property;
                        // its value is discarded when the next name is read.
                        currentState = PropertyState.Invalid;
                    }
                }
                else if (value.ToUpperInvariant() != "PROPERTY")
                {
                    // The PROPERTY keyword is skipped in any letter case. Every other token is
                    // value text or a combined name and colon form.
                    ReadPropertyValueSection(value, testcaseDetails, ref currentState, ref propertyValue, ref propertyName);
                }
            } //End For
        }

        /// <summary>
        /// Function to read the property value.
        /// </summary>
        /// <param name="value">Property value</param>
        /// <param name="testcaseDetails">Test case Details</param>
        /// <param name="nextState">Next State</param>
        /// <param name="propertyValue">Property value</param>
        /// <param name="propertyName">Property name</param>
        internal void ReadPropertyValueSection(string value, TestsuiteInformation testcaseDetails, ref PropertyState nextState, ref StringBuilder propertyValue, ref string propertyName)
        {
            //if(value, next state) as name:, UnInitialized, then valid property block which has no whitespace in between name and colon
            if ((nextState == PropertyState.UnInitialized) && (value.EndsWith(":")))
            {
                // Reached only in UnInitialized state, so a token like Author: at the start of a
                // property is taken as name plus colon.
                ReadPropertyValue_WhenNameAndColonIsClubbed(value, testcaseDetails, ref nextState, ref propertyValue, ref propertyName);
            }

            //if(value, next state) as :abcd, NameRead, then valid property block with which has no whitespace in between the colon and value
            else if (nextState == PropertyState.NameRead && (value.StartsWith(":")))
            {
                // NameRead plus the StartsWith check guarantee the colon is at index 0, which
                // keeps the substring length in the helper in range.
                ReadPropertyValue_WhenColonAndValueIsCLubbed(value, out nextState, propertyValue);

            }

            //if(value, next state) as abcd, ColonRead, then it is valid property block with whitespace between name and value
            else if (nextState == PropertyState.ColonRead && (value.Length > 0 || propertyValue.Length > 0) && !Regex.IsMatch(value, @"^(Version|Author|Comment|Scope)(:)(.*)$", RegexOptions.IgnoreCase))
            {
                // Tokens are appended until the text both starts and ends with a quote. Example:
                // tokens `"two` and `words"` rebuild `"two words"`.
                propertyValue.Append(value);
                if (IsPropertyValueValid(propertyValue.ToString()))
                {
                    nextState = PropertyState.UnInitialized;
                }
                else
                {
                    // The space stands in for the whitespace that split the value, so a tab or
                    // line break inside a quoted value comes back as a space.
                    propertyValue.Append(" ");
                    nextState = PropertyState.ColonRead;
                }
            }

            //if(value, next state) as name:value, UnInitialized, it is a proper property block with valid property block, which has no whitespace in between name and colon and value
            else if (!String.IsNullOrEmpty(value))            
            {
                // Also reached in ColonRead when a token looks like Author:, Version:, Comment: or
                // Scope:. This starts a new property and drops any unfinished value.
                ReadPropertyVaue_WhenNamColonValueAreClubbed(value, testcaseDetails, ref nextState, ref propertyValue, ref propertyName);
            }
        } //End

        /// <summary>
        /// Funtion to read the property value, when value is read in the form of Name:
        /// </summary>
        /// <param name="value">Property value</param>
        /// <param name="testcaseDetails">Test case Details</param>
        /// <param name="nextState">Next State</param>
        /// <param name="propertyValue">Property value</param>
        /// <param name="propertyName">Property name</param>
        internal void ReadPropertyValue_WhenNameAndColonIsClubbed(string value, TestsuiteInformation testcaseDetails, ref PropertyState nextState, ref StringBuilder propertyValue, ref string propertyName)
        {
            // The token ends with a colon, so IndexOf finds one. A name outside the allowed list
            // leaves the token, state and pending value untouched.
            int i = value.IndexOf(":");
            string name = value.Substring(0, i);
            if (IsPropertyValid(name))
            {
                if (IsPropertyValueValid(propertyValue.ToString()) && nextState != PropertyState.Invalid)
                {
                    SetPropertyValue(testcaseDetails, propertyName, m_ImportExportUtility.RemoveQuotes(propertyValue.ToString()));
                }
                propertyName = name.ToUpperInvariant();
                propertyValue = new StringBuilder();
                nextState = PropertyState.ColonRead;
            }
        }

        /// <summary>
        /// Function to read the property value when value is read in the form of Name:value
        /// </summary>
        /// <param name="value">Property value</param>
        /// <param name="testcaseDetails">Test case Details</param>
        /// <param name="nextState">Next State</param>
        /// <param name="propertyValue">Property value</param>
        /// <param name="propertyName">Property name</param>
        private void ReadPropertyVaue_WhenNamColonValueAreClubbed(string value, TestsuiteInformation testcaseDetails, ref PropertyState nextState, ref StringBuilder propertyValue, ref string propertyName)
        {
            int i = value.IndexOf(":");
            // A token with no colon, or with a name that is not allowed, marks the property
            // Invalid. The next valid name resets the state, so later properties still parse.
            if (i > - 1)
            {
                string name = value.Substring(0, i);
                if (IsPropertyValid(name))
                {
                    if (IsPropertyValueValid(propertyValue.ToString()) && nextState != PropertyState.Invalid)
                    {
                        SetPropertyValue(testcaseDetails, propertyName, m_ImportExportUtility.RemoveQuotes(propertyValue.ToString()));
                    }
                    propertyName = name.ToUpperInvariant();
                    propertyValue = new StringBuilder();
                }
                else
                {
                    nextState = PropertyState.Invalid;
                    return;
                }
                // Everything after the first colon is value text. Example: `Author:"Me"` gives
                // name AUTHOR with `"Me"`, complete at once; `Comment:"a` waits in ColonRead for
                // more tokens.
                string left = value.Substring(i + 1, value.Length - i - 1);
                propertyValue.Append(left);
                if (IsPropertyValueValid(propertyValue.ToString()))
                {
                    nextState = PropertyState.UnInitialized;
                }
                else
                {
                    propertyValue.Append(" ");
                    nextState = PropertyState.ColonRead;
                }
            }
            else
            {
                nextState = PropertyState.Invalid;
            }
        }
        
        /// <summary>
        /// Function to read the property value when value is read in the form of :value
        /// </summary>
        /// <param name="value">Property value</param>
        /// <param name="nextState">Next State</param>
        /// <param name="propertyValue">Property value</param>
        internal void ReadPropertyValue_WhenColonAndValueIsCLubbed(string value, out PropertyState nextState, StringBuilder propertyValue)
        {
            // Callers pass tokens that start with a colon, so i is 0 and the length argument
            // equals the remaining characters. Example: `:"x"` (length 4) yields Substring(1, 3),
            // which is `"x"`.
            int i = value.IndexOf(":");
            //if(value, next state) as :pqr, NameRead, then property block is valid, but the value has no whitespace in between colon and value
            string left = value.Substring(i + 1, value.Length - 1);
            propertyValue.Append(left);
            if (IsPropertyValueValid(propertyValue.ToString()))
            {
                nextState = PropertyState.UnInitialized;
            }
            else
            {
                propertyValue.Append(" ");
                nextState = PropertyState.ColonRead;
            }
        }

        /// <summary>
        /// Function to set the property value
        /// </summary>
        /// <param name="testcaseDetails">Test case Details</param>
        /// <param name="propertyName">Property name</param>
        /// <param name="propertyValue">Property value</param>
        internal void SetPropertyValue(TestsuiteInformation testcaseDetails, string propertyName, string propertyValue)
        {
            if (testcaseDetails == null)
            {
                throw new ArgumentNullException("testcaseDetails");
            }

            // Names arrive upper-cased and are stored under mixed-case keys. Names with no case
            // label, such as END_PROPERTY or the empty starting name, are ignored.
            switch (propertyName)
            {
                case "AUTHOR":
                    {
                        // The first value for a name wins; repeats later in the block are ignored.
                        if (!testcaseDetails.Data.ContainsKey("Author"))
                        {
                            testcaseDetails.Data.Add("Author", propertyValue);
                        }
                        break;
                    }
                case "VERSION":
                    {
                        if (!testcaseDetails.Data.ContainsKey("Version"))
                        {
                            testcaseDetails.Data.Add("Version", propertyValue);
                        }
                        break;
                    }
                case "COMMENT":
                    {
                        if (!testcaseDetails.Data.ContainsKey("Comment"))
                        {
                            testcaseDetails.Data.Add("Comment", propertyValue);
                        }
                        break;
                    }
                case "SCOPE":
                    {
                        if (!testcaseDetails.Data.ContainsKey("Scope"))
                        {
                            testcaseDetails.Data.Add("Scope", propertyValue);
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Function to check whether the property name is valid
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <returns>True if property is valid, else false</returns>
        internal bool IsPropertyValid(string propertyName)
        {
            // END_PROPERTY is accepted so it can end the last property; the comparison ignores
            // letter case.
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }
            //We should not allow any other name other than allowed ones.
            if (propertyName.ToUpperInvariant().Equals("AUTHOR", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("VERSION", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("COMMENT", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("SCOPE", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("END_PROPERTY", StringComparison.InvariantCulture)
                )
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Function to check whether the property value is valid 
        /// </summary>
        /// <param name="input">Property value</param>
        /// <returns>True if value is valid, else false</returns>
        internal bool IsPropertyValueValid(string input)
        {
            char doubleQuote = '"';
            // Requiring a length above one stops a lone quote from counting as both opening and
            // closing. Example: `"` is incomplete, `""` is a complete empty value.
            if (input.StartsWith(doubleQuote.ToString()) && input.EndsWith(doubleQuote.ToString()) && input.Length > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
