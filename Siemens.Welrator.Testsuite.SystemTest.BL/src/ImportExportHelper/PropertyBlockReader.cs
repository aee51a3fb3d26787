namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    /// <summary>
    /// Responsible for reading the property block from a Testsuite File.
    /// </summary>
    internal class PropertyBlockReader
    {
        /// <summary>
        /// Set at the start of each ReadPropertyBlock call. The private readers use it and are only
        /// reached after that assignment.
        /// </summary>
        private ImportExportUtility m_ImportExportUtility;

        /// <summary>
        /// Reads the property block of the testsuite data
        /// </summary>
        /// <remarks>
        /// If a value is not defined in property block then
        /// in each of the attribute in data access, it is set to empty string.
        /// </remarks>
        /// <param name="propertyBlockString">
        /// Testsuite property block string that is to be read
        /// </param>
        /// <param name="testcaseDetails">Testsuite details populated from the property block string</param>
        internal void ReadPropertyBlock(string propertyBlockString, TestsuiteInformation testcaseDetails)
        {
            if (testcaseDetails == null)
            {
                throw new ArgumentNullException(nameof(testcaseDetails));
            }

            // An empty block leaves testcaseDetails unchanged.
            if (string.IsNullOrEmpty(propertyBlockString))
            {
                return;
            }

            this.m_ImportExportUtility = new ImportExportUtility();
            string propertyName = string.Empty;
            StringBuilder propertyValue = new StringBuilder();

            // An empty separator array splits on every whitespace character and keeps empty
            // entries, so "a  b" gives "a", "", "b". Each empty entry later adds one space to a
            // value being collected.
            var lines = propertyBlockString.Split(Array.Empty<char>());

            // Unknown means no property is waiting for a colon. ReadingValue means a bare name was
            // read and its colon is expected. FindingEndOfValue means a quoted value is being
            // collected across tokens. Invalid means the pending value must not be stored. A
            // pending value is stored only when the next valid name arrives, so the last property
            // needs END_PROPERTY or another name after it.
            PropertyState nextState = PropertyState.Unknown;

            foreach (var line in lines)
            {
                // A property name inside an unfinished quoted value is taken as value text.
                if (this.IsPropertyValid(line)
                    && !(nextState == PropertyState.FindingEndOfValue && propertyValue.ToString().StartsWith("\"")))
                {
                    // The previous property is flushed before the new one starts. An unquoted or
                    // unfinished value, or an Invalid state, is discarded.
                    if (this.IsPropertyValueValid(propertyValue.ToString()) && nextState != PropertyState.Invalid)
                    {
                        this.SetPropertyValue(testcaseDetails, propertyName, this.m_ImportExportUtility.RemoveQuotes(propertyValue.ToString()));
                    }

                    // Upper-cased so that the switch in SetPropertyValue matches any spelling.
                    propertyName = line.ToUpperInvariant();
                    propertyValue = new StringBuilder();
                    nextState = PropertyState.ReadingValue;
                }
                else if (line.Equals(":"))
                {
                    // A standalone colon is only legal right after a bare name. Anywhere else it
                    // makes the pending value unusable.
                    if (nextState == PropertyState.ReadingValue)
                    {
                        nextState = PropertyState.FindingEndOfValue;
                    }
                    else
                    {
                        nextState = PropertyState.Invalid;
                    }
                }
                else
                {
                    // The PROPERTY keyword is skipped in any letter case.
                    if (line.ToUpperInvariant() == "PROPERTY")
                    {
                        continue;
                    }

                    this.ReadPropertyValueSection(line, testcaseDetails, ref nextState, ref propertyValue, ref propertyName);
                }
            }
        }

        /// <summary>
        /// Part of property block of testsuite in which its property values are read.
        /// </summary>
        /// <param name="value">Value of the property</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="nextState">Current state of the state machine</param>
        /// <param name="propertyValue">Current property value read</param>
        /// <param name="propertyName">Current property name</param>
        private void ReadPropertyValueSection(string value, TestsuiteInformation testcaseDetails, ref PropertyState nextState, ref StringBuilder propertyValue, ref string propertyName)
        {
            // Handles tokens such as Author: only when no value is being collected.
            if (nextState == PropertyState.Unknown && value.EndsWith(":"))
            {
                this.ReadPropertyValue_WhenNameAndColonIsClubbed(value, testcaseDetails, ref nextState, ref propertyValue, ref propertyName);
                return;
            }

            // Handles tokens such as :"X" that follow a bare name.
            if (nextState == PropertyState.ReadingValue && value.StartsWith(":"))
            {
                this.ReadPropertyValue_WhenColonAndValueIsCLubbed(value, out nextState, propertyValue);
                return;
            }

            // Tokens beginning with Version:, Author:, Comment: or Scope: (any case) end value
            // collection and are handled as a new name. Other tokens, including other property
            // names joined to a colon, become value text.
            if (nextState == PropertyState.FindingEndOfValue
                && !Regex.IsMatch(value, "^(Version|Author|Comment|Scope)(:)(.*)$", RegexOptions.IgnoreCase))
            {
                propertyValue.Append(value);
                if (this.IsPropertyValueValid(propertyValue.ToString()))
                {
                    nextState = PropertyState.Unknown;
                }
                else
                {
                    // Restores the whitespace lost in splitting. Example: the tokens "My and test"
                    // are joined into "My test".
                    propertyValue.Append(" ");
                    nextState = PropertyState.FindingEndOfValue;
                }
            }
            else if (!string.IsNullOrEmpty(value))
            {
                // Empty tokens outside a value are ignored.
                this.ReadPropertyVaue_WhenNamColonValueAreClubbed(value, testcaseDetails, ref nextState, ref propertyValue, ref propertyName);
            }
        }

        /// <summary>
        /// Reads the property value for a property whose name and colon is read together. Ex: Author:
        /// Adds the existing property value and the property name to Testcase details data.
        /// Clears the variables used to save property name and value to prepare for new property read.
        /// </summary>
        /// <param name="value">Value of the property</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="nextState">Current state of the state machine</param>
        /// <param name="propertyValue">Current property value read</param>
        /// <param name="propertyName">Current property name</param>
        private void ReadPropertyValue_WhenNameAndColonIsClubbed(string value, TestsuiteInformation testcaseDetails, ref PropertyState nextState, ref StringBuilder propertyValue, ref string propertyName)
        {
            // The index is never -1, because the caller only gets here for tokens ending in a
            // colon. The first colon splits off the name.
            var index = value.IndexOf(":");
            // An unrecognised name leaves all state unchanged, so the token is dropped.
            var propertyNameClubbedWithColon = value.Substring(0, index);

            // PropertyName is invalid, will consider this as an part of its value.
            // If the property name is valid, add the information into testcase details
            if (this.IsPropertyValid(propertyNameClubbedWithColon))
            {
                if (this.IsPropertyValueValid(propertyValue.ToString()) && nextState != PropertyState.Invalid)
                {
                    this.SetPropertyValue(testcaseDetails, propertyName, this.m_ImportExportUtility.RemoveQuotes(propertyValue.ToString()));
                }

                propertyName = propertyNameClubbedWithColon.ToUpperInvariant();
                propertyValue = new StringBuilder();
                // The colon is already consumed, so value collection starts directly.
                nextState = PropertyState.FindingEndOfValue;
            }
        }

        /// <summary>
        /// Reads the property value for a occurrence where the property name, colon and property 
        /// value read together. Ex: Author:"YY"
        /// Adds the existing property value and the property name to Testcase details data.
        /// Clears the variables used to save property name and value to prepare for new property read.
        /// </summary>
        /// <param name="value">Value of the property</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="nextState">Current state of the state machine</param>
        /// <param name="propertyValue">Current property value read</param>
        /// <param name="propertyName">Current property name</param>
        private void ReadPropertyVaue_WhenNamColonValueAreClubbed(string value, TestsuiteInformation testcaseDetails, ref PropertyState nextState, ref StringBuilder propertyValue, ref string propertyName)
        {
            var index = value.IndexOf(":");

            // A token without a colon, such as a stray word after a complete value, sets Invalid.
            if (index > -1)
            {
                var propertyNameClubbedWithColon = value.Substring(0, index);

                // PropertyName is invalid, will consider this as an part of its value.
                // If the property name is valid, add the information into testcase details
                if (this.IsPropertyValid(propertyNameClubbedWithColon))
                {
                    if (this.IsPropertyValueValid(propertyValue.ToString()) && nextState != PropertyState.Invalid)
                    {
                        this.SetPropertyValue(testcaseDetails, propertyName, this.m_ImportExportUtility.RemoveQuotes(propertyValue.ToString()));
                    }

                    propertyName = propertyNameClubbedWithColon.ToUpperInvariant();
                    propertyValue = new StringBuilder();
                }
                else
                {
                    // An unrecognised name also sets Invalid, so the value pending from before is
                    // not stored at the next flush.
                    nextState = PropertyState.Invalid;
                    return;
                }

                // Everything after the first colon is the value, so Author:"a:b" yields the quoted
                // value "a:b".
                var valueClubbedWithColon = value.Substring(index + 1, value.Length - index - 1);
                propertyValue.Append(valueClubbedWithColon);

                if (this.IsPropertyValueValid(propertyValue.ToString()))
                {
                    nextState = PropertyState.Unknown;
                }
                else
                {
                    propertyValue.Append(" ");
                    nextState = PropertyState.FindingEndOfValue;
                }
            }
            else
            {
                nextState = PropertyState.Invalid;
            }
        }

        /// <summary>
        /// Reads the property value for a occurrence where the colon and property 
        /// value are read together. Ex: Author::"YY"
        /// Clears the variables used to prepare for new property read.
        /// </summary>
        /// <param name="value">Value of the property</param>
        /// <param name="nextState">Current state of the state machine</param>
        /// <param name="propertyValue">Current property value read</param>
        private void ReadPropertyValue_WhenColonAndValueIsCLubbed(string value, out PropertyState nextState, StringBuilder propertyValue)
        {
            var index = value.IndexOf(":");
            var valueClubbedWithColon = value.Substring(index + 1, value.Length - 1);
            propertyValue.Append(valueClubbedWithColon);

            if (this.IsPropertyValueValid(propertyValue.ToString()))
            {
                nextState = PropertyState.Unknown;
            }
            else
            {
                propertyValue.Append(" ");
                nextState = PropertyState.FindingEndOfValue;
            }
        }

        /// <summary>
        /// Sets the property value in the testsuite's data container
        /// </summary>
        /// <param name="testcaseDetails">Testsuite information object</param>
        /// <param name="propertyName">Property name that is to be read</param>
        /// <param name="propertyValue">Property value that is to be read</param>
        private void SetPropertyValue(TestsuiteInformation testcaseDetails, string propertyName, string propertyValue)
        {
            if (testcaseDetails == null)
            {
                throw new ArgumentNullException(nameof(testcaseDetails));
            }

            // The first occurrence of each property wins and repeats are ignored. File names map
            // to different Data keys: SERVER_ADDRESS to OpcuaAddress, FOLDER_PATH to
            // TargetFolderPath, and SELECTED_SERVER_INTERFACE to ServerInterfaceType.
            switch (propertyName)
            {
                case "AUTHOR":
                    if (!testcaseDetails.Data.ContainsKey("Author"))
                    {
                        testcaseDetails.Data.Add("Author", propertyValue);
                    }

                    break;
                case "VERSION":
                    if (!testcaseDetails.Data.ContainsKey("Version"))
                    {
                        testcaseDetails.Data.Add("Version", propertyValue);
                    }

                    break;
                case "COMMENT":
                    if (!testcaseDetails.Data.ContainsKey("Comment"))
                    {
                        testcaseDetails.Data.Add("Comment", propertyValue);
                    }

                    break;
                case "SERVER_ADDRESS":
                    if (!testcaseDetails.Data.ContainsKey("OpcuaAddress"))
                    {
                        testcaseDetails.Data.Add("OpcuaAddress", propertyValue);
                    }

                    break;

                case "FOLDER_PATH":
                    if (!testcaseDetails.Data.ContainsKey("TargetFolderPath"))
                    {
                        testcaseDetails.Data.Add("TargetFolderPath", propertyValue);
                    }

                    break;
                case "SELECTED_SERVER_INTERFACE":
                    if (!testcaseDetails.Data.ContainsKey("ServerInterfaceType"))
                    {
                        testcaseDetails.Data.Add("ServerInterfaceType", propertyValue);
                    }

                    break;
                // END_PROPERTY, and any other name reaching here, stores nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Validates whether the property value have been read 
        /// Property name can be ServerAddress, ServerInterface, FolderPath, Version,
        /// Comment, Author, EndProperty
        /// </summary>
        /// <param name="propertyName">Whether the testsuite property name is valid or not.</param>
        /// <returns>true, if property is valid.</returns>
        private bool IsPropertyValid(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            // Compare is done without case sensitivity because these values can be
            // specified without case sensitivity. Ex: SERVER_ADDRESS, Server_address
            // server_address, serveR_ADDress
            if (propertyName.ToUpperInvariant().Equals("AUTHOR", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("VERSION", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("COMMENT", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("SERVER_ADDRESS", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("FOLDER_PATH", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("SELECTED_SERVER_INTERFACE", StringComparison.InvariantCulture) ||
                propertyName.ToUpperInvariant().Equals("END_PROPERTY", StringComparison.InvariantCulture))
            {
                // END_PROPERTY is accepted as a name, which flushes the last pending value even
                // though SetPropertyValue stores nothing for it.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the input string is in the form of a quote.
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>true or false, if the input string is a quote</returns>
        private bool IsPropertyValueValid(string input)
        {
            char quote = '\"';
            // At least two characters are required, so a lone quote is not taken as a complete
            // value. Two quotes form a complete empty value.
            if (input.StartsWith(quote.ToString()) && input.EndsWith(quote.ToString()) && input.Length > 1)
            {
                return true;
            }

            return false;
        }
    }
}
