using System;
using System.IO;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using System.Text.RegularExpressions;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Data;
using System.Text;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Specifies class to read the test case data from a test suite application file.
    /// </summary>
    class ApplicationTestFileReader
    {
        #region Declarations

        /// <summary>
        /// Specifies the distinct keywords which is reserved in the test case application.
        /// </summary>
        List<string> keywords = new List<string>
        {
            { "AUTHOR" },
            { "VERSION" },
            { "COMMENT" },
            { "PROPERTY" },
            { "END_PROPERTY" },
            { "TEST_CASE" },
            { "END_TEST_CASE" }
        };

        /// <summary>
        /// Specifies a field to hold the number of lines in the current file.
        /// </summary>
        int m_LineNumberCounter;

        /// <summary>
        /// Specifies a field to hold the previous block type.
        /// </summary>
        TestcaseBlockType m_previousBlock = TestcaseBlockType.Error;

        /// <summary>
        /// Specifies the utility used to split lines and remove quotes.
        /// </summary>
        ImportExportUtility m_ImportExportUtility;

        /// <summary>
        /// Specifies where the open property block starts in the test case data.
        /// </summary>
        int m_PropertyBlockStart;

        #endregion Declarations

        /// <summary>
        /// Read file
        /// </summary>
        public List<TestsuiteInformation> ReadAttFile(string filepath)
        {
            // An empty path returns an empty list rather than throwing; ImportTestcases rejects
            // empty paths before it gets here.
            if (string.IsNullOrEmpty(filepath))
            {
                return new List<TestsuiteInformation>(); 
            }

            StreamReader streamReader;

            // The reader is opened outside the try, so a missing or unreadable file throws
            // straight to the caller. Once it is open, the finally always closes it.
            streamReader = new StreamReader(filepath);
            m_ImportExportUtility = new ImportExportUtility();
            List<TestsuiteInformation> testcaseCollection = new List<TestsuiteInformation>();
            try
            {
                string currentLine = "";

                TestcaseBlockType blockType = TestcaseBlockType.Error;

                TestsuiteInformation testcaseDetails = new TestsuiteInformation();
                StringBuilder data = new StringBuilder();

                while ((currentLine = streamReader.ReadLine()) != null)
                {
                    currentLine = StringSanitizer.SanitizeText(currentLine);
                    // The untrimmed copy goes into the body, so indentation of body lines is kept.
                    // Keyword checks use the trimmed copy.
                    string line = currentLine;
                    currentLine = currentLine.Trim();

                    // The counter is a field and is never reset here, so line numbers start at 1
                    // only on a fresh reader. ImportTestcases makes a new reader per file.
                    m_LineNumberCounter++;
                                                   
                     // END_TEST_CASE must be the whole trimmed line and is checked first; with
                     // trailing text, the line goes to the body instead. FilePath is added even
                     // when the case is not stored below.
                     if (currentLine.Equals("END_TEST_CASE",StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!testcaseDetails.Data.ContainsKey("FilePath"))
                        {
                            testcaseDetails.Data.Add("FilePath", Path.GetFileName(filepath));
                        }

                        blockType = ReadEndTestcaseSection(currentLine, blockType, data, testcaseCollection, ref testcaseDetails);
                    }
                    else if (currentLine.StartsWith("TEST_CASE", StringComparison.InvariantCultureIgnoreCase) && blockType == TestcaseBlockType.Error)
                    {
                        // Add the line number
                        testcaseDetails.Data["LineNumber"] = m_LineNumberCounter;

                        // TEST_CASE counts as a keyword only in Error state, that is, between
                        // cases. Inside a case it falls through to the body as plain text.
                        // StartsWith also matches a line with no space after the keyword.
                        blockType = ReadBeginTestcaseSection(currentLine, testcaseDetails, ref data);
                    }
                     
                    else if(currentLine.Equals("PROPERTY",StringComparison.InvariantCultureIgnoreCase))
                    {
                        blockType = ReadBeginPropertySection(currentLine, blockType, data, testcaseDetails);   
                        m_previousBlock = TestcaseBlockType.Begin;
                    }
                    
                    else if (currentLine.Equals("END_PROPERTY",StringComparison.InvariantCultureIgnoreCase) && blockType == TestcaseBlockType.Property)
                    {
                        blockType = ReadEndPropertySection(currentLine, blockType, testcaseDetails, ref data);
                        // Only the one line right after END_PROPERTY sees this value, because
                        // every line handled by SetTestcaseData resets it to Testcase. A blank
                        // line there is dropped, such as the one the exporter writes after
                        // END_PROPERTY.
                        m_previousBlock = TestcaseBlockType.Property;
                    }
                    else
                    {
                        blockType = SetTestcaseData(blockType, line, testcaseDetails, ref data);
                        m_previousBlock = TestcaseBlockType.Testcase;
                    }
                }

                // Anything still held at end of file is a case without END_TEST_CASE, or stray
                // text outside any case.
                CheckIfEndTestcaseIsMissing(filepath, testcaseDetails, testcaseCollection);
            }
            finally
            {
                streamReader.Close();
            }

            return testcaseCollection;
        }

        /// <summary>
        /// Read end of the test case section.
        /// </summary>
        TestcaseBlockType ReadEndTestcaseSection(string line, TestcaseBlockType blockType, StringBuilder data, List<TestsuiteInformation> testcaseCollection, ref TestsuiteInformation testcaseDetails)
        {
            string[] words = m_ImportExportUtility.GetLineArray(line);
           
            // A case is stored only if it has not fallen into Body state. Either way the state
            // returns to Error, and a case that is not stored is dropped so the lines that follow
            // start with a fresh details object.
            if (blockType != TestcaseBlockType.Body && words.Length == 1)
            {
                // If the blockstate is still Error, then it means that "TEST_CASE" is missing
                if (blockType == TestcaseBlockType.Error && !testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    // The error line is one above the END_TEST_CASE line being read.
                    testcaseDetails.Data["LineNumber"] = m_LineNumberCounter -1;
                    testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingBeginTestCaseKeyword);
                }
                // If the blockstate is still Begin, then it means that testcase name is missing
                else if (blockType == TestcaseBlockType.Begin && !testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data["LineNumber"] = m_LineNumberCounter -1;
                    testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingTestcaseName);
                }

                // Format errors stay in the record instead of being thrown, so a malformed case is
                // still returned for the validator to report. Every ErrorMessage add is guarded,
                // so the first error set wins.
                testcaseDetails.Data.Add("TestcaseData", data.ToString());
                testcaseCollection.Add(testcaseDetails);
                testcaseDetails = new TestsuiteInformation();
            }
            else
            {
                testcaseDetails = new TestsuiteInformation();
            }

            blockType = TestcaseBlockType.Error;

            return blockType;
        }

        /// <summary>
        /// Read begin of the test case section.
        /// </summary>
        TestcaseBlockType ReadBeginTestcaseSection(string line, TestsuiteInformation testcaseDetails, ref StringBuilder data)
        {
            TestcaseBlockType blockType;
            string[] words = m_ImportExportUtility.GetLineArray(line);
            // The name is everything after the last TEST_CASE on the line, so a quoted name with
            // spaces is tested as a whole. For example, TEST_CASE "My case" gives "My case", which
            // is complete.
            string testcaseName = GetTestcaseName(line);

            if (IsTestcaseNameComplete(testcaseName.Trim()))
            {
                testcaseDetails.Data.Add("Name", m_ImportExportUtility.RemoveQuotes(testcaseName.Trim()));
                blockType = TestcaseBlockType.Testcase;
                data = new StringBuilder();
                
            }
            else if (words.Length == 1)
            {
                // For a bare TEST_CASE the name is expected on a later line, which SetTestcaseData
                // reads in Begin state.
                blockType = TestcaseBlockType.Begin;
            }
            else if (words.Length == 2)
            {
                if (IsTestcaseNameComplete(words[1]))
                {
                    testcaseDetails.Data.Add("Name", m_ImportExportUtility.RemoveQuotes(words[1]));
                    blockType = TestcaseBlockType.Testcase;
                    data = new StringBuilder();
                }
                else
                {
                    // A single unquoted word is still stored as the name but flagged. The state
                    // moves to Testcase so the rest of the case is read; data is not cleared.
                    testcaseDetails.Data.Add("Name", m_ImportExportUtility.RemoveQuotes(words[1]));
                    if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                    {
                        testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.InValidTestcaseName);                       
                    }

                    blockType = TestcaseBlockType.Testcase;
                }
            }
            else
            {
                // For several words without one enclosing pair of quotes, each word is appended
                // with a space after it, so the stored name ends in a space.
                var testcaseNamebuilder = new StringBuilder();                
                foreach (var word in m_ImportExportUtility.GetLineArray(testcaseName))
                {
                    testcaseNamebuilder.Append(m_ImportExportUtility.RemoveQuotes(word));
                    testcaseNamebuilder.Append(" ");
                }
                
                testcaseDetails.Data.Add("Name", testcaseNamebuilder.ToString());                
                if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingTestcaseName);                 
                }

                blockType = TestcaseBlockType.Testcase;
            }

            return blockType;
        }

        /// <summary>
        /// Read begin of the property section.
        /// </summary>
        TestcaseBlockType ReadBeginPropertySection(string line, TestcaseBlockType blockType, StringBuilder data, TestsuiteInformation testcaseDetails)
        {
            string[] words = m_ImportExportUtility.GetLineArray(line);
            
            // If the blockstate is still Error, then it means that "TEST_CASE" is missing
            if (blockType == TestcaseBlockType.Error && !testcaseDetails.Data.ContainsKey("ErrorMessage"))
            {
                // In Error or Begin state the error is recorded, the state is left as it was, and
                // the PROPERTY line is not kept.
                testcaseDetails.Data["LineNumber"] = m_LineNumberCounter - 1;
                testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingBeginTestCaseKeyword);
            }
            // If the blockstate is still Begin, then it means that testcase name is missing
            else if (blockType == TestcaseBlockType.Begin && !testcaseDetails.Data.ContainsKey("ErrorMessage"))
            {
                testcaseDetails.Data["LineNumber"] = m_LineNumberCounter -1;
                testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingTestcaseName);
            }
                    // for "PROPERTY" keyword followed by some characters, then the reading should not change to Property, but falls back to Body
            else if (words.Length > 1 || blockType != TestcaseBlockType.Testcase)
            {
                // PROPERTY with trailing text, or arriving in Property or Body state, switches to
                // Body. From Body, END_PROPERTY is no longer recognised, END_TEST_CASE does not
                // store the case, and non-blank lines flag MissingBeginTestCaseKeyword.
                blockType = TestcaseBlockType.Body;
            }
            else
            {
                blockType = TestcaseBlockType.Property;                
                m_PropertyBlockStart = data.Length;
                data.AppendLine(line);
            }
            
            return blockType;
        }

        /// <summary>
        /// Read end of the property section.
        /// </summary>
        TestcaseBlockType ReadEndPropertySection(string line, TestcaseBlockType blockType, TestsuiteInformation testcaseDetails, ref StringBuilder data)
        {
            string[] words = m_ImportExportUtility.GetLineArray(line);
            
            // for "END_PROPERTY" keyword followed by some characters, then the reading falls back to Body
            if(words.Length > 1)
            {
                blockType = TestcaseBlockType.Body;
            }
            else
            {
                data.AppendLine(line);
             
                // Only the first property block is parsed. If properties are already set, the
                // state stays Property and data keeps collecting the following lines.
                if (!IsPropertySet(testcaseDetails))
                {
                    PropertyBlockReader propertyBlockReader = new PropertyBlockReader();
                    propertyBlockReader.ReadPropertyBlock(data.ToString(m_PropertyBlockStart, data.Length - m_PropertyBlockStart), testcaseDetails);
                    blockType = TestcaseBlockType.Testcase;
                    // The property lines are cut so the body goes on after END_PROPERTY without them.
                    // Body lines before PROPERTY stay; blank lines alone there (as the export writes) do not.
                    data.Length = string.IsNullOrWhiteSpace(data.ToString(0, m_PropertyBlockStart)) ? 0 : m_PropertyBlockStart;
                }
            }
            
            return blockType;
        }

        /// <summary>
        /// Sets the testcase data.
        /// </summary>
        TestcaseBlockType SetTestcaseData(TestcaseBlockType blockType, string line, TestsuiteInformation testcaseDetails, ref StringBuilder data)
        {
            switch (blockType)
            {
                case TestcaseBlockType.Begin:
                    // Skip blank lines while waiting for the testcase name
                    if (string.IsNullOrEmpty(line.Trim()))
                    {
                        break;
                    } 

                    var testcaseName = m_ImportExportUtility.RemoveQuotes(line);
                    // The line is untrimmed here, so spaces before or after the quotes fail
                    // IsTestcaseNameComplete and the name is flagged. Names starting with a
                    // keyword are rejected too.
                    if (IsTestcaseNameValid(testcaseName) && IsTestcaseNameComplete(line))
                    {
                        testcaseDetails.Data.Add("Name", testcaseName);
                        blockType = TestcaseBlockType.Testcase;
                        data = new StringBuilder();
                    }
                    else
                    {
                        if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                        {
                            testcaseDetails.Data["LineNumber"] = m_LineNumberCounter - 1;
                            testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingTestcaseName);
                        }

                        // The state moves to Testcase even on failure, so the body is still read
                        // and the case can reach END_TEST_CASE.
                        blockType = TestcaseBlockType.Testcase;
                    }

                    break;
                case TestcaseBlockType.Property:
                    data.AppendLine(line);
                    break;
                case TestcaseBlockType.Testcase:
                    if (m_previousBlock == TestcaseBlockType.Property)
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            data.AppendLine(line);
                        }
                    }
                    else
                    {
                        data.AppendLine(line);
                    }
                    break;
                case TestcaseBlockType.Error:
                    if (string.IsNullOrEmpty(line.Trim()))
                    {
                        break;
                    } 
                    // Stray text before any TEST_CASE records the first such line. A following
                    // TEST_CASE overwrites that LineNumber; if none follows, the record is kept at
                    // end of file with a missing END_TEST_CASE error.
                    if (!testcaseDetails.Data.ContainsKey("LineNumber"))
                    {
                        testcaseDetails.Data.Add("LineNumber", m_LineNumberCounter);
                    }

                    break;
                default:
                    // Body state ends up here.
                    if (string.IsNullOrEmpty(line.Trim()))
                    {
                        break;
                    } 
                    if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                    {
                        testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingBeginTestCaseKeyword);
                    }
                    break;
            }

            return blockType;
        }

        /// <summary>
        /// Validate testcase name.
        /// </summary>
        /// The name is invalid if it is empty or starts with a keyword
        /// <param name="testcaseName"></param>
        internal bool IsTestcaseNameValid(string testcaseName)
        {
            if (string.IsNullOrEmpty(testcaseName))
            {
                return false;
            }

            foreach (string keyword in keywords)
            {
                // This is a case-insensitive prefix match, so "Authorized" and "version2" are
                // rejected as well as the bare keywords.
                if (testcaseName.StartsWith(keyword, StringComparison.InvariantCultureIgnoreCase))
                {
                    // application keywords as a testcase name not allowed
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Gets the testcase name.
        /// </summary>
        /// This method will extract the testcase name with and without quotes, as read in file and give it back as string value
        internal string GetTestcaseName(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return string.Empty;
            }

            int position = line.LastIndexOf("TEST_CASE", StringComparison.InvariantCultureIgnoreCase);
            // 9 is the length of "TEST_CASE". For example, TEST_CASE "A" gives  "A" with its
            // leading space; callers trim it.
            return line.Substring(position + 9, line.Length - position - 9);
        }
        
        /// <summary>
        /// For valid testcase name, IsTestcaseNameComplete() method will help to return true for testcase names enclosed with " " and only once, 
        /// like as "TestCase1" and for all other cases will result in false, like simple "TestCase1", "TestCase2" missing starting quote, or "TestCase3, missing ending quote 
        /// </summary>
        internal bool IsTestcaseNameComplete(string input)      
        {            
            string quotes = "\"";
            // A quote is not a regex metacharacter, so this counts literal quotes. There must be
            // exactly two, at both ends: "A" passes, while "A"B" (three quotes) and a lone " (one
            // quote) fail.
            int quotesCount = Regex.Matches(input, quotes).Count; 
            
            if (input.StartsWith(quotes) && input.EndsWith(quotes) && quotesCount == 2 )
            {
                return true;
            }                        
                       
            return false;
        }

        /// <summary>
        /// Check IsPropertySet.
        /// </summary>
        internal bool IsPropertySet(TestsuiteInformation testcaseDetails)
        {
            // A null record counts as having no properties.
            if(testcaseDetails == null)
            {
                return false;
            }

            // When any of the properties has already been read
            if (testcaseDetails.Data.ContainsKey("Author") ||
                testcaseDetails.Data.ContainsKey("Version") ||
                testcaseDetails.Data.ContainsKey("Comment") ||
                testcaseDetails.Data.ContainsKey("Scope"))
            {
                return true;
            }

            return false;
        }

        private static void CheckIfEndTestcaseIsMissing(string filepath, TestsuiteInformation testcaseDetails, List<TestsuiteInformation> testcaseCollection)
        {
            // All the test cases missing the end key word is added to the collection.
            if (testcaseDetails.Data.Count > 0)
            {
                // A record that still has entries here was never closed. It is kept with
                // MissingEndTestCaseKeyword unless an earlier error is already set.
                if (!testcaseDetails.Data.ContainsKey("FilePath"))
                {
                    testcaseDetails.Data.Add("FilePath", Path.GetFileName(filepath));
                }

                if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.MissingEndTestCaseKeyword);
                }

                testcaseCollection.Add(testcaseDetails);
            }
        }     
    }
}
