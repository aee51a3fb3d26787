using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Services;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using System;
using System.Collections.Generic;
using System.IO;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Auto Completion Options.
    /// </summary>
    internal class AutoCompletionOptions
    {
        private readonly ITargetDataProvider m_TargetDataProvider;

        /// <summary>
        /// Working context.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the controller target.
        /// </summary>
        /// <value>The controller target.</value>
        public IBrowsable ControllerTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Scope for auto completion, <see cref="SearchKind"/>
        /// </summary>
        public SearchKind Scope
        {
            get;
            set;
        }

        /// <summary>
        /// Keywords which is being filtered for.
        /// </summary>
        public IList<IDataAccess> Keywords
        {
            get;
        }

        /// <summary>
        /// Listmode for auto completion
        /// </summary>
        public AutoCompletionListMode ListMode
        {
            get;
            set;
        }

        internal AutoCompletionOptions(ITargetDataProvider targetDataProvider)
        {
            // A null provider is rejected here, so GetDataProvider can rely on it.
            this.m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");

            // Created once and get-only. Callers fill this list in place.
            this.Keywords = new PEList<IDataAccess>();
        }

        /// <summary>
        /// Returns the data provider of type <see cref="ITestcaseProvider"/>.
        /// This will be used to get the compiledcollection information of target.
        /// </summary>
        /// <returns>application test provider</returns>
        public ITestcaseProvider GetDataProvider()
        {
            // Fetched anew on every call.
            ITestcaseProvider testcaseProvider = m_TargetDataProvider.GetApplicationTestProvider();

            if (testcaseProvider == null)
            {
                // A missing application test provider throws InvalidDataException instead of
                // returning null.
                throw new InvalidDataException("ATF configuration not available");
            }

            // ControllerTarget is read at each call, so it must be set before asking for the
            // provider.
            testcaseProvider.SetTarget(ControllerTarget);
            return testcaseProvider;
        }
    }
}
