/*
 * Holds the outcome of an import: the ids of test cases it updated and the domain objects it
 * created.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal struct ImportResult
    {
        internal List<string> UpdatedTestcaseIds;
        internal List<ITestcaseDO> CreatedTestcases;
    }
}
