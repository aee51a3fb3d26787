using Siemens.Welrator.Testsuite.ApplicationTest.Common.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using CommonResources = Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Parse Utilities class
    /// </summary>
    internal class ImportExportUtility
    {
        /// <summary>
        /// Converts testcase data access objects into testsuite information objects
        /// </summary>
        /// <param name="testcaseDaCollection">Collection of testcase data access objects</param>
        /// <param name="blDataProvider">BL data reader provider</param>
        /// <returns>Collection of testsuite information objects</returns>
        internal List<TestsuiteInformation> ConvertTestcaseDaToTestSuiteInformation(List<ITestcaseDA> testcaseDaCollection, ITargetBlDataProvider blDataProvider)
        {
            // A null collection yields an empty list before the provider is checked, so a null
            // provider throws only when there is something to convert.
            if (testcaseDaCollection == null)
            {
                return new List<TestsuiteInformation>();
            }

            if (blDataProvider == null)
            {                
                throw new ArgumentNullException("Target-BL configuration not available");
            }

            List<TestsuiteInformation> testcaseDetailsCollection = new List<TestsuiteInformation>();
            // Each testcase gets a fresh record, so each of the six keys is added once and Add
            // never meets a duplicate. Missing meta attributes become empty strings, so Author,
            // Version and Comment are always present.
            foreach(ITestcaseDA testcaseDA in testcaseDaCollection)
            {
                //Assign testcase Details to testcase Local Object
                TestsuiteInformation testcaseDetails = new TestsuiteInformation();

                //Assign the Metainfo Attributes of the testcase to the metainfo object in BL-Function block
                testcaseDetails.Data.Add("Author", GetMetaInfoAttributeValue(testcaseDA, "Author"));
                testcaseDetails.Data.Add("Version", GetMetaInfoAttributeValue(testcaseDA, "Version"));
                testcaseDetails.Data.Add("Comment", GetMetaInfoAttributeValue(testcaseDA, "Comment"));

                //Assign testcase Name
                testcaseDetails.Data.Add("Name", testcaseDA.Name);

                //Assign testcase Data
                testcaseDetails.Data.Add("TestcaseData", testcaseDA.TestcaseData);
               
                //Assign testcase Scope
                testcaseDetails.Data.Add("Scope", GetScope(testcaseDA, blDataProvider));

                testcaseDetailsCollection.Add(testcaseDetails);
            }

            return testcaseDetailsCollection;
        }

        //To get the attribute values of metainfo object
        internal string GetMetaInfoAttributeValue(ITestcaseDA testcaseDa, string testcaseAttribute)
        {
            if (testcaseDa == null)
            {
                throw new ArgumentNullException("testcaseDa");
            }
            string testcaseAttributeValue = string.Empty;
            // The key test uses the dictionary's own comparer, while the lookup below ignores
            // case. When both pass, the first case-insensitive match in enumeration order is
            // returned. A missing key gives an empty string.
            if (testcaseDa.MetaInfoAttributes.ContainsKey(testcaseAttribute)){
                testcaseAttributeValue = (from s in testcaseDa.MetaInfoAttributes where s.Key.Equals(testcaseAttribute.ToString(), StringComparison.InvariantCultureIgnoreCase) select s.Value).First();
            }
            return testcaseAttributeValue;
        }

        //To get Scope from DAL
        internal string GetScope(ITestcaseDA testcaseDa, ITargetBlDataProvider blDataProvider)
        {
            if (testcaseDa == null)
            {
                throw new ArgumentNullException("testcaseDa");
            }

            if (blDataProvider == null)
            {
                throw new ArgumentNullException("Target-BL configuration not available");
            }

            string executionScope = string.Empty;

            // Only the first execution scope is used. If it is not a ScopeDA or has no target
            // link, the scope is an empty string.
            if (testcaseDa.ExecutionScope.Count > 0)
            {
                if (testcaseDa.ExecutionScope.FirstOrDefault() is ScopeDA scope)
                {
                    if (scope.TargetLink != null)
                    {
                        executionScope = blDataProvider.GetTiaObjectName(scope.TargetLink);
                    }
                }
            }
            return executionScope;
        }

        //This function is used to fetch value of Testcase data in tsbat file
        public  string GetTestSuiteInformationAttributeValue(TestsuiteInformation testsuiteInformation, string attribute)
        {
            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException("testsuiteInformation");
            }

            // Check if the key is present in dictionary
            if (testsuiteInformation.Data.ContainsKey(attribute))
            {
                // A missing key yields an empty string; a present key returns its value's
                // ToString().
                return (from s in testsuiteInformation.Data where s.Key.Equals(attribute, StringComparison.InvariantCultureIgnoreCase) select s.Value).First().ToString();
            }
            return string.Empty;
        }

        //Function to remove double quotes
        internal string RemoveQuotes(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            // Strips at most one double quote from each end; inner quotes stay. Example: `"ab"`
            // becomes `ab`, and `"a"b` becomes `a"b`.
            input = Regex.Replace(input, "^\"|\"$", "");
            return input;
        }

        //Function to get values from LINE(Split String)
        internal string[] GetLineArray(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return new string[] { };
            }

            char[] splitDataInLine = { ' ', '\r' };
            // Only spaces and carriage returns separate values, so tabs and line feeds stay inside
            // a value. Empty pieces are dropped: "A  B\r" gives [A, B].
            return line.ToString().Split(splitDataInLine, StringSplitOptions.RemoveEmptyEntries);
        }

        //To get the File path for checking extension support
        internal List<string> GetFilePathFromTestSuiteInformation(List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            List<string> filePath = new List<string>();
            if (informationList.Any())
            {
                // Only the first record is consulted, and this key match is case-sensitive. The
                // value must be a List<string>; otherwise the cast yields null and an empty list
                // is returned.
                if (informationList.FirstOrDefault().Data.ContainsKey("FilePath"))
                {
                    // Retrive value of the For Key "FilePath"
                    filePath = (from s in informationList.FirstOrDefault().Data where s.Key.Equals("FilePath") select s.Value).First() as List<string>;
                }
            }
            return filePath ?? new List<string>();
        }

        //To get Scope details from testcase
        internal List<object> GetScopeDetails(IPlatformWrapper platformWrapper, TestsuiteInformation testcase, ITargetBlDataProvider blDataProvider)
        {
            if (blDataProvider == null)
            {
                throw new ArgumentNullException("Target-BL configuration not available");
            }

            // A missing Scope key gives an empty name; surrounding spaces are trimmed before the
            // lookup.
            string scope = GetTestSuiteInformationAttributeValue(testcase, "Scope").Trim();
            
            object targetFound = blDataProvider.FindPlcByName(scope, platformWrapper.PlatformObject);
            List<object> scopeFound = new List<object>();
            // The result holds at most one target; an empty list means no controller matched the
            // name.
            if (targetFound != null)
            {
                scopeFound.Add(targetFound);
            }

            return scopeFound;
        }

        //Check ExtensionCheckSupport key exists and to return the value
        internal bool GetExtensionInformation(List<TestsuiteInformation> testsuiteInformation)
        {
            // Only the first record decides; a null or empty list is rejected.
            TestsuiteInformation testcaseDetails = testsuiteInformation != null ? testsuiteInformation.FirstOrDefault() : null;
            if (testcaseDetails == null)
            {
                throw new ArgumentException("testsuiteInformation is invalid");
            }

            if (!testcaseDetails.Data.ContainsKey("ExtensionCheckSupport"))
            {
                //If the ExtensionCheckSupport key doesnt exist, the the check would always be a success and will not contribute to FileNotFoundException. This is a scenario for backward compatibility.
                return true;
            }
            // Compares with true.ToString(), which is "True". A stored bool true or the exact
            // string "True" passes; anything else, including "true", fails.
            return testcaseDetails.Data["ExtensionCheckSupport"].ToString() == true.ToString();
        }
    }
}
