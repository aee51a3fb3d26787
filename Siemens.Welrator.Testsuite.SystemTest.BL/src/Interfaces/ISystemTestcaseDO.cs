namespace Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity;

    /// <summary>
    ///     Interface to be implemented for ISystemTestcaseDO.
    /// </summary>
    [CLSCompliant(false)]
    public interface ISystemTestcaseDO : IDomainObject
    {
        /// <summary>
        /// Gets the metainfo attributes.
        /// </summary>
        Dictionary<string, string> MetaInfoAttributes { get; }

        /// <summary>
        /// Gets the Data.
        /// </summary>
        string TestcaseData { get; }

        /// <summary>
        /// Gets representation of folding information.
        /// </summary>
        string TestcaseFoldingInformation { get; }

        /// <summary>
        /// Gets the scope data.
        /// </summary>
        List<ISystemTestScopeDO> ExecutionScope { get; }

        /// <summary>
        /// Gets a value indicating whether or not the testcase is read-only (i.e. it is a
        /// standard testcase).
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Uses the testsuite's own handler type rather than PropertyChangedEventHandler, so
        /// subscribers must match that delegate.
        /// </summary>
        event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the standard EventHandler&lt;T&gt; signature with SystemTestScopeChangedEventArgs,
        /// unlike PropertyChanged above.
        /// </summary>
        event EventHandler<SystemTestScopeChangedEventArgs> ScopeChanged;
    }
}
