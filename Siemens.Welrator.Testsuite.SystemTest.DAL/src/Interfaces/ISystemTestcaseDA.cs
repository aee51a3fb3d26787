namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using System.Collections.Generic;

    /// <summary>
    /// ISystemTestcaseDA interface class.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ISystemTestcaseDA : IDataObject
    {
        #region Properties
        /// <summary>
        /// Gets the dictionary of meta info attributes.
        /// </summary>
        /// <value>
        /// The dictionary of meta info attributes.
        /// </value>
        Dictionary<string, string> MetaInfoAttributes
        {
            // This getter only, so callers cannot replace the dictionary itself through this
            // interface.
            get;
        }

        /// <summary>
        /// Gets the dictionary of application internal info attributes
        /// </summary>
        /// <value>
        /// The dictionary of application internal info attributes
        /// </value>
        Dictionary<string, string> TestcaseInternalInfo
        {
            // Holds the application internal info attributes, matching the ApplicationInternalInfo
            // parameter written at creation.
            get;
        }

        /// <summary>
        /// Gets the test case data.
        /// </summary>
        /// <value>
        /// The test case data.
        /// </value>
        string TestcaseData
        {
            // Holds the step text, which at creation holds a VAR block and one STEP block.
            get;
        }
        /// <summary>
        /// Gets the List of target scope.
        /// </summary>
        IList<ISystemTestScopeDA> ExecutionScope
        {
            // Changes to the scope are reported through ScopeChanged rather than PropertyChanged.
            get;
        }
        /// <summary>
        /// Gets a value indicating whether SystemTestcase is read only or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if readonly; otherwise, <c>false</c>.
        /// </value>
        bool IsReadOnly
        {
            // Indicates whether the testcase is read only; the interface exposes no setter.
            get;
        }
        #endregion

        #region Events

        /// <summary>
        /// Property changes event.
        /// </summary>
        event TestsuitePropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Execution scope changed event.
        /// </summary>
        event System.EventHandler<SystemTestScopeChangedEventArgs> ScopeChanged;
        #endregion Events
    }
}
