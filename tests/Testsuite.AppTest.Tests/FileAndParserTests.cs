/*
 * Checks the .tat file reader and the test case parser on the example files placed next to the
 * test binaries. Example builds their path. The reader returns one entry per test case with its
 * properties in a Data dictionary. The TestcaseData entry holds the body that ParseEngine turns
 * into a parser result.
 */
using System;
using System.IO;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.ApplicationTest.Parser.Public;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The .tat reader (075) and the test case parser on the example input (examples/PlatformHost/ApplicationTest).</summary>
    public class FileAndParserTests
    {
        private static string Example(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", name);

        [Fact]
        public void TatFileGivesTheTestcaseWithItsPropertiesAndBody()
        {
            var testcases = new ApplicationTestFileReader().ReadAttFile(Example("Sample.tat"));

            var testcase = Assert.Single(testcases);
            Assert.Equal("Motor_Start", testcase.Data["Name"]);
            Assert.Equal("Tester", testcase.Data["Author"]);
            // A well-formed file leaves no ErrorMessage key; any error would sit in the same Data
            // dictionary.
            Assert.False(testcase.Data.ContainsKey("ErrorMessage"));
            Assert.Contains("RUN(CYCLES := 10);", (string)testcase.Data["TestcaseData"]);
        }

        [Fact]
        public void TatFileWithoutEndIsFlagged()
        {
            var testcase = Assert.Single(new ApplicationTestFileReader().ReadAttFile(Example("NoEnd.tat")));

            // A file that lacks its end keyword still yields its test case, with the error code
            // stored under ErrorMessage.
            Assert.Equal(DataValidationErrorCodes.MissingEndTestCaseKeyword, testcase.Data["ErrorMessage"]);
        }

        [Fact]
        public void ParserReadsTheBodyAndReportsAStatementItRejects()
        {
            string body = (string)new ApplicationTestFileReader().ReadAttFile(Example("Sample.tat"))[0].Data["TestcaseData"];

            IParserResult good = ParseEngine.GenerateParserResult(body, null);
            // RUN without parentheses and := is rejected, unlike RUN(CYCLES := 10) in the sample
            // body.
            IParserResult bad = ParseEngine.GenerateParserResult("STEP: \"Start\"\n    RUN CYCLES 10;\nEND_STEP\n", null);

            Assert.Empty(good.ErrorMessages);
            Assert.NotEmpty(bad.ErrorMessages);
        }
    }
}
