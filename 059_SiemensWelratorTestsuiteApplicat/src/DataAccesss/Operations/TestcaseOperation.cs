namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    /// <summary>
    /// Kind of test case operation; None is the zero value, so an unset field reads as None.
    /// </summary>
    internal enum TestcaseOperation
    {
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
        RefreshScope
    }
}
