namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;

    /// <summary>
    ///     Result of a test data import.
    /// </summary>
    [CLSCompliant(false)]
    public struct ImportResult
    {
        /// <summary>
        /// The testcases created by the import.
        /// </summary>
        public List<ISystemTestcaseDO> CreatedTestcases;

        /// <summary>
        /// The ids of the testcases updated by the import.
        /// </summary>
        public List<string> UpdatedTestcaseIds;
    }
}
