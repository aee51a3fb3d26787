/*
 * Read-only view of a test case domain object. It exposes the test case content, its meta info and
 * execution scopes, and raises events when properties or scopes change.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal
{
    internal interface ITestcaseDO : IDomainObject
    {
        Dictionary<string, string> MetaInfoAttributes { get; }
        string TestcaseData { get; }
        string TestcaseFoldingInformation { get; }
        /// <summary>
        /// Scope entries owned by this test case, each implementing IScopeDO.
        /// </summary>
        List<IScopeDO> ExecutionScope { get; }
        bool IsReadOnly { get; }

        event TestsuitePropertyChangedEventHandler PropertyChanged;
        event ScopeChangedEventHandler ScopeChanged;
    }
}
