/*
 * Describes a disposable test case data-access object that exposes meta info and internal info as
 * string dictionaries, the raw test case data text, its execution scopes and a read-only flag.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal
{
    public interface ITestcaseDA : IDataObject, IDisposable
    {
        Dictionary<string, string> MetaInfoAttributes { get; }
        Dictionary<string, string> TestcaseInternalInfo { get; }
        string TestcaseData { get; }
        IList<IScopeDA> ExecutionScope { get; }
        bool IsReadOnly { get; }

        event TestsuitePropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Scope changes have their own event, separate from the general property-change event
        /// above.
        /// </summary>
        event ScopeChangedEventHandler ScopeChanged;
    }
}
