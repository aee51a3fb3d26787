/*
 * Keeps a system testcase's domain object and its UI property adapters in sync in both directions.
 * The constructor resolves the domain object, property container and parent from the testcase
 * browsable's services. It then subscribes to domain changes and to the adapters for Name, Author,
 * Version and Comment. Domain changes are pushed into the matching adapters. Adapter edits are
 * trimmed, compared with the domain value and sent through the update workflow, and the adapter is
 * reverted when the workflow does not succeed. After a successful rename, or a name change from
 * undo, the parent folder's testcase collection is re-sorted.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Validator;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Workflow;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.NotificationHandlers
{
    /// <summary>
    /// The simple implementation to listen for possible system testcase changes.
    /// </summary>
    class SystemTestChangeHandler
    {
        /// <summary>
        /// Domain object whose PropertyChanged drives the UI updates. Its Name and
        /// MetaInfoAttributes are the committed values that edits are compared against and reverted
        /// to.
        /// </summary>
        private readonly ISystemTestcaseDO m_SystemTestcaseDO;
        private readonly ISessionInformation m_Session;
        /// <summary>
        /// Holds the property adapters that GetPropertyAdapter searches by adapter name.
        /// </summary>
        private readonly IPropertyContainer m_Container;
        /// <summary>
        /// Supplies the parent folder whose testcase collection PostRenameFunctionality re-sorts.
        /// </summary>
        private readonly ParentBrowsable m_ParentInformation;
        /// <summary>
        /// Runs rename and metadata updates, and its result decides whether an edit is kept or
        /// reverted.
        /// </summary>
        private readonly WfUpdateTestcase m_WorkflowWrapper;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="systemTestcaseBrowsable">The browsable associated with testcase</param>
        /// <param name="session">Session information</param>
        public SystemTestChangeHandler(IBrowsable systemTestcaseBrowsable, ISessionInformation session)
        {
            if (systemTestcaseBrowsable == null)
            {
                throw new ArgumentNullException("systemTestcaseBrowsable");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            // The domain object and the container must be available here, because both are used at
            // once below.
            this.m_SystemTestcaseDO = systemTestcaseBrowsable.GetService<ISystemTestcaseDO>();
            this.m_Session = session;
            this.m_Container = systemTestcaseBrowsable.GetService<IPropertyContainer>();
            m_ParentInformation = systemTestcaseBrowsable.GetService<ParentBrowsable>();
            m_WorkflowWrapper = new WfUpdateTestcase(session, systemTestcaseBrowsable);

            this.m_SystemTestcaseDO.PropertyChanged += OnTestcaseDomainObjPropertyChanged;
            this.RegisterAdapterEvent(this.m_Container);
        }

        /// <summary>
        /// This method used to register the attribute event which are modified on UI
        /// </summary>
        /// <param name="propertyContainer">The container of Testcase DO</param>
        private void RegisterAdapterEvent(IPropertyContainer propertyContainer)
        {
            // Only these three meta attributes, plus Name, get UI listeners. An attribute missing
            // from the container is skipped rather than causing a failure.
            string[] availableMetaAttributes = new string[] { "Author", "Version", "Comment" };
            if (propertyContainer.Properties.Contains("Name"))
            {
                propertyContainer["Name"].PropertyChanged += this.OnTestcaseNameChanged;
            }
            foreach (string metaAttribute in availableMetaAttributes)
            {
                if (propertyContainer.Properties.Contains(metaAttribute))
                {
                    propertyContainer[metaAttribute].PropertyChanged += this.OnMetaAttribute_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// This method used to notify Testcase DO property modification to respective UI.
        /// </summary>
        /// <param name="sender">The Event sender</param>
        /// <param name="e">List of modified attribute</param>
        private void OnTestcaseDomainObjPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast expects the sender to be the testcase domain object. One event can report
            // several attributes, each is dispatched on its own, and unlisted attributes are
            // ignored.
            ISystemTestcaseDO testcaseDo = (ISystemTestcaseDO)sender;
            foreach (string modifiedAttribute in e.ModifiedAttributes)
            {
                switch (modifiedAttribute)
                {
                    case "Name":
                        this.OnTestcaseDomain_NameChanged(testcaseDo, modifiedAttribute, e.Context);
                        break;
                    case "Author":
                    case "Comment":
                    case "Version":
                        this.OnTestcaseDomain_MetaInformationChanged(testcaseDo, modifiedAttribute);
                        break;
                }
            }
        }

        /// <summary>
        /// This method handles name change for DO attribute name.
        /// </summary>
        /// <param name="testcaseDo">The testcaseDo object instance</param>
        /// <param name="modifiedAttribute">Modified attribute name</param>
        /// <param name="context"></param>
        private void OnTestcaseDomain_NameChanged(ISystemTestcaseDO testcaseDo, String modifiedAttribute, EventContext context)
        {
            // The adapter is looked up by its internal adapter name. A missing adapter is treated
            // as a broken invariant and throws.
            IPropertyAdapter attributePropertyAdapter = this.GetPropertyAdapter(modifiedAttribute);
            if (attributePropertyAdapter == null)
            {
                throw new InvalidOperationException("attributePropertyAdapter");
            }
            // On undo, the name validator is primed with the restored name before the adapter
            // value is written. The cast expects the adapter's validator to be a
            // SystemTestcaseNameValidator.
            if(context == EventContext.UndoAction)
            {
                var nameValidator = attributePropertyAdapter.GetService<IPropertyValidateValue>();
                ((SystemTestcaseNameValidator)nameValidator).TestcaseName = testcaseDo.Name;
            }
            // If this raises the adapter's change event, OnTestcaseNameChanged finds the value
            // equal to the domain name and returns without starting a rename.
            attributePropertyAdapter.PropertyValue = testcaseDo.Name;
            // Re-sorting happens here only for undo. An ordinary rename is re-sorted by
            // OnTestcaseNameChanged after its workflow succeeds.
            if(context == EventContext.UndoAction)
            {
                this.PostRenameFunctionality();
            }
        }

        /// <summary>
        /// This method handles meta information change for DO attribute.
        /// </summary>
        /// <param name="testcaseDo">The testcaseDo object instance</param>
        /// <param name="modifiedAttribute">Modified attribute name</param>
        private void OnTestcaseDomain_MetaInformationChanged(ISystemTestcaseDO testcaseDo, String modifiedAttribute)
        {
            IPropertyAdapter attributePropertyAdapter = this.GetPropertyAdapter(modifiedAttribute);
            if (attributePropertyAdapter == null)
            {
                throw new InvalidOperationException("attributePropertyAdapter");
            }
            // MetaInfoAttributes is indexed by the same name the event reported, for example
            // "Author".
            attributePropertyAdapter.PropertyValue = testcaseDo.MetaInfoAttributes[modifiedAttribute];
        }

        /// <summary>
        /// This method is to modified and check testcase name
        /// </summary>
        /// <param name="sender">UI sender Object</param>
        /// <param name="e">Event args</param>
        private void OnTestcaseNameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            IPropertyAdapter propertyAdapter = (IPropertyAdapter)sender;
            string propertyValue = propertyAdapter.PropertyValue.ToString();

            // Leading or trailing spaces are stripped and written back before any comparison. For
            // example, " abc " becomes "abc" both in the UI and in the value used below.
            if (propertyValue.StartsWith(" ") || propertyValue.EndsWith(" "))
            {
                propertyValue = propertyValue.Trim();
                UpdatePropertyValue(propertyAdapter, propertyValue);

            }

            // An unchanged name, including one that differed only by surrounding spaces, stops
            // here without a workflow call.
            if (propertyValue == m_SystemTestcaseDO.Name)
            {
                return;
            }

            var nameValidtor = propertyAdapter.GetService<IPropertyValidateValue>();
            var testcaseNameValidator = (SystemTestcaseNameValidator)nameValidtor;

            // The validator is given the proposed name before the rename runs.
            if (testcaseNameValidator.TestcaseName != propertyValue)
                testcaseNameValidator.TestcaseName = propertyValue;                

            // A null result counts as failure: the null-conditional makes the inequality true, and
            // the adapter is reset to the domain name.
            IWorkflowResult status = m_WorkflowWrapper.RenameTestcase(propertyValue);
            if (status?.Status != Status.Success)
            {
                UpdatePropertyValue(propertyAdapter, m_SystemTestcaseDO.Name);
            }
            else
            {
                // Only a successful rename re-sorts the parent folder's testcases.
                this.PostRenameFunctionality();
            }
        }

        /// <summary>
        /// This method is to evaluate the meta information
        /// </summary>
        /// <param name="sender">UI sender Object</param>
        /// <param name="e">Event args</param>
        private void OnMetaAttribute_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            IPropertyAdapter propertyAdapter = (IPropertyAdapter)sender;
            string propertyValue = propertyAdapter.PropertyValue.ToString();
            // Only Author values are trimmed. Version and Comment are compared as typed.
            propertyValue = TrimAuthor(propertyAdapter, propertyValue);
            // No workflow runs when the value already matches the stored meta attribute.
            if (m_SystemTestcaseDO.MetaInfoAttributes[propertyAdapter.PropertyName] == propertyValue)
            {
                return;
            }

            IWorkflowResult status = m_WorkflowWrapper.UpdateMetaData(propertyAdapter.PropertyName, propertyValue);
            // A successful update needs no further step. A failed or null result falls through to
            // the revert below.
            if (status?.Status == Status.Success)
            {
                return;
            }
            // The handler is detached while the stored value is restored, so the revert is not
            // processed as a new edit.
            propertyAdapter.PropertyChanged -= this.OnMetaAttribute_PropertyChanged;
            propertyAdapter.PropertyValue = m_SystemTestcaseDO.MetaInfoAttributes[propertyAdapter.PropertyName];
            propertyAdapter.PropertyChanged += this.OnMetaAttribute_PropertyChanged;
        }

        /// <summary>
        /// This method will trime space of author name
        /// </summary>
        /// <param name="propertyAdapter">Property adapter</param>
        /// <param name="propertyValue">Property value</param>
        /// <returns>string</returns>
        private string TrimAuthor(IPropertyAdapter propertyAdapter,string propertyValue)
        {
            if (propertyAdapter.PropertyName == "Author")
            {
                // The handler is detached around the write so the trimmed value does not re-enter
                // OnMetaAttribute_PropertyChanged.
                if (propertyValue.StartsWith(" ") || propertyValue.EndsWith(" "))
                {
                    propertyAdapter.PropertyChanged -= this.OnMetaAttribute_PropertyChanged;
                    // A value made only of spaces is left unchanged rather than trimmed to empty.
                    // For example, "   " stays "   " while " abc " becomes "abc".
                    if (propertyValue.Length > 0 && propertyValue.Trim().Length != 0)
                    {
                        propertyAdapter.PropertyValue = propertyValue.Trim();
                    }
                    propertyAdapter.PropertyChanged += this.OnMetaAttribute_PropertyChanged;
                }
            }
            // The result is read back from the adapter, so it reflects the trimmed value whenever
            // one was written.
            return propertyAdapter.PropertyValue.ToString();
        }

        /// <summary>
        /// This method will invokes post Rename functionality.
        /// </summary>
        private void PostRenameFunctionality()
        {
            var testcaseUtility = new TestcaseBrowsableUtility();
            // The collection for the parent folder is fetched again on each call and re-sorted in
            // place.
            var testcaseCollection = testcaseUtility.GetTestcaseCollection(m_Session, m_ParentInformation.Parent);
            testcaseCollection.ApplySorting();
        }

        /// <summary>
        /// This method is used to get the property adapter from IPropertyContainer for agiven adapter name.
        /// </summary>
        /// <param name="modifiedAttribute">Modified attribute name</param>
        /// <returns></returns>
        private IPropertyAdapter GetPropertyAdapter(string modifiedAttribute)
        {
            // Adapters are matched by the PropertyAdapterName in their internal information, not
            // by container key. The first match wins, and null means none matched.
            foreach (IPropertyAdapter propertyAdapter in this.m_Container.Properties.Select(property => this.m_Container[property]).ToList())
            {
                if (propertyAdapter.GetService<IAdapterInternalInformation>().PropertyAdapterName == modifiedAttribute)
                {
                    return propertyAdapter;
                }
            }
            return null;
        }

        /// <summary>
        ///  This method will update the property value into property adapter.
        /// </summary>
        /// <param name="propertyAdapter">Property Adapter</param>
        /// <param name="newPropertyValue">Property value</param>
        private void UpdatePropertyValue(IPropertyAdapter propertyAdapter, string newPropertyValue)
        {
            // Detaching OnTestcaseNameChanged around the write keeps a trimmed or reverted value
            // from starting another rename.
            propertyAdapter.PropertyChanged -= this.OnTestcaseNameChanged;
            propertyAdapter.PropertyValue = newPropertyValue;
            propertyAdapter.PropertyChanged += this.OnTestcaseNameChanged;
        }
    }
}
