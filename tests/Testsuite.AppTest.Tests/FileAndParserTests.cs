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

        private static string Write(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tat");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void TatFileGivesTheTestcaseWithItsPropertiesAndBody()
        {
            var testcases = new ApplicationTestFileReader().ReadAttFile(Example("Sample.tat"));

            var testcase = Assert.Single(testcases);
            Assert.Equal("Motor_Start", testcase.Data["Name"]);
            Assert.Equal("Tester", testcase.Data["Author"]);
            Assert.False(testcase.Data.ContainsKey("ErrorMessage"));
            Assert.Contains("RUN(CYCLES := 10);", (string)testcase.Data["TestcaseData"]);
        }

        [Fact]
        public void TatFileWithoutEndIsFlagged()
        {
            var testcase = Assert.Single(new ApplicationTestFileReader().ReadAttFile(Example("NoEnd.tat")));

            Assert.Equal(DataValidationErrorCodes.MissingEndTestCaseKeyword, testcase.Data["ErrorMessage"]);
        }

        /// <summary>A case whose property block opens a second PROPERTY is not stored; the case after it is.</summary>
        [Fact]
        public void CaseAfterACaseWithANestedPropertyIsRead()
        {
            string file = Write("TEST_CASE \"Broken\"\nPROPERTY\nPROPERTY\nEND_PROPERTY\nEND_TEST_CASE\nTEST_CASE \"Motor_Stop\"\nEND_TEST_CASE\n");

            Assert.Equal("Motor_Stop", Assert.Single(new ApplicationTestFileReader().ReadAttFile(file)).Data["Name"]);
        }

        /// <summary>Two spaces after the colon, and a comment that names a property among its words.</summary>
        [Fact]
        public void PropertiesAreReadWithTwoSpacesAfterTheColonAndAPropertyNameInAComment()
        {
            string file = Write("TEST_CASE \"Motor_Stop\"\nPROPERTY\nAUTHOR :  \"Tester\"\nCOMMENT : \"Checks the version of the author\"\nEND_PROPERTY\nEND_TEST_CASE\n");

            var testcase = Assert.Single(new ApplicationTestFileReader().ReadAttFile(file));
            Assert.Equal("Tester", testcase.Data["Author"]);
            Assert.Equal("Checks the version of the author", testcase.Data["Comment"]);
        }

        /// <summary>
        /// Body lines before the PROPERTY block stay in the test case's body and are not read as properties; the blank
        /// line the export writes before the block is not taken into the body.
        /// </summary>
        [Fact]
        public void BodyLinesBeforeThePropertyBlockAreKept()
        {
            string file = Write("TEST_CASE \"C\"\nVAR\nEND_VAR\nPROPERTY\nAUTHOR : \"Tester\"\nEND_PROPERTY\nSTEP: \"S\"\nEND_STEP\nEND_TEST_CASE\n"
                + "TEST_CASE \"D\"\n\nPROPERTY\nAUTHOR : \"Tester\"\nEND_PROPERTY\nSTEP: \"S\"\nEND_STEP\nEND_TEST_CASE\n");

            var testcases = new ApplicationTestFileReader().ReadAttFile(file);
            Assert.Equal(new[] { "Tester", "Tester" }, testcases.ConvertAll(t => (string)t.Data["Author"]));
            Assert.Equal("VAR\nEND_VAR\nSTEP: \"S\"\nEND_STEP\n", ((string)testcases[0].Data["TestcaseData"]).Replace("\r", ""));
            Assert.Equal("STEP: \"S\"\nEND_STEP\n", ((string)testcases[1].Data["TestcaseData"]).Replace("\r", ""));
        }

        [Fact]
        public void ParserReadsTheBodyAndReportsAStatementItRejects()
        {
            string body = (string)new ApplicationTestFileReader().ReadAttFile(Example("Sample.tat"))[0].Data["TestcaseData"];

            IParserResult good = ParseEngine.GenerateParserResult(body, null);
            IParserResult bad = ParseEngine.GenerateParserResult("STEP: \"Start\"\n    RUN CYCLES 10;\nEND_STEP\n", null);

            Assert.Empty(good.ErrorMessages);
            Assert.NotEmpty(bad.ErrorMessages);
        }
    }
}
