namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;
    using Siemens.Welrator.Testsuite.SystemTest.DAL;
    using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
    using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

    /// <summary>
    /// This class provides utility method required by all importer and exporter
    /// classes.
    /// </summary>
    internal class ImportExportUtility
    {
        /// <summary>
        /// Converts testcase data access to a common data transfer object
        /// used in import-export module.
        /// </summary>
        /// <param name="testcaseDaCollection">List of testcase data access</param>
        /// <returns>List of testcase details</returns>
        internal ICollection<TestsuiteInformation> ConvertTestcaseDaToTestSuiteInformation(IEnumerable<ISystemTestcaseDA> testcaseDaCollection)
        {
            // A null input yields an empty list rather than an exception, unlike the other methods
            // in this class.
            if (testcaseDaCollection == null)
            {
                return new List<TestsuiteInformation>();
            }

            var testsuiteInformationCollection = new List<TestsuiteInformation>();

            foreach (var testcaseDa in testcaseDaCollection)
            {
                var info = new TestsuiteInformation();
                // Meta attributes absent from the test case are stored as empty strings, not null.
                info.Data.Add("Author", GetMetaInformationFromTestcase(testcaseDa, "Author"));
                info.Data.Add("Version", GetMetaInformationFromTestcase(testcaseDa, "Version"));
                info.Data.Add("Comment", GetMetaInformationFromTestcase(testcaseDa, "Comment"));
                info.Data.Add("Name", testcaseDa.Name);
                info.Data.Add("TestcaseData", testcaseDa.TestcaseData);
                // Only the first execution scope is carried over. With no scope, the three scope
                // entries below are added with null values.
                ISystemTestScopeDA executionScopeDa = testcaseDa.ExecutionScope.FirstOrDefault();
                info.Data.Add("OpcuaAddress", executionScopeDa?.OpcuaAddress);
                info.Data.Add("TargetFolderPath", executionScopeDa?.TargetFolderPath);
                info.Data.Add("ServerInterfaceType", executionScopeDa?.ServerInterfaceType);

                testsuiteInformationCollection.Add(info);
            }

            return testsuiteInformationCollection;
        }

        /// <summary>
        /// Gets the particular property value from testsuite information object.
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite Information object.</param>
        /// <param name="attribute">Attribute like Author</param>
        /// <returns>Property value if found, empty string otherwise.</returns>
        public string GetTestSuiteInformationAttributeValue(TestsuiteInformation testsuiteInformation, string attribute)
        {
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException(nameof(testsuiteInformation));
            }

            // A missing key yields an empty string. A present value that is not a string is
            // returned through its own ToString.
            if (!testsuiteInformation.Data.ContainsKey(attribute))
            {
                return string.Empty;
            }

            return testsuiteInformation.Data[attribute]?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Determines whether the extension of the test suite needs to be provided 
        /// while storing or restoring. Certain test suite attributes may not support 
        /// extensions. This is specified in the ExtensionCheckSupport attribute of
        /// the testsuite information data.
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information to be verified.</param>
        /// <returns>true, if extension is required, false otherwise</returns>
        internal bool GetExtensionInformation(List<TestsuiteInformation> testsuiteInformation)
        {
            // Only the first entry is consulted. A null or empty list is rejected with
            // ArgumentException.
            var testsuiteInfo = testsuiteInformation?.FirstOrDefault();
            if (testsuiteInfo == null)
            {
                throw new ArgumentException("testsuiteInformation is invalid");
            }

            // If the flag is absent, an extension is required.
            if (!testsuiteInfo.Data.ContainsKey("ExtensionCheckSupport"))
            {
                return true;
            }

            // The value is compared with "True" exactly, so a stored bool true matches but the
            // string "true" does not.
            return testsuiteInfo.Data["ExtensionCheckSupport"].ToString() == bool.TrueString;
        }

        /// <summary>
        /// Returns the file paths of the test suites which have already been stored
        /// to the file once.
        /// </summary>
        /// <param name="informationList">List of testsuite information</param>
        /// <returns>List of file paths</returns>
        internal List<string> GetFilePathFromTestSuiteInformation(List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            var filePathList = new List<string>();

            // Only the first entry's FilePath is read. A value that is not a List<string> becomes
            // null through the cast and is returned as an empty list below.
            if (informationList.Any() && informationList.FirstOrDefault().Data.ContainsKey("FilePath"))
            {
                filePathList = informationList.FirstOrDefault()
                    .Data?.First(s => s.Key.Equals("FilePath"))
                    .Value as List<string>;
            }

            return filePathList ?? new List<string>();
        }

        /// <summary>
        /// Gets the line array by splitting with the respective delimiters.
        /// </summary>
        /// <param name="line">The input line.</param>
        /// <returns>Array of line elements.</returns>
        internal string[] GetLineArray(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return Array.Empty<string>();
            }

            // Only spaces and carriage returns split, so tabs and line feeds stay inside elements.
            // Runs of delimiters yield no empty elements. Example: "A  B\r" gives ["A", "B"].
            char[] delimiter = { ' ', '\r' };
            return line.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Removes quotes from input string.
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without quotes.</returns>
        internal string RemoveQuotes(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // At most one quote is stripped at each end, and inner quotes are kept. Example: "a"b"
            // becomes a"b.
            input = Regex.Replace(input, "^\"|\"$", string.Empty);

            return input;
        }

        /// <summary>
        /// Returns the scope details for a automated testcase.
        /// </summary>
        /// <param name="platformWrapper">Platform wrapper object</param>
        /// <param name="testcase">Testcase details</param>
        /// <returns>Scope details.</returns>
        internal string GetScopeDetails(IPlatformWrapper platformWrapper, TestsuiteInformation testcase)
        {
            string serverAddress = GetTestSuiteInformationAttributeValue(testcase, "OpcuaAddress").Trim();
            string folderPath = GetTestSuiteInformationAttributeValue(testcase, "TargetFolderPath").Trim();
            string serverInterfaceString = GetTestSuiteInformationAttributeValue(testcase, "ServerInterfaceType").Trim();

            // Enum.TryParse accepts any numeric string, whether or not it names a member, so
            // numeric text is rejected separately and only member names count. This overload is
            // case-sensitive.
            bool isServerInterfaceParsed = Enum.TryParse<ServerInterface>(serverInterfaceString, out ServerInterface serverInterfaceType);
            bool isNumeric = int.TryParse(serverInterfaceString, out _);
            if (!isServerInterfaceParsed || isNumeric)
            {
                // The same name-only rule is enforced by IsServerInterfaceValid. Here an unusable
                // value falls back to the enum default instead of failing.
                serverInterfaceType = default(ServerInterface);
            }

            ScopeData scopeData = new ScopeData(string.Empty, serverAddress, folderPath, serverInterfaceType);
            ConvertUtility convertUtility = new ConvertUtility();
            return convertUtility.FormScopeInformation(scopeData);
        }

        /// <summary>
        /// Returns an empty string when the attribute is absent. MetaInfoAttributes must not be
        /// null.
        /// </summary>
        private string GetMetaInformationFromTestcase(ISystemTestcaseDA testcaseDa, string testcaseAttribute)
        {
            var result = string.Empty;
            if (testcaseDa.MetaInfoAttributes.ContainsKey(testcaseAttribute))
            {
                result = testcaseDa.MetaInfoAttributes[testcaseAttribute];
            }

            return result;
        }
    }
}
