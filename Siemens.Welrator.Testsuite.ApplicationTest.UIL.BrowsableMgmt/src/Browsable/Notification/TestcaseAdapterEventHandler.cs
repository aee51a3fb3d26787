using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Validator;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Notification
{
    /// <summary> Handles the adapter event and updates the domain component accordingly.</summary>
    internal class TestcaseAdapterEventHandler
    {
        /// <summary>
        /// Keeps the testcase domain object and its property adapters in step in both directions.
        /// Domain changes are written into the adapters, and adapter edits run update workflows on
        /// the domain.
        /// </summary>
        private readonly ITestcaseDO m_TestcaseDO;
        private readonly ISessionInformation m_Session;
        private readonly IPropertyContainer m_Container;
        private readonly ParentBrowsable m_ParentInformation;
        private readonly WfUpdateTestcaseData m_WfUpdateTestcaseData;

        /// <summary> Initializes a new instance of the <see cref="TestcaseAdapterEventHandler" /> class.</summary>
        /// <param name="testcaseBrowsable"> The testcase browsable. </param>
        /// <param name="session"> The session. </param>
        public TestcaseAdapterEventHandler(IBrowsable testcaseBrowsable, ISessionInformation session)
        {
            if (testcaseBrowsable == null)
            {
                throw new ArgumentNullException("testcaseBrowsable");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_TestcaseDO = testcaseBrowsable.GetService<ITestcaseDO>();
            m_Session = session;
            m_Container = testcaseBrowsable.GetService<IPropertyContainer>();
            m_ParentInformation = testcaseBrowsable.GetService<ParentBrowsable>();
            m_WfUpdateTestcaseData = new WfUpdateTestcaseData(session, testcaseBrowsable);
            m_TestcaseDO.PropertyChanged += this.OnTestcaseDomainPropertyChanged;
            // Handlers are attached only to adapters present in the container. Without a "Name"
            // adapter, edits in the browser never reach the rename workflow.
            this.RegisterAdapterEvent(m_Container);
        }

        /// <summary> Adapter event handler for testcase domain propertyChanged event.</summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnTestcaseDomainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var testcaseDo = (ITestcaseDO)sender;

            // One event can carry several attributes, and each is dispatched on its own.
            // Attributes other than name and metadata are skipped.
            foreach (string modifiedAttribute in e.ModifiedAttributes)
            {
                switch (modifiedAttribute)
                {
                    case "Name":
                        OnTestcaseDomain_NameChanged(testcaseDo, modifiedAttribute, e.Context);
                        break;
                    case "Author":
                    case "Comment":
                    case "Version":
                        OnTestcaseDomain_MetaInformationChanged(testcaseDo, modifiedAttribute);
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary> Event handler for testcase name changed in testcase domain.</summary>
        /// <param name="testcaseDo"> The testcase domain. </param>
        /// <param name="modifiedAttribute"> The modified attribute. </param>
        /// <param name="context"> The event context. </param>
        private void OnTestcaseDomain_NameChanged(ITestcaseDO testcaseDo, string modifiedAttribute, EventContext context)
        {
            // Throws when no adapter's internal name matches, so every handled attribute needs an
            // adapter in the container.
            IPropertyAdapter propertyAdapter = this.GetPropertyAdapter(modifiedAttribute);
            if (propertyAdapter == null)
            {
                throw new InvalidOperationException("attributePropertyAdapter");
            }

            // The validator is reset and the sorting applied only for changes in the regular context.
            if (context == EventContext.Regular)
            {
                var testcaseNameValidator = (TestcaseNameValidator)propertyAdapter.GetService<IPropertyValidateValue>();
                testcaseNameValidator.TestcaseName = testcaseDo.Name;
            }

            // Setting the adapter raises its PropertyChanged and reaches OnTestcaseNameChanged.
            // That handler returns early because the value already equals m_TestcaseDO.Name, so no
            // second rename starts.
            propertyAdapter.PropertyValue = testcaseDo.Name;
            if (context == EventContext.Regular)
            {
                this.PostRenameFunctionality();
            }
        }

        /// <summary> Event handler for metadata attributes changed in testcase domain.</summary>
        /// <param name="testcaseDo"> The testcase domain. </param>
        /// <param name="modifiedAttribute"> The modified attribute. </param>
        private void OnTestcaseDomain_MetaInformationChanged(ITestcaseDO testcaseDo, string modifiedAttribute)
        {
            IPropertyAdapter propertyAdapter = this.GetPropertyAdapter(modifiedAttribute);
            if (propertyAdapter == null)
            {
                throw new InvalidOperationException("attributePropertyAdapter");
            }

            // The value is read from MetaInfoAttributes under the same key as the attribute
            // ("Author", "Comment" or "Version").
            propertyAdapter.PropertyValue = testcaseDo.MetaInfoAttributes[modifiedAttribute];
        }

        /// <summary> Adapter event handler for testcase name changed in testcase browser.</summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnTestcaseNameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            var propertyAdapter = (IPropertyAdapter)sender;
            string testcaseName = propertyAdapter.PropertyValue.ToString();

            // Leading and trailing spaces are removed and written back with the rename handler
            // detached, so the write does not re-enter. For example, " Test1 " becomes "Test1".
            if (testcaseName.StartsWith(" ") || testcaseName.EndsWith(" "))
            {
                testcaseName = testcaseName.Trim();
                this.UpdatePropertyValue(propertyAdapter, testcaseName);
            }

            // An edit that only added surrounding spaces ends here without a workflow.
            if (testcaseName == m_TestcaseDO.Name)
            {
                return;
            }

            // The validator is given the candidate name before the rename workflow runs.
            var testcaseNameValidator = (TestcaseNameValidator)propertyAdapter.GetService<IPropertyValidateValue>();
            if (testcaseNameValidator.TestcaseName != testcaseName)
            {
                testcaseNameValidator.TestcaseName = testcaseName;
            }

            // A null result is handled as a failure.
            IWorkflowResult result = m_WfUpdateTestcaseData.RenameTestcase(testcaseName);
            if (result?.Status == Status.Success)
            {
                this.PostRenameFunctionality();
                return;
            }

            // Set property changed event has to be disabled and re enabled as updating the testcase name on failure opetation will trigger the property changed event infinitively.
            this.UpdatePropertyValue(propertyAdapter, m_TestcaseDO.Name);
        }

        /// <summary> Event handler for metadata attribute changed in testcase browser.</summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The event data. </param>
        private void OnMetaAttribute_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            var propertyAdapter = (IPropertyAdapter)sender;
            // Only "Author" is trimmed. Other metadata is passed on as entered.
            string value = this.TrimAuthor(propertyAdapter, propertyAdapter.PropertyValue.ToString());

            // A value equal to the stored one runs no workflow. This also absorbs the echo from
            // OnTestcaseDomain_MetaInformationChanged.
            if (m_TestcaseDO.MetaInfoAttributes[propertyAdapter.PropertyName] == value)
            {
                return;
            }

            // On failure, the stored domain value is written back into the adapter.
            var result = m_WfUpdateTestcaseData.UpdateMetaData(propertyAdapter.PropertyName, value);
            if (result?.Status == Status.Success)
            {
                return;
            }

            // Set property changed event has to be disabled and re enabled as updating the testcase name on failure opetation will trigger the property changed event infinitively.
            propertyAdapter.PropertyChanged -= this.OnMetaAttribute_PropertyChanged;
            propertyAdapter.PropertyValue = m_TestcaseDO.MetaInfoAttributes[propertyAdapter.PropertyName];
            propertyAdapter.PropertyChanged += this.OnMetaAttribute_PropertyChanged;
        }

        /// <summary> Based on adapter name register the propertyChanged event for the adapter.</summary>
        /// <param name="propertyContainer"> The testcase property container. </param>
        private void RegisterAdapterEvent(IPropertyContainer propertyContainer)
        {
            var metaAdapters = new[] { "Author", "Version", "Comment" };
            if (propertyContainer.Properties.Contains("Name"))
            {
                propertyContainer["Name"].PropertyChanged += this.OnTestcaseNameChanged;
            }

            foreach (string metaAdapter in metaAdapters)
            {
                if (propertyContainer.Properties.Contains(metaAdapter))
                {
                    propertyContainer[metaAdapter].PropertyChanged += this.OnMetaAttribute_PropertyChanged;
                }
            }
        }

        /// <summary> Repository property 'Author' should be trimmed to remove the leading and trailing white spaces .
        /// The intensions here is to handle the top level meta attributes value changes and rest are handled via the worflows.
        ///</summary>
        /// <param name="propertyAdapter"> The propertyAdapter. </param>
        /// <param name="propertyValue"> The propertyValue </param>
        /// <returns> The trimmed string. </returns>
        private string TrimAuthor(IPropertyAdapter propertyAdapter, string propertyValue)
        {
            if (propertyAdapter.PropertyName == "Author")
            {
                if (propertyValue.StartsWith(" ") || propertyValue.EndsWith(" "))
                {
                    // The handler is detached so that writing the trimmed value does not call back
                    // into this method.
                    propertyAdapter.PropertyChanged -= this.OnMetaAttribute_PropertyChanged;
                    // A value made only of spaces is left as it is. For example, "  a " becomes
                    // "a", while "   " stays "   ".
                    if (propertyValue.Length <= 0 || propertyValue.Trim().Length != 0)
                    {
                        propertyAdapter.PropertyValue = propertyValue.Trim();
                    }

                    propertyAdapter.PropertyChanged += this.OnMetaAttribute_PropertyChanged;
                }
            }

            // Returns the adapter's current value rather than the parameter, so the trimmed text
            // is used whenever it was written.
            return propertyAdapter.PropertyValue.ToString();
        }

        /// <summary> Post rename functionality.</summary>
        private void PostRenameFunctionality()
        {
            // Re-sorts the parent folder's testcase collection so the renamed testcase takes its
            // new position.
            var folder = m_ParentInformation.Parent;
            var tcCollection = new TestcaseBrowsableUtility().GetTestcaseCollection(m_Session, folder);
            tcCollection.ApplySorting();
        }

        /// <summary> Get property adapter based on the modified attribute string.</summary>
        /// <param name="modifiedAttribute"> The modified attribute. </param>
        /// <returns> The property adapter. </returns>
        private IPropertyAdapter GetPropertyAdapter(string modifiedAttribute)
        {
            // Matches on the adapter's internal name, not the container key, and the first match
            // wins.
            foreach (var property in m_Container.Properties.Select(property => m_Container[property]).ToList())
            {
                var propertyAdapterInfo = property.GetService<IAdapterInternalInformation>();
                if (propertyAdapterInfo.PropertyAdapterName == modifiedAttribute)
                {
                    return property;
                }
            }

            return null;
        }

        /// <summary> Update the propertyValue in the property adapter.</summary>
        /// <param name="propertyAdapter"> The property adapter to be updated. </param>
        /// <param name="newPropertyValue"> The new propertyValue. </param>
        private void UpdatePropertyValue(IPropertyAdapter propertyAdapter, string newPropertyValue)
        {
            // The rename handler is detached during the write, so a value put back here does not
            // start another rename.
            propertyAdapter.PropertyChanged -= this.OnTestcaseNameChanged;
            propertyAdapter.PropertyValue = newPropertyValue;
            propertyAdapter.PropertyChanged += this.OnTestcaseNameChanged;
        }
    }
}
