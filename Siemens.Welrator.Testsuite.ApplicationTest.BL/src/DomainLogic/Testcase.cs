/*
 * Builds a test case domain object from a data access object and keeps it in step with that
 * object. The constructor copies the data access fields and subscribes to its PropertyChanged and
 * ScopeChanged events. The handlers refresh the affected fields and then re-raise the change
 * through this object's own events, passing the event context through. UpdateScope lets callers
 * replace the scopes directly and raises ScopeChanged with the UI context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic
{
    internal class Testcase : ITestcaseDO
    {
        public string Id { get; }
        public string ParentId { get; }
        public string Name { get; private set; }
        public Dictionary<string, string> MetaInfoAttributes { get; }
        public string TestcaseData { get; private set; }
        public string TestcaseFoldingInformation { get; private set; }
        public List<IScopeDO> ExecutionScope { get; private set; }
        public bool IsReadOnly { get; }

        #region Constructor

        internal Testcase(ITestcaseDA testcaseDa)
        {
            if (testcaseDa == null)
            {
                throw new ArgumentNullException(nameof(testcaseDa));
            }

            // Id, ParentId and IsReadOnly are copied only here; no change event updates them
            // afterwards.
            Id = testcaseDa.Id;
            ParentId = testcaseDa.ParentId;
            Name = testcaseDa.Name;
            IsReadOnly = testcaseDa.IsReadOnly;
            MetaInfoAttributes = new Dictionary<string, string>();
            ExecutionScope = new List<IScopeDO>();

            // Set Scope Information
            if (testcaseDa.ExecutionScope != null)
            {
                foreach (var scope in testcaseDa.ExecutionScope)
                {
                    // Every scope is wrapped in a new ScopeDO, and the test case Id is passed as
                    // its last argument.
                    ExecutionScope.Add(new ScopeDO(scope.Id, scope.Name, scope.TargetLink, testcaseDa.Id));
                }
            }

            TestcaseData = testcaseDa.TestcaseData;
            TestcaseFoldingInformation = testcaseDa.TestcaseInternalInfo["FoldingInformation"];
            // ToDictionary builds a new dictionary, replacing the empty one created above, so
            // later changes on the data access side reach this copy only through PropertyChanged.
            MetaInfoAttributes = testcaseDa.MetaInfoAttributes.ToDictionary(x => x.Key, y => y.Value);
            // The data access object now holds references to these handlers. Each later change it
            // raises updates this object and is forwarded to its subscribers.
            testcaseDa.PropertyChanged += TestcaseDataAccess_PropertyChanged;
            testcaseDa.ScopeChanged += TestcaseDataAccess_ScopeChanged;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// A null or empty list is ignored and raises no event. Otherwise the given list is kept by
        /// reference, not copied, and ScopeChanged reports EventContext.UI.
        /// </summary>
        internal void UpdateScope(List<IScopeDO> scopes)
        {
            if (scopes == null || scopes.Count <= 0)
            {
                // No scope information. Don't update the scope information to Event Manager
                return;
            }

            ExecutionScope = scopes;
            OnScopeChanged(scopes, EventContext.UI);
        }
        #endregion Public Methods

        #region Events Controls

        /// <summary>
        /// Rebuilds the scopes from the sender's current ExecutionScope rather than from the event
        /// arguments. ScopeChanged is raised even when the rebuilt list is empty.
        /// </summary>
        private void TestcaseDataAccess_ScopeChanged(object sender, ScopeChangedEventArgs e)
        {
            var testcaseDa = (ITestcaseDA)sender;

            ExecutionScope = new List<IScopeDO>();

            // Set Scope Information
            if (testcaseDa.ExecutionScope != null && testcaseDa.ExecutionScope.Count > 0)
            {
                foreach (var scope in testcaseDa.ExecutionScope)
                {
                    ExecutionScope.Add(new ScopeDO(scope.Id, scope.Name, scope.TargetLink, testcaseDa.Id));
                }
            }

            OnScopeChanged(ExecutionScope, e.Context);
        }

        /// <summary>
        /// Every modified attribute is refreshed from the sender first. PropertyChanged is raised
        /// afterwards with the same attribute list and context, so subscribers see the updated
        /// values.
        /// </summary>
        private void TestcaseDataAccess_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var testcaseDa = (ITestcaseDA)sender;

            foreach (var attribute in e.ModifiedAttributes)
            {
                SetAttribute(attribute, testcaseDa);
            }

            OnPropertyChanged(e.ModifiedAttributes, e.Context);
        }

        #endregion Events Controls

        #region IDomainEvents

        public event TestsuitePropertyChangedEventHandler PropertyChanged;
        public event ScopeChangedEventHandler ScopeChanged;

        #endregion IDomainEvents

        #region Protected Methods

        protected virtual void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        protected virtual void OnScopeChanged(List<IScopeDO> modifiedScope, EventContext context)
        {
            ScopeChanged?.Invoke(this, new ScopeChangedEventArgs(modifiedScope, context));
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Maps an attribute name to the field to refresh. Any name other than the three handled
        /// cases is treated as a meta info key. For example, "Author" sets
        /// MetaInfoAttributes["Author"] to the data access value, adding the key or overwriting it.
        /// </summary>
        private void SetAttribute(string attributeName, ITestcaseDA testcaseDa)
        {
            switch (attributeName)
            {
                case "Name":
                    Name = testcaseDa.Name;
                    break;

                case "TestcaseData":
                    TestcaseData = testcaseDa.TestcaseData;
                    break;

                case "FoldingInformation":
                    TestcaseFoldingInformation = testcaseDa.TestcaseInternalInfo["FoldingInformation"];
                    break;

                default:
                    MetaInfoAttributes[attributeName] = testcaseDa.MetaInfoAttributes[attributeName];
                    break;
            }
        }
        #endregion Private Methods
    }
}
