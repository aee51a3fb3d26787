namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;

    /// <summary>
    /// SystemTest file reader.
    /// </summary>
    internal class SystemTestFileReader
    {
        #region Private Fields

        /// <summary>
        /// A name that starts with any of these words, ignoring case, is rejected by
        /// IsTestcaseNameValid.
        /// </summary>
        private readonly List<string> keywords = new List<string>
        {
            "AUTHOR",
            "VERSION",
            "COMMENT",
            "PROPERTY",
            "END_PROPERTY",
            "TEST_CASE",
            "END_TEST_CASE"
        };

        /// <summary>
        /// ImportExport utility object
        /// </summary>
        private ImportExportUtility importExportUtility;

        /// <summary>
        /// Line number counter
        /// </summary>
        private int lineNumberCounter;

        /// <summary>
        /// Previous block variable
        /// </summary>
        private TestcaseBlockType previousBlock = TestcaseBlockType.None;

        /// <summary>
        /// Where the open property block starts in the test case data
        /// </summary>
        private int propertyBlockStart;

        #endregion

        #region Public Methods

        /// <summary>
        /// Read Systemtest file
        /// </summary>
        /// <param name="filepath">Import file path</param>
        /// <returns>Testcase information</returns>
        public List<TestsuiteInformation> ReadFile(string filepath)
        {
            // A null or empty path returns an empty list without opening a file.
            if (string.IsNullOrEmpty(filepath))
            {
                return new List<TestsuiteInformation>();
            }

            // Opened before the try. The finally closes it both on normal exit and when parsing
            // throws.
            StreamReader textReader = new StreamReader(filepath);

            importExportUtility = new ImportExportUtility();

            var testcaseCollection = new List<TestsuiteInformation>();

            try
            {
                var line = string.Empty;
                var testcaseDetails = new TestsuiteInformation();
                var blockType = TestcaseBlockType.None;
                var data = new StringBuilder();
                while ((line = textReader.ReadLine()) != null)
                {
                    line = StringSanitizer.SanitizeText(line);
                    // actualLine keeps the sanitized, untrimmed text so body lines keep their
                    // indentation. The keyword checks use the trimmed copy.
                    var actualLine = line;
                    line = line.Trim();
                    // This is incremented before dispatch, so it holds the current line's number.
                    // Handlers using lineNumberCounter - 1 point at the line before.
                    lineNumberCounter++;

                    // Read the begin_test_case
                    if (line.StartsWith("TEST_CASE", StringComparison.InvariantCultureIgnoreCase) &&
                        blockType == TestcaseBlockType.None)
                    {
                        // The indexer replaces any LineNumber left by stray lines before this
                        // TEST_CASE. A TEST_CASE inside an open case does not match here and
                        // becomes body text.
                        testcaseDetails.Data["LineNumber"] = lineNumberCounter;
                        blockType = ReadBeginTestcaseSection(line, testcaseDetails, ref data);
                    }

                    // Read End Test Case and TestCase
                    else if (line.Equals("END_TEST_CASE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Set before ReadEndTestcaseSection, which may commit this object and
                        // replace it.
                        if (!testcaseDetails.Data.ContainsKey("FilePath"))
                        {
                            testcaseDetails.Data.Add("FilePath", Path.GetFileName(filepath));
                        }
                        blockType = ReadEndTestcaseSection(line, blockType, data, testcaseCollection, ref testcaseDetails);
                    }
                    // Read Property
                    else if (line.Equals("PROPERTY", StringComparison.InvariantCultureIgnoreCase))
                    {
                        blockType = ReadBeginPropertySection(line, blockType, data, testcaseDetails);
                        // previousBlock is only compared with PropertyBlock, so any other value
                        // keeps blank-line filtering off.
                        previousBlock = TestcaseBlockType.Test_Case;
                    }

                    // Read End Property
                    else if (line.Equals("END_PROPERTY", StringComparison.InvariantCultureIgnoreCase) && blockType == TestcaseBlockType.PropertyBlock)
                    {
                       blockType = ReadEndPropertySection(line, blockType, testcaseDetails, ref data);

                       previousBlock = TestcaseBlockType.PropertyBlock;
                    }

                    // Read TestCase Data
                    else
                    {
                        blockType = SetTestcaseData(blockType, actualLine, testcaseDetails, ref data);

                        previousBlock = TestcaseBlockType.TestcaseData;
                    }
                }

                // If EndTestcase is missing, add data to the collection.
                CheckIfEndTestcaseIsMissing(filepath, testcaseDetails, testcaseCollection);
            }
            finally
            {
                textReader.Close();
            }

            return testcaseCollection;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Read the begin_testcase section
        /// </summary>
        /// <param name="line">Line read from file</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="data">Testcase data</param>
        /// <returns>Testcase block type</returns>
        private TestcaseBlockType ReadBeginTestcaseSection(string line, TestsuiteInformation testcaseDetails, ref StringBuilder data)
        {
            // Each test case's text starts empty, whichever way its name is read below.
            data = new StringBuilder();
            var lineArray = importExportUtility.GetLineArray(line);
            // This takes the text after the last TEST_CASE, so TEST_CASE "A TEST_CASE B" yields B"
            // and fails the quote check. The fully quoted check must stay ahead of the token count
            // checks. Otherwise a quoted name with spaces would count as several tokens and be
            // flagged.
            var testcaseNameString = GetTestcaseName(line);
            if (IsTestcaseNameComplete(testcaseNameString.Trim()))
            {
                testcaseDetails.Data["Name"] = importExportUtility.RemoveQuotes(testcaseNameString.Trim());
                data = new StringBuilder();
                return TestcaseBlockType.TestcaseData;
            }

            // The keyword is alone on the line. The name is expected on the next non-blank line,
            // which SetTestcaseData reads in the Test_Case state.
            if (lineArray.Length == 1)
            {
                return TestcaseBlockType.Test_Case;
            }

            // The keyword is followed by one token that is not fully quoted, e.g. TEST_CASE Login.
            // The name is kept and TestcaseNameMissingQuotes is recorded, and the body is still
            // collected.
            if (lineArray.Length == 2)
            {
                if (IsTestcaseNameComplete(lineArray[1]))
                {
                    testcaseDetails.Data["Name"] = importExportUtility.RemoveQuotes(lineArray[1]);
                    data = new StringBuilder();
                    return TestcaseBlockType.TestcaseData;
                }

                testcaseDetails.Data["Name"] = importExportUtility.RemoveQuotes(lineArray[1]);
                // Only the first error of a test case is kept. Every later check is skipped once
                // ErrorMessage exists.
                if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data.Add(
                        "ErrorMessage",
                        DataValidationErrorCodes.TestcaseNameMissingQuotes);
                }

                return TestcaseBlockType.TestcaseData;
            }

            // Handle if user specifies more than one space
            var sb = new StringBuilder();
            foreach (var word in importExportUtility.GetLineArray(testcaseNameString))
            {
                sb.Append(importExportUtility.RemoveQuotes(word));
                sb.Append(" ");
            }

            testcaseDetails.Data["Name"] = sb.ToString();
            if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
            {
                testcaseDetails.Data.Add(
                    "ErrorMessage",
                    DataValidationErrorCodes.InvalidTestcaseName);
            }

            return TestcaseBlockType.TestcaseData;
        }

        /// <summary>
        /// Read the end_test_case section
        /// </summary>
        /// <param name="line">Line read from file</param>
        /// <param name="blockType">Block type</param>
        /// <param name="data">Testcase data String builder</param>
        /// <param name="testcaseCollection">Testcase collection</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <returns>
        /// Testcase block type
        /// </returns>
        private TestcaseBlockType ReadEndTestcaseSection(string line, TestcaseBlockType blockType, StringBuilder data, List<TestsuiteInformation> testcaseCollection, ref TestsuiteInformation testcaseDetails)
        {
            var lineArray = importExportUtility.GetLineArray(line);
            // An Invalid block, or extra text after END_TEST_CASE, commits nothing. The state
            // still returns to None and the same details object stays in use.
            if (blockType != TestcaseBlockType.Invalid && lineArray.Length == 1)
            {
                // END_TEST_CASE arrived with no TEST_CASE open. lineNumberCounter - 1 reports the
                // line before the current one.
                if (blockType == TestcaseBlockType.None &&
                    !testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data["LineNumber"] = lineNumberCounter - 1;
                    testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.InvalidTestcaseExportSyntax);
                }
                else if (blockType == TestcaseBlockType.Test_Case && !testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data["LineNumber"] = lineNumberCounter - 1;
                    testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.InvalidTestcaseName);
                }

                // The body is everything collected since the name. After the add, the caller's
                // reference gets a fresh object, so the committed case is not written to again.
                testcaseDetails.Data.Add("TestcaseData", data.ToString());
                testcaseCollection.Add(testcaseDetails);
                testcaseDetails = new TestsuiteInformation();
            }

            blockType = TestcaseBlockType.None;
            return blockType;
        }

        /// <summary>
        /// Read the begin_property section
        /// </summary>
        /// <param name="line">Line read from file</param>
        /// <param name="blockType">Block type</param>
        /// <param name="data">Testcase data String builder</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <returns>
        /// Testcase block type
        /// </returns>
        private TestcaseBlockType ReadBeginPropertySection(string line, TestcaseBlockType blockType, StringBuilder data, TestsuiteInformation testcaseDetails)
        {
            var lineArray = importExportUtility.GetLineArray(line);
            // PROPERTY is accepted only inside a test case body. Outside a test case (None) or
            // before the name (Test_Case) it records an error and leaves the state unchanged. A
            // nested PROPERTY or extra tokens turn the state Invalid.
            if (blockType == TestcaseBlockType.None &&
                !testcaseDetails.Data.ContainsKey("ErrorMessage"))
            {
                testcaseDetails.Data["LineNumber"] = lineNumberCounter - 1;
                testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.InvalidTestcaseExportSyntax);
            }
            else if (blockType == TestcaseBlockType.Test_Case && !testcaseDetails.Data.ContainsKey("ErrorMessage"))
            {
                testcaseDetails.Data["LineNumber"] = lineNumberCounter - 1;
                testcaseDetails.Data.Add("ErrorMessage", DataValidationErrorCodes.InvalidTestcaseName);
            }
            else if (lineArray.Length > 1 || blockType != TestcaseBlockType.TestcaseData)
            {
                blockType = TestcaseBlockType.Invalid;
            }
            else
            {
                blockType = TestcaseBlockType.PropertyBlock;
                // The PROPERTY marker itself goes into data, so PropertyBlockReader receives the
                // whole block.
                propertyBlockStart = data.Length;
                data.AppendLine(line);
            }

            return blockType;
        }

        /// <summary>
        /// Read the end_property section
        /// </summary>
        /// <param name="line">Line read from file</param>
        /// <param name="blockType">Block type</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="data">Testcase data String builder</param>
        /// <returns>Testcase block type</returns>
        private TestcaseBlockType ReadEndPropertySection(string line, TestcaseBlockType blockType, TestsuiteInformation testcaseDetails, ref StringBuilder data)
        {
            if (importExportUtility.GetLineArray(line).Length > 1)
            {
                blockType = TestcaseBlockType.Invalid;
            }
            else
            {
                // This is appended before parsing so the block passed on ends with END_PROPERTY.
                data.AppendLine(line);

                // Only the first property block is parsed. If any of the four keys already exists,
                // the state stays PropertyBlock and data is not cleared, so later lines keep
                // accumulating until END_TEST_CASE.
                if (!IsPropertySet(testcaseDetails))
                {
                    var reader = new PropertyBlockReader();
                    reader.ReadPropertyBlock(data.ToString(propertyBlockStart, data.Length - propertyBlockStart), testcaseDetails);
                    blockType = TestcaseBlockType.TestcaseData;

                    // The property text is cut so it does not end up in TestcaseData. Body lines
                    // before PROPERTY stay; blank lines alone there (as the export writes) do not.
                    data.Length = string.IsNullOrWhiteSpace(data.ToString(0, propertyBlockStart)) ? 0 : propertyBlockStart;
                }
            }

            return blockType;
        }

        /// <summary>
        /// Checks if the testcase name containing a begin and end quotation
        /// </summary>
        /// <param name="input">Testcase Name read from csv</param>
        /// <returns>true if it has the opening and closing quotation, otherwise;false.</returns>
        private bool IsTestcaseNameComplete(string input)
        {
            var pattern = "\"";
            var quoteCount = Regex.Matches(input, pattern).Count;
            // There must be exactly two quotes, one at each end. "A" gives true, "A"B" gives false
            // with three quotes, and a lone quote gives false because the count is one.
            if (input.StartsWith(pattern) && input.EndsWith(pattern) && quoteCount == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if testcase name is valid
        /// </summary>
        /// <param name="testcaseName">Testcase name</param>
        /// <returns>True if valid, otherwise; False</returns>
        internal bool IsTestcaseNameValid(string testcaseName)
        {
            if (string.IsNullOrEmpty(testcaseName))
            {
                return false;
            }

            foreach (string keyword in keywords)
            {
                // This is a prefix match that ignores case, so a name such as Versioned run is
                // rejected as well.
                if (testcaseName.StartsWith(keyword, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Get testcase name from the line read from file
        /// </summary>
        /// <param name="line">Line read from file</param>
        /// <returns>Testcase name</returns>
        private string GetTestcaseName(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return string.Empty;
            }

            // The line must contain TEST_CASE. ReadFile only calls this for lines starting with
            // it; with an index of -1 the offsets would be wrong.
            var lastIndexOfBegin = line.LastIndexOf("TEST_CASE", StringComparison.InvariantCultureIgnoreCase);
            return line.Substring(lastIndexOfBegin + "TEST_CASE".Length, line.Length - lastIndexOfBegin - "TEST_CASE".Length);
        }

        /// <summary>
        /// To check if author and version are set
        /// </summary>
        /// <param name="testcaseDetails">testcase details object</param>
        /// <returns>true if the data is available, otherwise; false.</returns>
        private bool IsPropertySet(TestsuiteInformation testcaseDetails)
        {
            if (testcaseDetails == null)
            {
                return false;
            }

            // Any one of these keys counts as set.
            return testcaseDetails.Data.ContainsKey("Author")
                || testcaseDetails.Data.ContainsKey("Version")
                || testcaseDetails.Data.ContainsKey("Comment")
                || testcaseDetails.Data.ContainsKey("ExecutionInfo");
        }

        /// <summary>
        /// Set the testcase data to the testcase details object
        /// </summary>
        /// <param name="blockType">Block type</param>
        /// <param name="line">Line read from the file</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="data">Testcase data String builder</param>
        /// <returns>Testcase block type</returns>
        private TestcaseBlockType SetTestcaseData(
            TestcaseBlockType blockType, string line, TestsuiteInformation testcaseDetails, ref StringBuilder data)
        {
            switch (blockType)
            {
                case TestcaseBlockType.None:
                    if (string.IsNullOrEmpty(line.Trim()))
                    {
                        return blockType;
                    }

                    if (!testcaseDetails.Data.ContainsKey("LineNumber"))
                    {
                        testcaseDetails.Data.Add("LineNumber", lineNumberCounter);
                    }

                    break;
                case TestcaseBlockType.PropertyBlock:
                    data.AppendLine(line);
                    break;
                case TestcaseBlockType.TestcaseData:
                    // Only the one line straight after END_PROPERTY is dropped when it is blank.
                    // ReadFile sets previousBlock to TestcaseData after every line it routes here,
                    // so a second blank line stays in the body.
                    if (previousBlock == TestcaseBlockType.PropertyBlock)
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
                case TestcaseBlockType.Test_Case:
                    {
                        if (string.IsNullOrEmpty(line.Trim()))
                        {
                            return blockType;
                        }

                        // line is untrimmed here, so a leading space before the opening quote
                        // fails IsTestcaseNameComplete. The keyword check runs on the RemoveQuotes
                        // result.
                        var fileLine = importExportUtility.RemoveQuotes(line);
                        if (IsTestcaseNameValid(fileLine) && IsTestcaseNameComplete(line))
                        {
                            testcaseDetails.Data["Name"] = fileLine;
                            blockType = TestcaseBlockType.TestcaseData;
                            data = new StringBuilder();
                        }
                        else
                        {
                            if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                            {
                                testcaseDetails.Data["LineNumber"] = lineNumberCounter - 1;
                                testcaseDetails.Data.Add(
                                    "ErrorMessage",
                                    DataValidationErrorCodes.InvalidTestcaseName);
                            }

                            // A rejected name still moves on to TestcaseData, so the body is
                            // collected and the case is reported with its error. Name stays unset.
                            blockType = TestcaseBlockType.TestcaseData;
                        }
                    }

                    break;
                default:
                    // In the Invalid state, every non-blank line leads to
                    // InvalidTestcaseExportSyntax, recorded once.
                    if (string.IsNullOrEmpty(line.Trim()))
                    {
                        return blockType;
                    }

                    if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                    {
                        testcaseDetails.Data.Add(
                            "ErrorMessage", DataValidationErrorCodes.InvalidTestcaseExportSyntax);
                    }

                    break;
            }

            return blockType;
        }

        /// <summary>
        /// Check if the testcase data details contains a ending testcase export statement.
        /// If not add data to the collection.
        /// </summary>
        /// <param name="filepath">File path</param>
        /// <param name="testcaseDetails">Testcase details</param>
        /// <param name="testcaseCollection">Testcase collection</param>
        private static void CheckIfEndTestcaseIsMissing(
            string filepath, TestsuiteInformation testcaseDetails, List<TestsuiteInformation> testcaseCollection)
        {
            // Non-empty Data means something arrived after the last commit: an open test case or
            // stray text. After a commit the object is fresh and empty, so nothing is added. The
            // entry added here has no TestcaseData key.
            if (testcaseDetails.Data.Count > 0)
            {
                if (!testcaseDetails.Data.ContainsKey("FilePath"))
                {
                    testcaseDetails.Data.Add("FilePath", Path.GetFileName(filepath));
                }

                if (!testcaseDetails.Data.ContainsKey("ErrorMessage"))
                {
                    testcaseDetails.Data.Add(
                        "ErrorMessage", DataValidationErrorCodes.EndTestcaseMissing);
                }

                testcaseCollection.Add(testcaseDetails);
            }
        }

        #endregion
    }
}
