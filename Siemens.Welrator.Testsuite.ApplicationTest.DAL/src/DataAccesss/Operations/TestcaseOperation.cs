/*
 * Lists the test case operations. Each alias further down takes the value of a primary member, so
 * an alias and its member compare equal, and several aliases can share one value.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    internal enum TestcaseOperation
    {
        /// <summary>
        /// None is the enum's default value, zero.
        /// </summary>
        None,
        CreateTestcaseWithDefaultValues,
        CreateTestcaseWithImportedValues,
        UpdateTestcaseForName,
        UpdateTestcaseForFoldingInfo,
        UpdateTestcaseForPropertyInfo,
        UpdateTestcaseForScope,
        UpdateTestcaseForTestcaseData,
        UpdateTestcaseWithImportedValues,
        LoadTestcase,
        DeleteTestCase,
        TestcaseUniqueName,
        PasteTestcase,
        UpdateTestcaseFromCopiedObject,
        FindTestcase,
        RefreshScope,

        // The names the business logic's workflows ask for the operations under.
        CreateTestcase = CreateTestcaseWithDefaultValues,
        CreateObject = CreateTestcaseWithImportedValues,
        UpdateObject = UpdateTestcaseWithImportedValues,
        Rename = UpdateTestcaseForName,
        FoldingInformationUpdate = UpdateTestcaseForFoldingInfo,
        MetaAttributesChanged = UpdateTestcaseForPropertyInfo,
        SaveScope = UpdateTestcaseForScope,
        Update = UpdateTestcaseForTestcaseData,
        DeleteTestcase = DeleteTestCase,
        UniqueNameCheck = TestcaseUniqueName,
        Paste = PasteTestcase,
        /// <summary>
        /// Export and the similar-name lookup both resolve to FindTestcase, so a switch on the
        /// value cannot tell them apart.
        /// </summary>
        ExportTestcase = FindTestcase,
        SimilarTestcaseNamesFromStorage = FindTestcase
    }
}
